/*
 * Converts OperatorySelectActMW records, which hold an appointment list and a blockout list, to
 * and from XML strings and DataTable rows. Both lists are handed to aaGeneralTypes.SerializeList
 * and DeserializeList, so this class only places that list XML inside a named wrapper element or a
 * table cell. ListToTable and FromDataTable share the two column names, so their tables
 * round-trip.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace CalmeFen.Serializing {
	public class OperatorySelectActMW {
		public static string Serialize(CalmeFen.TableTypes.OperatorySelectActMW operatoryselectactmw) {
			System.Text.StringBuilder buffer = new System.Text.StringBuilder();
			if (operatoryselectactmw == null) {
				// Null becomes a self-closing root with xsi:nil. Deserialize answers null for any
				// self-closing root, whether or not the attribute is present.
				buffer.Append("<OperatorySelectActMW xmlns:xsi=\"").Append(System.Xml.Schema.XmlSchema.InstanceNamespace).Append("\" xsi:nil=\"true\"/>");
				return buffer.ToString();
			}
			buffer.Append("<OperatorySelectActMW>");
			// The list XML is appended unescaped between the wrapper tags, so it must be
			// well-formed for Deserialize to get it back.
			buffer.Append("<ListAppointmentActMWs>").Append(aaGeneralTypes.SerializeList<CalmeFen.TableTypes.AppointmentActMW>(operatoryselectactmw.ListAppointmentActMWs)).Append("</ListAppointmentActMWs>\r\n");
			buffer.Append("<ListBlockoutMWs>").Append(aaGeneralTypes.SerializeList<CalmeFen.TableTypes.BlockoutMW>(operatoryselectactmw.ListBlockoutMWs)).Append("</ListBlockoutMWs>\r\n");
			buffer.Append("</OperatorySelectActMW>");
			return buffer.ToString();
		}

		public static CalmeFen.TableTypes.OperatorySelectActMW Deserialize(string xml) {
			CalmeFen.TableTypes.OperatorySelectActMW operatoryselectactmw = new CalmeFen.TableTypes.OperatorySelectActMW();
			using (XmlReader reader = XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				if (reader.IsEmptyElement) {
					return null;
				}
				while (reader.Read()) {
					if (!reader.IsStartElement()) { continue; }
					string name = reader.Name;
					// Stepping past the wrapper's start tag lands on the list element.
					// ReadOuterXml then takes that element whole, so items inside the list never
					// reach the name switch.
					reader.Read();
					switch (name) {
						case "ListAppointmentActMWs":
							operatoryselectactmw.ListAppointmentActMWs = aaGeneralTypes.DeserializeList<CalmeFen.TableTypes.AppointmentActMW>(reader.ReadOuterXml());
							break;
						case "ListBlockoutMWs":
							operatoryselectactmw.ListBlockoutMWs = aaGeneralTypes.DeserializeList<CalmeFen.TableTypes.BlockoutMW>(reader.ReadOuterXml());
							break;
					}
				}
			}
			return operatoryselectactmw;
		}

		public static List<CalmeFen.TableTypes.OperatorySelectActMW> FromDataTable(DataTable dataTable) {
			List<CalmeFen.TableTypes.OperatorySelectActMW> retVal = new List<CalmeFen.TableTypes.OperatorySelectActMW>();
			for (int i = 0; i < dataTable.Rows.Count; i++) {
				// A row whose cell is missing, DBNull, or fails to parse throws, and the empty
				// catch drops that row, so fewer records than rows can come back.
				try {
					CalmeFen.TableTypes.OperatorySelectActMW operatoryselectactmw = new CalmeFen.TableTypes.OperatorySelectActMW();
					operatoryselectactmw.ListAppointmentActMWs = aaGeneralTypes.DeserializeList<CalmeFen.TableTypes.AppointmentActMW>(dataTable.Rows[i]["ListAppointmentActMWs"].ToString());
					operatoryselectactmw.ListBlockoutMWs = aaGeneralTypes.DeserializeList<CalmeFen.TableTypes.BlockoutMW>(dataTable.Rows[i]["ListBlockoutMWs"].ToString());
					retVal.Add(operatoryselectactmw);
				}
				catch { }
			}
			return retVal;
		}

		public static DataTable ListToTable(List<CalmeFen.TableTypes.OperatorySelectActMW> listOperatorySelectActMWs,string tableName = "") {
			if (string.IsNullOrEmpty(tableName)) {
				tableName = "OperatorySelectActMW";
			}
			DataTable table = new DataTable(tableName);
			// Columns created by name alone are string-typed and hold the serialized list text.
			table.Columns.Add("ListAppointmentActMWs");
			table.Columns.Add("ListBlockoutMWs");
			foreach (CalmeFen.TableTypes.OperatorySelectActMW operatoryselectactmw in listOperatorySelectActMWs) {
				// Cell order matches the column order above. A null input list throws at the
				// foreach, before any row is added.
				table.Rows.Add(new object[] {
					aaGeneralTypes.SerializeList<CalmeFen.TableTypes.AppointmentActMW>(operatoryselectactmw.ListAppointmentActMWs),
					aaGeneralTypes.SerializeList<CalmeFen.TableTypes.BlockoutMW>(operatoryselectactmw.ListBlockoutMWs)
				});
			}
			return table;
		}

	}
}
