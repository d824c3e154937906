/*
 * Converts an AppointmentPP, a flat record of appointment time, status and patient, provider and
 * clinic names, to and from an XML string and to and from DataTable rows. The XML path writes the
 * time with the fixed pattern yyyy-MM-dd HH:mm:ss, the status as an ordinal integer and each name
 * through SerializeStringEscapes.EscapeForXml. Deserialize reverses each step with ParseExact,
 * ToEnumFromOrdinal and ReplaceEscapes. The table path instead writes the time and status through
 * SOut and reads them back through SIn and Convert.ToInt32.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.IO;
using System.Data;
using System.Xml;
using System.Text;
using WeldaNex;
using DataConnectionBase;
using CalmeFen.Extensions;
using CalmeFen.TableTypes;

namespace CalmeFen.Serializing {
	/// <summary>
	/// Handles logic for serializing and de-serializing AppointmentPP objects.
	/// AppointmentPP represents a flattened Appointment, Patient, Provider, and Clinic table.
	/// </summary>
	public class AppointmentPP {
		public static string Serialize(CalmeFen.TableTypes.AppointmentPP appointmentpp) {
			StringBuilder strb=new StringBuilder();
			// Null is written as a self-closing root element so that Deserialize can return null
			// for it.
			if(appointmentpp==null) {
				strb.Append("<AppointmentPP/>");
				return strb.ToString();
			}
			strb.Append("<AppointmentPP>");
			//nodes
			strb.Append("<AptDateTime>").Append(appointmentpp.AptDateTime.ToString("yyyy-MM-dd HH:mm:ss")).Append("</AptDateTime>");
			// The ordinal written here is turned back into an ApptStatus by ToEnumFromOrdinal in
			// both Deserialize and FromDataTable, so the writer and both readers must agree on
			// that mapping.
			strb.Append("<Status>").Append(appointmentpp.Status.ToOrdinalFromEnum()).Append("</Status>");
			// Names pass through EscapeForXml here and through ReplaceEscapes when read, so the
			// two calls must remain inverses of each other.
			strb.Append("<PatientName>").Append(SerializeStringEscapes.EscapeForXml(appointmentpp.PatientName)).Append("</PatientName>");
			strb.Append("<ProviderName>").Append(SerializeStringEscapes.EscapeForXml(appointmentpp.ProviderName)).Append("</ProviderName>");
			strb.Append("<ClinicDescr>").Append(SerializeStringEscapes.EscapeForXml(appointmentpp.ClinicDescr)).Append("</ClinicDescr>");
			strb.Append("</AppointmentPP>");
			return strb.ToString();
		}
		public static CalmeFen.TableTypes.AppointmentPP Deserialize(string xml) {
			CalmeFen.TableTypes.AppointmentPP appointmentpp=new CalmeFen.TableTypes.AppointmentPP();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				if(reader.IsEmptyElement) {
					return null;
				}
				while(reader.Read()) {
					if(reader.IsStartElement()) {
						string startElement=reader.Name;
						// After this Read the reader is on the element's text, which
						// ReadContentAsString consumes in each case below.
						reader.Read();//Move past opening element to get to the contents.
						switch(startElement) {
							case "AptDateTime":
								// The pattern must match the one in Serialize character for
								// character, because ParseExact throws on any other layout. The
								// null format provider means the current culture is used.
								appointmentpp.AptDateTime=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd HH:mm:ss",null);//Yes I know this format is the same as MySQL but we can't guarantee this will not change when porting to another DB.
								break;
							case "Status":
								appointmentpp.Status=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<ApptStatus>();
								break;
							case "PatientName":
								appointmentpp.PatientName=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "ProviderName":
								appointmentpp.ProviderName=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "ClinicDescr":
								appointmentpp.ClinicDescr=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
						}
					}
				}
			}
			return appointmentpp;
		}
		public static List<CalmeFen.TableTypes.AppointmentPP> FromDataTable(DataTable dataTable) {
			List<CalmeFen.TableTypes.AppointmentPP> listAppointmentPPs=new List<CalmeFen.TableTypes.AppointmentPP>();
			for(int i=0;i<dataTable.Rows.Count;i++) {
				// A row whose cells fail to convert, for example a Status that is not a number, is
				// skipped with no error.
				try {
					CalmeFen.TableTypes.AppointmentPP appointmentpp=new CalmeFen.TableTypes.AppointmentPP();
					//node field START.
					appointmentpp.AptDateTime=SIn.DateT(Convert.ToString(dataTable.Rows[i]["AptDateTime"]));
					appointmentpp.Status=Convert.ToInt32(dataTable.Rows[i]["Status"]).ToEnumFromOrdinal<ApptStatus>();
					appointmentpp.PatientName=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["PatientName"]));
					appointmentpp.ProviderName=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ProviderName"]));
					appointmentpp.ClinicDescr=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ClinicDescr"]));
					//node field END.
					listAppointmentPPs.Add(appointmentpp);
				}
				catch(Exception) {
				}
			}
			return listAppointmentPPs;
		}
		///<summary>The tableName must be specified in order to allow us to open the table dataset in the client side.</summary>
		public static DataTable ListToTable(List<CalmeFen.TableTypes.AppointmentPP> listAppointmentPPs,string tableName="") {
			if(string.IsNullOrEmpty(tableName)) {
				tableName="AppointmentPP";
			}
			DataTable dataTable=new DataTable(tableName);
			//node start.
			dataTable.Columns.Add("AptDateTime");
			dataTable.Columns.Add("Status");
			dataTable.Columns.Add("PatientName");
			dataTable.Columns.Add("ProviderName");
			dataTable.Columns.Add("ClinicDescr");
			//node end.
			foreach(CalmeFen.TableTypes.AppointmentPP appointmentpp in listAppointmentPPs) {
				// The values are positional and must follow the five columns added above, in the
				// same order.
				dataTable.Rows.Add(
					//node start.
					SOut.DateT(appointmentpp.AptDateTime,false),
					SOut.Int(appointmentpp.Status.ToOrdinalFromEnum()),
					appointmentpp.PatientName,
					appointmentpp.ProviderName,
					appointmentpp.ClinicDescr
					//node stop.
				);
			}
			return dataTable;
		}
	}
}
