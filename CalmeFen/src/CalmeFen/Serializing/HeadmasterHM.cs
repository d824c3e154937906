using System.Text;
using System.Collections.Generic;
using System.Xml;
using System.Data;
using WeldaNex;
using CalmeFen.TableTypes;
using System.IO;
using System.Reflection;
using DataConnectionBase;
using System.Linq;

namespace CalmeFen.Serializing {
	///<summary>Handles constructing XML for HeadmasterHM as well as translating it back into a DataTable for the mobile application.</summary>
	public class HeadmasterHM {
		///<summary>Calls serialization methods for this and any nested classes.</summary>
		public static string Serialize(TableTypes.HeadmasterHM headmasterhm) {
			// A null record becomes a self-closing root element, which Deserialize turns back into
			// null.
			StringBuilder strbuild=new StringBuilder();
			if(headmasterhm==null) {
				strbuild.Append("<HeadmasterHM />");
				return strbuild.ToString();
			}
			strbuild.Append("<HeadmasterHM>");
			strbuild.Append("</HeadmasterHM>");
			return strbuild.ToString();
		}

		///<summary>Deserializes an xml string back into a class.</summary>
		public static TableTypes.HeadmasterHM Deserialize(string xml) {
			TableTypes.HeadmasterHM headmasterhm=new TableTypes.HeadmasterHM();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				// A self-closing root means Serialize was given null, so null is returned.
				if(reader.IsEmptyElement) {
					return null;
				}
				while(reader.Read()) {
					if(!reader.IsStartElement()) {
						continue;
					}
					string nodeName=reader.Name;
					reader.Read();
					// The record has no fields, so every child element is read past and ignored.
					switch(nodeName) {
					}
				}
			}
			return headmasterhm;
		}

		///<summary>Translates a DataTable from the mobile data methods into a list of HeadmasterHMs.</summary>
		public static List<TableTypes.HeadmasterHM> FromDataTable(DataTable dataTable) {
			List<TableTypes.HeadmasterHM> listHeadmasterHMs=new List<TableTypes.HeadmasterHM>();
			for(int i=0;i<dataTable.Rows.Count;i++) { //there is no guarantee that the datatable we receive has the same column order as the Deserialize method expects.
				try { //for example, different versions of a mobile app, there could be different definitions of the table.
					// The record has no columns to read, so each row in the table yields one
					// default record.
					TableTypes.HeadmasterHM headmasterhm=new TableTypes.HeadmasterHM();
					listHeadmasterHMs.Add(headmasterhm);
				}
				catch {
					//Do not crash when processing a row.  Just go to the next row.
					//There is a clear end to this method, and processing the next row will end the method no matter what.
				}
			}
			return listHeadmasterHMs;
		}

		///<summary>Public method to allow api methods to not have knowledge of data table schema.</summary>
		///<param name="tableName">Optional parameter.  Can be used to set the TableName in the returning data table.  If not set, it defaults to the name of the C# class.</param>
		public static DataTable ListToTable(List<TableTypes.HeadmasterHM> listHeadmasterHMs,string tableName="") {
			if(string.IsNullOrEmpty(tableName)) {
				tableName=MethodBase.GetCurrentMethod().DeclaringType.Name;
			}
			DataTable dataTable=new DataTable(tableName);
			// The table has no columns, so the list contents are never written and an empty table
			// comes back whatever list is passed.
			return dataTable;
		}

	}
}
