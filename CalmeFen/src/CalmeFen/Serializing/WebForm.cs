using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Xml;
using CalmeFen.TableTypes;
using WeldaNex;

namespace CalmeFen.Serializing {
	/// <summary>
	/// WebForm has no serialized fields, so every conversion only carries whether a record exists.
	/// </summary>
	public class WebForm {

		///<summary>Converts this class to XML text.</summary>
		public static string Serialize(TableTypes.WebForm webform) {
			StringBuilder strbuild=new StringBuilder();
			if(webform==null) {
				strbuild.Append("<WebForm xmlns:xsi=\"").Append(System.Xml.Schema.XmlSchema.InstanceNamespace).Append("\" xsi:nil=\"true\"/>");
				return strbuild.ToString();
			}
			// A non-null record is written as an open element with no children, which Deserialize
			// returns as a new empty record rather than null.
			strbuild.Append("<WebForm>");
			strbuild.Append("</WebForm>");
			return strbuild.ToString();
		}

		///<summary>Deserializes the given XML into 1 TableType class.</summary>
		public static TableTypes.WebForm Deserialize(string xml) {
			TableTypes.WebForm webform=new TableTypes.WebForm();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent(); 
				if(reader.IsEmptyElement) { 
					return null;
				}
				while(reader.Read()) {
					if(reader.IsStartElement()) {
						// Child elements are stepped over without being read into any field.
						reader.Read();
					}
				}
			}
			return webform;
		}

		///<summary>Converts a DataTable to a List<T>.</summary>
		public static List<TableTypes.WebForm> FromDataTable(DataTable dataTable) {
			List<TableTypes.WebForm> listWebForms=new List<TableTypes.WebForm>();
			// One empty record is added for each row, whatever the row contains.
			for(int webForm=0;webForm<dataTable.Rows.Count;webForm++) {
				try {
					TableTypes.WebForm webform=new TableTypes.WebForm();
					listWebForms.Add(webform);
				}
				catch { }
			}
			return listWebForms;
		}
		
		///<summary>Converts the given list of TableTypes to a datatable. tableName is optional. If not specified, will default to the class name.</summary>
		public static DataTable ListToTable(List<TableTypes.WebForm> listWebForms,string tableName="") {
			if(string.IsNullOrEmpty(tableName)) {
				tableName="WebForm";
			}
			// The table has no columns or rows, whatever list is passed in.
			DataTable table=new DataTable(tableName);
			return table;
		}
	}
}
