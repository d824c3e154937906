/*
 * Converts ResponseGroup records to and from XML strings and DataTables. Serialize writes each
 * field as an element. It writes FKeyType by its enum name and nests the XML from
 * EmployeeContact.Serialize inside Contact. Deserialize reads the tags back in any order and
 * passes the nested Contact XML to EmployeeContact.Deserialize. The DataTable methods carry only
 * the five scalar fields, so Contact is lost whenever a record goes through a table.
 */
using CalmeFen.TableTypes;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace CalmeFen.Serializing {
	public class ResponseGroup {
		public ResponseGroup() {
		}

		public static string Serialize(CalmeFen.TableTypes.ResponseGroup responsegroup) {
			StringBuilder strbuild=new StringBuilder();
			// A null record is written as <null/>, which Deserialize's empty-root check turns back
			// into null.
			if(responsegroup==null) {
				strbuild.Append("<null/>");
				return strbuild.ToString();
			}
			strbuild.Append("<ResponseGroup>");
			strbuild.Append("<ResponseGroupNum>").Append(responsegroup.ResponseGroupNum).Append("</ResponseGroupNum>");
			strbuild.Append("<EmployeeContactNum>").Append(responsegroup.EmployeeContactNum).Append("</EmployeeContactNum>");
			strbuild.Append("<ResponseOrder>").Append(responsegroup.ResponseOrder).Append("</ResponseOrder>");
			strbuild.Append("<FKey>").Append(responsegroup.FKey).Append("</FKey>");
			// The enum is written by member name, not by number, because Deserialize and
			// FromDataTable read it back with Enum.Parse. Renaming a FKeyTypeHM member makes data
			// written under the old name unreadable.
			strbuild.Append("<FKeyType>").Append(SerializeStringEscapes.EscapeForXml(responsegroup.FKeyType.ToString())).Append("</FKeyType>");
			strbuild.Append("<Contact>").Append(EmployeeContact.Serialize(responsegroup.Contact)).Append("</Contact>");
			strbuild.Append("</ResponseGroup>");
			return strbuild.ToString();
		}

		public static CalmeFen.TableTypes.ResponseGroup Deserialize(string xml) {
			CalmeFen.TableTypes.ResponseGroup retVal=new CalmeFen.TableTypes.ResponseGroup();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				if(reader.IsEmptyElement) {
					return null;
				}
				while(reader.Read()) {
					// The extra Read steps into the element so its text can be read. Tags that no
					// case names are skipped, and fields with no tag keep their defaults.
					if(reader.IsStartElement()) {
						string nodeName=reader.Name;
						reader.Read();
						switch(nodeName) {
							case "ResponseGroupNum":
								retVal.ResponseGroupNum=Convert.ToInt64(reader.ReadContentAsString());
								continue;
							case "EmployeeContactNum":
								retVal.EmployeeContactNum=Convert.ToInt64(reader.ReadContentAsString());
								continue;
							case "ResponseOrder":
								retVal.ResponseOrder=Convert.ToInt32(reader.ReadContentAsString());
								continue;
							case "FKey":
								retVal.FKey=Convert.ToInt64(reader.ReadContentAsString());
								continue;
							case "FKeyType":
								// Enum.Parse throws on a name that is no FKeyTypeHM member, and
								// that exception ends the whole deserialization.
								retVal.FKeyType=(FKeyTypeHM)Enum.Parse(typeof(FKeyTypeHM),SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()));
								continue;
							case "Contact":
								// After the Read above, the reader is on the nested element.
								// ReadOuterXml takes that element whole and moves past it. The
								// contact's own child elements therefore never reach this loop,
								// where they could be taken for this record's fields.
								retVal.Contact=EmployeeContact.Deserialize(reader.ReadOuterXml());
								continue;
						}
					}
				}
			}
			return retVal;
		}

		///<summary>Parses the DataTable and generates a list of ResponseGroups from that data, catches exceptions on invalid rows so those entries are skipped</summary>
		public static List<CalmeFen.TableTypes.ResponseGroup> FromDataTable(DataTable dataTable) {
			List<CalmeFen.TableTypes.ResponseGroup> listResponseGroups=new List<CalmeFen.TableTypes.ResponseGroup>();
			// A row that fails any conversion is skipped, an unknown FKeyType name included.
			// Contact is never set here, so it keeps the constructor's value.
			for(int i=0;i<dataTable.Rows.Count;i++) {
				try {
					CalmeFen.TableTypes.ResponseGroup responsegroup=new CalmeFen.TableTypes.ResponseGroup();
					responsegroup.ResponseGroupNum=Convert.ToInt64(dataTable.Rows[i]["ResponseGroupNum"]);
					responsegroup.EmployeeContactNum=Convert.ToInt64(dataTable.Rows[i]["EmployeeContactNum"]);
					responsegroup.ResponseOrder=Convert.ToInt32(dataTable.Rows[i]["ResponseOrder"]);
					responsegroup.FKey=Convert.ToInt64(dataTable.Rows[i]["FKey"]);
					responsegroup.FKeyType=(FKeyTypeHM)Enum.Parse(typeof(FKeyTypeHM),SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["FKeyType"])));
					listResponseGroups.Add(responsegroup);
				}
				catch {
					continue;//Skip item if columns don't contain correct data
				}
			}
			return listResponseGroups;
		}

		///<summary>Parses a list of ResponseGroups to a data table.</summary>
		public static DataTable ListToTable(List<CalmeFen.TableTypes.ResponseGroup> listResponseGroups,string tableName="") {
			if(string.IsNullOrEmpty(tableName)) {
				tableName="ResponseGroup";
			}
			// Each row array below must list its values in this column order. FKeyType is stored
			// as the enum name so that FromDataTable can parse it back.
			DataTable dataTable=new DataTable(tableName);
			dataTable.Columns.Add("ResponseGroupNum");
			dataTable.Columns.Add("EmployeeContactNum");
			dataTable.Columns.Add("ResponseOrder");
			dataTable.Columns.Add("FKey");
			dataTable.Columns.Add("FKeyType");
			foreach(CalmeFen.TableTypes.ResponseGroup responsegroup in listResponseGroups) {
				dataTable.Rows.Add(new object[] {//in the same order as columns are defined
					DataConnectionBase.SOut.Long(responsegroup.ResponseGroupNum),
					DataConnectionBase.SOut.Long(responsegroup.EmployeeContactNum),
					DataConnectionBase.SOut.Int(responsegroup.ResponseOrder),
					DataConnectionBase.SOut.Long(responsegroup.FKey),
					responsegroup.FKeyType.ToString(),
					});
			}
			return dataTable;
		}
	}
}
