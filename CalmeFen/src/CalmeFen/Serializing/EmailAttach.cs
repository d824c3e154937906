/*
 * Converts email attachment records between three forms: XML strings, WeldaNex.EmailAttach objects
 * and DataTables. Serialize writes five fixed child elements, and Deserialize reads them back by
 * element name. FromDataTable builds objects from rows that use those same five column names.
 * ListToTable builds such a table from a list. Numeric fields are written as-is to XML but go
 * through DataConnectionBase.SOut.Long when put into a table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Text;
using System.Xml;
using WeldaNex;

//Ignore Cyclomatic complexity metric, XSD and type switch is long and complex
#pragma warning disable S1541
namespace CalmeFen.Serializing {
	public class EmailAttach {
		public static string Serialize(WeldaNex.EmailAttach emailattach) {
			StringBuilder sb=new StringBuilder();
			// A null record becomes a self-closing element, which Deserialize detects with
			// IsEmptyElement and turns back into null.
			if(emailattach==null) {
				sb.Append(@"<EmailAttach />");
				return sb.ToString();
			}
			sb.Append(@"<EmailAttach>");
			sb.Append(@"<EmailAttachNum>").Append(emailattach.EmailAttachNum).Append(@"</EmailAttachNum>");
			sb.Append(@"<EmailMessageNum>").Append(emailattach.EmailMessageNum).Append(@"</EmailMessageNum>");
			// Only the two file-name strings pass through EscapeForXml, and Deserialize reverses
			// this with ReplaceEscapes.
			sb.Append(@"<DisplayedFileName>").Append(SerializeStringEscapes.EscapeForXml(emailattach.DisplayedFileName)).Append(@"</DisplayedFileName>");
			sb.Append(@"<ActualFileName>").Append(SerializeStringEscapes.EscapeForXml(emailattach.ActualFileName)).Append(@"</ActualFileName>");
			sb.Append(@"<EmailTemplateNum>").Append(emailattach.EmailTemplateNum).Append(@"</EmailTemplateNum>");
			sb.Append(@"</EmailAttach>");
			return sb.ToString();
		}
		
		public static WeldaNex.EmailAttach Deserialize(string xml) {
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				if(reader.IsEmptyElement) { return null; }
				WeldaNex.EmailAttach emailattach=new WeldaNex.EmailAttach();
				// Elements are matched by name, so their order does not matter. Unknown elements
				// are skipped, and missing ones leave the object's default values.
				while(reader.Read()) {
					if(reader.IsStartElement()) {
						string element=reader.Name;
						// Stepping past the start tag puts the reader on its text, so
						// ReadContentAsString returns the element's value.
						reader.Read();
						switch(element) {
							case "EmailAttachNum":
								// Convert.ToInt64 throws on non-numeric text, which ends the whole
								// call rather than skipping the field.
								emailattach.EmailAttachNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "EmailMessageNum":
								emailattach.EmailMessageNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "DisplayedFileName":
								emailattach.DisplayedFileName=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "ActualFileName":
								emailattach.ActualFileName=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "EmailTemplateNum":
								emailattach.EmailTemplateNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
						}
					}
				}
				return emailattach;
			}
		}
		
		public static List<WeldaNex.EmailAttach> FromDataTable(DataTable dataTable) {
			List<WeldaNex.EmailAttach> listEmailAttachs=new List<WeldaNex.EmailAttach>();
			// The loop drops any row whose conversion throws, such as one holding DBNull in a
			// numeric column, so the list can have fewer items than the table has rows.
			for(int i=0;i<dataTable.Rows.Count;i++) {
				try {
					WeldaNex.EmailAttach emailattach=new WeldaNex.EmailAttach();
					emailattach.EmailAttachNum=Convert.ToInt64(dataTable.Rows[i]["EmailAttachNum"]);
					emailattach.EmailMessageNum=Convert.ToInt64(dataTable.Rows[i]["EmailMessageNum"]);
					emailattach.DisplayedFileName=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["DisplayedFileName"]));
					emailattach.ActualFileName=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ActualFileName"]));
					emailattach.EmailTemplateNum=Convert.ToInt64(dataTable.Rows[i]["EmailTemplateNum"]);
					listEmailAttachs.Add(emailattach);
				}
				catch{}
			}
			return listEmailAttachs;
		}
		
		public static DataTable ListToTable(List<WeldaNex.EmailAttach> listEmailAttachs,string tableName="") {
			// Both null and empty names fall back to "EmailAttach".
			if(string.IsNullOrEmpty(tableName)) { 
				tableName="EmailAttach";
			}
			DataTable table=new DataTable(tableName);
			// Columns are added without a type, so each one holds strings.
			table.Columns.Add("EmailAttachNum");
			table.Columns.Add("EmailMessageNum");
			table.Columns.Add("DisplayedFileName");
			table.Columns.Add("ActualFileName");
			table.Columns.Add("EmailTemplateNum");
			foreach(WeldaNex.EmailAttach emailattach in listEmailAttachs) {
				// Values are given in the same order as the columns above. File names are stored
				// without escaping.
				table.Rows.Add(DataConnectionBase.SOut.Long(emailattach.EmailAttachNum),DataConnectionBase.SOut.Long(emailattach.EmailMessageNum),emailattach.DisplayedFileName,emailattach.ActualFileName,DataConnectionBase.SOut.Long(emailattach.EmailTemplateNum));
			}
			return table;
		}

	}
}
#pragma warning restore S1541
