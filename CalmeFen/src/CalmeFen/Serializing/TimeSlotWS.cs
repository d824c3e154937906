/*
 * Converts a TimeSlotWS object, which holds a nested TimeSlot and a ShortGuid string, to and from
 * XML, and between lists and DataTables. Serialize wraps the output of TimeSlot.Serialize in a
 * TimeSlot element. Deserialize passes that element's inner XML back to TimeSlot.Deserialize.
 * ListToTable stores each item as a row of two string columns, and FromDataTable reads those rows
 * back.
 */
using WeldaNex;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using System.Data;
using System.Linq;

namespace CalmeFen.Serializing {
	public class TimeSlotWS {
		public static string Serialize(CalmeFen.TableTypes.TimeSlotWS timeslotws) {
			StringBuilder strbuild=new StringBuilder();
			if(timeslotws==null) {
				// A null object becomes an empty element, and Deserialize turns that back into
				// null.
				strbuild.Append("<TimeSlotWS />");
				return strbuild.ToString();
			}
			strbuild.Append("<TimeSlotWS>");
			strbuild.Append("<TimeSlot>")
				.Append(TimeSlot.Serialize(timeslotws.TimeSlot))
				.Append("</TimeSlot>");
			strbuild.Append("<ShortGuid>")
				.Append(SerializeStringEscapes.EscapeForXml(timeslotws.ShortGuid))
				.Append("</ShortGuid>");
			strbuild.Append("</TimeSlotWS>");
			return strbuild.ToString();
		}

		public static CalmeFen.TableTypes.TimeSlotWS Deserialize(string xml) {
			CalmeFen.TableTypes.TimeSlotWS timeslotws=new CalmeFen.TableTypes.TimeSlotWS();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				if(reader.IsEmptyElement) {
					return null;
				}
				while(reader.Read()) {
					if(!reader.IsStartElement()) {
						continue;
					}
					string name=reader.Name;
					// This steps onto the first node inside the element, so ReadOuterXml gets the
					// nested TimeSlot XML and ReadContentAsString gets the ShortGuid text.
					reader.Read();
					switch(name) {//There are no breaks in this switch because we do ReadOuterXml which moves us to the next element. 
						case "TimeSlot":
							timeslotws.TimeSlot=TimeSlot.Deserialize(reader.ReadOuterXml());
							continue;//Continue to the top of the loop.
						case "ShortGuid":
							timeslotws.ShortGuid=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							continue;
					}
				}
			}
			return timeslotws;

		}

		public static List<CalmeFen.TableTypes.TimeSlotWS> FromDataTable(DataTable dataTable) {
			List<CalmeFen.TableTypes.TimeSlotWS> data=new List<CalmeFen.TableTypes.TimeSlotWS>();
			for(int i = 0;i<dataTable.Rows.Count;i++) {
				// A row that throws during conversion is skipped, so the returned list can be
				// shorter than the table.
				try {
					//Convert the datagrid row into a TimeSlot.
					CalmeFen.TableTypes.TimeSlotWS timeslotws = new CalmeFen.TableTypes.TimeSlotWS();
					timeslotws.TimeSlot=TimeSlot.Deserialize(dataTable.Rows[i]["TimeSlot"].ToString());
					timeslotws.ShortGuid=(SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ShortGuid"])));
					data.Add(timeslotws);
				}
				catch {
				}
			}
			return data;
		}

		public static DataTable ListToTable(List<CalmeFen.TableTypes.TimeSlotWS> listTimeSlotWSs,string tableName="") {
			// A null or empty name falls back to "TimeSlotWSs".
			if(string.IsNullOrEmpty(tableName)) {
				tableName="TimeSlotWSs";
			}
			DataTable data = new DataTable(tableName);
			data.Columns.Add("TimeSlot");
			data.Columns.Add("ShortGuid");
			foreach(CalmeFen.TableTypes.TimeSlotWS timeslotws in listTimeSlotWSs) {
				data.Rows.Add(new object[] {
					TimeSlot.Serialize(timeslotws.TimeSlot),
					timeslotws.ShortGuid
                });
			}
			return data;
		}
	}
}
