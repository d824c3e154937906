/*
 * Converts WeldaNex.ConfirmationRequest objects to and from two forms: a hand-built XML string and
 * a System.Data.DataTable. Serialize and Deserialize are a matched pair. Each field becomes a
 * child element named after it. Deserialize matches elements by name, so element order does not
 * matter. FromDataTable and ListToTable are the table-side pair and share the same column names.
 * Each method is static and works only on its arguments, with no shared state.
 */
namespace CalmeFen.Serializing {
	public class ConfirmationRequest {
		/// <summary>
		/// Builds the XML by appending text line by line, with tab-indented children and CRLF line
		/// ends. Strings go through SerializeStringEscapes.EscapeForXml. Booleans are written as 1
		/// or 0 and dates as fixed 14-digit stamps, which are the forms Deserialize reads back.
		/// </summary>
		public static string Serialize(WeldaNex.ConfirmationRequest confirmationrequest) {
			System.Text.StringBuilder sb=new System.Text.StringBuilder();
			// A null request is written as an empty self-closing root element. Deserialize checks
			// for exactly that shape and returns null, so null survives the round trip.
			if(confirmationrequest==null) {
				sb.Append("<ConfirmationRequest\r\n/>\r\n");
				return sb.ToString();
			}
			sb.Append("<ConfirmationRequest>\r\n");
			sb.Append("	<ConfirmationRequestNum>").Append(confirmationrequest.ConfirmationRequestNum).Append("</ConfirmationRequestNum>\r\n");
			sb.Append("	<ClinicNum>").Append(confirmationrequest.ClinicNum).Append("</ClinicNum>\r\n");
			// Booleans are written as the digits 1 and 0 rather than true/false. Deserialize
			// treats any text other than "0" as true.
			sb.Append("	<IsForSms>").Append(confirmationrequest.IsForSms?1:0).Append("</IsForSms>\r\n");
			sb.Append("	<IsForEmail>").Append(confirmationrequest.IsForEmail?1:0).Append("</IsForEmail>\r\n");
			sb.Append("	<PatNum>").Append(confirmationrequest.PatNum).Append("</PatNum>\r\n");
			sb.Append("	<ApptNum>").Append(confirmationrequest.ApptNum).Append("</ApptNum>\r\n");
			// Only string fields pass through EscapeForXml. Numbers, flags and date stamps can't
			// contain markup characters, so they are appended raw.
			sb.Append("	<PhonePat>").Append(SerializeStringEscapes.EscapeForXml(confirmationrequest.PhonePat)).Append("</PhonePat>\r\n");
			// The pattern yields four year digits, then two digits each for month, day, hour,
			// minute and second. Deserialize's ParseExact uses the identical pattern, so the two
			// strings must change together.
			sb.Append("	<DateTimeConfirmExpire>").Append(confirmationrequest.DateTimeConfirmExpire.ToString("yyyyMMddHHmmss")).Append("</DateTimeConfirmExpire>\r\n");
			sb.Append("	<SecondsFromEntryToExpire>").Append(confirmationrequest.SecondsFromEntryToExpire).Append("</SecondsFromEntryToExpire>\r\n");
			sb.Append("	<ShortGUID>").Append(SerializeStringEscapes.EscapeForXml(confirmationrequest.ShortGUID)).Append("</ShortGUID>\r\n");
			sb.Append("	<ConfirmCode>").Append(SerializeStringEscapes.EscapeForXml(confirmationrequest.ConfirmCode)).Append("</ConfirmCode>\r\n");
			sb.Append("	<MsgTextToMobileTemplate>").Append(SerializeStringEscapes.EscapeForXml(confirmationrequest.MsgTextToMobileTemplate)).Append("</MsgTextToMobileTemplate>\r\n");
			sb.Append("	<MsgTextToMobile>").Append(SerializeStringEscapes.EscapeForXml(confirmationrequest.MsgTextToMobile)).Append("</MsgTextToMobile>\r\n");
			sb.Append("	<EmailSubjTemplate>").Append(SerializeStringEscapes.EscapeForXml(confirmationrequest.EmailSubjTemplate)).Append("</EmailSubjTemplate>\r\n");
			sb.Append("	<EmailSubj>").Append(SerializeStringEscapes.EscapeForXml(confirmationrequest.EmailSubj)).Append("</EmailSubj>\r\n");
			sb.Append("	<EmailTextTemplate>").Append(SerializeStringEscapes.EscapeForXml(confirmationrequest.EmailTextTemplate)).Append("</EmailTextTemplate>\r\n");
			sb.Append("	<EmailText>").Append(SerializeStringEscapes.EscapeForXml(confirmationrequest.EmailText)).Append("</EmailText>\r\n");
			sb.Append("	<DateTimeEntry>").Append(confirmationrequest.DateTimeEntry.ToString("yyyyMMddHHmmss")).Append("</DateTimeEntry>\r\n");
			sb.Append("	<DateTimeConfirmTransmit>").Append(confirmationrequest.DateTimeConfirmTransmit.ToString("yyyyMMddHHmmss")).Append("</DateTimeConfirmTransmit>\r\n");
			sb.Append("	<DateTimeRSVP>").Append(confirmationrequest.DateTimeRSVP.ToString("yyyyMMddHHmmss")).Append("</DateTimeRSVP>\r\n");
			// The enum is stored as the integer from ToOrdinalFromEnum rather than its name.
			// Deserialize and FromDataTable rebuild it with ToEnumFromOrdinal, so all three depend
			// on the same ordering of RSVPStatusCodes.
			sb.Append("	<RSVPStatus>").Append(CalmeFen.Extensions.WebCoreExtensions.ToOrdinalFromEnum<WeldaNex.RSVPStatusCodes>(confirmationrequest.RSVPStatus)).Append("</RSVPStatus>\r\n");
			sb.Append("	<ResponseDescript>").Append(SerializeStringEscapes.EscapeForXml(confirmationrequest.ResponseDescript)).Append("</ResponseDescript>\r\n");
			sb.Append("	<GuidMessageToMobile>").Append(SerializeStringEscapes.EscapeForXml(confirmationrequest.GuidMessageToMobile)).Append("</GuidMessageToMobile>\r\n");
			sb.Append("	<GuidMessageFromMobile>").Append(SerializeStringEscapes.EscapeForXml(confirmationrequest.GuidMessageFromMobile)).Append("</GuidMessageFromMobile>\r\n");
			sb.Append("	<ShortGuidEmail>").Append(SerializeStringEscapes.EscapeForXml(confirmationrequest.ShortGuidEmail)).Append("</ShortGuidEmail>\r\n");
			sb.Append("	<AptDateTimeOrig>").Append(confirmationrequest.AptDateTimeOrig.ToString("yyyyMMddHHmmss")).Append("</AptDateTimeOrig>\r\n");
			// TimeSpan.ToString() with no format gives the invariant constant form. For example,
			// one day and two and a half hours becomes 1.02:30:00, which TimeSpan.TryParse in
			// Deserialize accepts.
			sb.Append("	<TSPrior>").Append(confirmationrequest.TSPrior.ToString()).Append("</TSPrior>\r\n");
			sb.Append("	<SmsSentOk>").Append(confirmationrequest.SmsSentOk?1:0).Append("</SmsSentOk>\r\n");
			sb.Append("	<EmailSentOk>").Append(confirmationrequest.EmailSentOk?1:0).Append("</EmailSentOk>\r\n");
			sb.Append("	<DoNotResend>").Append(confirmationrequest.DoNotResend?1:0).Append("</DoNotResend>\r\n");
			sb.Append("</ConfirmationRequest>\r\n");
			return sb.ToString();
		}

