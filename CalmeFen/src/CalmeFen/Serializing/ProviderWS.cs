/*
 * Converts CalmeFen.TableTypes.ProviderWS records, which have one long number and seven text
 * fields, between objects, an XML string and DataTable rows. Serialize and Deserialize form a pair
 * that uses "<null />" for a null record, and FromDataTable and ListToTable form a pair keyed by
 * column names that match the field names. Each text field passes through EscapeForXml on the way
 * into XML and through ReplaceEscapes when read from XML or from a table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Xml;
using DataConnectionBase;
using CalmeFen.Extensions;
using CalmeFen.TableTypes;

namespace CalmeFen.Serializing {
	/// <summary>
	/// Has only static methods and no fields, so calls share no state.
	/// </summary>
	public class ProviderWS {
		/// <summary>Convert ProviderWS class member values to XML string.</summary>
		public static string Serialize(CalmeFen.TableTypes.ProviderWS providerws) {
			StringBuilder sb=new StringBuilder();
			// "<null />" is the marker that Deserialize maps back to null through its empty-root
			// check.
			if(providerws==null) {
				sb.Append("<null />");
				return sb.ToString();
			}
			sb.Append("<ProviderWS>");
			sb.Append("<ProvNum>").Append(providerws.ProvNum).Append("</ProvNum>");
			sb.Append("<Abbr>").Append(SerializeStringEscapes.EscapeForXml(providerws.Abbr)).Append("</Abbr>");
			sb.Append("<LName>").Append(SerializeStringEscapes.EscapeForXml(providerws.LName)).Append("</LName>");
			sb.Append("<FName>").Append(SerializeStringEscapes.EscapeForXml(providerws.FName)).Append("</FName>");
			sb.Append("<MI>").Append(SerializeStringEscapes.EscapeForXml(providerws.MI)).Append("</MI>");
			sb.Append("<Suffix>").Append(SerializeStringEscapes.EscapeForXml(providerws.Suffix)).Append("</Suffix>");
			sb.Append("<WebSchedDescript>").Append(SerializeStringEscapes.EscapeForXml(providerws.WebSchedDescript)).Append("</WebSchedDescript>");
			// The image string is escaped the same way as the other text fields, and it is written
			// whole into a single element.
			sb.Append("<WebSchedImageBase64>").Append(SerializeStringEscapes.EscapeForXml(providerws.WebSchedImageBase64)).Append("</WebSchedImageBase64>");
			sb.Append("</ProviderWS>");
			return sb.ToString();
		}

		/// <summary>Returns a ProviderWS object that has had its member values filled from values in an XML.</summary>
		public static CalmeFen.TableTypes.ProviderWS Deserialize(string xml) {
			CalmeFen.TableTypes.ProviderWS providerws=new CalmeFen.TableTypes.ProviderWS();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				// After MoveToContent the reader sits on the root element, so an empty root such
				// as "<null />" returns null before any field is read.
				reader.MoveToContent();
				if(reader.IsEmptyElement) {
					return null;
				}
				// After saving the element name, the extra Read moves onto the text node that
				// ReadContentAsString consumes. Unknown elements are ignored, and missing ones
				// leave their fields at the defaults of a new ProviderWS.
				while(reader.Read()) {
					if(reader.IsStartElement()) {
						string elementName=reader.Name;
						reader.Read();
						switch(elementName) {
							case "ProvNum":
								// Non-numeric text makes Convert.ToInt64 throw out of Deserialize,
								// since this method has no catch.
								providerws.ProvNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "Abbr":
								providerws.Abbr=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "LName":
								providerws.LName=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "FName":
								providerws.FName=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "MI":
								providerws.MI=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "Suffix":
								providerws.Suffix=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "WebSchedDescript":
								providerws.WebSchedDescript=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "WebSchedImageBase64":
								providerws.WebSchedImageBase64=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
						}
					}
				}
			}
			return providerws;
		}

		///<summary>Packages everything up in a list. Protects from failure when table does not have all the appropriate columns.</summary>
		public static List<CalmeFen.TableTypes.ProviderWS> FromDataTable(DataTable dataTable) {
			List<CalmeFen.TableTypes.ProviderWS> providerwsList= new List<CalmeFen.TableTypes.ProviderWS>();
			// A failure in any row, whether a missing column or a bad value, drops only that row,
			// so the list can be shorter than the table.
			for(int i=0;i<dataTable.Rows.Count;i++) {
				try {
					CalmeFen.TableTypes.ProviderWS pw=new CalmeFen.TableTypes.ProviderWS();
					// ProvNum is the only numeric column, so a DBNull here drops the row, while
					// DBNull in a text column becomes an empty string through Convert.ToString.
					pw.ProvNum=Convert.ToInt64(dataTable.Rows[i]["ProvNum"]);
					pw.Abbr=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Abbr"]));
					pw.LName=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["LName"]));
					pw.FName=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["FName"]));
					pw.MI=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["MI"]));
					pw.Suffix=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Suffix"]));
					pw.WebSchedDescript=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["WebSchedDescript"]));
					pw.WebSchedImageBase64=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["WebSchedImageBase64"]));
					providerwsList.Add(pw);
				}
				catch {
					//Some of the columns could not be found.  Continue processing, do not import this row, and do not throw exception.
				}
			}
			return providerwsList;
		}

		///<summary>Packages everything up in a list. Will not set all values. Remember to catch and properly handle exceptions.</summary>
		public static DataTable ListToTable(List<CalmeFen.TableTypes.ProviderWS> listProviderWSs,string tableName="") {
			// A null or empty name falls back to "ProviderWS".
			if(string.IsNullOrEmpty(tableName)) {
				tableName="ProviderWS";
			}
			DataTable table=new DataTable(tableName);
			// Columns are added without a type, so they hold strings, and their order must match
			// the argument order in Rows.Add below.
			table.Columns.Add("ProvNum");
			table.Columns.Add("Abbr");
			table.Columns.Add("LName");
			table.Columns.Add("FName");
			table.Columns.Add("MI");
			table.Columns.Add("Suffix");
			table.Columns.Add("WebSchedDescript");
			table.Columns.Add("WebSchedImageBase64");
			foreach(CalmeFen.TableTypes.ProviderWS pw in listProviderWSs) {
				// Rows.Add takes the values by position, ProvNum first and WebSchedImageBase64
				// last. Only ProvNum passes through SOut, and the text fields go in without
				// escaping.
				table.Rows.Add(SOut.Long(pw.ProvNum),pw.Abbr,pw.LName,pw.FName,pw.MI,pw.Suffix,pw.WebSchedDescript,pw.WebSchedImageBase64);
			}
			return table;
		}
	}
}
