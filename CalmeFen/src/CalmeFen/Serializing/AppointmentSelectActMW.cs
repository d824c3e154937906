using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Data;
using System.Xml;
using DataConnectionBase;
using WeldaNex;
using CalmeFen.TableTypes;

namespace CalmeFen.Serializing {
	/// <summary>
	/// Handles logic for serializing and de-serializing AppointmentSelectActMW objects.
	/// AppointmentSelectActMW represents lists of Appointment and Patient objects.
	/// </summary>
	public class AppointmentSelectActMW
	{
		/// <summary>
		/// A null object becomes the self-closing element, which Deserialize turns back into null.
		/// </summary>
		public static string Serialize(CalmeFen.TableTypes.AppointmentSelectActMW appointmentselectactmw) {
			StringBuilder strb=new StringBuilder();
			if(appointmentselectactmw==null) {
				strb.Append("<AppointmentSelectActMW/>");
				return strb.ToString();
			}
			strb.Append("<AppointmentSelectActMW>");
			//Appointment table START.
			strb.Append("<ListAppointments>");
				// Wrapper names must match the case labels in Deserialize and the column names
				// used by the table methods.
				strb.Append(aaGeneralTypes.SerializeList<WeldaNex.Appointment>(appointmentselectactmw.ListAppointments));
			strb.Append("</ListAppointments>");
			//Appointment table END.
			//Patient table START.
			strb.Append("<ListPatients>");
				strb.Append(aaGeneralTypes.SerializeList<WeldaNex.Patient>(appointmentselectactmw.ListPatients));
			strb.Append("</ListPatients>");
			//Patient table END.
			strb.Append("</AppointmentSelectActMW>");
			return strb.ToString();
		}
		/// <summary>
		/// Returns null only for a self-closing root; a missing list element leaves that list at
		/// its default value.
		/// </summary>
		public static CalmeFen.TableTypes.AppointmentSelectActMW Deserialize(string xml) {
			CalmeFen.TableTypes.AppointmentSelectActMW appointmentselectactmw=new CalmeFen.TableTypes.AppointmentSelectActMW();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				if(reader.IsEmptyElement) {
					return null;
				}
				while(reader.Read()) {
					if(reader.IsStartElement()) {
						string startElement=reader.Name;
						// Steps onto the inner list element so ReadOuterXml passes the list's own
						// root to DeserializeList.
						reader.Read();//Move past opening element to get to the contents.
						switch(startElement) {
							case "ListAppointments":
								appointmentselectactmw.ListAppointments=aaGeneralTypes.DeserializeList<WeldaNex.Appointment>(reader.ReadOuterXml());
								break;
							case "ListPatients":
								appointmentselectactmw.ListPatients=aaGeneralTypes.DeserializeList<WeldaNex.Patient>(reader.ReadOuterXml());
								break;
						}
					}
				}
			}
			return appointmentselectactmw;
		}
		/// <summary>
		/// Any row that throws while parsing is dropped silently, so the output may be shorter than
		/// the table.
		/// </summary>
		public static List<CalmeFen.TableTypes.AppointmentSelectActMW> FromDataTable(DataTable dataTable) {
			List<CalmeFen.TableTypes.AppointmentSelectActMW> listAppointmentSelectActMWs=new List<CalmeFen.TableTypes.AppointmentSelectActMW>();
			for(int i=0;i<dataTable.Rows.Count;i++) {
				try {
					CalmeFen.TableTypes.AppointmentSelectActMW appointmentselectactmw=new CalmeFen.TableTypes.AppointmentSelectActMW();
					//Appointment field START.
					appointmentselectactmw.ListAppointments=aaGeneralTypes.DeserializeList<WeldaNex.Appointment>(dataTable.Rows[i]["ListAppointments"].ToString());
					//Appointment field END.
					//Patient field START.
					appointmentselectactmw.ListPatients=aaGeneralTypes.DeserializeList<WeldaNex.Patient>(dataTable.Rows[i]["ListPatients"].ToString());
					//Patient field END.
					listAppointmentSelectActMWs.Add(appointmentselectactmw);
				}
				catch(Exception) {
				}
			}
			return listAppointmentSelectActMWs;
		}
		///<summary>The tableName must be specified in order to allow us to open the table dataset in the client side.</summary>
		public static DataTable ListToTable(List<CalmeFen.TableTypes.AppointmentSelectActMW> listAppointmentSelectActMWs,string tableName="") {
			if(string.IsNullOrEmpty(tableName)) {
				tableName="AppointmentSelectActMW";
			}
			DataTable dataTable=new DataTable(tableName);
			dataTable.Columns.Add("ListAppointments");//table
			dataTable.Columns.Add("ListPatients");//table
			foreach(CalmeFen.TableTypes.AppointmentSelectActMW appointmentselectactmw in listAppointmentSelectActMWs) {
				dataTable.Rows.Add(
					aaGeneralTypes.SerializeList<WeldaNex.Appointment>(appointmentselectactmw.ListAppointments),//Appointment is table
					aaGeneralTypes.SerializeList<WeldaNex.Patient>(appointmentselectactmw.ListPatients)//Patient is table
				);
			}
			return dataTable;
		}
	}
}
