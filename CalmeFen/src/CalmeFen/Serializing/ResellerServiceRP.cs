/*
 * Converts ResellerServiceRP records to and from XML strings and DataTables. Serialize writes one
 * element per field and Deserialize reads them back by tag name, so both must use the same tag
 * names and the same en-US number format for Fee. FromDataTable reads the column names that
 * ListToTable creates, and it drops rows that fail to convert instead of reporting them.
 */
using CalmeFen.TableTypes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace CalmeFen.Serializing {
	public class ResellerServiceRP {
		public static string Serialize(CalmeFen.TableTypes.ResellerServiceRP resellerservicerp) {
			StringBuilder strbuild=new StringBuilder();
			// A null record becomes the empty element <null/>, which Deserialize turns back into
			// null.
			if(resellerservicerp==null) {
				strbuild.Append("<null/>");
				return strbuild.ToString();
			}
			strbuild.Append("<ResellerServiceRP>");
			strbuild.Append("<ResellerServiceNum>").Append(resellerservicerp.ResellerServiceNum).Append("</ResellerServiceNum>");
			strbuild.Append("<ResellerNum>").Append(resellerservicerp.ResellerNum).Append("</ResellerNum>");
			strbuild.Append("<Description>").Append(SerializeStringEscapes.EscapeForXml(resellerservicerp.Description)).Append("</Description>");
			// The en-US format makes the decimal separator a period whatever the current culture,
			// and Deserialize parses with the same format so Fee is not misread under another
			// culture.
			strbuild.Append("<Fee>").Append(resellerservicerp.Fee.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append("</Fee>");
			strbuild.Append("</ResellerServiceRP>");
			return strbuild.ToString();
		}
		public static CalmeFen.TableTypes.ResellerServiceRP Deserialize(string xml) {
			CalmeFen.TableTypes.ResellerServiceRP retVal=new CalmeFen.TableTypes.ResellerServiceRP();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				// An empty root such as <null/> carries no fields, so it stands for no record.
				if(reader.IsEmptyElement) {
					return null;
				}
				while(reader.Read()) {
					// The first Read has already moved past the root, so only field elements reach
					// here. The extra Read steps onto the element's text, and ReadContentAsString
					// returns it and moves past it. Unknown tags are ignored, field order does not
					// matter, and missing fields keep their defaults.
					if(reader.IsStartElement()) {
						string nodeName=reader.Name;
						reader.Read();
						switch(nodeName) {
							case "ResellerServiceNum":
								retVal.ResellerServiceNum=Convert.ToInt64(reader.ReadContentAsString());
								continue;
							case "ResellerNum":
								retVal.ResellerNum=Convert.ToInt64(reader.ReadContentAsString());
								continue;
							case "Description":
								retVal.Description=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								continue;
							case "Fee":
								retVal.Fee=Convert.ToDouble(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
								continue;
						}
					}
				}
			}
			return retVal;
		}

		///<summary>Parses the DataTable and generates a list of ResellerServiceRPs from that data, catches exceptions on invalid rows so
		///  those entries are skipped</summary>
		public static List<CalmeFen.TableTypes.ResellerServiceRP> FromDataTable(DataTable dataTable) {
			List<CalmeFen.TableTypes.ResellerServiceRP> listResellerServiceRPs=new List<CalmeFen.TableTypes.ResellerServiceRP>();
			// A failed conversion in a row skips only that row. The row can fail on a missing
			// column, on DBNull in a numeric field or on non-numeric text, so the list can be
			// shorter than the table.
			for(int i=0;i<dataTable.Rows.Count;i++) {
				try {
					CalmeFen.TableTypes.ResellerServiceRP resellerservicerp=new CalmeFen.TableTypes.ResellerServiceRP();
					resellerservicerp.ResellerServiceNum=Convert.ToInt64(dataTable.Rows[i]["ResellerServiceNum"]);
					resellerservicerp.ResellerNum=Convert.ToInt64(dataTable.Rows[i]["ResellerNum"]);
					resellerservicerp.Description=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Description"]));
					resellerservicerp.Fee=Convert.ToDouble(dataTable.Rows[i]["Fee"]);
					listResellerServiceRPs.Add(resellerservicerp);
				}
				catch {
					continue;//Skip item if columns don't contain correct data
				}
			}
			return listResellerServiceRPs;
		}

		///<summary>Parses a list of ResellerServiceRPs to a data table.</summary>
		public static DataTable ListToTable(List<CalmeFen.TableTypes.ResellerServiceRP> listResellerServiceRPs,string tableName="") {
			if(string.IsNullOrEmpty(tableName)) {
				tableName="ResellerServiceRP";
			}
			// These columns are added without a type, so they are string columns. The row arrays
			// below must give values in this same column order.
			DataTable dataTable=new DataTable(tableName);
			dataTable.Columns.Add("ResellerServiceNum");
			dataTable.Columns.Add("ResellerNum");
			dataTable.Columns.Add("Description");
			dataTable.Columns.Add("Fee");
			foreach(CalmeFen.TableTypes.ResellerServiceRP resellerservicerp in listResellerServiceRPs) {
				dataTable.Rows.Add(new object[] {//in the same order as columns are defined
					DataConnectionBase.SOut.Long(resellerservicerp.ResellerServiceNum),
					DataConnectionBase.SOut.Long(resellerservicerp.ResellerNum),
					resellerservicerp.Description,
					DataConnectionBase.SOut.Double(resellerservicerp.Fee,true),
					});
			}
			return dataTable;
		}
	}
}