		/// <summary>
		/// Starts from a freshly constructed request and overwrites only the fields whose elements
		/// appear. Any field missing from the XML keeps the default that the
		/// WeldaNex.ConfirmationRequest constructor gives it.
		/// </summary>
		public static WeldaNex.ConfirmationRequest Deserialize(string xml) {
			WeldaNex.ConfirmationRequest confirmationrequest=new WeldaNex.ConfirmationRequest();
			using(System.Xml.XmlReader reader=System.Xml.XmlReader.Create(new System.IO.StringReader(xml))) {
				// Skips any declaration, comments and whitespace so the reader sits on the root
				// element before the empty-element test.
				reader.MoveToContent();
				// Matches the self-closing root that Serialize writes for a null request. A root
				// with children continues to the loop below.
				if(reader.IsEmptyElement) {
					return null;
				}
				// Walks every node after the root tag. Only start elements are acted on; text,
				// whitespace and end tags fall through the check and are passed over.
				while(reader.Read()) {
					if(reader.IsStartElement()) {
						string nodeName=reader.Name;
						// Moves off the start tag onto its text node, so the ReadContentAsString
						// calls in the switch read the element's value.
						reader.Read();
						// The switch has no default case, so an element with an unknown name is
						// skipped and the request is left unchanged.
						switch(nodeName) {
							case "ConfirmationRequestNum":
							confirmationrequest.ConfirmationRequestNum=System.Convert.ToInt64(reader.ReadContentAsString());
							break;
							
							case "ClinicNum":
							confirmationrequest.ClinicNum=System.Convert.ToInt64(reader.ReadContentAsString());
							break;
							
							case "IsForSms":
							// Any text other than exactly "0" counts as true. For example, "1"
							// gives true, and so do "true" and "yes".
							confirmationrequest.IsForSms=(reader.ReadContentAsString()!="0");
							break;
							
							case "IsForEmail":
							confirmationrequest.IsForEmail=(reader.ReadContentAsString()!="0");
							break;
							
							case "PatNum":
							confirmationrequest.PatNum=System.Convert.ToInt64(reader.ReadContentAsString());
							break;
							
							case "ApptNum":
							confirmationrequest.ApptNum=System.Convert.ToInt64(reader.ReadContentAsString());
							break;
							
							case "PhonePat":
							confirmationrequest.PhonePat=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
							
							case "DateTimeConfirmExpire":
							// Passing null as the provider makes ParseExact use the current
							// culture. Text that does not match the 14-digit pattern throws a
							// FormatException out of Deserialize rather than leaving a default.
							confirmationrequest.DateTimeConfirmExpire=System.DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMddHHmmss",null);
							break;
							
							case "SecondsFromEntryToExpire":
							confirmationrequest.SecondsFromEntryToExpire=System.Convert.ToInt32(reader.ReadContentAsString());
							break;
							
							case "ShortGUID":
							confirmationrequest.ShortGUID=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
							
							case "ConfirmCode":
							confirmationrequest.ConfirmCode=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
							
							case "MsgTextToMobileTemplate":
							confirmationrequest.MsgTextToMobileTemplate=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
							
							case "MsgTextToMobile":
							confirmationrequest.MsgTextToMobile=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
							
							case "EmailSubjTemplate":
							confirmationrequest.EmailSubjTemplate=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
							
							case "EmailSubj":
							confirmationrequest.EmailSubj=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
							
							case "EmailTextTemplate":
							confirmationrequest.EmailTextTemplate=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
							
							case "EmailText":
							confirmationrequest.EmailText=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
							
							case "DateTimeEntry":
							confirmationrequest.DateTimeEntry=System.DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMddHHmmss",null);
							break;
							
							case "DateTimeConfirmTransmit":
							confirmationrequest.DateTimeConfirmTransmit=System.DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMddHHmmss",null);
							break;
							
							case "DateTimeRSVP":
							confirmationrequest.DateTimeRSVP=System.DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMddHHmmss",null);
							break;
							
							case "RSVPStatus":
							// The text is converted to Int32 first, then mapped back to the enum
							// by ordinal, mirroring ToOrdinalFromEnum in Serialize.
							confirmationrequest.RSVPStatus=CalmeFen.Extensions.WebCoreExtensions.ToEnumFromOrdinal<WeldaNex.RSVPStatusCodes>(System.Convert.ToInt32(reader.ReadContentAsString()));
							break;
							
							case "ResponseDescript":
							confirmationrequest.ResponseDescript=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
							
							case "GuidMessageToMobile":
							confirmationrequest.GuidMessageToMobile=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
							
							case "GuidMessageFromMobile":
							confirmationrequest.GuidMessageFromMobile=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
							
							case "ShortGuidEmail":
							confirmationrequest.ShortGuidEmail=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
							
							case "AptDateTimeOrig":
							confirmationrequest.AptDateTimeOrig=System.DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMddHHmmss",null);
							break;
							
							case "TSPrior":
							System.TimeSpan tSPrior;
							// Uses TryParse and ignores its result. When parsing fails, the out
							// value is TimeSpan.Zero, so TSPrior becomes zero instead of the call
							// throwing, unlike the date and number fields.
							System.TimeSpan.TryParse(reader.ReadContentAsString(),out tSPrior);
							confirmationrequest.TSPrior=tSPrior;
							break;
							
							case "SmsSentOk":
							confirmationrequest.SmsSentOk=(reader.ReadContentAsString()!="0");
							break;
							
							case "EmailSentOk":
							confirmationrequest.EmailSentOk=(reader.ReadContentAsString()!="0");
							break;
							
							case "DoNotResend":
							confirmationrequest.DoNotResend=(reader.ReadContentAsString()!="0");
							break;
							
						}
					}
				}
			}
			// Returns the populated object; only the empty-root case above returns null.
			return confirmationrequest;
		}

