/*
 * Converts UserHM table-type objects to and from XML text and to and from a DataTable. Serialize
 * writes UserNum as a plain number and UserName through SerializeStringEscapes.EscapeForXml.
 * Deserialize reads the same element names back, parsing UserNum with Convert.ToInt64 and passing
 * UserName through ReplaceEscapes. FromDataTable and ListToTable map the same two fields to
 * columns with matching names.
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
	public class UserHM {
		public static string Serialize(CalmeFen.TableTypes.UserHM userhm) {
			StringBuilder strbuild=new StringBuilder();
			if(userhm==null) {
				// A null object becomes a self-closing element, and Deserialize maps any empty
				// root element back to null.
				strbuild.Append(@"<UserHM xsi:nil=""true"" />");
				return strbuild.ToString();
			}
			strbuild.Append(@"<UserHM>");
			// UserNum is appended with no escaping, so 42 is written as <UserNum>42</UserNum>.
			strbuild.Append("<UserNum>").Append(userhm.UserNum).Append("</UserNum>");
			strbuild.Append("<UserName>").Append(SerializeStringEscapes.EscapeForXml(userhm.UserName)).Append("</UserName>");
			strbuild.Append("</UserHM>");
			return strbuild.ToString();
		}

		///<summary>Deserializes the xml back into its original object form.</summary>
		public static CalmeFen.TableTypes.UserHM Deserialize(string xml) {
			CalmeFen.TableTypes.UserHM userhm=new CalmeFen.TableTypes.UserHM();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))){
				reader.MoveToContent();
				if(reader.IsEmptyElement) {
					return null;
				}
				while(reader.Read()) {
					if(!reader.IsStartElement()) {
						continue;
					}
					string nodeName=reader.Name;
					reader.Read();
					switch(nodeName) {
						case "UserNum":
							// Convert.ToInt64 throws on text that is not an integer. That
							// exception is not caught here, so it reaches the caller.
							userhm.UserNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "UserName":
							userhm.UserName=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
					}
				}
			}
			return userhm;
		}

		///<summary>Creates a list of UserHM from a DataTable.</summary>
		public static List<CalmeFen.TableTypes.UserHM> FromDataTable(DataTable dataTable) {
			List<CalmeFen.TableTypes.UserHM> listUserHMs=new List<CalmeFen.TableTypes.UserHM>();
			for(int i=0;i<dataTable.Rows.Count;i++) {
				// A row that lacks either column, or whose UserNum cannot become a long, throws
				// and is skipped. For example, a DBNull UserNum makes Convert.ToInt64 throw, while
				// a DBNull UserName becomes an empty string through Convert.ToString.
				try {
					CalmeFen.TableTypes.UserHM userhm=new CalmeFen.TableTypes.UserHM();
					userhm.UserNum							= Convert.ToInt64(dataTable.Rows[i]["UserNum"]);
					userhm.UserName							= SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["UserName"]));
					listUserHMs.Add(userhm);
				} catch {
					//Skip this row because we found data that was not relevant or missing required columns.
				}
			}
			return listUserHMs;
		}

		///<summary>Converts a list of UserHM back into table form.</summary>
		public static DataTable ListToTable(List<CalmeFen.TableTypes.UserHM> listUserHMs,string tableName="") {
			if(string.IsNullOrEmpty(tableName)) {
				tableName="UserHM";
			}
			DataTable dataTable=new DataTable(tableName);
			dataTable.Columns.Add("UserNum");
			dataTable.Columns.Add("UserName");
			foreach(CalmeFen.TableTypes.UserHM userhm in listUserHMs) {
				// UserNum passes through SOut.Long before it is stored, while UserName is stored
				// as it is. Both columns were added without a type, so they default to string.
				dataTable.Rows.Add(SOut.Long(userhm.UserNum),userhm.UserName);
			}
			return dataTable;
		}
	}
}
