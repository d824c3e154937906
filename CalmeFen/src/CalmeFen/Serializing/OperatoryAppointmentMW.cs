/*
 * Converts OperatoryAppointmentMW records to and from an XML string and to and from DataTable
 * rows. Each nested part (appointment, patient, provider, hygienist, procedure list) is handed to
 * its own serializer. Serialize and ListToTable embed that serializer's XML text, and Deserialize
 * and FromDataTable pass the text back to the matching Deserialize. ListToTable and FromDataTable
 * use the same six column names, so a table written by one can be read by the other.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace CalmeFen.Serializing {
	public class OperatoryAppointmentMW {
		public static string Serialize(CalmeFen.TableTypes.OperatoryAppointmentMW operatoryappointmentmw) {
			System.Text.StringBuilder buffer = new System.Text.StringBuilder();
			if (operatoryappointmentmw == null) {
				// A null record becomes a self-closing root with xsi:nil. Deserialize returns null
				// here because it checks IsEmptyElement, not the nil attribute.
				buffer.Append("<OperatoryAppointmentMW xmlns:xsi=\"").Append(System.Xml.Schema.XmlSchema.InstanceNamespace).Append("\" xsi:nil=\"true\"/>");
				return buffer.ToString();
			}
			buffer.Append("<OperatoryAppointmentMW>");
			// Nested output is appended without escaping, so it has to be well-formed XML for
			// Deserialize to read it back. The trailing CRLF ends up as whitespace between
			// siblings, and Deserialize skips it.
			buffer.Append("<Appointment>").Append(WeldaNex.Appointment.Serialize(operatoryappointmentmw.Appointment)).Append("</Appointment>\r\n");
			buffer.Append("<Patient>").Append(Patient.Serialize(operatoryappointmentmw.Patient)).Append("</Patient>\r\n");
			buffer.Append("<Provider>").Append(Provider.Serialize(operatoryappointmentmw.Provider)).Append("</Provider>\r\n");
			buffer.Append("<Hygienist>").Append(Provider.Serialize(operatoryappointmentmw.Hygienist)).Append("</Hygienist>\r\n");
			buffer.Append("<Procedures>").Append(aaGeneralTypes.SerializeList<WeldaNex.Procedure>(operatoryappointmentmw.Procedures)).Append("</Procedures>\r\n");
			// Color is written as the int's decimal text and parsed back with Convert.ToInt32.
			buffer.Append("<Color>").Append(operatoryappointmentmw.Color).Append("</Color>\r\n");
			buffer.Append("</OperatoryAppointmentMW>");
			return buffer.ToString();
		}

		public static CalmeFen.TableTypes.OperatoryAppointmentMW Deserialize(string xml) {
			CalmeFen.TableTypes.OperatoryAppointmentMW operatoryappointmentmw = new CalmeFen.TableTypes.OperatoryAppointmentMW();
			using (XmlReader reader = XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				if (reader.IsEmptyElement) {
					return null;
				}
				while (reader.Read()) {
					if (!reader.IsStartElement()) { continue; }
					string name = reader.Name;
					// One Read past the wrapper's start tag puts the reader on its first child.
					// That is the nested element taken by ReadOuterXml, or the text node in the
					// case of Color. ReadOuterXml consumes the whole nested element, so names
					// inside nested records never reach this switch.
					reader.Read();
					switch (name) {
						case "Appointment":
							operatoryappointmentmw.Appointment = WeldaNex.Appointment.Deserialize(reader.ReadOuterXml());
							break;
						case "Patient":
							operatoryappointmentmw.Patient = Patient.Deserialize(reader.ReadOuterXml());
							break;
						case "Provider":
							operatoryappointmentmw.Provider = Provider.Deserialize(reader.ReadOuterXml());
							break;
						case "Hygienist":
							operatoryappointmentmw.Hygienist = Provider.Deserialize(reader.ReadOuterXml());
							break;
						case "Procedures":
							operatoryappointmentmw.Procedures = aaGeneralTypes.DeserializeList<WeldaNex.Procedure>(reader.ReadOuterXml());
							break;
						case "Color":
							// Text "12" becomes 12. Empty or non-numeric text throws, and nothing
							// in this method catches it.
							operatoryappointmentmw.Color = Convert.ToInt32(reader.ReadContentAsString());
							break;
					}
				}
			}
			return operatoryappointmentmw;
		}

		public static List<CalmeFen.TableTypes.OperatoryAppointmentMW> FromDataTable(DataTable dataTable) {
			List<CalmeFen.TableTypes.OperatoryAppointmentMW> retVal = new List<CalmeFen.TableTypes.OperatoryAppointmentMW>();
			for (int i = 0; i < dataTable.Rows.Count; i++) {
				// Each cell should hold the XML text that ListToTable writes. If a column is
				// missing, or a cell is empty or fails to parse, the row throws and the empty
				// catch drops it without notice, so the list can be shorter than Rows.Count.
				try {
					CalmeFen.TableTypes.OperatoryAppointmentMW operatoryappointmentmw = new CalmeFen.TableTypes.OperatoryAppointmentMW();
					operatoryappointmentmw.Appointment = WeldaNex.Appointment.Deserialize(dataTable.Rows[i]["Appointment"].ToString());
					operatoryappointmentmw.Patient = Patient.Deserialize(dataTable.Rows[i]["Patient"].ToString());
					operatoryappointmentmw.Provider = Provider.Deserialize(dataTable.Rows[i]["Provider"].ToString());
					operatoryappointmentmw.Hygienist = Provider.Deserialize(dataTable.Rows[i]["Hygienist"].ToString());
					operatoryappointmentmw.Procedures = aaGeneralTypes.DeserializeList<WeldaNex.Procedure>(dataTable.Rows[i]["Procedures"].ToString());
					// The Color column is string-typed when ListToTable builds it, so this parses
					// the stored text; a DBNull cell throws and the row is skipped.
					operatoryappointmentmw.Color = Convert.ToInt32(dataTable.Rows[i]["Color"]);
					retVal.Add(operatoryappointmentmw);
				}
				catch { }
			}
			return retVal;
		}

		public static DataTable ListToTable(List<CalmeFen.TableTypes.OperatoryAppointmentMW> listOperatoryAppointmentMWs,string tableName = "") {
			if (string.IsNullOrEmpty(tableName)) {
				tableName = "OperatoryAppointmentMW";
			}
			DataTable table = new DataTable(tableName);
			// Columns added by name alone get type string, so every cell is stored as text, Color
			// included.
			table.Columns.Add("Appointment");
			table.Columns.Add("Patient");
			table.Columns.Add("Provider");
			table.Columns.Add("Hygienist");
			table.Columns.Add("Procedures");
			table.Columns.Add("Color");
			foreach (CalmeFen.TableTypes.OperatoryAppointmentMW operatoryappointmentmw in listOperatoryAppointmentMWs) {
				// Values follow the column order above, and a null list throws at the foreach.
				// Color passes through DataConnectionBase.SOut.Int, and FromDataTable reads that
				// cell back with Convert.ToInt32.
				table.Rows.Add(new object[] {
					WeldaNex.Appointment.Serialize(operatoryappointmentmw.Appointment),
					Patient.Serialize(operatoryappointmentmw.Patient),
					Provider.Serialize(operatoryappointmentmw.Provider),
					Provider.Serialize(operatoryappointmentmw.Hygienist),
					aaGeneralTypes.SerializeList<WeldaNex.Procedure>(operatoryappointmentmw.Procedures),
					DataConnectionBase.SOut.Int(operatoryappointmentmw.Color)
				});
			}
			return table;
		}
	}
}
