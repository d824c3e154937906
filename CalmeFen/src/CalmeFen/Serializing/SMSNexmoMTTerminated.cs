/*
 * Converts SMSNexmoMTTerminated table-type records to and from an XML string and to and from a
 * DataTable. Serialize writes one element per field in a fixed order. It escapes strings, writes
 * bools as 1 or 0, enums as ordinals, floats in en-US number format and dates in c_xmlWriteFormat.
 * Deserialize reverses each of those encodings but matches elements by name, so it does not need
 * that order. FromDataTable reads rows by the same column names that ListToTable creates, and it
 * drops any row that fails to convert. Every method is static and keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using DataConnectionBase;
using WeldaNex;
using CalmeFen.TableTypes;
using CalmeFen.Extensions;

namespace CalmeFen.Serializing
{
	/// <summary>
	/// The class shares its simple name with the table type it handles, so every reference to that
	/// type is written with its full namespace; an unqualified name here would mean this class.
	/// </summary>
	public class SMSNexmoMTTerminated {
		///<summary>Serializes the TableType into an XML document string.</summary>
		public static string Serialize(CalmeFen.TableTypes.SMSNexmoMTTerminated smsnexmomtterminated){
			// The XML is built by plain string appending rather than an XmlWriter, so each string
			// value has to be escaped by hand below.
			StringBuilder strbuild=new StringBuilder();
			// A null record becomes a single empty root element, which Deserialize detects and
			// turns back into null, so null survives a round trip.
			if(smsnexmomtterminated==null) {
				strbuild.Append("<SMSNexmoMTTerminated/>");
				return strbuild.ToString();
			}
			strbuild.Append("<SMSNexmoMTTerminated>");
			strbuild.Append("<SMSMTTerminatedNum>").Append(smsnexmomtterminated.SMSMTTerminatedNum).Append("</SMSMTTerminatedNum>");
			// Every string field is passed through EscapeForXml before appending, and Deserialize
			// runs the matching ReplaceEscapes on the text it reads back; the two must stay
			// paired.
			strbuild.Append("<GuidMessage>").Append(SerializeStringEscapes.EscapeForXml(smsnexmomtterminated.GuidMessage)).Append("</GuidMessage>");
			strbuild.Append("<GuidBatch>").Append(SerializeStringEscapes.EscapeForXml(smsnexmomtterminated.GuidBatch)).Append("</GuidBatch>");
			strbuild.Append("<CustPatNum>").Append(smsnexmomtterminated.CustPatNum).Append("</CustPatNum>");
			strbuild.Append("<ClinicNum>").Append(smsnexmomtterminated.ClinicNum).Append("</ClinicNum>");
			// A bool is written as 1 or 0, and Deserialize treats any text other than "0" as true.
			strbuild.Append("<IsTimeSensitive>").Append(smsnexmomtterminated.IsTimeSensitive?1:0).Append("</IsTimeSensitive>");
			// An enum is stored as the integer that ToOrdinalFromEnum returns and is rebuilt with
			// ToEnumFromOrdinal, so the enum members must keep their ordinals for stored XML to
			// read back as the same values.
			strbuild.Append("<MsgType>").Append(smsnexmomtterminated.MsgType.ToOrdinalFromEnum()).Append("</MsgType>");
			strbuild.Append("<CustSenderIP>").Append(SerializeStringEscapes.EscapeForXml(smsnexmomtterminated.CustSenderIP)).Append("</CustSenderIP>");
			strbuild.Append("<PhonePat>").Append(SerializeStringEscapes.EscapeForXml(smsnexmomtterminated.PhonePat)).Append("</PhonePat>");
			strbuild.Append("<PhoneProv>").Append(SerializeStringEscapes.EscapeForXml(smsnexmomtterminated.PhoneProv)).Append("</PhoneProv>");
			strbuild.Append("<MsgParts>").Append(smsnexmomtterminated.MsgParts).Append("</MsgParts>");
			// The en-US number format fixes the decimal separator. For example, 0.05 is written as
			// "0.05" even on a machine whose culture would print "0,05", and Deserialize parses
			// with the same format.
			strbuild.Append("<MsgCostEuro>").Append(smsnexmomtterminated.MsgCostEuro.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append("</MsgCostEuro>");
			strbuild.Append("<MsgChargeUSD>").Append(smsnexmomtterminated.MsgChargeUSD.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append("</MsgChargeUSD>");
			// All five dates use c_xmlWriteFormat, and Deserialize parses them with ParseExact
			// against that same format, so changing it on one side breaks reading on the other.
			strbuild.Append("<DateTimeEntry>").Append(smsnexmomtterminated.DateTimeEntry.ToString(DataConnectionBase.OdXmlUtilities.c_xmlWriteFormat)).Append("</DateTimeEntry>");
			strbuild.Append("<DateTimeSendAttempt>").Append(smsnexmomtterminated.DateTimeSendAttempt.ToString(DataConnectionBase.OdXmlUtilities.c_xmlWriteFormat)).Append("</DateTimeSendAttempt>");
			strbuild.Append("<DateTimeTerminated>").Append(smsnexmomtterminated.DateTimeTerminated.ToString(DataConnectionBase.OdXmlUtilities.c_xmlWriteFormat)).Append("</DateTimeTerminated>");
			// Status codes are plain integers written with no mapping, unlike MsgStatusCust below,
			// which goes through its enum ordinal.
			strbuild.Append("<StatusCodeForSend>").Append(smsnexmomtterminated.StatusCodeForSend).Append("</StatusCodeForSend>");
			strbuild.Append("<StatusCodeForReceipt>").Append(smsnexmomtterminated.StatusCodeForReceipt).Append("</StatusCodeForReceipt>");
			strbuild.Append("<MsgStatusCust>").Append(smsnexmomtterminated.MsgStatusCust.ToOrdinalFromEnum()).Append("</MsgStatusCust>");
			strbuild.Append("<DebugError>").Append(SerializeStringEscapes.EscapeForXml(smsnexmomtterminated.DebugError)).Append("</DebugError>");
			strbuild.Append("<CustErrorText>").Append(SerializeStringEscapes.EscapeForXml(smsnexmomtterminated.CustErrorText)).Append("</CustErrorText>");
			strbuild.Append("<MsgDiscountUSD>").Append(smsnexmomtterminated.MsgDiscountUSD.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append("</MsgDiscountUSD>");
			strbuild.Append("<RegistrationKeyNum>").Append(smsnexmomtterminated.RegistrationKeyNum).Append("</RegistrationKeyNum>");
			strbuild.Append("<DateTimeTransmit>").Append(smsnexmomtterminated.DateTimeTransmit.ToString(DataConnectionBase.OdXmlUtilities.c_xmlWriteFormat)).Append("</DateTimeTransmit>");
			strbuild.Append("<DateTimeExpired>").Append(smsnexmomtterminated.DateTimeExpired.ToString(DataConnectionBase.OdXmlUtilities.c_xmlWriteFormat)).Append("</DateTimeExpired>");
			strbuild.Append("</SMSNexmoMTTerminated>");
			return strbuild.ToString();
		}

		///<summary>Deserializes the XML into a TableType.</summary>
		public static CalmeFen.TableTypes.SMSNexmoMTTerminated Deserialize(string xml) {
			// StringReader throws on a null string, so a null xml argument fails here rather than
			// returning null.
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				// MoveToContent skips any XML declaration, comments or whitespace, which leaves
				// the reader on the root element.
				reader.MoveToContent();
				// An empty root element is what Serialize emits for a null record.
				if(reader.IsEmptyElement) {
					return null;
				}
				// Any field whose element is missing from the XML keeps the value it has on a
				// newly constructed record.
				CalmeFen.TableTypes.SMSNexmoMTTerminated smsnexmomtterminated=new CalmeFen.TableTypes.SMSNexmoMTTerminated();
				// The loop walks every node in the document, and the check below skips text nodes,
				// end tags and anything else that is not a start element.
				while(reader.Read()) {
					if(!reader.IsStartElement()) {
						continue;
					}
					// Dispatch is by element name, so the fields can arrive in any order, and a
					// field that appears twice keeps the last value read.
					switch(reader.Name) {
						case "SMSMTTerminatedNum":
							// Read moves from the start tag onto its text node, and
							// ReadContentAsString then collects that text. A non-numeric value
							// makes Convert throw, and nothing in this method catches it.
							reader.Read();
							smsnexmomtterminated.SMSMTTerminatedNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "GuidMessage":
							reader.Read();
							smsnexmomtterminated.GuidMessage=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "GuidBatch":
							reader.Read();
							smsnexmomtterminated.GuidBatch=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "CustPatNum":
							reader.Read();
							smsnexmomtterminated.CustPatNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "ClinicNum":
							reader.Read();
							smsnexmomtterminated.ClinicNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "IsTimeSensitive":
							reader.Read();
							// Any content other than exactly "0" counts as true, which matches the
							// 1 or 0 that Serialize writes.
							smsnexmomtterminated.IsTimeSensitive=reader.ReadContentAsString()!="0";
							break;
						case "MsgType":
							reader.Read();
							// The integer is mapped back to its enum through the same ordinal
							// scheme that Serialize uses.
							smsnexmomtterminated.MsgType=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<WeldaNex.SmsMessageSource>();
							break;
						case "CustSenderIP":
							reader.Read();
							smsnexmomtterminated.CustSenderIP=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "PhonePat":
							reader.Read();
							smsnexmomtterminated.PhonePat=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "PhoneProv":
							reader.Read();
							smsnexmomtterminated.PhoneProv=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "MsgParts":
							reader.Read();
							smsnexmomtterminated.MsgParts=Convert.ToInt32(reader.ReadContentAsString());
							break;
						case "MsgCostEuro":
							reader.Read();
							// The number is parsed with the en-US format so that the dot written
							// by Serialize is read as a decimal point whatever the current
							// culture.
							smsnexmomtterminated.MsgCostEuro=Convert.ToSingle(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
							break;
						case "MsgChargeUSD":
							reader.Read();
							smsnexmomtterminated.MsgChargeUSD=Convert.ToSingle(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
							break;
						case "DateTimeEntry":
							reader.Read();
							// With a null provider, ParseExact uses the current culture for any
							// culture-sensitive parts of the format; so does Serialize's
							// ToString(format).
							smsnexmomtterminated.DateTimeEntry=DateTime.ParseExact(reader.ReadContentAsString(),DataConnectionBase.OdXmlUtilities.c_xmlWriteFormat,null);
							break;
						case "DateTimeSendAttempt":
							reader.Read();
							smsnexmomtterminated.DateTimeSendAttempt=DateTime.ParseExact(reader.ReadContentAsString(),DataConnectionBase.OdXmlUtilities.c_xmlWriteFormat,null);
							break;
						case "DateTimeTerminated":
							reader.Read();
							smsnexmomtterminated.DateTimeTerminated=DateTime.ParseExact(reader.ReadContentAsString(),DataConnectionBase.OdXmlUtilities.c_xmlWriteFormat,null);
							break;
						case "StatusCodeForSend":
							reader.Read();
							smsnexmomtterminated.StatusCodeForSend=Convert.ToInt32(reader.ReadContentAsString());
							break;
						case "StatusCodeForReceipt":
							reader.Read();
							smsnexmomtterminated.StatusCodeForReceipt=Convert.ToInt32(reader.ReadContentAsString());
							break;
						case "MsgStatusCust":
							reader.Read();
							smsnexmomtterminated.MsgStatusCust=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<WeldaNex.SmsDeliveryStatus>();
							break;
						case "DebugError":
							reader.Read();
							smsnexmomtterminated.DebugError=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "CustErrorText":
							reader.Read();
							smsnexmomtterminated.CustErrorText=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "MsgDiscountUSD":
							reader.Read();
							smsnexmomtterminated.MsgDiscountUSD=Convert.ToSingle(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
							break;
						case "RegistrationKeyNum":
							reader.Read();
							smsnexmomtterminated.RegistrationKeyNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "DateTimeTransmit":
							reader.Read();
							smsnexmomtterminated.DateTimeTransmit=DateTime.ParseExact(reader.ReadContentAsString(),DataConnectionBase.OdXmlUtilities.c_xmlWriteFormat,null);
							break;
						case "DateTimeExpired":
							reader.Read();
							smsnexmomtterminated.DateTimeExpired=DateTime.ParseExact(reader.ReadContentAsString(),DataConnectionBase.OdXmlUtilities.c_xmlWriteFormat,null);
							break;
						default:
							// Unrecognised elements are skipped by reading one node further, and
							// the record is left unchanged.
							reader.Read();
							break;
					}//end switch
				}//end while
				// The record is returned once the reader reaches the end of the document.
				return smsnexmomtterminated;
			}//end using
		}//end Deserialize

		///<summary>Returns a list of CalmeFen.TableTypes.SMSNexmoMTTerminated from the DataTable.</summary>
		public static List<CalmeFen.TableTypes.SMSNexmoMTTerminated> FromDataTable(System.Data.DataTable dataTable) {
			List<CalmeFen.TableTypes.SMSNexmoMTTerminated> listSMSNexmoMTTerminateds=new List<CalmeFen.TableTypes.SMSNexmoMTTerminated>();
			for(int i=0;i<dataTable.Rows.Count;i++) {
				// Each row is converted inside its own try block. A missing column or a DBNull in
				// a numeric column throws, and that row is left out without any error while the
				// remaining rows are still processed.
				try {
					CalmeFen.TableTypes.SMSNexmoMTTerminated smsnexmomtterminated=new CalmeFen.TableTypes.SMSNexmoMTTerminated();
					// Convert.ToInt64 accepts both a numeric cell and a string cell, such as the
					// string columns that ListToTable produces.
					smsnexmomtterminated.SMSMTTerminatedNum	= Convert.ToInt64(			dataTable.Rows[i]["SMSMTTerminatedNum"]);
					// ReplaceEscapes is applied to every text column here, although ListToTable
					// stores string fields without escaping them.
					smsnexmomtterminated.GuidMessage				= SerializeStringEscapes.ReplaceEscapes(Convert.ToString(				dataTable.Rows[i]["GuidMessage"]));
					smsnexmomtterminated.GuidBatch					= SerializeStringEscapes.ReplaceEscapes(Convert.ToString(				dataTable.Rows[i]["GuidBatch"]));
					smsnexmomtterminated.CustPatNum					= Convert.ToInt64(			dataTable.Rows[i]["CustPatNum"]);
					smsnexmomtterminated.ClinicNum					= Convert.ToInt64(			dataTable.Rows[i]["ClinicNum"]);
					// The flag is read as a number first and then as a bool, so any nonzero value
					// is true: "1" gives 1 and then true, and "0" gives false.
					smsnexmomtterminated.IsTimeSensitive		= Convert.ToBoolean(Convert.ToInt16(	dataTable.Rows[i]["IsTimeSensitive"]));
					// The column holds the enum's ordinal, and it is mapped back with
					// ToEnumFromOrdinal, just as in Deserialize.
					smsnexmomtterminated.MsgType						= Convert.ToInt32(			dataTable.Rows[i]["MsgType"]).ToEnumFromOrdinal<WeldaNex.SmsMessageSource>();
					smsnexmomtterminated.CustSenderIP				= SerializeStringEscapes.ReplaceEscapes(Convert.ToString(				dataTable.Rows[i]["CustSenderIP"]));
					smsnexmomtterminated.PhonePat						= SerializeStringEscapes.ReplaceEscapes(Convert.ToString(				dataTable.Rows[i]["PhonePat"]));
					smsnexmomtterminated.PhoneProv					= SerializeStringEscapes.ReplaceEscapes(Convert.ToString(				dataTable.Rows[i]["PhoneProv"]));
					smsnexmomtterminated.MsgParts						= Convert.ToInt32(			dataTable.Rows[i]["MsgParts"]);
					// No format provider is passed here, so a string cell is parsed with the
					// current culture rather than the fixed en-US format that the XML path uses.
					smsnexmomtterminated.MsgCostEuro				= Convert.ToSingle(			dataTable.Rows[i]["MsgCostEuro"]);
					smsnexmomtterminated.MsgChargeUSD				= Convert.ToSingle(			dataTable.Rows[i]["MsgChargeUSD"]);
					// A date cell is turned into a string first and then handed to SIn.DateT for
					// parsing.
					smsnexmomtterminated.DateTimeEntry			= DataConnectionBase.SIn.DateT(Convert.ToString(					dataTable.Rows[i]["DateTimeEntry"]));
					smsnexmomtterminated.DateTimeSendAttempt= DataConnectionBase.SIn.DateT(Convert.ToString(					dataTable.Rows[i]["DateTimeSendAttempt"]));
					smsnexmomtterminated.DateTimeTerminated	= DataConnectionBase.SIn.DateT(Convert.ToString(					dataTable.Rows[i]["DateTimeTerminated"]));
					smsnexmomtterminated.StatusCodeForSend	= Convert.ToInt32(			dataTable.Rows[i]["StatusCodeForSend"]);
					smsnexmomtterminated.StatusCodeForReceipt= Convert.ToInt32(			dataTable.Rows[i]["StatusCodeForReceipt"]);
					smsnexmomtterminated.MsgStatusCust			= Convert.ToInt32(			dataTable.Rows[i]["MsgStatusCust"]).ToEnumFromOrdinal<WeldaNex.SmsDeliveryStatus>();
					smsnexmomtterminated.DebugError					= SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["DebugError"]));
					smsnexmomtterminated.CustErrorText			= SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["CustErrorText"]));
					smsnexmomtterminated.MsgDiscountUSD			= Convert.ToSingle(			dataTable.Rows[i]["MsgDiscountUSD"]);
					smsnexmomtterminated.RegistrationKeyNum	= Convert.ToInt64(			dataTable.Rows[i]["RegistrationKeyNum"]);
					smsnexmomtterminated.DateTimeTransmit		= DataConnectionBase.SIn.DateT(Convert.ToString(					dataTable.Rows[i]["DateTimeTransmit"]));
					smsnexmomtterminated.DateTimeExpired		= DataConnectionBase.SIn.DateT(Convert.ToString(					dataTable.Rows[i]["DateTimeExpired"]));
					// A record is added only after every field has converted, so the list never
					// contains a partly filled record.
					listSMSNexmoMTTerminateds.Add(smsnexmomtterminated);
				}
				catch { }
			}
			// The list can be shorter than dataTable.Rows.Count when some rows failed to convert.
			return listSMSNexmoMTTerminateds;
		}

		///<summary>Converts a list of CalmeFen.TableTypes.SMSNexmoMTTerminated into a DataTable.</summary>
		public static DataTable ListToTable(List<CalmeFen.TableTypes.SMSNexmoMTTerminated> listSMSNexmoMTTerminateds,string tableName="") {
			// A null or empty name falls back to the type's name.
			if(string.IsNullOrEmpty(tableName)) {
				tableName="SMSNexmoMTTerminated";
			}
			DataTable dataTable=new DataTable(tableName);
			// Columns added by name alone are string columns, so every value below is stored as
			// text; the column order must match the argument order in Rows.Add.
			dataTable.Columns.Add("SMSMTTerminatedNum");
			dataTable.Columns.Add("GuidMessage");
			dataTable.Columns.Add("GuidBatch");
			dataTable.Columns.Add("CustPatNum");
			dataTable.Columns.Add("ClinicNum");
			dataTable.Columns.Add("IsTimeSensitive");
			dataTable.Columns.Add("MsgType");
			dataTable.Columns.Add("CustSenderIP");
			dataTable.Columns.Add("PhonePat");
			dataTable.Columns.Add("PhoneProv");
			dataTable.Columns.Add("MsgParts");
			dataTable.Columns.Add("MsgCostEuro");
			dataTable.Columns.Add("MsgChargeUSD");
			dataTable.Columns.Add("DateTimeEntry");
			dataTable.Columns.Add("DateTimeSendAttempt");
			dataTable.Columns.Add("DateTimeTerminated");
			dataTable.Columns.Add("StatusCodeForSend");
			dataTable.Columns.Add("StatusCodeForReceipt");
			dataTable.Columns.Add("MsgStatusCust");
			dataTable.Columns.Add("DebugError");
			dataTable.Columns.Add("CustErrorText");
			dataTable.Columns.Add("MsgDiscountUSD");
			dataTable.Columns.Add("RegistrationKeyNum");
			dataTable.Columns.Add("DateTimeTransmit");
			dataTable.Columns.Add("DateTimeExpired");
			// A null list throws here, and an empty list yields a table that has only the columns.
			foreach(CalmeFen.TableTypes.SMSNexmoMTTerminated smsnexmomtterminated in listSMSNexmoMTTerminateds) {
				// Rows.Add assigns its arguments to the columns by position, so a field added,
				// removed or reordered here must be changed in the column list above and in
				// FromDataTable too. Numbers, bools and dates go through the SOut helpers, while
				// string fields are stored as they are.
				dataTable.Rows.Add(DataConnectionBase.SOut.Long(smsnexmomtterminated.SMSMTTerminatedNum),smsnexmomtterminated.GuidMessage,smsnexmomtterminated.GuidBatch,DataConnectionBase.SOut.Long(smsnexmomtterminated.CustPatNum),DataConnectionBase.SOut.Long(smsnexmomtterminated.ClinicNum),DataConnectionBase.SOut.Bool(smsnexmomtterminated.IsTimeSensitive),DataConnectionBase.SOut.Int(smsnexmomtterminated.MsgType.ToOrdinalFromEnum()),smsnexmomtterminated.CustSenderIP,smsnexmomtterminated.PhonePat,smsnexmomtterminated.PhoneProv,DataConnectionBase.SOut.Int(smsnexmomtterminated.MsgParts),DataConnectionBase.SOut.Float(smsnexmomtterminated.MsgCostEuro),DataConnectionBase.SOut.Float(smsnexmomtterminated.MsgChargeUSD),DataConnectionBase.SOut.DateT(smsnexmomtterminated.DateTimeEntry,false),DataConnectionBase.SOut.DateT(smsnexmomtterminated.DateTimeSendAttempt,false),DataConnectionBase.SOut.DateT(smsnexmomtterminated.DateTimeTerminated,false),DataConnectionBase.SOut.Int(smsnexmomtterminated.StatusCodeForSend),DataConnectionBase.SOut.Int(smsnexmomtterminated.StatusCodeForReceipt),DataConnectionBase.SOut.Int(smsnexmomtterminated.MsgStatusCust.ToOrdinalFromEnum()),smsnexmomtterminated.DebugError,smsnexmomtterminated.CustErrorText,DataConnectionBase.SOut.Float(smsnexmomtterminated.MsgDiscountUSD),DataConnectionBase.SOut.Long(smsnexmomtterminated.RegistrationKeyNum),DataConnectionBase.SOut.DateT(smsnexmomtterminated.DateTimeTransmit,false),DataConnectionBase.SOut.DateT(smsnexmomtterminated.DateTimeExpired,false));
			}
			// The table has the same column names that FromDataTable reads, so its rows can be
			// converted back into records.
			return dataTable;
		}
	}
}
