/*
 * Converts records of the table type between an XML string and a DataTable, handling five text
 * fields. Serialize writes one element per field and a self-closing root for null. Deserialize
 * reverses this and returns null for an empty root element. FromDataTable and ListToTable map
 * between rows and records by the same five column names. Every method is static and keeps no
 * shared state.
 */
using CalmeFen.TableTypes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;

namespace CalmeFen.Serializing {
	public class EhrCCD {
		public EhrCCD() {
		}

		/// <summary>
		/// Each field is escaped with EscapeForXml and wrapped in an element of the same name, in a
		/// fixed order.
		/// </summary>
		public static string Serialize(TableTypes.EhrCCD ehrccd) {
			System.Text.StringBuilder strbuild=new System.Text.StringBuilder();
			// This self-closing form is the marker that Deserialize turns back into null.
			if(ehrccd==null) {
				strbuild.Append("<EhrCCD null=\"1\" />");
				return strbuild.ToString();
			}
			strbuild.Append("<EhrCCD>");
			strbuild.Append("<XslFileName>").Append(SerializeStringEscapes.EscapeForXml(ehrccd.XslFileName)).Append("</XslFileName>");
			strbuild.Append("<XslFileContent>").Append(SerializeStringEscapes.EscapeForXml(ehrccd.XslFileContent)).Append("</XslFileContent>");
			strbuild.Append("<XmlFileName>").Append(SerializeStringEscapes.EscapeForXml(ehrccd.XmlFileName)).Append("</XmlFileName>");
			strbuild.Append("<XmlFileContent>").Append(SerializeStringEscapes.EscapeForXml(ehrccd.XmlFileContent)).Append("</XmlFileContent>");
			strbuild.Append("<ZipFileName>").Append(SerializeStringEscapes.EscapeForXml(ehrccd.ZipFileName)).Append("</ZipFileName>");
			strbuild.Append("</EhrCCD>");
			return strbuild.ToString();
		}

		/// <summary>
		/// Missing elements leave a field at its default value, and unknown elements are ignored.
		/// There are no numeric fields here, so conversion cannot fail the way RegKeyNum can in the
		/// other serializer.
		/// </summary>
		public static TableTypes.EhrCCD Deserialize(string xml) {
			TableTypes.EhrCCD retVal=new TableTypes.EhrCCD();
			using(XmlReader reader=XmlReader.Create(new System.IO.StringReader(xml))) {
				reader.MoveToContent();
				if(reader.IsEmptyElement) {
					return null;
				}
				while(reader.Read()) {
					if(reader.IsStartElement()) {
						string name=reader.Name;
						// Steps from the start element onto its text node before reading the
						// content.
						reader.Read();
						switch(name) {
							case "XslFileName":
								retVal.XslFileName=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "XslFileContent":
								retVal.XslFileContent=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "XmlFileName":
								retVal.XmlFileName=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "XmlFileContent":
								retVal.XmlFileContent=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "ZipFileName":
								retVal.ZipFileName=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
						}
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// Each row is read inside a try, so a row missing one of the five columns is dropped
		/// without notice. DBNull cells become empty strings through Convert.ToString.
		/// </summary>
		public static List<TableTypes.EhrCCD> FromDataTable(DataTable dataTable) {
			var listEhrCCDs=new List<TableTypes.EhrCCD>();
			for(var r=0;r<dataTable.Rows.Count;r++) {
				try {
					var ehrCCD = new TableTypes.EhrCCD();
					ehrCCD.XslFileName				= SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[r]["XslFileName"]));
					ehrCCD.XslFileContent			= SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[r]["XslFileContent"]));
					ehrCCD.XmlFileName				= SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[r]["XmlFileName"]));
					ehrCCD.XmlFileContent			= SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[r]["XmlFileContent"]));
					ehrCCD.ZipFileName				= SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[r]["ZipFileName"]));
					listEhrCCDs.Add(ehrCCD);
				}
				catch {
				}
			}
			return listEhrCCDs;
		}

		/// <summary>
		/// An empty or null tableName becomes "EhrCCD".
		/// </summary>
		public static DataTable ListToTable(List<TableTypes.EhrCCD> listEhrCCDs,string tableName="") {
			#region Helper Functions
			if(string.IsNullOrEmpty(tableName)) {
				tableName="EhrCCD";
			}
			#endregion Helper Functions
			var table=new DataTable(tableName);
			// Columns are untyped and therefore hold strings. The row array below must list the
			// fields in this same order.
			table.Columns.Add("XslFileName");
			table.Columns.Add("XslFileContent");
			table.Columns.Add("XmlFileName");
			table.Columns.Add("XmlFileContent");
			table.Columns.Add("ZipFileName");
			foreach(TableTypes.EhrCCD ehrCCD in listEhrCCDs) {
				// Values go in unescaped, while FromDataTable applies ReplaceEscapes when it reads
				// them back.
				table.Rows.Add(new object[] {
					ehrCCD.XslFileName,
					ehrCCD.XslFileContent,
					ehrCCD.XmlFileName,
					ehrCCD.XmlFileContent,
					ehrCCD.ZipFileName,
				});
			}
			return table;
		}
	}
}
