/*
 * Converts NewPatActWS objects, with a message string, two flags and two nested lists, to and from
 * an XML string, and lists of them to and from a DataTable. Serialize and Deserialize share
 * element names, and a null object round-trips as an empty root; ListToTable and FromDataTable
 * share column names. Flags travel as 1 or 0. Each nested list is written with
 * aaGeneralTypes.SerializeList and read back with the matching DeserializeList, whether it sits
 * inside XML or inside a single table cell.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using CalmeFen.TableTypes;

namespace CalmeFen.Serializing {
	public class NewPatActWS {
		///<summary>Returns the given object as an xml string.</summary>
		public static string Serialize(CalmeFen.TableTypes.NewPatActWS newpatactws) {
			StringBuilder sb=new StringBuilder();
			if(newpatactws==null) {
				sb.Append("<NewPatActWS />");
				return sb.ToString();
			}
			sb.Append("<NewPatActWS>");
			sb.Append("<WebSchedNewPatApptMessage>").Append(SerializeStringEscapes.EscapeForXml(newpatactws.WebSchedNewPatApptMessage)).Append("</WebSchedNewPatApptMessage>");
			// The list's own markup is appended as-is, without EscapeForXml, so Deserialize can
			// read it back as nested elements.
			sb.Append("<ListReasonDefs>").Append(aaGeneralTypes.SerializeList<WeldaNex.Def>(newpatactws.ListReasonDefs)).Append("</ListReasonDefs>");//StringNotReplaced
			// Flags are written as 1 or 0; Deserialize treats any text other than "0" as true.
			sb.Append("<DoFormatPhone>").Append(newpatactws.DoFormatPhone?1:0).Append("</DoFormatPhone>");
			sb.Append("<DoAllowProvSelection>").Append(newpatactws.DoAllowProvSelection?1:0).Append("</DoAllowProvSelection>");
			sb.Append("<ListProviders>").Append(aaGeneralTypes.SerializeList<CalmeFen.TableTypes.ProviderWS>(newpatactws.ListProviders)).Append("</ListProviders>");//StringNotReplaced
			sb.Append("</NewPatActWS>");
			return sb.ToString();
		}

		///<summary>Returns a TableTypes.NewPatActWS from the given xml string, or null if the root element is empty.</summary>
		public static CalmeFen.TableTypes.NewPatActWS Deserialize(string xml) {
			CalmeFen.TableTypes.NewPatActWS NewPatActWS=new CalmeFen.TableTypes.NewPatActWS();
			using(XmlReader xr=XmlReader.Create(new StringReader(xml))) {
				xr.MoveToContent();
				if(xr.IsEmptyElement) {
					return null;
				}
				while(xr.Read()) {
					if(xr.IsStartElement()) {
						switch(xr.Name) {
							case "WebSchedNewPatApptMessage":
								xr.Read();
								NewPatActWS.WebSchedNewPatApptMessage=SerializeStringEscapes.ReplaceEscapes(xr.ReadContentAsString());
								break;
							case "ListReasonDefs":
								// After stepping inside the wrapper, ReadOuterXml takes the node
								// found there whole and moves past it, so the list's inner
								// elements never reach this switch.
								xr.Read();
								NewPatActWS.ListReasonDefs=aaGeneralTypes.DeserializeList<WeldaNex.Def>(xr.ReadOuterXml());//StringNotReplaced
								break;
							case "DoFormatPhone":
								xr.Read();
								NewPatActWS.DoFormatPhone=xr.ReadContentAsString()!="0";
								break;
							case "DoAllowProvSelection":
								xr.Read();
								NewPatActWS.DoAllowProvSelection=xr.ReadContentAsString()!="0";
								break;
							case "ListProviders":
								xr.Read();
								NewPatActWS.ListProviders=aaGeneralTypes.DeserializeList<CalmeFen.TableTypes.ProviderWS>(xr.ReadOuterXml());//StringNotReplaced
								break;
						}//end switch
					}
				}
			}
			return NewPatActWS;
		}

		///<summary>Transforms a DataTable to a list of NewPatActWSs.</summary>
		public static List<CalmeFen.TableTypes.NewPatActWS> FromDataTable(DataTable dataTable) {
			List <CalmeFen.TableTypes.NewPatActWS> listNewPatActWSs=new List<CalmeFen.TableTypes.NewPatActWS>();
			for(int i=0;i<dataTable.Rows.Count;i++) {
				// A row that fails any conversion, such as a flag cell that is not a number, is
				// skipped silently rather than stopping the loop.
				try {
					CalmeFen.TableTypes.NewPatActWS NewPatActWS=new CalmeFen.TableTypes.NewPatActWS();
					NewPatActWS.WebSchedNewPatApptMessage=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["WebSchedNewPatApptMessage"]));
					// The cell holds list markup as written by ListToTable, parsed back with the
					// same element type.
					NewPatActWS.ListReasonDefs=aaGeneralTypes.DeserializeList<WeldaNex.Def>(dataTable.Rows[i]["ListReasonDefs"].ToString());//StringNotReplaced
					// Convert.ToInt16 followed by Convert.ToBoolean maps 0 to false and any other
					// number to true, so "1" becomes 1 and then true.
					NewPatActWS.DoFormatPhone=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["DoFormatPhone"]));
					NewPatActWS.DoAllowProvSelection=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["DoAllowProvSelection"]));
					NewPatActWS.ListProviders=aaGeneralTypes.DeserializeList<CalmeFen.TableTypes.ProviderWS>(dataTable.Rows[i]["ListProviders"].ToString());//StringNotReplaced
					listNewPatActWSs.Add(NewPatActWS);
				}
				catch { }
			}
			return listNewPatActWSs;
		}

		///<summary>Generates a DataTable from the given list. If no table name is passed the table name will be "NewPatActWS".</summary>
		public static DataTable ListToTable(List<CalmeFen.TableTypes.NewPatActWS> listNewPatActWSs,string tableName="") {
			// Null and empty both fall back to the default name.
			if(String.IsNullOrEmpty(tableName)) {
				tableName="NewPatActWS";
			}
			DataTable dataTable=new DataTable(tableName);
			dataTable.Columns.Add("WebSchedNewPatApptMessage");
			dataTable.Columns.Add("ListReasonDefs");
			dataTable.Columns.Add("DoFormatPhone");
			dataTable.Columns.Add("DoAllowProvSelection");
			dataTable.Columns.Add("ListProviders");
			foreach(CalmeFen.TableTypes.NewPatActWS NewPatActWS in listNewPatActWSs) {
				// Values must follow the column order above; the lists go into their cells as
				// serialized text.
				dataTable.Rows.Add(new object[] {
				NewPatActWS.WebSchedNewPatApptMessage,
				aaGeneralTypes.SerializeList<WeldaNex.Def>(NewPatActWS.ListReasonDefs),//StringNotReplaced
				DataConnectionBase.SOut.Bool(NewPatActWS.DoFormatPhone),
				DataConnectionBase.SOut.Bool(NewPatActWS.DoAllowProvSelection),
				aaGeneralTypes.SerializeList<CalmeFen.TableTypes.ProviderWS>(NewPatActWS.ListProviders),//StringNotReplaced
				});
			}
			return dataTable;
		}

	}
}
