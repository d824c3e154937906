/*
 * Converts SMSMOUnsent records to and from an XML string, and to and from a DataTable. Serialize
 * and Deserialize pair up through the same element names and the same "yyyy-MM-dd HH:mm:ss" date
 * pattern, and strings go through SerializeStringEscapes on each side. FromDataTable reads rows by
 * the same nine column names that ListToTable creates, with SIn and SOut handling the number and
 * date text.
 */
using System;
using System.Data;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using System.Text;
using DataConnectionBase;
namespace CalmeFen.Serializing {
	public class SMSMOUnsent{
		
		public static string Serialize(CalmeFen.TableTypes.SMSMOUnsent smsmounsent){
			StringBuilder stringBuilder=new StringBuilder();
			// A null record becomes a self-closing root element, which Deserialize turns back into
			// null.
			if(smsmounsent == null) {
				stringBuilder.Append("<SMSMOUnsent />");
				return stringBuilder.ToString();
			}
			stringBuilder.Append("<SMSMOUnsent>");
			stringBuilder.Append("<SMSMOUnsentNum>").Append(smsmounsent.SMSMOUnsentNum).Append("</SMSMOUnsentNum>");
			stringBuilder.Append("<PhonePat>").Append(SerializeStringEscapes.EscapeForXml(smsmounsent.PhonePat)).Append("</PhonePat>");
			stringBuilder.Append("<PhoneProv>").Append(SerializeStringEscapes.EscapeForXml(smsmounsent.PhoneProv)).Append("</PhoneProv>");
			stringBuilder.Append("<Message>").Append(SerializeStringEscapes.EscapeForXml(smsmounsent.Message)).Append("</Message>");
			// Both this and the ParseExact calls in Deserialize use the current culture, so ':'
			// follows that culture's time separator on both sides. Milliseconds are not written,
			// so 14:05:07.500 comes back as 14:05:07.
			stringBuilder.Append("<DateTimeVendorSent>").Append(smsmounsent.DateTimeVendorSent.ToString("yyyy-MM-dd HH:mm:ss")).Append("</DateTimeVendorSent>");
			stringBuilder.Append("<DateTimeODRcv>").Append(smsmounsent.DateTimeODRcv.ToString("yyyy-MM-dd HH:mm:ss")).Append("</DateTimeODRcv>");
			stringBuilder.Append("<MsgRefID>").Append(SerializeStringEscapes.EscapeForXml(smsmounsent.MsgRefID)).Append("</MsgRefID>");
			stringBuilder.Append("<MsgPart>").Append(smsmounsent.MsgPart).Append("</MsgPart>");
			stringBuilder.Append("<MsgTotal>").Append(smsmounsent.MsgTotal).Append("</MsgTotal>");
			stringBuilder.Append("</SMSMOUnsent>");
			return stringBuilder.ToString();
		}

