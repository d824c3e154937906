/*
 * Converts web-scheduling reminder records between objects, XML strings and DataTables. Serialize
 * writes each field as a child element, with booleans as 1 or 0, dates in the "yyyy-MM-dd
 * HH:mm:ss.fff" pattern and the RSVP status as its ordinal. Deserialize reads the same element
 * names and reverses each conversion, so the two methods must change together. FromDataTable
 * builds objects from table rows by column name, and ListToTable builds a table using those same
 * column names. All methods are static and share no state, so they can be called in any order.
 */
using CodeBase;
using DataConnectionBase;
using CalmeFen.Extensions;
using WeldaNex;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;

namespace CalmeFen.Serializing
{
	/// <summary>
	/// Stateless set of static conversions for TableTypes.WebSchedReminder. Each field list here
	/// (XML elements, switch cases, table columns, row values) names the same fields, so adding a
	/// field means touching every method.
	/// </summary>
	public class WebSchedReminder
	{
		/// <summary>
		/// Builds the XML by plain string appends rather than an XmlWriter. Only the string fields
		/// pass through EscapeForXml; numbers, flags and dates are appended as their text and need
		/// no escaping.
		/// </summary>
		public static string Serialize(TableTypes.WebSchedReminder webschedreminder)
		{
			// A null record becomes the self-closing root element, which Deserialize turns back
			// into null, so null survives a round trip.
			if (webschedreminder==null){
				StringBuilder sbNull=new StringBuilder();
				sbNull.Append("<WebSchedReminder/>");
				return sbNull.ToString();
			}
			StringBuilder strbuild=new StringBuilder();
			strbuild.Append("<WebSchedReminder>");
			strbuild.Append("<WebSchedReminderNum>")           .Append(webschedreminder.WebSchedReminderNum)           .Append("</WebSchedReminderNum>");
			strbuild.Append("<RegistrationKeyNum>")            .Append(webschedreminder.RegistrationKeyNum)            .Append("</RegistrationKeyNum>");
			strbuild.Append("<ClinicNum>")                     .Append(webschedreminder.ClinicNum)                     .Append("</ClinicNum>");
			// Flags are written as 1 or 0 rather than True/False, and Deserialize treats any text
			// except "0" as true.
			strbuild.Append("<IsForSms>")					   .Append(webschedreminder.IsForSms?1:0)					 .Append("</IsForSms>");
			strbuild.Append("<IsForEmail>")					   .Append(webschedreminder.IsForEmail?1:0)					 .Append("</IsForEmail>");
			strbuild.Append("<RecallNum>")                     .Append(webschedreminder.RecallNum)                     .Append("</RecallNum>");
			strbuild.Append("<PhonePat>")                      .Append(SerializeStringEscapes.EscapeForXml(webschedreminder.PhonePat))                      .Append("</PhonePat>");
			strbuild.Append("<EmailPat>")                      .Append(SerializeStringEscapes.EscapeForXml(webschedreminder.EmailPat))                      .Append("</EmailPat>");
			strbuild.Append("<ShortGUID>")                     .Append(SerializeStringEscapes.EscapeForXml(webschedreminder.ShortGUID))                     .Append("</ShortGUID>");
			strbuild.Append("<MsgTextToMobileTemplate>")       .Append(SerializeStringEscapes.EscapeForXml(webschedreminder.MsgTextToMobileTemplate))       .Append("</MsgTextToMobileTemplate>");
			strbuild.Append("<MsgTextToMobile>")               .Append(SerializeStringEscapes.EscapeForXml(webschedreminder.MsgTextToMobile))               .Append("</MsgTextToMobile>");
			strbuild.Append("<EmailSubjTemplate>")             .Append(SerializeStringEscapes.EscapeForXml(webschedreminder.EmailSubjTemplate))             .Append("</EmailSubjTemplate>");
			strbuild.Append("<EmailSubj>")                     .Append(SerializeStringEscapes.EscapeForXml(webschedreminder.EmailSubj))                     .Append("</EmailSubj>");
			strbuild.Append("<EmailTextTemplate>")             .Append(SerializeStringEscapes.EscapeForXml(webschedreminder.EmailTextTemplate))             .Append("</EmailTextTemplate>");
			strbuild.Append("<EmailText>")                     .Append(SerializeStringEscapes.EscapeForXml(webschedreminder.EmailText))                     .Append("</EmailText>");
			// The date pattern here must match the pattern given to ParseExact in Deserialize
			// character for character, or reading the XML back throws. Milliseconds are kept, so a
			// value such as 2:05:09.250 PM is written as "14:05:09.250".
			strbuild.Append("<DateTimeEntryHQ>")               .Append(webschedreminder.DateTimeEntryHQ.ToString("yyyy-MM-dd HH:mm:ss.fff"))               .Append("</DateTimeEntryHQ>");
			strbuild.Append("<DateTimeRSVP>")                  .Append(webschedreminder.DateTimeRSVP.ToString("yyyy-MM-dd HH:mm:ss.fff"))                  .Append("</DateTimeRSVP>");
			// The status is stored as its ordinal number, not its name, so Deserialize rebuilds it
			// with ToEnumFromOrdinal on the same enum.
			strbuild.Append("<RSVPStatus>")                    .Append(webschedreminder.RSVPStatus.ToOrdinalFromEnum<RSVPStatusCodes>())                        .Append("</RSVPStatus>");
			strbuild.Append("<ResponseDescript>")              .Append(SerializeStringEscapes.EscapeForXml(webschedreminder.ResponseDescript))              .Append("</ResponseDescript>");
			strbuild.Append("<DateTimeFirstVisited>")          .Append(webschedreminder.DateTimeFirstVisited.ToString("yyyy-MM-dd HH:mm:ss.fff"))          .Append("</DateTimeFirstVisited>");
			strbuild.Append("</WebSchedReminder>");
			return strbuild.ToString();
		}

