/*
 * Converts ViewStatementPP records between XML text and DataTables. Serialize writes one element
 * per field and escapes the two text fields. Deserialize matches elements by name and converts
 * their text back, so names and formats must agree between the two methods. BalanceEst is the only
 * field formatted with an explicit culture. The ViewStatementActPP serializer nests this XML
 * inside its Statement element and passes it back here to read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Xml;
using WeldaNex;
using CalmeFen.Const;
using CalmeFen.TableTypes;

namespace CalmeFen.Serializing {
	public class ViewStatementPP {
		///<summary>Converts this class to XML text.</summary>
		public static string Serialize(TableTypes.ViewStatementPP viewstatementpp) {
			StringBuilder strbuild=new StringBuilder();
			// A null record becomes a self-closing nil element, and Deserialize returns null for
			// it.
			if(viewstatementpp==null) {
				strbuild.Append("<ViewStatementPP xmlns:xsi=\"").Append(System.Xml.Schema.XmlSchema.InstanceNamespace).Append("\" xsi:nil=\"true\"/>");
				return strbuild.ToString();
			}
			strbuild.Append("<ViewStatementPP>");
			// Long fields are appended with their default ToString formatting, which
			// Convert.ToInt64 reads back in Deserialize.
			strbuild.Append("<StatementNum>").Append(viewstatementpp.StatementNum).Append("</StatementNum>");
			strbuild.Append("<PatNum>").Append(viewstatementpp.PatNum).Append("</PatNum>");
			// Text fields pass through EscapeForXml here and through ReplaceEscapes on read, so
			// both methods must keep using the matching pair.
			strbuild.Append("<PatFName>").Append(SerializeStringEscapes.EscapeForXml(viewstatementpp.PatFName)).Append("</PatFName>");
			strbuild.Append("<DocNum>").Append(viewstatementpp.DocNum).Append("</DocNum>");
			// BalanceEst is formatted with the number format of the MsgText.LangISOTag culture,
			// and Deserialize parses it with the same culture.
			strbuild.Append("<BalanceEst>").Append(viewstatementpp.BalanceEst.ToString(CultureInfo.GetCultureInfo(MsgText.LangISOTag).NumberFormat)).Append("</BalanceEst>");
			strbuild.Append("<ShortGUID>").Append(SerializeStringEscapes.EscapeForXml(viewstatementpp.ShortGUID)).Append("</ShortGUID>");
			strbuild.Append("</ViewStatementPP>");
			return strbuild.ToString();
		}

		///<summary>Deserializes the given XML into 1 TableType class.</summary>
		public static TableTypes.ViewStatementPP Deserialize(string xml) {
			TableTypes.ViewStatementPP viewstatementpp=new TableTypes.ViewStatementPP();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent(); 
				// Only a self-closing root counts as empty. An element with children that are all
				// missing still returns a record whose fields keep their defaults.
				if(reader.IsEmptyElement) { 
					return null;
				}
				while(reader.Read()) {
					if(reader.IsStartElement()) {
						string name=reader.Name;
						// Steps onto the element's text so that ReadContentAsString yields the
						// value. Unknown names are ignored, and a numeric element with non-numeric
						// text makes Deserialize throw.
						reader.Read();
						switch(name) {
							case "StatementNum": 
								viewstatementpp.StatementNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "PatNum": 
								viewstatementpp.PatNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "PatFName": 
								viewstatementpp.PatFName=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "DocNum": 
								viewstatementpp.DocNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "BalanceEst": 
								// Uses the same culture as Serialize. Under a culture with a comma
								// decimal separator, the text 1234,5 becomes 1234.5, whereas
								// parsing that text with the invariant culture would read the
								// comma as a group separator and give 12345.
								viewstatementpp.BalanceEst=Convert.ToDouble(reader.ReadContentAsString(),CultureInfo.GetCultureInfo(MsgText.LangISOTag).NumberFormat);
								break;
							case "ShortGUID": 
								viewstatementpp.ShortGUID=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
						}
					}
				}
			}
			return viewstatementpp;
		}

		///<summary>Converts a DataTable to a List<T>.</summary>
		public static List<TableTypes.ViewStatementPP> FromDataTable(DataTable dataTable) {
			List<TableTypes.ViewStatementPP> listViewStatementPPs=new List<TableTypes.ViewStatementPP>();
			for(int viewStatementPP=0;viewStatementPP<dataTable.Rows.Count;viewStatementPP++) {
				// DBNull in any numeric column throws and the row is skipped. Text columns holding
				// DBNull become empty strings through Convert.ToString.
				try {
					TableTypes.ViewStatementPP viewstatementpp=new TableTypes.ViewStatementPP();
					viewstatementpp.StatementNum=Convert.ToInt64(dataTable.Rows[viewStatementPP]["StatementNum"]);
					viewstatementpp.PatNum=Convert.ToInt64(dataTable.Rows[viewStatementPP]["PatNum"]);
					viewstatementpp.PatFName=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[viewStatementPP]["PatFName"]));
					viewstatementpp.DocNum=Convert.ToInt64(dataTable.Rows[viewStatementPP]["DocNum"]);
					viewstatementpp.BalanceEst=Convert.ToDouble(dataTable.Rows[viewStatementPP]["BalanceEst"]);
					viewstatementpp.ShortGUID=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[viewStatementPP]["ShortGUID"]));
					listViewStatementPPs.Add(viewstatementpp);
				}
				catch { }
			}
			return listViewStatementPPs;
		}
		
		///<summary>Converts the given list of TableTypes to a datatable. tableName is optional. If not specified, will default to the class name.</summary>
		public static DataTable ListToTable(List<TableTypes.ViewStatementPP> listViewStatementPPs,string tableName="") {
			if(string.IsNullOrEmpty(tableName)) {
				tableName="ViewStatementPP";
			}
			DataTable table=new DataTable(tableName);
			// Untyped string columns, declared in the order the row array below follows.
			table.Columns.Add("StatementNum");
			table.Columns.Add("PatNum");
			table.Columns.Add("PatFName");
			table.Columns.Add("DocNum");
			table.Columns.Add("BalanceEst");
			table.Columns.Add("ShortGUID");
			foreach(TableTypes.ViewStatementPP viewstatementpp in listViewStatementPPs) {
				// Values are placed by position, so this array must follow the column order above.
				// The SOut helpers format the numbers, and the two text fields go in as they are
				// while FromDataTable still applies ReplaceEscapes to them.
				table.Rows.Add(new object[] {
					DataConnectionBase.SOut.Long(viewstatementpp.StatementNum),DataConnectionBase.SOut.Long(viewstatementpp.PatNum),viewstatementpp.PatFName,
					DataConnectionBase.SOut.Long(viewstatementpp.DocNum),DataConnectionBase.SOut.Double(viewstatementpp.BalanceEst,true),viewstatementpp.ShortGUID}
				);
			}
			return table;
		}
	}
}