		public static CalmeFen.TableTypes.SMSMOUnsent Deserialize(string xml){
			CalmeFen.TableTypes.SMSMOUnsent smsmounsent=new CalmeFen.TableTypes.SMSMOUnsent();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))){
				// MoveToContent skips any declaration or whitespace and lands on the root element,
				// so the empty check below sees the root.
				reader.MoveToContent();
				if(reader.IsEmptyElement) {
					return null;
				}
				// Each Read advances one node, and only start elements are handled. Fields whose
				// elements are absent keep the defaults of the new record.
				while(reader.Read()) {
					if(!reader.IsStartElement()) {
						continue;
					}
					switch(reader.Name) {
						case "SMSMOUnsentNum":
							// Steps from the start tag onto its text node, so that
							// ReadContentAsString returns the element's value.
							reader.Read();
							// A non-numeric value throws here, and the exception leaves
							// Deserialize with no partial result.
							smsmounsent.SMSMOUnsentNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "PhonePat":
							reader.Read();
							smsmounsent.PhonePat=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "PhoneProv":
							reader.Read();
							smsmounsent.PhoneProv=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "Message":
							reader.Read();
							smsmounsent.Message=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "DateTimeVendorSent":
							reader.Read();
							smsmounsent.DateTimeVendorSent=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd HH:mm:ss",null);
							break;
						case "DateTimeODRcv":
							reader.Read();
							smsmounsent.DateTimeODRcv=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd HH:mm:ss",null);
							break;
						case "MsgRefID":
							reader.Read();
							smsmounsent.MsgRefID=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "MsgPart":
							reader.Read();
							smsmounsent.MsgPart=Convert.ToInt32(reader.ReadContentAsString());
							break;
						case "MsgTotal":
							reader.Read();
							smsmounsent.MsgTotal=Convert.ToInt32(reader.ReadContentAsString());
							break;
						// Unrecognised elements are stepped into and otherwise ignored.
						default:
							reader.Read();
							break;
					}
				}
			}
			return smsmounsent;
		}

		public static List<CalmeFen.TableTypes.SMSMOUnsent> FromDataTable(DataTable dataTable) {
			List<CalmeFen.TableTypes.SMSMOUnsent> listSMSMOUnsents=new List<CalmeFen.TableTypes.SMSMOUnsent>();
			// Each row is converted inside its own try block. A row with a missing column, a
			// DBNull number or a non-numeric value throws and is skipped, so the list can be
			// shorter than Rows.Count.
			for(int i=0;i<dataTable.Rows.Count;i++){
				try {
					CalmeFen.TableTypes.SMSMOUnsent smsmounsent=new CalmeFen.TableTypes.SMSMOUnsent();
					smsmounsent.SMSMOUnsentNum		  = Convert.ToInt64(dataTable.Rows[i]["SMSMOUnsentNum"]);
					smsmounsent.PhonePat              = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["PhonePat"]));
					smsmounsent.PhoneProv             = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["PhoneProv"]));
					smsmounsent.Message               = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Message"]));
					// Dates are read as text and passed to SIn.DateT, not to the exact pattern
					// used by Deserialize.
					smsmounsent.DateTimeVendorSent    = SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeVendorSent"]));
					smsmounsent.DateTimeODRcv         = SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeODRcv"]));
					smsmounsent.MsgRefID              = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["MsgRefID"]));
					smsmounsent.MsgPart               = Convert.ToInt32(dataTable.Rows[i]["MsgPart"]);
					smsmounsent.MsgTotal              = Convert.ToInt32(dataTable.Rows[i]["MsgTotal"]);
					listSMSMOUnsents.Add(smsmounsent);
				}
				catch{//Don't add fields that do not exist in the row.
				}
			}
			return listSMSMOUnsents;
		}

		///<summary>Surround with try-catch.</summary>
		public static DataTable ListToTable(List<CalmeFen.TableTypes.SMSMOUnsent> listSMSMOUnsents,string tableName="") {
			// A null or empty name falls back to the type name.
			if(string.IsNullOrEmpty(tableName)) {
				tableName="SMSMOUnsent";
			}
			DataTable dataTable=new DataTable(tableName);
			// Columns are added without a type, so each holds strings. The row arrays below must
			// list values in this same order.
			dataTable.Columns.Add("SMSMOUnsentNum");
			dataTable.Columns.Add("PhonePat");
			dataTable.Columns.Add("PhoneProv");
			dataTable.Columns.Add("Message");
			dataTable.Columns.Add("DateTimeVendorSent");
			dataTable.Columns.Add("DateTimeODRcv");
			dataTable.Columns.Add("MsgRefID");
			dataTable.Columns.Add("MsgPart");
			dataTable.Columns.Add("MsgTotal");
			foreach(CalmeFen.TableTypes.SMSMOUnsent smsmounsent in listSMSMOUnsents) {
				// Numbers and dates are formatted through SOut, and strings go in as they stand.
				dataTable.Rows.Add(new object[] {
					SOut.Long					(smsmounsent.SMSMOUnsentNum),
					             				 smsmounsent.PhonePat,
					             				 smsmounsent.PhoneProv,
					             				 smsmounsent.Message,
					SOut.DateT					(smsmounsent.DateTimeVendorSent,false),
					SOut.DateT					(smsmounsent.DateTimeODRcv,false),
					             				 smsmounsent.MsgRefID,
					SOut.Int					(smsmounsent.MsgPart),
					SOut.Int					(smsmounsent.MsgTotal),
				});
			}
			// One row per list item, in list order. An empty list gives the nine columns and no
			// rows.
			return dataTable;
		}

	}
}
