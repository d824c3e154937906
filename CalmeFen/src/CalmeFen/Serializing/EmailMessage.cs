/*
 * Converts the library's email message objects to and from two transport forms: an XML string and
 * a DataTable. Serialize and Deserialize are paired and must agree on element names, the date
 * format, the 1/0 booleans and the enum ordinals. Attachments are delegated to the shared list
 * serializer. ListToTable and FromDataTable are the table pair and share the same 18 column names.
 * HtmlText, AreImagesDownloaded and Attachments travel only through XML, not through the table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using CodeBase;
using DataConnectionBase;
using CalmeFen.Extensions;
using WeldaNex;

namespace CalmeFen.Serializing {
	///<summary>Handles serialization of a class for transport to and from an API.</summary>
	public class EmailMessage {
		#region Serialization Methods - Classes

		///<summary>Serializes an email message to an XML string.</summary>
		public static string Serialize(WeldaNex.EmailMessage emailmessage) {
			StringBuilder strbuild=new StringBuilder();
			// A null message becomes a self-closing root element, which Deserialize turns back
			// into null, so null survives a round trip.
			if(emailmessage==null){
				strbuild.Append("<EmailMessage/>");
				return strbuild.ToString();
			}
			strbuild.Append("<EmailMessage>");
			// Numeric fields are appended as their plain values with no escaping, while every
			// free-text field goes through EscapeForXml so that markup characters in addresses or
			// bodies cannot break the surrounding tags.
			strbuild.Append("<EmailMessageNum>").Append(emailmessage.EmailMessageNum).Append("</EmailMessageNum>");
			strbuild.Append("<PatNum>").Append(emailmessage.PatNum).Append("</PatNum>");
			strbuild.Append("<ToAddress>").Append(SerializeStringEscapes.EscapeForXml(emailmessage.ToAddress)).Append("</ToAddress>");
			strbuild.Append("<FromAddress>").Append(SerializeStringEscapes.EscapeForXml(emailmessage.FromAddress)).Append("</FromAddress>");
			strbuild.Append("<Subject>").Append(SerializeStringEscapes.EscapeForXml(emailmessage.Subject)).Append("</Subject>");
			strbuild.Append("<BodyText>").Append(SerializeStringEscapes.EscapeForXml(emailmessage.BodyText)).Append("</BodyText>");
			// The format quotes the colons as literals so the current culture's time separator
			// cannot change them; Deserialize parses this exact pattern.
			strbuild.Append("<MsgDateTime>").Append(emailmessage.MsgDateTime.ToString("yyyy-MM-dd HH':'mm':'ss")).Append("</MsgDateTime>");
			// Enums are written as their ordinal numbers, for example a value at position 1
			// becomes "1", and are read back with ToEnumFromOrdinal.
			strbuild.Append("<SentOrReceived>").Append(emailmessage.SentOrReceived.ToOrdinalFromEnum()).Append("</SentOrReceived>");
			strbuild.Append("<RecipientAddress>").Append(SerializeStringEscapes.EscapeForXml(emailmessage.RecipientAddress)).Append("</RecipientAddress>");
			strbuild.Append("<RawEmailIn>").Append(SerializeStringEscapes.EscapeForXml(emailmessage.RawEmailIn)).Append("</RawEmailIn>");
			// The attachment list is nested as the shared list serializer's own markup inside this
			// element, and Deserialize hands that markup back to the matching DeserializeList.
			strbuild.Append("<Attachments>").Append(aaGeneralTypes.SerializeList<WeldaNex.EmailAttach>(emailmessage.Attachments)).Append("</Attachments>");
			strbuild.Append("<ProvNumWebMail>").Append(emailmessage.ProvNumWebMail).Append("</ProvNumWebMail>");
			strbuild.Append("<PatNumSubj>").Append(emailmessage.PatNumSubj).Append("</PatNumSubj>");
			strbuild.Append("<CcAddress>").Append(SerializeStringEscapes.EscapeForXml(emailmessage.CcAddress)).Append("</CcAddress>");
			strbuild.Append("<BccAddress>").Append(SerializeStringEscapes.EscapeForXml(emailmessage.BccAddress)).Append("</BccAddress>");
			strbuild.Append("<HideIn>").Append(emailmessage.HideIn.ToOrdinalFromEnum()).Append("</HideIn>");
			strbuild.Append("<AptNum>").Append(emailmessage.AptNum).Append("</AptNum>");
			strbuild.Append("<UserNum>").Append(emailmessage.UserNum).Append("</UserNum>");
			// Booleans are written as 1 or 0; the reader treats any text other than "0" as true.
			strbuild.Append("<IsHtml>").Append(emailmessage.IsHtml?1:0).Append("</IsHtml>");
			strbuild.Append("<HtmlText>").Append(SerializeStringEscapes.EscapeForXml(emailmessage.HtmlText)).Append("</HtmlText>");
			strbuild.Append("<AreImagesDownloaded>").Append(emailmessage.AreImagesDownloaded?1:0).Append("</AreImagesDownloaded>");
			strbuild.Append("</EmailMessage>");
			return strbuild.ToString();
		}

		///<summary>Deserializes an email message from an XML string.</summary>
		public static WeldaNex.EmailMessage Deserialize(string xml) {
			WeldaNex.EmailMessage emailmessage=new WeldaNex.EmailMessage();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				// The reader is now on the root element, so a self-closing root is the null case
				// written by Serialize.
				if(reader.IsEmptyElement) {
					return null;
				}
				// Each Read walks forward through the document. Only start elements are handled,
				// and their names pick the field. Elements missing from the XML leave the defaults
				// from the new object in place. Unknown names fall through the switch and are
				// ignored.
				while(reader.Read()) {
					if(!reader.IsStartElement()) {
						continue;
					}
					string readerName=reader.Name;
					// The name is saved first because after this Read the reader is on the
					// element's content rather than its tag.
					reader.Read();//Move from opening tag to contents.
					switch(readerName) {
						// Numbers go through Convert.ToInt64, so text that is not a number throws
						// out of Deserialize rather than being skipped.
						case "EmailMessageNum"			:emailmessage.EmailMessageNum			=Convert.ToInt64(reader.ReadContentAsString());break;
						case "PatNum"									:emailmessage.PatNum											=Convert.ToInt64(reader.ReadContentAsString());break;
						case "ToAddress"							:emailmessage.ToAddress											=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());break;
						case "FromAddress"							:emailmessage.FromAddress										=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());break;
						case "Subject"							:emailmessage.Subject											=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());break;
						case "BodyText"							:emailmessage.BodyText											=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());break;
						case "MsgDateTime"					:emailmessage.MsgDateTime										=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd HH':'mm':'ss",null);break;
						case "SentOrReceived"					:emailmessage.SentOrReceived								=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<EmailSentOrReceived>();break;
						case "RecipientAddress"					:emailmessage.RecipientAddress							=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());break;
						case "RawEmailIn"					:emailmessage.RawEmailIn										=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());break;
						// ReadOuterXml is called on the node reached after the opening tag, so the
						// nested list markup is passed as a whole to DeserializeList.
						case "Attachments"							:emailmessage.Attachments=aaGeneralTypes.DeserializeList<WeldaNex.EmailAttach> (reader.ReadOuterXml());break;
						case "ProvNumWebMail"				:emailmessage.ProvNumWebMail								=Convert.ToInt64(reader.ReadContentAsString());break;
						case "PatNumSubj"							:emailmessage.PatNumSubj										=Convert.ToInt64(reader.ReadContentAsString());break;
						case "CcAddress"							:emailmessage.CcAddress											=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());break;
						case "BccAddress"							:emailmessage.BccAddress										=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());break;
						case "HideIn"									:emailmessage.HideIn												=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<HideInFlags>();break;

						case "AptNum"									:emailmessage.AptNum												=Convert.ToInt64(reader.ReadContentAsString());break;
						case "UserNum"							:emailmessage.UserNum										=Convert.ToInt64(reader.ReadContentAsString());break;
						// Any text other than "0", for example "1", sets the flag to true.
						case "IsHtml"							:emailmessage.IsHtml											=reader.ReadContentAsString()!="0";break;
						case "HtmlText"							:emailmessage.HtmlText											=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());break;
						case "AreImagesDownloaded"	:emailmessage.AreImagesDownloaded				=reader.ReadContentAsString()!="0";break;
					}
				}
			}
			return emailmessage;
		}
		#endregion Serialization Methods - Classes

		#region Serialization Methods - Lists

		///<summary>Converts a table to a list. Rows that cannot be converted are skipped.</summary>
		public static List<WeldaNex.EmailMessage> FromDataTable(DataTable dataTable) { 
			// Rows are converted independently into this list, so one bad row does not stop the
			// others.
			List<WeldaNex.EmailMessage> listEmailMessages=new List<WeldaNex.EmailMessage>();
			foreach(DataRow row in dataTable.Rows) { 
				// Any exception while converting a row, such as a missing column or a non-numeric
				// value, is swallowed by the empty catch and that row is left out of the result.
				try {
					WeldaNex.EmailMessage emailmessage=new WeldaNex.EmailMessage();
					emailmessage.EmailMessageNum										=Convert.ToInt64(row["EmailMessageNum"]);
					emailmessage.PatNum															=Convert.ToInt64(row["PatNum"]);
					emailmessage.ToAddress													=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(row["ToAddress"]));
					emailmessage.FromAddress												=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(row["FromAddress"]));
					emailmessage.Subject														=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(row["Subject"]));
					emailmessage.BodyText														=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(row["BodyText"]));
					// Unlike the XML path, the date here is parsed by SIn.DateT rather than by a
					// fixed pattern, matching SOut.DateT in ListToTable.
					emailmessage.MsgDateTime												=SIn.DateT(Convert.ToString(row["MsgDateTime"]));
					emailmessage.SentOrReceived											=Convert.ToInt32(row["SentOrReceived"]).ToEnumFromOrdinal<EmailSentOrReceived>();
					emailmessage.RecipientAddress										=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(row["RecipientAddress"]));
					emailmessage.RawEmailIn													=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(row["RawEmailIn"]));
					emailmessage.ProvNumWebMail											=Convert.ToInt64(row["ProvNumWebMail"]);
					emailmessage.PatNumSubj													=Convert.ToInt64(row["PatNumSubj"]);
					emailmessage.CcAddress													=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(row["CcAddress"]));
					emailmessage.BccAddress													=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(row["BccAddress"]));
					emailmessage.HideIn															=Convert.ToInt32(row["HideIn"]).ToEnumFromOrdinal<HideInFlags>();
					emailmessage.AptNum															=Convert.ToInt64(row["AptNum"]);
					emailmessage.UserNum														=Convert.ToInt64(row["UserNum"]);
					// The column holds text such as "1" or "0". Convert.ToInt16 first turns it
					// into a number, and then any nonzero value becomes true.
					emailmessage.IsHtml															=Convert.ToBoolean(Convert.ToInt16(row["IsHtml"]));
					listEmailMessages.Add(emailmessage);
				}
				catch {
				}
			}
			return listEmailMessages;
		}

		///<summary>Converts a list to a table for the purpose of sending the DataTable object through a web service.</summary>
		public static DataTable ListToTable(List<WeldaNex.EmailMessage> listEmailMessages,string tableName="") {
			// A null or empty name falls back to the type name, so the table always has a name.
			if(string.IsNullOrEmpty(tableName)) { 
				tableName="EmailMessage";
			}
			DataTable dataTable=new DataTable(tableName);
			// Columns added by name only hold strings, which is why every value below is converted
			// to text with the SOut helpers.
			dataTable.Columns.Add("EmailMessageNum");
			dataTable.Columns.Add("PatNum");
			dataTable.Columns.Add("ToAddress");
			dataTable.Columns.Add("FromAddress");
			dataTable.Columns.Add("Subject");
			dataTable.Columns.Add("BodyText");
			dataTable.Columns.Add("MsgDateTime");
			dataTable.Columns.Add("SentOrReceived");
			dataTable.Columns.Add("RecipientAddress");
			dataTable.Columns.Add("RawEmailIn");
			dataTable.Columns.Add("ProvNumWebMail");
			dataTable.Columns.Add("PatNumSubj");
			dataTable.Columns.Add("CcAddress");
			dataTable.Columns.Add("BccAddress");
			dataTable.Columns.Add("HideIn");
			dataTable.Columns.Add("AptNum");
			dataTable.Columns.Add("UserNum");
			dataTable.Columns.Add("IsHtml");
			foreach(WeldaNex.EmailMessage emailmessage in listEmailMessages) {
				// The array order must match the column order added above, because Rows.Add fills
				// columns by position. Inserting a field means changing both places together. Text
				// fields are stored as they are, with no XML escaping.
				dataTable.Rows.Add(new object[] {SOut.Long(emailmessage.EmailMessageNum),SOut.Long(emailmessage.PatNum),emailmessage.ToAddress,emailmessage.FromAddress,emailmessage.Subject,emailmessage.BodyText,SOut.DateT(emailmessage.MsgDateTime,false),SOut.Int(emailmessage.SentOrReceived.ToOrdinalFromEnum()),emailmessage.RecipientAddress,emailmessage.RawEmailIn,SOut.Long(emailmessage.ProvNumWebMail),SOut.Long(emailmessage.PatNumSubj),emailmessage.CcAddress,emailmessage.BccAddress,SOut.Int(emailmessage.HideIn.ToOrdinalFromEnum()),SOut.Long(emailmessage.AptNum),SOut.Long(emailmessage.UserNum),SOut.Bool(emailmessage.IsHtml)});
			}
			return dataTable;
		}
		#endregion Serialization Methods - Lists
	}
}
