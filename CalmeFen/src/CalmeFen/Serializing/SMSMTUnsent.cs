/*
 * Converts the SMSMTUnsent table type to and from an XML string and to and from a DataTable, using
 * the same fifteen field names in every direction. Serialize writes each field as a child element,
 * and Deserialize walks those elements back into a new object. The two must therefore agree on
 * element names and on the text formats for booleans, enum ordinals and timestamps. FromDataTable
 * and ListToTable do the same for table rows, keyed by column name. All methods are static and
 * share no state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.IO;
using System.Xml;
using System.Linq;
using WeldaNex;
using DataConnectionBase;
using CalmeFen.TableTypes;
using CalmeFen.Extensions;

namespace CalmeFen.Serializing {
	public class SMSMTUnsent {
		#region Serialize
		public static string Serialize(CalmeFen.TableTypes.SMSMTUnsent smsmtunsent) { 
			StringBuilder strb=new StringBuilder();
			// A null input becomes a self-closing root element, which Deserialize turns back into
			// null, so null survives a round trip.
			if(smsmtunsent==null) {
				strb.Append("<SMSMTUnsent />");
				return strb.ToString();
			}
			strb.Append("<SMSMTUnsent>");
			strb.Append("<SMSMTUnsentNum>").Append(smsmtunsent.SMSMTUnsentNum).Append("</SMSMTUnsentNum>");
			strb.Append("<GuidMessage>").Append(SerializeStringEscapes.EscapeForXml(smsmtunsent.GuidMessage)).Append("</GuidMessage>");
			strb.Append("<GuidBatch>").Append(SerializeStringEscapes.EscapeForXml(smsmtunsent.GuidBatch)).Append("</GuidBatch>");
			strb.Append("<RegistrationKeyNum>").Append(smsmtunsent.RegistrationKeyNum).Append("</RegistrationKeyNum>");
			strb.Append("<CustPatNum>").Append(smsmtunsent.CustPatNum).Append("</CustPatNum>");
			strb.Append("<ClinicNum>").Append(smsmtunsent.ClinicNum).Append("</ClinicNum>");
			// Booleans are written as "1" or "0"; Deserialize treats any text other than "0" as
			// true.
			strb.Append("<IsTimeSensitive>").Append(smsmtunsent.IsTimeSensitive?"1":"0").Append("</IsTimeSensitive>");
			strb.Append("<MsgType>").Append(smsmtunsent.MsgType.ToOrdinalFromEnum()).Append("</MsgType>");
			strb.Append("<CustSenderIP>").Append(SerializeStringEscapes.EscapeForXml(smsmtunsent.CustSenderIP)).Append("</CustSenderIP>");
			strb.Append("<PhonePat>").Append(SerializeStringEscapes.EscapeForXml(smsmtunsent.PhonePat)).Append("</PhonePat>");
			strb.Append("<MsgText>").Append(SerializeStringEscapes.EscapeForXml(smsmtunsent.MsgText)).Append("</MsgText>");
			// Timestamps are written as fourteen digits with whole-second precision, so any
			// fraction of a second is lost on the round trip; Deserialize must parse with this
			// exact pattern.
			strb.Append("<DateTimeEntry>").Append(smsmtunsent.DateTimeEntry.ToString("yyyyMMddHHmmss")).Append("</DateTimeEntry>");
			strb.Append("<DateTimeLastSendAttempt>").Append(smsmtunsent.DateTimeLastSendAttempt.ToString("yyyyMMddHHmmss")).Append("</DateTimeLastSendAttempt>");
			strb.Append("<RetryAttempts>").Append(smsmtunsent.RetryAttempts).Append("</RetryAttempts>");
			strb.Append("<DebugError>").Append(SerializeStringEscapes.EscapeForXml(smsmtunsent.DebugError)).Append("</DebugError>");
			strb.Append("</SMSMTUnsent>");
			return strb.ToString();
		}
		#endregion
		#region Deserialize
		public static CalmeFen.TableTypes.SMSMTUnsent Deserialize(string xml) {
			CalmeFen.TableTypes.SMSMTUnsent retVal=new CalmeFen.TableTypes.SMSMTUnsent();
			using(System.Xml.XmlReader reader = System.Xml.XmlReader.Create(new System.IO.StringReader(xml))) {
				// Positions the reader on the root element so that an empty root, such as the one
				// Serialize writes for null, can be detected before any child is read.
				reader.MoveToContent();
				if(reader.IsEmptyElement) {
					return null;
				}
				// Each child element is matched by name, so the element order in the XML does not
				// matter. Unknown names fall through the switch and are ignored. A field whose
				// element is absent keeps the default set by the constructor.
				while(reader.Read()) {
					if(!reader.IsStartElement()) {
						continue;
					}
					string elementName=reader.Name;
					// Steps off the start tag onto its text node, so that ReadContentAsString
					// returns the element's value rather than markup.
					reader.Read();
					switch(elementName) {
						case "SMSMTUnsentNum":
							// Numeric fields throw FormatException or OverflowException on bad
							// text, and that exception escapes the method.
							retVal.SMSMTUnsentNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "GuidMessage":
							retVal.GuidMessage=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "GuidBatch":
							retVal.GuidBatch=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "RegistrationKeyNum":
							retVal.RegistrationKeyNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "CustPatNum":
							retVal.CustPatNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "ClinicNum":
							retVal.ClinicNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "IsTimeSensitive":
							// For example, "1" gives true and "0" gives false, matching what
							// Serialize writes.
							retVal.IsTimeSensitive=(reader.ReadContentAsString()!="0");
							break;
						case "MsgType":
							retVal.MsgType=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<SmsMessageSource>();
							break;
						case "CustSenderIP":
							retVal.CustSenderIP=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "PhonePat":
							retVal.PhonePat=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "MsgText":
							retVal.MsgText=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "DateTimeEntry":
							// The null format provider selects the current culture, but the
							// pattern itself is all digits, so "yyyyMMddHHmmss" text from
							// Serialize parses back to the same second.
							retVal.DateTimeEntry=System.DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMddHHmmss",null);
							break;
						case "DateTimeLastSendAttempt":
							retVal.DateTimeLastSendAttempt=System.DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMddHHmmss",null);
							break;
						case "RetryAttempts":
							retVal.RetryAttempts=Convert.ToInt32(reader.ReadContentAsString());
							break;
						case "DebugError":
							retVal.DebugError=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
					}
				}
			}
			return retVal;
		}
		#endregion
		#region FromDataTable
		///<summary>Creates a list of SMSMTUnsents from the given DataTable.</summary>
		public static List<CalmeFen.TableTypes.SMSMTUnsent> FromDataTable(DataTable dataTable) {
			List<CalmeFen.TableTypes.SMSMTUnsent> retVal=new List<CalmeFen.TableTypes.SMSMTUnsent>();
			for(int i=0;i<dataTable.Rows.Count;i++) {
				// Any row whose conversion throws, for example an integer column holding DBNull,
				// is skipped silently. The returned list can therefore be shorter than the row
				// count. A missing column makes every row throw, which yields an empty list.
				try {
					CalmeFen.TableTypes.SMSMTUnsent smsmtunsentCur=new CalmeFen.TableTypes.SMSMTUnsent();
					smsmtunsentCur.SMSMTUnsentNum=Convert.ToInt64(dataTable.Rows[i]["SMSMTUnsentNum"]);
					smsmtunsentCur.GuidMessage=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["GuidMessage"]));
					smsmtunsentCur.GuidBatch=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["GuidBatch"]));
					smsmtunsentCur.RegistrationKeyNum=Convert.ToInt64(dataTable.Rows[i]["RegistrationKeyNum"]);
					smsmtunsentCur.CustPatNum=Convert.ToInt64(dataTable.Rows[i]["CustPatNum"]);
					smsmtunsentCur.ClinicNum=Convert.ToInt64(dataTable.Rows[i]["ClinicNum"]);
					// The stored value goes through Int16, so any nonzero number becomes true: 1
					// gives true and 0 gives false.
					smsmtunsentCur.IsTimeSensitive=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsTimeSensitive"]));
					smsmtunsentCur.MsgType=Convert.ToInt32(dataTable.Rows[i]["MsgType"]).ToEnumFromOrdinal<SmsMessageSource>();
					smsmtunsentCur.CustSenderIP=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["CustSenderIP"]));
					smsmtunsentCur.PhonePat=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["PhonePat"]));
					smsmtunsentCur.MsgText=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["MsgText"]));
					// Unlike Deserialize, timestamps here are read from their string form through
					// SIn.DateT instead of a fixed fourteen-digit pattern.
					smsmtunsentCur.DateTimeEntry=SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeEntry"]));
					smsmtunsentCur.DateTimeLastSendAttempt=SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeLastSendAttempt"]));
					smsmtunsentCur.RetryAttempts=Convert.ToInt32(dataTable.Rows[i]["RetryAttempts"]);
					smsmtunsentCur.DebugError=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["DebugError"]));
					retVal.Add(smsmtunsentCur);
				}
				catch { }
			}
			return retVal;
		}
		#endregion
		#region ListToTable
		///<summary>Converts a list to a table. Will set the table name to "SMSMTUnsent" if nothing is passed in.</summary>
		public static DataTable ListToTable(List<CalmeFen.TableTypes.SMSMTUnsent> listSMSMTUnsents,string tableName="") {
			// Both null and "" fall back to the default name; any other name, such as "Outbox", is
			// kept.
			if(String.IsNullOrEmpty(tableName)) {
				tableName="SMSMTUnsent";
			}
			DataTable table=new DataTable(tableName);
			// Columns are added without a type, and the row arrays below fill them by position, so
			// this column order must match the order of the values in each row array.
			table.Columns.Add("SMSMTUnsentNum");
			table.Columns.Add("GuidMessage");
			table.Columns.Add("GuidBatch");
			table.Columns.Add("RegistrationKeyNum");
			table.Columns.Add("CustPatNum");
			table.Columns.Add("ClinicNum");
			table.Columns.Add("IsTimeSensitive");
			table.Columns.Add("MsgType");
			table.Columns.Add("CustSenderIP");
			table.Columns.Add("PhonePat");
			table.Columns.Add("MsgText");
			table.Columns.Add("DateTimeEntry");
			table.Columns.Add("DateTimeLastSendAttempt");
			table.Columns.Add("RetryAttempts");
			table.Columns.Add("DebugError");
			// An empty list gives a table with all fifteen columns and no rows. Strings are stored
			// as they are, while numbers, booleans, the enum ordinal and timestamps go through the
			// SOut helpers.
			foreach(CalmeFen.TableTypes.SMSMTUnsent smsmtunsent in listSMSMTUnsents) {
				table.Rows.Add(new object[] {
					SOut.Long(smsmtunsent.SMSMTUnsentNum),
					smsmtunsent.GuidMessage,
					smsmtunsent.GuidBatch,
					SOut.Long(smsmtunsent.RegistrationKeyNum),
					SOut.Long(smsmtunsent.CustPatNum),
					SOut.Long(smsmtunsent.ClinicNum),
					SOut.Bool(smsmtunsent.IsTimeSensitive),
					SOut.Int(smsmtunsent.MsgType.ToOrdinalFromEnum()),
					smsmtunsent.CustSenderIP,
					smsmtunsent.PhonePat,
					smsmtunsent.MsgText,
					SOut.DateT(smsmtunsent.DateTimeEntry,false),
					SOut.DateT(smsmtunsent.DateTimeLastSendAttempt,false),
					SOut.Int(smsmtunsent.RetryAttempts),
					smsmtunsent.DebugError,
				});
			}
			return table;
		}
		#endregion
	}
}
