/*
 * Converts SecurityLogPP records between an XML string, the object and a DataTable, and the static
 * conversions share no state. Serialize and Deserialize form a pair: both take element names from
 * nameof on the same properties, so renaming a property changes the XML written and the XML read
 * together. A null record travels as a self-closing root element and comes back as null.
 * FromDataTable and ListToTable map a list to and from rows whose columns carry those same
 * property names.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Xml;
using DataConnectionBase;
using CalmeFen.Extensions;
using CalmeFen.TableTypes;

namespace CalmeFen.Serializing {
	public class SecurityLogPP {

		public SecurityLogPP() {
		}

		public static string Serialize(TableTypes.SecurityLogPP securitylogpp) {
			StringBuilder strbuild=new StringBuilder();
			if(securitylogpp==null) {
				strbuild.Append("<");
				strbuild.Append(nameof(TableTypes.SecurityLogPP));
				strbuild.Append("/>");
				return strbuild.ToString();
			}
			strbuild.Append("<");
			strbuild.Append(nameof(TableTypes.SecurityLogPP));
			strbuild.Append(">");
			strbuild.Append("<");
			strbuild.Append(nameof(securitylogpp.LogDateTime));
			strbuild.Append(">");
			// The round-trip "o" format is the one pattern DateTime.ParseExact accepts in
			// Deserialize, so changing one side breaks reading.
			strbuild.Append(securitylogpp.LogDateTime.ToString("o"));
			strbuild.Append("</");
			strbuild.Append(nameof(securitylogpp.LogDateTime));
			strbuild.Append(">");
			strbuild.Append("<");
			strbuild.Append(nameof(securitylogpp.LogText));
			strbuild.Append(">");
			strbuild.Append(SerializeStringEscapes.EscapeForXml(securitylogpp.LogText));
			strbuild.Append("</");
			strbuild.Append(nameof(securitylogpp.LogText));
			strbuild.Append(">");
			strbuild.Append("</");
			strbuild.Append(nameof(TableTypes.SecurityLogPP));
			strbuild.Append(">");
			return strbuild.ToString();
		}

		public static TableTypes.SecurityLogPP Deserialize(string xml) {
			TableTypes.SecurityLogPP securitylogpp=new TableTypes.SecurityLogPP();
			// MoveToContent lands on the root element. Each later start element is stepped into
			// with Read, and its text is read and assigned by name. Names the switch does not know
			// are skipped, leaving those properties at their defaults.
			using(XmlReader reader=XmlReader.Create(new System.IO.StringReader(xml))) {
				reader.MoveToContent();
				if(reader.IsEmptyElement) {
					return null;
				}
				while(reader.Read()) {
					if(!reader.IsStartElement()) {
						continue;
					}
					string name=reader.Name;
					reader.Read();
					switch(name) {
						case nameof(securitylogpp.LogDateTime):
							securitylogpp.LogDateTime=DateTime.ParseExact(reader.ReadContentAsString(),"o",null);
							break;
						case nameof(securitylogpp.LogText):
							securitylogpp.LogText=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
					}
				}
			}
			return securitylogpp;
		}

		public static List<TableTypes.SecurityLogPP> FromDataTable(DataTable dataTable) {
			List<TableTypes.SecurityLogPP> listSecurityLogPPs=new List<TableTypes.SecurityLogPP>();
			for(int i=0;i<dataTable.Rows.Count;i++) {
				// A row that throws, such as one missing a column or holding an unparsable date,
				// is dropped silently, so the list can be shorter than Rows.Count.
				try {
					TableTypes.SecurityLogPP securitylogpp=new TableTypes.SecurityLogPP();
					securitylogpp.LogDateTime=SIn.DateT(Convert.ToString(dataTable.Rows[i][nameof(securitylogpp.LogDateTime)]));
					securitylogpp.LogText=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i][nameof(securitylogpp.LogText)]));
					listSecurityLogPPs.Add(securitylogpp);
				}
				catch {
					//ignore
				}
			}
			return listSecurityLogPPs;
		}
		public static DataTable ListToTable(List<TableTypes.SecurityLogPP> listSecurityLogPPs,string tableName="") {
			if(string.IsNullOrEmpty(tableName)) {
				tableName=nameof(TableTypes.SecurityLogPP);
			}
			DataTable dataTable=new DataTable(tableName);
			dataTable.Columns.Add(nameof(TableTypes.SecurityLogPP.LogDateTime));
			dataTable.Columns.Add(nameof(TableTypes.SecurityLogPP.LogText));
			foreach(TableTypes.SecurityLogPP securitylogpp in listSecurityLogPPs) {
				dataTable.Rows.Add(SOut.DateT(securitylogpp.LogDateTime,false),securitylogpp.LogText);
			}
			return dataTable;
		}
	}
}
