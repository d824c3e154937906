/*
 * Converts ConfirmationTerminated records between the object form, an XML string and a DataTable.
 * Serialize and Deserialize are a matched pair: element names, the 1/0 booleans, the 14-digit
 * timestamp format and the enum ordinals must agree on both sides. A self-closing root element
 * stands for a null record in both directions. FromDataTable reads rows by column name, and
 * ListToTable builds a table with the same column names in a fixed order that each row's values
 * must follow. All methods are static and share no state, so calls can happen in any order.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using DataConnectionBase;
using CalmeFen.Extensions;
using CalmeFen.TableTypes;
using RSVPStatusCodes=WeldaNex.RSVPStatusCodes;

namespace CalmeFen.Serializing {
	/// <summary>
	/// Stateless helper class whose methods each take their input as a parameter and return a new
	/// string, object, list or table.
	/// </summary>
	public class ConfirmationTerminated {
		/// <summary>
		/// Builds the XML by hand with a StringBuilder, one child element per field, so adding a
		/// field to the record means adding it here, in Deserialize's switch, in FromDataTable and
		/// in ListToTable.
		/// </summary>
		public static string Serialize( TableTypes.ConfirmationTerminated confirmationterminated ) {
			StringBuilder strbuild=new StringBuilder();
			// A null record becomes a lone self-closing root element, which Deserialize recognizes
			// and turns back into null.
			if( confirmationterminated==null ) {
				strbuild.Append("<ConfirmationTerminated />");
				return strbuild.ToString();
			}
			strbuild.Append("<ConfirmationTerminated>");
			// Numeric fields are appended as their plain ToString text, which Deserialize reads
			// back with Convert.ToInt64 or Convert.ToInt32.
			strbuild.Append("<ConfirmationTerminatedNum>").Append(confirmationterminated.ConfirmationTerminatedNum).Append("</ConfirmationTerminatedNum>");
			strbuild.Append("<ClinicNum>").Append(confirmationterminated.ClinicNum).Append("</ClinicNum>");
			// Booleans are written as 1 or 0 rather than true/false; for example IsForSms=true
			// gives "<IsForSms>1</IsForSms>".
			strbuild.Append("<IsForSms>").Append(confirmationterminated.IsForSms?1:0).Append("</IsForSms>");
			strbuild.Append("<IsForEmail>").Append(confirmationterminated.IsForEmail?1:0).Append("</IsForEmail>");
			strbuild.Append("<ApptNum>").Append(confirmationterminated.ApptNum).Append("</ApptNum>");
			// Free-text fields go through EscapeForXml so characters such as angle brackets in a
			// message cannot break the element structure; Deserialize pairs this with
			// ReplaceEscapes.
			strbuild.Append("<PhonePat>").Append(SerializeStringEscapes.EscapeForXml(confirmationterminated.PhonePat)).Append("</PhonePat>");
			// Timestamps use a fixed 14-digit format with no fractional seconds or time zone, so
			// milliseconds are dropped; for example 3:04:05.678 PM on day 9 of month 1 in year
			// 2000 becomes "20000109150405" and reads back as 15:04:05.000.
			strbuild.Append("<DateTimeConfirmExpire>").Append(confirmationterminated.DateTimeConfirmExpire.ToString("yyyyMMddHHmmss")).Append("</DateTimeConfirmExpire>");
			strbuild.Append("<SecondsFromEntryToExpire>").Append(confirmationterminated.SecondsFromEntryToExpire).Append("</SecondsFromEntryToExpire>");
			strbuild.Append("<ShortGUID>").Append(SerializeStringEscapes.EscapeForXml(confirmationterminated.ShortGUID)).Append("</ShortGUID>");
			strbuild.Append("<ConfirmCode>").Append(SerializeStringEscapes.EscapeForXml(confirmationterminated.ConfirmCode)).Append("</ConfirmCode>");
			strbuild.Append("<MsgTextToMobileTemplate>").Append(SerializeStringEscapes.EscapeForXml(confirmationterminated.MsgTextToMobileTemplate)).Append("</MsgTextToMobileTemplate>");
			strbuild.Append("<MsgTextToMobile>").Append(SerializeStringEscapes.EscapeForXml(confirmationterminated.MsgTextToMobile)).Append("</MsgTextToMobile>");
			strbuild.Append("<DateTimePendingEntryHQ>").Append(confirmationterminated.DateTimePendingEntryHQ.ToString("yyyyMMddHHmmss")).Append("</DateTimePendingEntryHQ>");
			strbuild.Append("<DateTimeRSVP>").Append(confirmationterminated.DateTimeRSVP.ToString("yyyyMMddHHmmss")).Append("</DateTimeRSVP>");
			// The enum is written as its ordinal number rather than its name, so Deserialize and
			// FromDataTable must convert the number back with ToEnumFromOrdinal for the same enum
			// type.
			strbuild.Append("<RSVPStatus>").Append(confirmationterminated.RSVPStatus.ToOrdinalFromEnum<RSVPStatusCodes>()).Append("</RSVPStatus>");
			strbuild.Append("<ResponseDescript>").Append(SerializeStringEscapes.EscapeForXml(confirmationterminated.ResponseDescript)).Append("</ResponseDescript>");
			strbuild.Append("<GuidMessageToMobile>").Append(SerializeStringEscapes.EscapeForXml(confirmationterminated.GuidMessageToMobile)).Append("</GuidMessageToMobile>");
			strbuild.Append("<EmailSubjTemplate>").Append(SerializeStringEscapes.EscapeForXml(confirmationterminated.EmailSubjTemplate)).Append("</EmailSubjTemplate>");
			strbuild.Append("<EmailSubj>").Append(SerializeStringEscapes.EscapeForXml(confirmationterminated.EmailSubj)).Append("</EmailSubj>");
			strbuild.Append("<EmailTextTemplate>").Append(SerializeStringEscapes.EscapeForXml(confirmationterminated.EmailTextTemplate)).Append("</EmailTextTemplate>");
			strbuild.Append("<EmailText>").Append(SerializeStringEscapes.EscapeForXml(confirmationterminated.EmailText)).Append("</EmailText>");
			strbuild.Append("<GuidMessageFromMobile>").Append(SerializeStringEscapes.EscapeForXml(confirmationterminated.GuidMessageFromMobile)).Append("</GuidMessageFromMobile>");
			strbuild.Append("<DateTimeTerminatedEntryHQ>").Append(confirmationterminated.DateTimeTerminatedEntryHQ.ToString("yyyyMMddHHmmss")).Append("</DateTimeTerminatedEntryHQ>");
			strbuild.Append("<MsgTextFromMobile>").Append(SerializeStringEscapes.EscapeForXml(confirmationterminated.MsgTextFromMobile)).Append("</MsgTextFromMobile>");
			strbuild.Append("<RegistrationKeyNum>").Append(confirmationterminated.RegistrationKeyNum).Append("</RegistrationKeyNum>");
			strbuild.Append("<DateTimeTransmit>").Append(confirmationterminated.DateTimeTransmit.ToString("yyyyMMddHHmmss")).Append("</DateTimeTransmit>");
			strbuild.Append("<DateTimeExpired>").Append(confirmationterminated.DateTimeExpired.ToString("yyyyMMddHHmmss")).Append("</DateTimeExpired>");
			strbuild.Append("</ConfirmationTerminated>");
			return strbuild.ToString();
		}

		/// <summary>
		/// Reads the XML in a single forward pass and sets only the fields whose elements it meets,
		/// so any element that is missing leaves that field at the value the record's constructor
		/// gives it, and unknown element names are ignored.
		/// </summary>
		public static CalmeFen.TableTypes.ConfirmationTerminated Deserialize( string xml ) {
			// The reader is disposed by the using block even when a conversion below throws, and
			// such an exception is not caught here but passes to the caller.
			using( XmlReader reader=XmlReader.Create(new StringReader(xml)) ) {
				CalmeFen.TableTypes.ConfirmationTerminated confirmationterminated=new CalmeFen.TableTypes.ConfirmationTerminated();
				// MoveToContent skips any XML declaration, comments and whitespace so that the
				// reader sits on the root element before the null check.
				reader.MoveToContent();
				if( reader.IsEmptyElement ) { //The root node is self-closing, which in this context means null
					return null;
				}
				// Starting on the root, the first Read moves into the first child, so the root
				// element itself never reaches the switch.
				while(reader.Read()) {
					// IsStartElement also skips whitespace, so indented XML still lines up each
					// field element here.
					if(reader.IsStartElement()){
						string elementName=reader.Name;
						// Steps from the start tag onto its text node so ReadContentAsString
						// returns the field's value rather than failing on the element node.
						reader.Read();
						// Matching is case-sensitive on the exact element names Serialize writes.
						switch(elementName){
							case "ConfirmationTerminatedNum":
								confirmationterminated.ConfirmationTerminatedNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "ClinicNum":
								confirmationterminated.ClinicNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "IsForSms":
								// Any text other than "0" counts as true, so "1", "true" or even
								// "no" all set the flag.
								confirmationterminated.IsForSms=reader.ReadContentAsString()!="0";
								break;
							case "IsForEmail":
								confirmationterminated.IsForEmail=reader.ReadContentAsString()!="0";
								break;
							case "ApptNum":
								confirmationterminated.ApptNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "PhonePat":
								confirmationterminated.PhonePat=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "DateTimeConfirmExpire":
								// Parsing must use exactly the format Serialize writes; a value
								// with separators, such as "2000-01-09 15:04:05", throws
								// FormatException.
								confirmationterminated.DateTimeConfirmExpire=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMddHHmmss",null);
								break;
							case "SecondsFromEntryToExpire":
								confirmationterminated.SecondsFromEntryToExpire=Convert.ToInt32(reader.ReadContentAsString());
								break;
							case "ShortGUID":
								confirmationterminated.ShortGUID=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "ConfirmCode":
								confirmationterminated.ConfirmCode=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "MsgTextToMobileTemplate":
								confirmationterminated.MsgTextToMobileTemplate=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "MsgTextToMobile":
								confirmationterminated.MsgTextToMobile=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "DateTimePendingEntryHQ":
								confirmationterminated.DateTimePendingEntryHQ=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMddHHmmss",null);
								break;
							case "DateTimeRSVP":
								confirmationterminated.DateTimeRSVP=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMddHHmmss",null);
								break;
							case "RSVPStatus":
								// The stored number is mapped back to a member of the enum by its
								// position, matching ToOrdinalFromEnum in Serialize and
								// ListToTable.
								confirmationterminated.RSVPStatus=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<RSVPStatusCodes>();
								break;
							case "ResponseDescript":
								confirmationterminated.ResponseDescript=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "GuidMessageToMobile":
								confirmationterminated.GuidMessageToMobile=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "EmailSubjTemplate":
								confirmationterminated.EmailSubjTemplate=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "EmailSubj":
								confirmationterminated.EmailSubj=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "EmailTextTemplate":
								confirmationterminated.EmailTextTemplate=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "EmailText":
								confirmationterminated.EmailText=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "GuidMessageFromMobile":
								confirmationterminated.GuidMessageFromMobile=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "DateTimeTerminatedEntryHQ":
								confirmationterminated.DateTimeTerminatedEntryHQ=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMddHHmmss",null);
								break;
							case "MsgTextFromMobile":
								confirmationterminated.MsgTextFromMobile=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "RegistrationKeyNum":
								confirmationterminated.RegistrationKeyNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "DateTimeTransmit":
								confirmationterminated.DateTimeTransmit=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMddHHmmss",null);
								break;
							case "DateTimeExpired":
								confirmationterminated.DateTimeExpired=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMddHHmmss",null);
								break;
						}
					}
				}
				// Returns a record even when the root holds no recognized children, in which case
				// every field keeps its constructor value.
				return confirmationterminated;
			}
		}

		/// <summary>
		/// Converts each DataRow into a record by column name; the result can be shorter than the
		/// table because a row that fails to convert is dropped.
		/// </summary>
		public static List<TableTypes.ConfirmationTerminated> FromDataTable(DataTable dataTable) {
			List<TableTypes.ConfirmationTerminated> listObjects=new List<TableTypes.ConfirmationTerminated>();
			for(int i=0;i<dataTable.Rows.Count;i++) {
				// The empty catch skips the whole row on any error, such as a missing column or a
				// DBNull in a numeric column (Convert.ToInt64 throws InvalidCastException on
				// DBNull), so no partial record is ever added.
				try {
					TableTypes.ConfirmationTerminated confirmationterminatedCur=new TableTypes.ConfirmationTerminated();
					confirmationterminatedCur.ConfirmationTerminatedNum=          Convert.ToInt64(dataTable.Rows[i]["ConfirmationTerminatedNum"]);
					confirmationterminatedCur.ClinicNum=                          Convert.ToInt64(dataTable.Rows[i]["ClinicNum"]);
					// Goes through Int16 first so a stored 0/1 value, whether numeric or the text
					// "1", becomes a boolean; any nonzero number is true.
					confirmationterminatedCur.IsForSms=                           Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsForSms"]));
					confirmationterminatedCur.IsForEmail=                         Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsForEmail"]));
					confirmationterminatedCur.ApptNum=                            Convert.ToInt64(dataTable.Rows[i]["ApptNum"]);
					// Convert.ToString turns DBNull into an empty string, so null text columns do
					// not drop the row.
					confirmationterminatedCur.PhonePat=                           SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["PhonePat"]));
					// Dates are read from the column's text form through SIn.DateT rather than
					// cast, so the column can hold either a DateTime or a string.
					confirmationterminatedCur.DateTimeConfirmExpire=              SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeConfirmExpire"]));
					confirmationterminatedCur.SecondsFromEntryToExpire=           Convert.ToInt32(dataTable.Rows[i]["SecondsFromEntryToExpire"]);
					confirmationterminatedCur.ShortGUID=                          SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ShortGUID"]));
					confirmationterminatedCur.ConfirmCode=                        SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ConfirmCode"]));
					confirmationterminatedCur.MsgTextToMobileTemplate=            SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["MsgTextToMobileTemplate"]));
					confirmationterminatedCur.MsgTextToMobile=                    SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["MsgTextToMobile"]));
					confirmationterminatedCur.DateTimePendingEntryHQ=             SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimePendingEntryHQ"]));
					confirmationterminatedCur.DateTimeRSVP=                       SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeRSVP"]));
					// The column holds the enum's ordinal, as ListToTable writes it, and it is
					// converted back by position.
					confirmationterminatedCur.RSVPStatus=                         Convert.ToInt32(dataTable.Rows[i]["RSVPStatus"]).ToEnumFromOrdinal<RSVPStatusCodes>();
					confirmationterminatedCur.ResponseDescript=                   SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ResponseDescript"]));
					confirmationterminatedCur.GuidMessageToMobile=                SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["GuidMessageToMobile"]));
					confirmationterminatedCur.EmailSubjTemplate=                  SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["EmailSubjTemplate"]));
					confirmationterminatedCur.EmailSubj=                          SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["EmailSubj"]));
					confirmationterminatedCur.EmailTextTemplate=                  SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["EmailTextTemplate"]));
					confirmationterminatedCur.EmailText=                          SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["EmailText"]));
					confirmationterminatedCur.GuidMessageFromMobile=              SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["GuidMessageFromMobile"]));
					confirmationterminatedCur.DateTimeTerminatedEntryHQ=          SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeTerminatedEntryHQ"]));
					confirmationterminatedCur.MsgTextFromMobile=                  SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["MsgTextFromMobile"]));
					confirmationterminatedCur.RegistrationKeyNum=                 Convert.ToInt64(dataTable.Rows[i]["RegistrationKeyNum"]);
					confirmationterminatedCur.DateTimeTransmit=                   SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeTransmit"]));
					confirmationterminatedCur.DateTimeExpired=                    SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeExpired"]));
					listObjects.Add(confirmationterminatedCur);
				}
				catch(Exception) {
				}
			}
			// An empty table, or one whose every row fails, yields an empty list rather than null.
			return listObjects;
		}

		/// <summary>
		/// Produces one row per record, with columns in the same order as the values passed to
		/// Rows.Add below; an empty list gives a table with all columns and no rows.
		/// </summary>
		public static DataTable ListToTable(List<TableTypes.ConfirmationTerminated> listConfirmationTerminateds,string tableName="") {
			// An empty or null name falls back to the record type's name, so callers can omit the
			// argument.
			if(string.IsNullOrEmpty(tableName)) {
				tableName="ConfirmationTerminated";
			}
			// Columns are added without a data type, so each one defaults to string and every
			// value below is stored as text.
			DataTable table=new DataTable(tableName);
			table.Columns.Add("ConfirmationTerminatedNum");
			table.Columns.Add("ClinicNum");
			table.Columns.Add("IsForSms");
			table.Columns.Add("IsForEmail");
			table.Columns.Add("ApptNum");
			table.Columns.Add("PhonePat");
			table.Columns.Add("DateTimeConfirmExpire");
			table.Columns.Add("SecondsFromEntryToExpire");
			table.Columns.Add("ShortGUID");
			table.Columns.Add("ConfirmCode");
			table.Columns.Add("MsgTextToMobileTemplate");
			table.Columns.Add("MsgTextToMobile");
			table.Columns.Add("DateTimePendingEntryHQ");
			table.Columns.Add("DateTimeRSVP");
			table.Columns.Add("RSVPStatus");
			table.Columns.Add("ResponseDescript");
			table.Columns.Add("GuidMessageToMobile");
			table.Columns.Add("EmailSubjTemplate");
			table.Columns.Add("EmailSubj");
			table.Columns.Add("EmailTextTemplate");
			table.Columns.Add("EmailText");
			table.Columns.Add("GuidMessageFromMobile");
			table.Columns.Add("DateTimeTerminatedEntryHQ");
			table.Columns.Add("MsgTextFromMobile");
			table.Columns.Add("RegistrationKeyNum");
			table.Columns.Add("DateTimeTransmit");
			table.Columns.Add("DateTimeExpired");
			foreach(TableTypes.ConfirmationTerminated confirmationterminated in listConfirmationTerminateds) {
				// Rows.Add assigns values by position, so the order of these arguments must match
				// the Columns.Add order above exactly; 27 columns and 27 values. Free-text fields
				// are stored as they are, without the escaping Serialize applies, while numbers,
				// booleans, dates and the enum ordinal are formatted through the SOut helpers.
				table.Rows.Add(
					SOut.Long(confirmationterminated.ConfirmationTerminatedNum),
					SOut.Long(confirmationterminated.ClinicNum),
					SOut.Bool(confirmationterminated.IsForSms),
					SOut.Bool(confirmationterminated.IsForEmail),
					SOut.Long(confirmationterminated.ApptNum),
					confirmationterminated.PhonePat,
					SOut.DateT(confirmationterminated.DateTimeConfirmExpire,false),
					SOut.Int(confirmationterminated.SecondsFromEntryToExpire),
					confirmationterminated.ShortGUID,
					confirmationterminated.ConfirmCode,
					confirmationterminated.MsgTextToMobileTemplate,
					confirmationterminated.MsgTextToMobile,
					SOut.DateT(confirmationterminated.DateTimePendingEntryHQ,false),
					SOut.DateT(confirmationterminated.DateTimeRSVP,false),
					SOut.Int(confirmationterminated.RSVPStatus.ToOrdinalFromEnum<RSVPStatusCodes>()),
					confirmationterminated.ResponseDescript,
					confirmationterminated.GuidMessageToMobile,
					confirmationterminated.EmailSubjTemplate,
					confirmationterminated.EmailSubj,
					confirmationterminated.EmailTextTemplate,
					confirmationterminated.EmailText,
					confirmationterminated.GuidMessageFromMobile,
					SOut.DateT(confirmationterminated.DateTimeTerminatedEntryHQ,false),
					confirmationterminated.MsgTextFromMobile,
					SOut.Long(confirmationterminated.RegistrationKeyNum),
					SOut.DateT(confirmationterminated.DateTimeTransmit,false),
					SOut.DateT(confirmationterminated.DateTimeExpired,false)
				);
			}
			// The returned table is a new object that does not refer back to the list, so changing
			// the list afterwards does not change the table's rows.
			return table;
		}
	}
}