		/// <summary>
		/// Expects the shape Serialize produces. A fresh object is filled only from recognized
		/// element names, so unknown elements are skipped and missing ones leave the field at its
		/// default.
		/// </summary>
		public static TableTypes.WebSchedReminder Deserialize(string xml)
		{
			TableTypes.WebSchedReminder webschedreminder=new TableTypes.WebSchedReminder();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				// Moves past any declaration or whitespace to the root element, so IsEmptyElement
				// below tests the root itself.
				reader.MoveToContent();
				// Only an empty root yields null; a root with no children still returns a default
				// object.
				if(reader.IsEmptyElement){//<WebSchedReminder />
					return null;
				}
				// The first Read steps from the root to its first child, and the loop then visits
				// every later node until the document ends.
				while(reader.Read()) {
					if(reader.IsStartElement()) {
						// The name must be captured before the next Read, since that call moves
						// the reader off the start element.
						string str=reader.Name;
						// Steps onto the element's text node so ReadContentAsString returns that
						// element's value.
						reader.Read();
						switch(str) {
							case "WebSchedReminderNum":               webschedreminder.WebSchedReminderNum=Convert.ToInt64    (reader.ReadContentAsString()); break;
							case "RegistrationKeyNum":                webschedreminder.RegistrationKeyNum=Convert.ToInt64     (reader.ReadContentAsString()); break;
							case "ClinicNum":                         webschedreminder.ClinicNum=Convert.ToInt64              (reader.ReadContentAsString()); break;
							// Compares against "0" only, so "1", "true" or any other text all
							// become true.
							case "IsForSms":						  webschedreminder.IsForSms=reader.ReadContentAsString()!="0"; break;
							case "IsForEmail":						  webschedreminder.IsForEmail=reader.ReadContentAsString()!="0"; break;
							case "RecallNum":                         webschedreminder.RecallNum=Convert.ToInt64              (reader.ReadContentAsString()); break;
							case "PhonePat":                          webschedreminder.PhonePat=SerializeStringEscapes.ReplaceEscapes               (reader.ReadContentAsString()); break;
							case "EmailPat":                          webschedreminder.EmailPat=SerializeStringEscapes.ReplaceEscapes               (reader.ReadContentAsString()); break;
							case "ShortGUID":                         webschedreminder.ShortGUID=SerializeStringEscapes.ReplaceEscapes              (reader.ReadContentAsString()); break;
							case "MsgTextToMobileTemplate":           webschedreminder.MsgTextToMobileTemplate=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()); break;
							case "MsgTextToMobile":                   webschedreminder.MsgTextToMobile=SerializeStringEscapes.ReplaceEscapes        (reader.ReadContentAsString()); break;
							case "EmailSubjTemplate":                 webschedreminder.EmailSubjTemplate=SerializeStringEscapes.ReplaceEscapes      (reader.ReadContentAsString()); break;
							case "EmailSubj":                         webschedreminder.EmailSubj=SerializeStringEscapes.ReplaceEscapes              (reader.ReadContentAsString()); break;
							case "EmailTextTemplate":                 webschedreminder.EmailTextTemplate=SerializeStringEscapes.ReplaceEscapes      (reader.ReadContentAsString()); break;
							case "EmailText":                         webschedreminder.EmailText=SerializeStringEscapes.ReplaceEscapes              (reader.ReadContentAsString()); break;
							// ParseExact throws unless the text matches the pattern exactly.
							// Passing null as the format provider means the current culture is
							// used.
							case "DateTimeEntryHQ":                   webschedreminder.DateTimeEntryHQ=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd HH:mm:ss.fff",null); break;
							case "DateTimeRSVP":                      webschedreminder.DateTimeRSVP=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd HH:mm:ss.fff",null); break;
							// The text is parsed as an int first, then mapped back to the enum
							// member with that ordinal, mirroring Serialize.
							case "RSVPStatus":                        webschedreminder.RSVPStatus=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<RSVPStatusCodes>(); break;
							case "ResponseDescript":                  webschedreminder.ResponseDescript=SerializeStringEscapes.ReplaceEscapes       (reader.ReadContentAsString()); break;
							case "DateTimeFirstVisited":              webschedreminder.DateTimeFirstVisited=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd HH:mm:ss.fff",null); break;
						}
					}
				}
			}
			return webschedreminder;
		}

		/// <summary>Fills the object with strings from a DataTable.</summary>
		public static List<TableTypes.WebSchedReminder> FromDataTable(DataTable dataTable)
		{
			List<TableTypes.WebSchedReminder> retVal=new List<TableTypes.WebSchedReminder>();
			// Each row is converted on its own, and the resulting list keeps the order of the
			// rows.
			for(int i = 0;i<dataTable.Rows.Count;i++){
				// Any exception while converting a row, such as a missing column or a value that
				// will not convert, drops that row silently. The returned list can therefore be
				// shorter than the table.
				try {
					TableTypes.WebSchedReminder webschedreminder = new TableTypes.WebSchedReminder();
					webschedreminder.WebSchedReminderNum = Convert.ToInt64(dataTable.Rows[i]["WebSchedReminderNum"]);
					webschedreminder.RegistrationKeyNum = Convert.ToInt64(dataTable.Rows[i]["RegistrationKeyNum"]);
					webschedreminder.ClinicNum = Convert.ToInt64(dataTable.Rows[i]["ClinicNum"]);
					// The cell is converted to a short first, then any nonzero value becomes true.
					// For example, "1" gives 1, which gives true, and "0" gives false.
					webschedreminder.IsForSms=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsForSms"]));
					webschedreminder.IsForEmail=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsForEmail"]));
					webschedreminder.RecallNum = Convert.ToInt64(dataTable.Rows[i]["RecallNum"]);
					// Convert.ToString turns a database null into an empty string before
					// ReplaceEscapes runs, so these fields are not left null for a null cell.
					webschedreminder.PhonePat = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["PhonePat"]));
					webschedreminder.EmailPat = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["EmailPat"]));
					webschedreminder.ShortGUID = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ShortGUID"]));
					webschedreminder.MsgTextToMobileTemplate = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["MsgTextToMobileTemplate"]));
					webschedreminder.MsgTextToMobile = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["MsgTextToMobile"]));
					webschedreminder.EmailSubjTemplate = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["EmailSubjTemplate"]));
					webschedreminder.EmailSubj = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["EmailSubj"]));
					webschedreminder.EmailTextTemplate = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["EmailTextTemplate"]));
					webschedreminder.EmailText = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["EmailText"]));
					webschedreminder.DateTimeEntryHQ = SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeEntryHQ"]));
					webschedreminder.DateTimeRSVP = SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeRSVP"]));
					// The cell must hold the enum ordinal as a number, the same form ListToTable
					// writes through SOut.Int.
					webschedreminder.RSVPStatus = Convert.ToInt32(dataTable.Rows[i]["RSVPStatus"]).ToEnumFromOrdinal<RSVPStatusCodes>();
					webschedreminder.ResponseDescript = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ResponseDescript"]));
					webschedreminder.DateTimeFirstVisited = SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeFirstVisited"]));
					retVal.Add(webschedreminder);
				}
				catch {
				}
			}
			return retVal;
		}

		///<summary>Converts a list of WebSchedReminders into a DataTable.</summary>
		public static DataTable ListToTable(List<TableTypes.WebSchedReminder> listWebSchedReminders,string tableName="") {
			// Both a null and an empty name fall back to "WebSchedReminder" as the table name.
			if(string.IsNullOrEmpty(tableName)) {
				tableName="WebSchedReminder";
			}
			DataTable retVal = new DataTable(tableName);
			retVal.Columns.Add("WebSchedReminderNum");
			retVal.Columns.Add("RegistrationKeyNum");
			retVal.Columns.Add("ClinicNum");
			retVal.Columns.Add("IsForSms");
			retVal.Columns.Add("IsForEmail");
			retVal.Columns.Add("RecallNum");
			retVal.Columns.Add("PhonePat");
			retVal.Columns.Add("EmailPat");
			retVal.Columns.Add("ShortGUID");
			retVal.Columns.Add("MsgTextToMobileTemplate");
			retVal.Columns.Add("MsgTextToMobile");
			retVal.Columns.Add("EmailSubjTemplate");
			retVal.Columns.Add("EmailSubj");
			retVal.Columns.Add("EmailTextTemplate");
			retVal.Columns.Add("EmailText");
			retVal.Columns.Add("DateTimeEntryHQ");
			retVal.Columns.Add("DateTimeRSVP");
			retVal.Columns.Add("RSVPStatus");
			retVal.Columns.Add("ResponseDescript");
			retVal.Columns.Add("DateTimeFirstVisited");
			// Rows.Add matches values to columns by position, so this argument order must follow
			// the Columns.Add order above. Swapping either list would silently put values under
			// the wrong headings.
			foreach(TableTypes.WebSchedReminder webschedreminder in listWebSchedReminders) {
				// String fields are added as they are, without the XML escaping that Serialize
				// applies.
				retVal.Rows.Add(    SOut.Long    (webschedreminder.WebSchedReminderNum),
				                    SOut.Long    (webschedreminder.RegistrationKeyNum),
				                    SOut.Long    (webschedreminder.ClinicNum),
				                    SOut.Bool    (webschedreminder.IsForSms),
				                    SOut.Bool    (webschedreminder.IsForEmail),
				                    SOut.Long    (webschedreminder.RecallNum),
				                    webschedreminder.PhonePat,
				                    webschedreminder.EmailPat,
				                    webschedreminder.ShortGUID,
				                    webschedreminder.MsgTextToMobileTemplate,
				                    webschedreminder.MsgTextToMobile,
				                    webschedreminder.EmailSubjTemplate,
				                    webschedreminder.EmailSubj,
				                    webschedreminder.EmailTextTemplate,
				                    webschedreminder.EmailText,
				                    SOut.DateT   (webschedreminder.DateTimeEntryHQ,false),
				                    SOut.DateT   (webschedreminder.DateTimeRSVP,false),
				                    SOut.Int     (webschedreminder.RSVPStatus.ToOrdinalFromEnum<RSVPStatusCodes>()),
				                    webschedreminder.ResponseDescript,
				                    SOut.DateT   (webschedreminder.DateTimeFirstVisited,false) 
					);
			}
			return retVal;
		}

	}
}
