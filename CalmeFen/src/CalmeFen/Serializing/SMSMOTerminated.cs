/*
 * Converts SMSMOTerminated records between an XML string and back, and between DataTable rows and
 * lists of objects. Serialize writes one child element per field, passing string fields through
 * EscapeForXml and writing dates in the round-trip "O" format. Deserialize matches those elements
 * by name, passes strings through ReplaceEscapes, and parses dates with the same "O" format.
 * FromDataTable and ListToTable convert between rows and objects using the DataConnectionBase SIn
 * and SOut helpers. Every member is static and there are no fields, so the methods share no state
 * and can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Data;

using System.Text;
using System.IO;
using System.Xml;
using CalmeFen.TableTypes;
using DataConnectionBase;

namespace CalmeFen.Serializing {
	/// <summary>
	/// The record type in CalmeFen.TableTypes has the same name as this class, so every use of it
	/// is fully qualified.
	/// </summary>
	public class SMSMOTerminated {
		/// <summary>Writes to an xml string.</summary>
		public static string Serialize(CalmeFen.TableTypes.SMSMOTerminated smsmoterminated) {
			StringBuilder strbuild=new StringBuilder();
			// A null record becomes a self-closing root element. Deserialize checks IsEmptyElement
			// on the root and returns null for that form, so null survives a round trip.
			if(smsmoterminated==null){
				strbuild.Append(@"<SMSMOTerminated />");
				return strbuild.ToString();
			}
			strbuild.Append("<SMSMOTerminated>");
			strbuild.Append("<SMSMOTerminatedNum>").Append(smsmoterminated.SMSMOTerminatedNum).Append("</SMSMOTerminatedNum>");
			strbuild.Append("<CustPatNum>").Append(smsmoterminated.CustPatNum).Append("</CustPatNum>");
			// String fields are escaped before they are appended, while numeric fields are
			// appended as plain digits.
			strbuild.Append("<PhonePat>").Append(SerializeStringEscapes.EscapeForXml(smsmoterminated.PhonePat)).Append("</PhonePat>");
			strbuild.Append("<PhoneProv>").Append(SerializeStringEscapes.EscapeForXml(smsmoterminated.PhoneProv)).Append("</PhoneProv>");
			// Serialize writes dates with "O" and Deserialize reads them with ParseExact using
			// "O". If one format changes without the other, parsing fails with a FormatException.
			strbuild.Append("<DateTimeVendorSent>").Append(smsmoterminated.DateTimeVendorSent.ToString("O")).Append("</DateTimeVendorSent>");
			strbuild.Append("<DateTimeODRcv>").Append(smsmoterminated.DateTimeODRcv.ToString("O")).Append("</DateTimeODRcv>");
			strbuild.Append("<MsgRefID>").Append(SerializeStringEscapes.EscapeForXml(smsmoterminated.MsgRefID)).Append("</MsgRefID>");
			strbuild.Append("<MsgPart>").Append(smsmoterminated.MsgPart).Append("</MsgPart>");
			strbuild.Append("<MsgTotal>").Append(smsmoterminated.MsgTotal).Append("</MsgTotal>");
			strbuild.Append("<GuidMessage>").Append(SerializeStringEscapes.EscapeForXml(smsmoterminated.GuidMessage)).Append("</GuidMessage>");
			strbuild.Append("<RegistrationKeyNum>").Append(smsmoterminated.RegistrationKeyNum).Append("</RegistrationKeyNum>");
			strbuild.Append("<DateTimeTransmit>").Append(smsmoterminated.DateTimeTransmit.ToString("O")).Append("</DateTimeTransmit>");
			strbuild.Append("<DateTimeExpired>").Append(smsmoterminated.DateTimeExpired.ToString("O")).Append("</DateTimeExpired>");
			strbuild.Append("</SMSMOTerminated>");
			return strbuild.ToString();
		}

		public static CalmeFen.TableTypes.SMSMOTerminated Deserialize(string xml) {
			// Any field whose element is absent from the XML keeps the value the constructor gives
			// it.
			CalmeFen.TableTypes.SMSMOTerminated smsmoterminated=new CalmeFen.TableTypes.SMSMOTerminated();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				// MoveToContent skips any declaration or whitespace and stops on the root element.
				// That is the element IsEmptyElement inspects.
				reader.MoveToContent();
				if(reader.IsEmptyElement) {
					return null;
				}
				// Only start elements are acted on, so text and end-tag nodes fall through.
				// Element names missing from the switch are ignored.
				while(reader.Read()) {
					if(!reader.IsStartElement()) {
						continue;
					}
					string strNodeName=reader.Name;
					// This Read steps from the start tag onto its text node, so
					// ReadContentAsString returns the field's value. For an element Serialize
					// wrote empty, such as PhonePat holding "", the reader lands on the end tag
					// and the value read is an empty string.
					reader.Read();
					switch(strNodeName) {
						case "SMSMOTerminatedNum":
							// Numeric elements must hold digits. An empty or non-numeric value
							// makes Convert.ToInt64 throw, and the exception leaves Deserialize.
							smsmoterminated.SMSMOTerminatedNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "CustPatNum":
							smsmoterminated.CustPatNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "PhonePat":
							smsmoterminated.PhonePat=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "PhoneProv":
							smsmoterminated.PhoneProv=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "DateTimeVendorSent":
							smsmoterminated.DateTimeVendorSent=DateTime.ParseExact(reader.ReadContentAsString(),"O",null);
							break;
						case "DateTimeODRcv":
							smsmoterminated.DateTimeODRcv=DateTime.ParseExact(reader.ReadContentAsString(),"O",null);
							break;
						case "MsgRefID":
							smsmoterminated.MsgRefID=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "MsgPart":
							smsmoterminated.MsgPart=Convert.ToInt32(reader.ReadContentAsString());
							break;
						case "MsgTotal":
							smsmoterminated.MsgTotal=Convert.ToInt32(reader.ReadContentAsString());
							break;
						case "GuidMessage":
							smsmoterminated.GuidMessage=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "RegistrationKeyNum":
							smsmoterminated.RegistrationKeyNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "DateTimeTransmit":
							smsmoterminated.DateTimeTransmit=DateTime.ParseExact(reader.ReadContentAsString(),"O",null);
							break;
						case "DateTimeExpired":
							smsmoterminated.DateTimeExpired=DateTime.ParseExact(reader.ReadContentAsString(),"O",null);
							break;
					}
				}
				return smsmoterminated;
			}
		}

		///<summary>Converts a dataTable into a list of SMSMOTerminateds.</summary>
		public static List<CalmeFen.TableTypes.SMSMOTerminated> FromDataTable(DataTable dataTable) {
			List<CalmeFen.TableTypes.SMSMOTerminated> listSMSMOTerminateds=new List<CalmeFen.TableTypes.SMSMOTerminated>();
			// Each row is converted on its own. When a row throws, for example because a column is
			// missing or a value won't convert, the catch drops only that row. So the list can be
			// shorter than Rows.Count, and zero rows give an empty list.
			for(int i=0;i<dataTable.Rows.Count;i++) {
				try {
					CalmeFen.TableTypes.SMSMOTerminated smsmoterminated=new CalmeFen.TableTypes.SMSMOTerminated();
					smsmoterminated.SMSMOTerminatedNum	 = Convert.ToInt64(dataTable.Rows[i]["SMSMOTerminatedNum"]);
					smsmoterminated.CustPatNum	         = Convert.ToInt64(dataTable.Rows[i]["CustPatNum"]);
					// Convert.ToString turns a DBNull cell into an empty string before
					// ReplaceEscapes is applied.
					smsmoterminated.PhonePat	         = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["PhonePat"]));
					smsmoterminated.PhoneProv	         = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["PhoneProv"]));
					// Dates are read as text and parsed by SIn.DateT, unlike the XML path, which
					// uses ParseExact with "O".
					smsmoterminated.DateTimeVendorSent = DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeVendorSent"]));
					smsmoterminated.DateTimeODRcv      = DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeODRcv"]));
					smsmoterminated.MsgRefID	         = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["MsgRefID"]));
					smsmoterminated.MsgPart            = Convert.ToInt32(dataTable.Rows[i]["MsgPart"]);
					smsmoterminated.MsgTotal           = Convert.ToInt32(dataTable.Rows[i]["MsgTotal"]);
					smsmoterminated.GuidMessage        = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["GuidMessage"]));
					smsmoterminated.RegistrationKeyNum = Convert.ToInt64(dataTable.Rows[i]["RegistrationKeyNum"]);
					smsmoterminated.DateTimeTransmit	 = DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeTransmit"]));
					smsmoterminated.DateTimeExpired	 = DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeExpired"]));
					listSMSMOTerminateds.Add(smsmoterminated);
				}
				catch {
					//sometimes depending on query, you don't have all the columns to build the objects. In this case, we skip making that SMSMOTerminated & move on.
				}
			}
			return listSMSMOTerminateds;
		}

		public static DataTable ListToTable(List<CalmeFen.TableTypes.SMSMOTerminated> listSMSMOTerminateds,string tableName="") {
			// A null or empty tableName falls back to "SMSMOTerminated".
			if(string.IsNullOrEmpty(tableName)) {
				tableName="SMSMOTerminated";
			}
			DataTable dataTable=new DataTable(tableName);
			// Columns are added without a type, so each one defaults to string. Rows.Add below
			// fills cells by position, so the order of these columns must match the order of its
			// arguments.
			dataTable.Columns.Add("SMSMOTerminatedNum");
			dataTable.Columns.Add("CustPatNum");
			dataTable.Columns.Add("PhonePat");
			dataTable.Columns.Add("PhoneProv");
			dataTable.Columns.Add("DateTimeVendorSent");
			dataTable.Columns.Add("DateTimeODRcv");
			dataTable.Columns.Add("MsgRefID");
			dataTable.Columns.Add("MsgPart");
			dataTable.Columns.Add("MsgTotal");
			dataTable.Columns.Add("GuidMessage");
			dataTable.Columns.Add("RegistrationKeyNum");
			dataTable.Columns.Add("DateTimeTransmit");
			dataTable.Columns.Add("DateTimeExpired");
			foreach(CalmeFen.TableTypes.SMSMOTerminated smsmoterminated in listSMSMOTerminateds) {
				// Numeric and date fields pass through SOut helpers, with false as the second
				// argument to DateT. String fields are stored as they are, without EscapeForXml.
				// An empty list yields a table with columns but no rows.
				dataTable.Rows.Add(
					DataConnectionBase.SOut.Long			(smsmoterminated.SMSMOTerminatedNum),
          DataConnectionBase.SOut.Long			(smsmoterminated.CustPatNum),
          smsmoterminated.PhonePat,
          smsmoterminated.PhoneProv,
          DataConnectionBase.SOut.DateT			(smsmoterminated.DateTimeVendorSent,false),
          DataConnectionBase.SOut.DateT			(smsmoterminated.DateTimeODRcv,false),
          smsmoterminated.MsgRefID,
          DataConnectionBase.SOut.Int			(smsmoterminated.MsgPart),
          DataConnectionBase.SOut.Int			(smsmoterminated.MsgTotal),
          smsmoterminated.GuidMessage,
          DataConnectionBase.SOut.Long			(smsmoterminated.RegistrationKeyNum),
          DataConnectionBase.SOut.DateT			(smsmoterminated.DateTimeTransmit,false),
          DataConnectionBase.SOut.DateT			(smsmoterminated.DateTimeExpired,false));
			}
			return dataTable;
		}

	}
}
