/*
 * Converts UrlAnchorST table-type objects to and from a flat XML string and to and from a
 * DataTable, with one static method for each direction. Serialize writes a root element with
 * Description, URL and AnchorText children, passing each value through
 * SerializeStringEscapes.EscapeForXml. Deserialize reads those same element names back and passes
 * their text through SerializeStringEscapes.ReplaceEscapes. A null object is written as a
 * self-closing nil element and read back as null. FromDataTable and ListToTable do the same
 * mapping for table columns that share those three names.
 */
using System;
using System.Text;
using CalmeFen.TableTypes;
using DataConnectionBase;
using System.IO;
using System.Xml;
using System.Data;
using System.Collections.Generic;

namespace CalmeFen.Serializing {
	public class UrlAnchorST {
		public static string Serialize(CalmeFen.TableTypes.UrlAnchorST urlanchorst) {
			StringBuilder strbuild=new StringBuilder();
			if(urlanchorst==null) {
				// A null object becomes an empty, self-closing element marked xsi:nil; Deserialize
				// treats any empty root element as null.
				strbuild.Append(@"<UrlAnchorST xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xsi:nil=""true"" />");
				return strbuild.ToString();
			}
			strbuild.Append(@"<UrlAnchorST>");
			strbuild.Append("<Description>").Append(SerializeStringEscapes.EscapeForXml(urlanchorst.Description)).Append("</Description>");
			strbuild.Append("<URL>").Append(SerializeStringEscapes.EscapeForXml(urlanchorst.URL)).Append("</URL>");
			strbuild.Append("<AnchorText>").Append(SerializeStringEscapes.EscapeForXml(urlanchorst.AnchorText)).Append("</AnchorText>");
			strbuild.Append("</UrlAnchorST>");
			return strbuild.ToString();
		}

		///<summary>Deserializes the xml back into its original object form.</summary>
		public static CalmeFen.TableTypes.UrlAnchorST Deserialize(string xml) {
			CalmeFen.TableTypes.UrlAnchorST urlanchorst=new CalmeFen.TableTypes.UrlAnchorST();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))){
				reader.MoveToContent();
				// An empty root element, such as the nil form Serialize writes, means the object
				// was null. Otherwise a fresh object is filled in, so fields absent from the XML
				// keep their defaults.
				if(reader.IsEmptyElement) {
					return null;
				}
				while(reader.Read()) {
					if(!reader.IsStartElement()) {
						continue;
					}
					string nodeName=reader.Name;
					// This extra Read moves from the start tag onto its text, so
					// ReadContentAsString returns the value. Element names not listed in the
					// switch, including the root, are skipped.
					reader.Read();
					switch(nodeName) {
						case "Description":
							urlanchorst.Description=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "URL":
							urlanchorst.URL=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "AnchorText":
							urlanchorst.AnchorText=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
					}
				}
			}
			return urlanchorst;
		}

		///<summary>Creates a list of UrlAnchorST from a DataTable.</summary>
		public static List<CalmeFen.TableTypes.UrlAnchorST> FromDataTable(DataTable dataTable) {
			List<CalmeFen.TableTypes.UrlAnchorST> listUrlAnchorSTs=new List<CalmeFen.TableTypes.UrlAnchorST>();
			for(int i=0;i<dataTable.Rows.Count;i++) {
				// An exception while reading a row, such as a missing column, drops only that row,
				// so the returned list can be shorter than dataTable.Rows.Count.
				try {
					CalmeFen.TableTypes.UrlAnchorST urlanchorst=new CalmeFen.TableTypes.UrlAnchorST();
					urlanchorst.Description							= SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Description"]));
					urlanchorst.URL											= SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["URL"]));
					urlanchorst.AnchorText							= SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["AnchorText"]));
					listUrlAnchorSTs.Add(urlanchorst);
				} catch {
					//Skip this row because we found data that was not relevant or missing required columns.
				}
			}
			return listUrlAnchorSTs;
		}

		///<summary>Converts a list of UrlAnchorST back into table form.</summary>
		public static DataTable ListToTable(List<CalmeFen.TableTypes.UrlAnchorST> listUrlAnchorSTs,string tableName="") {
			if(string.IsNullOrEmpty(tableName)) {
				tableName="UrlAnchorST";
			}
			DataTable dataTable=new DataTable(tableName);
			dataTable.Columns.Add("Description");
			dataTable.Columns.Add("URL");
			dataTable.Columns.Add("AnchorText");
			foreach(CalmeFen.TableTypes.UrlAnchorST urlanchorst in listUrlAnchorSTs) {
				// Values are passed in the same order as the columns added above. They are stored
				// as given, without the escaping that Serialize applies.
				dataTable.Rows.Add(urlanchorst.Description,urlanchorst.URL,urlanchorst.AnchorText);
			}
			return dataTable;
		}
	}
}
