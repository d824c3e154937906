using CalmeFen.TableTypes;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;

namespace CalmeFen.Serializing {
	public class Misc {
		/// <summary>
		/// Misc has no fields, so a non-null record is only "&lt;", the type name and "/&gt;".
		/// </summary>
		public static string Serialize(CalmeFen.TableTypes.Misc misc) {
			StringBuilder strbuild=new StringBuilder();
			if(misc==null) {
				strbuild.Append(nameof(CalmeFen.TableTypes.Misc)+" null");
				return strbuild.ToString();
			}
			strbuild.Append("<"+nameof(CalmeFen.TableTypes.Misc)+" ");
			strbuild.Append("/>");
			return strbuild.ToString();
		}

		///<summary>Deserializes xml string to Misc object. Returns null if the root element was empty.</summary>
		public static CalmeFen.TableTypes.Misc Deserialize(string xml) {
			CalmeFen.TableTypes.Misc misc=new CalmeFen.TableTypes.Misc();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				// A self-closing root means no record, and the method returns null.
				if(reader.IsEmptyElement) {
					return null;
				}
				// Every child element is skipped, because there are no fields to fill.
				while(reader.Read()) {
					if(!reader.IsStartElement()) {
						continue;
					}
					reader.Read();
				}
			}
			return misc;
		}

		///<summary>Returns a list of Miscs from a filled C# DataTable</summary>
		public static List<CalmeFen.TableTypes.Misc> FromDataTable(DataTable dataTable) {
			List<CalmeFen.TableTypes.Misc> listMiscs=new List<CalmeFen.TableTypes.Misc>();
			// Adds one empty Misc per row, so the count always equals the row count.
			for(int i=0;i<dataTable.Rows.Count;i++) {
				try {
					CalmeFen.TableTypes.Misc misc=new CalmeFen.TableTypes.Misc();
					listMiscs.Add(misc);
				}
				catch {
				}
			}
			return listMiscs;
		}

		///<summary>Returns a C# DataTable from a list of Miscs</summary>
		public static DataTable ListToTable(List<CalmeFen.TableTypes.Misc> listMiscs, string tableName="") {
			if(string.IsNullOrEmpty(tableName)) {
				tableName="Misc";
			}
			// The list is not read. The table has only the name, with no columns or rows.
			DataTable dataTable=new DataTable(tableName);
			return dataTable;
		}
	}
}