		/// <summary>
		/// Reads one request per row, looking up columns by the same names ListToTable creates. Any
		/// exception while reading a row is caught and ignored, and that row is left out of the
		/// list. A table with a malformed row therefore yields fewer requests than it has rows, and
		/// an empty table yields an empty list.
		/// </summary>
		public static System.Collections.Generic.List<WeldaNex.ConfirmationRequest> FromDataTable(System.Data.DataTable dataTable) {
			System.Collections.Generic.List<WeldaNex.ConfirmationRequest> listConfirmationRequests=new System.Collections.Generic.List<WeldaNex.ConfirmationRequest>();
			WeldaNex.ConfirmationRequest confirmationrequest;
			for(int i=0;i<dataTable.Rows.Count;i++) {
				// A fresh object is made for each row. A row that fails partway through is dropped
				// before the Add, so no half-filled request reaches the list.
				try {
					confirmationrequest=new WeldaNex.ConfirmationRequest();
					confirmationrequest.ConfirmationRequestNum=System.Convert.ToInt64(dataTable.Rows[i]["ConfirmationRequestNum"]);
					confirmationrequest.ClinicNum=System.Convert.ToInt64(dataTable.Rows[i]["ClinicNum"]);
					// Goes through Int16 before Boolean, so stored values like "1" or "0" work:
					// any nonzero number is true and zero is false.
					confirmationrequest.IsForSms=System.Convert.ToBoolean(System.Convert.ToInt16(dataTable.Rows[i]["IsForSms"]));
					confirmationrequest.IsForEmail=System.Convert.ToBoolean(System.Convert.ToInt16(dataTable.Rows[i]["IsForEmail"]));
					confirmationrequest.PatNum=System.Convert.ToInt64(dataTable.Rows[i]["PatNum"]);
					confirmationrequest.ApptNum=System.Convert.ToInt64(dataTable.Rows[i]["ApptNum"]);
					// String cells are converted with Convert.ToString and then passed through
					// ReplaceEscapes, the same step Deserialize applies to XML text.
					confirmationrequest.PhonePat=SerializeStringEscapes.ReplaceEscapes(System.Convert.ToString(dataTable.Rows[i]["PhonePat"]));
					// Date cells are turned into text and handed to DataConnectionBase.SIn.DateT
					// for parsing. Deserialize does not use this route; it parses its own 14-digit
					// stamps.
					confirmationrequest.DateTimeConfirmExpire=DataConnectionBase.SIn.DateT(System.Convert.ToString(dataTable.Rows[i]["DateTimeConfirmExpire"]));
					confirmationrequest.SecondsFromEntryToExpire=System.Convert.ToInt32(dataTable.Rows[i]["SecondsFromEntryToExpire"]);
					confirmationrequest.ShortGUID=SerializeStringEscapes.ReplaceEscapes(System.Convert.ToString(dataTable.Rows[i]["ShortGUID"]));
					confirmationrequest.ConfirmCode=SerializeStringEscapes.ReplaceEscapes(System.Convert.ToString(dataTable.Rows[i]["ConfirmCode"]));
					confirmationrequest.MsgTextToMobileTemplate=SerializeStringEscapes.ReplaceEscapes(System.Convert.ToString(dataTable.Rows[i]["MsgTextToMobileTemplate"]));
					confirmationrequest.MsgTextToMobile=SerializeStringEscapes.ReplaceEscapes(System.Convert.ToString(dataTable.Rows[i]["MsgTextToMobile"]));
					confirmationrequest.EmailSubjTemplate=SerializeStringEscapes.ReplaceEscapes(System.Convert.ToString(dataTable.Rows[i]["EmailSubjTemplate"]));
					confirmationrequest.EmailSubj=SerializeStringEscapes.ReplaceEscapes(System.Convert.ToString(dataTable.Rows[i]["EmailSubj"]));
					confirmationrequest.EmailTextTemplate=SerializeStringEscapes.ReplaceEscapes(System.Convert.ToString(dataTable.Rows[i]["EmailTextTemplate"]));
					confirmationrequest.EmailText=SerializeStringEscapes.ReplaceEscapes(System.Convert.ToString(dataTable.Rows[i]["EmailText"]));
					confirmationrequest.DateTimeEntry=DataConnectionBase.SIn.DateT(System.Convert.ToString(dataTable.Rows[i]["DateTimeEntry"]));
					confirmationrequest.DateTimeConfirmTransmit=DataConnectionBase.SIn.DateT(System.Convert.ToString(dataTable.Rows[i]["DateTimeConfirmTransmit"]));
					confirmationrequest.DateTimeRSVP=DataConnectionBase.SIn.DateT(System.Convert.ToString(dataTable.Rows[i]["DateTimeRSVP"]));
					confirmationrequest.RSVPStatus=CalmeFen.Extensions.WebCoreExtensions.ToEnumFromOrdinal<WeldaNex.RSVPStatusCodes>(System.Convert.ToInt32(dataTable.Rows[i]["RSVPStatus"]));
					confirmationrequest.ResponseDescript=SerializeStringEscapes.ReplaceEscapes(System.Convert.ToString(dataTable.Rows[i]["ResponseDescript"]));
					confirmationrequest.GuidMessageToMobile=SerializeStringEscapes.ReplaceEscapes(System.Convert.ToString(dataTable.Rows[i]["GuidMessageToMobile"]));
					confirmationrequest.GuidMessageFromMobile=SerializeStringEscapes.ReplaceEscapes(System.Convert.ToString(dataTable.Rows[i]["GuidMessageFromMobile"]));
					confirmationrequest.ShortGuidEmail=SerializeStringEscapes.ReplaceEscapes(System.Convert.ToString(dataTable.Rows[i]["ShortGuidEmail"]));
					confirmationrequest.AptDateTimeOrig=DataConnectionBase.SIn.DateT(System.Convert.ToString(dataTable.Rows[i]["AptDateTimeOrig"]));
					// TimeSpan.Parse throws on text it cannot read. Here that exception drops the
					// whole row through the surrounding catch, whereas Deserialize falls back to
					// zero.
					confirmationrequest.TSPrior=System.TimeSpan.Parse(System.Convert.ToString(dataTable.Rows[i]["TSPrior"]));
					confirmationrequest.SmsSentOk=System.Convert.ToBoolean(System.Convert.ToInt16(dataTable.Rows[i]["SmsSentOk"]));
					confirmationrequest.EmailSentOk=System.Convert.ToBoolean(System.Convert.ToInt16(dataTable.Rows[i]["EmailSentOk"]));
					confirmationrequest.DoNotResend=System.Convert.ToBoolean(System.Convert.ToInt16(dataTable.Rows[i]["DoNotResend"]));
					listConfirmationRequests.Add(confirmationrequest);
				}
				catch {
				}
			}
			return listConfirmationRequests;
		}

		/// <summary>
		/// Builds a table whose columns match the names FromDataTable reads, so its output can be
		/// fed back through FromDataTable. An empty or null tableName falls back to
		/// "ConfirmationRequest".
		/// </summary>
		public static System.Data.DataTable ListToTable(System.Collections.Generic.List<WeldaNex.ConfirmationRequest> listConfirmationRequests,string tableName="") {
			if(string.IsNullOrEmpty(tableName)) {
				tableName="ConfirmationRequest";
			}
			System.Data.DataTable table=new System.Data.DataTable(tableName);
			// Columns are added without a type. The values passed to Rows.Add below are placed by
			// position, so this column order and the argument order must stay aligned.
			table.Columns.Add("ConfirmationRequestNum");
			table.Columns.Add("ClinicNum");
			table.Columns.Add("IsForSms");
			table.Columns.Add("IsForEmail");
			table.Columns.Add("PatNum");
			table.Columns.Add("ApptNum");
			table.Columns.Add("PhonePat");
			table.Columns.Add("DateTimeConfirmExpire");
			table.Columns.Add("SecondsFromEntryToExpire");
			table.Columns.Add("ShortGUID");
			table.Columns.Add("ConfirmCode");
			table.Columns.Add("MsgTextToMobileTemplate");
			table.Columns.Add("MsgTextToMobile");
			table.Columns.Add("EmailSubjTemplate");
			table.Columns.Add("EmailSubj");
			table.Columns.Add("EmailTextTemplate");
			table.Columns.Add("EmailText");
			table.Columns.Add("DateTimeEntry");
			table.Columns.Add("DateTimeConfirmTransmit");
			table.Columns.Add("DateTimeRSVP");
			table.Columns.Add("RSVPStatus");
			table.Columns.Add("ResponseDescript");
			table.Columns.Add("GuidMessageToMobile");
			table.Columns.Add("GuidMessageFromMobile");
			table.Columns.Add("ShortGuidEmail");
			table.Columns.Add("AptDateTimeOrig");
			table.Columns.Add("TSPrior");
			table.Columns.Add("SmsSentOk");
			table.Columns.Add("EmailSentOk");
			table.Columns.Add("DoNotResend");
			// A null list throws when enumerated, while an empty list gives a table with all
			// columns and no rows.
			foreach(WeldaNex.ConfirmationRequest confirmationrequest in listConfirmationRequests) {
				// Numbers, flags, dates, the enum ordinal and TSPrior are formatted through
				// DataConnectionBase.SOut helpers. String fields are stored as they are, without
				// escaping.
				table.Rows.Add(DataConnectionBase.SOut.Long(confirmationrequest.ConfirmationRequestNum),
					DataConnectionBase.SOut.Long(confirmationrequest.ClinicNum),
					DataConnectionBase.SOut.Bool(confirmationrequest.IsForSms),
					DataConnectionBase.SOut.Bool(confirmationrequest.IsForEmail),
					DataConnectionBase.SOut.Long(confirmationrequest.PatNum),
					DataConnectionBase.SOut.Long(confirmationrequest.ApptNum),
					confirmationrequest.PhonePat,
					DataConnectionBase.SOut.DateT(confirmationrequest.DateTimeConfirmExpire,false),
					DataConnectionBase.SOut.Int(confirmationrequest.SecondsFromEntryToExpire),
					confirmationrequest.ShortGUID,
					confirmationrequest.ConfirmCode,
					confirmationrequest.MsgTextToMobileTemplate,
					confirmationrequest.MsgTextToMobile,
					confirmationrequest.EmailSubjTemplate,
					confirmationrequest.EmailSubj,
					confirmationrequest.EmailTextTemplate,
					confirmationrequest.EmailText,
					DataConnectionBase.SOut.DateT(confirmationrequest.DateTimeEntry,false),
					DataConnectionBase.SOut.DateT(confirmationrequest.DateTimeConfirmTransmit,false),
					DataConnectionBase.SOut.DateT(confirmationrequest.DateTimeRSVP,false),
					DataConnectionBase.SOut.Int(CalmeFen.Extensions.WebCoreExtensions.ToOrdinalFromEnum<WeldaNex.RSVPStatusCodes>(confirmationrequest.RSVPStatus)),
					confirmationrequest.ResponseDescript,
					confirmationrequest.GuidMessageToMobile,
					confirmationrequest.GuidMessageFromMobile,
					confirmationrequest.ShortGuidEmail,
					DataConnectionBase.SOut.DateT(confirmationrequest.AptDateTimeOrig,false),
					DataConnectionBase.SOut.Time(confirmationrequest.TSPrior),
					DataConnectionBase.SOut.Bool(confirmationrequest.SmsSentOk),
					DataConnectionBase.SOut.Bool(confirmationrequest.EmailSentOk),
					DataConnectionBase.SOut.Bool(confirmationrequest.DoNotResend));
			}
			// Returns the table with one row per request, in list order.
			return table;
		}
	}
}
