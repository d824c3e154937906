using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Data;
using System.Xml;
using DataConnectionBase;
using WeldaNex;
using CalmeFen.TableTypes;

namespace CalmeFen.Serializing
{
	/// <summary>
	/// Handles logic for serializing and de-serializing AppointmentActMW objects.
	/// AppointmentActMW represents the Appointment, Patient, List of Procedures, and Laboratory objects.
	/// </summary>
	public class AppointmentActMW {
		/// <summary>
		/// A null object becomes the self-closing element, which Deserialize turns back into null
		/// rather than an empty object.
		/// </summary>
		public static string Serialize(CalmeFen.TableTypes.AppointmentActMW appointmentactmw) {
			StringBuilder strb=new StringBuilder();
			if(appointmentactmw==null) {
				strb.Append("<AppointmentActMW/>");
				return strb.ToString();
			}
			strb.Append("<AppointmentActMW>");
			//This table represents just one object, so we don't loop through multiple rows in a table.
			//Appointment table START.
			strb.Append("<AppointmentCur>");
				// Each child is wrapped in its own named element so Deserialize can dispatch on
				// the wrapper name; the wrapper names must match the case labels there.
				strb.Append(Appointment.Serialize(appointmentactmw.AppointmentCur));
			strb.Append("</AppointmentCur>");
			//Appointment table END.
			//Patient table START.
			strb.Append("<PatientCur>");
				strb.Append(Patient.Serialize(appointmentactmw.PatientCur));
			strb.Append("</PatientCur>");
			//Patient table END.
			//Procedures table START
			strb.Append("<ListProcedures>");
				strb.Append(aaGeneralTypes.SerializeList<WeldaNex.Procedure>(appointmentactmw.ListProcedures));
			strb.Append("</ListProcedures>");
			//Procedures table END.
			//Laboratories table START
			strb.Append("<LabCur>");
				strb.Append(Laboratory.Serialize(appointmentactmw.LabCur));
			strb.Append("</LabCur>");
			//Laboratories table END.
			strb.Append("</AppointmentActMW>");
			return strb.ToString();
		}
		/// <summary>
		/// Returns null only when the root element is self-closing; otherwise starts from a new
		/// object, so any child element that is absent keeps its default value.
		/// </summary>
		public static CalmeFen.TableTypes.AppointmentActMW Deserialize(string xml) {
			CalmeFen.TableTypes.AppointmentActMW appointmentactmw=new CalmeFen.TableTypes.AppointmentActMW();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				if(reader.IsEmptyElement) {
					return null;
				}
				while(reader.Read()) {
					if(reader.IsStartElement()) {
						string startElement=reader.Name;
						// After this Read the reader sits on the inner element, so ReadOuterXml
						// hands the child deserializer its own root rather than the wrapper.
						reader.Read();//Move past opening element to get to the contents.
						// Unknown element names fall through untouched, so extra elements in the
						// XML are ignored rather than rejected.
						switch(startElement) {
							case "AppointmentCur":
								appointmentactmw.AppointmentCur=Appointment.Deserialize(reader.ReadOuterXml());
								break;
							case "PatientCur":
								appointmentactmw.PatientCur=Patient.Deserialize(reader.ReadOuterXml());
								break;
							case "ListProcedures":
								appointmentactmw.ListProcedures=aaGeneralTypes.DeserializeList<WeldaNex.Procedure>(reader.ReadOuterXml());
								break;
							case "LabCur":
								appointmentactmw.LabCur=Laboratory.Deserialize(reader.ReadOuterXml());
								break;
						}
					}
				}
			}
			return appointmentactmw;
		}
		/// <summary>
		/// Column names must match those added in ListToTable. A row that throws while parsing is
		/// dropped silently, so the result can hold fewer items than the table has rows.
		/// </summary>
		public static List<CalmeFen.TableTypes.AppointmentActMW> FromDataTable(DataTable dataTable) {
			List<CalmeFen.TableTypes.AppointmentActMW> listAppointmentActMWs=new List<CalmeFen.TableTypes.AppointmentActMW>();
			for(int i=0;i<dataTable.Rows.Count;i++) {
				try {
					CalmeFen.TableTypes.AppointmentActMW appointmentactmw=new CalmeFen.TableTypes.AppointmentActMW();
					//Appointment field START.
					appointmentactmw.AppointmentCur=Appointment.Deserialize(dataTable.Rows[i]["AppointmentCur"].ToString());
					//Appointment field END.
					//Patient field START.
					appointmentactmw.PatientCur=Patient.Deserialize(dataTable.Rows[i]["PatientCur"].ToString());
					//Patient field END.
					//Procedures field START.
					appointmentactmw.ListProcedures=aaGeneralTypes.DeserializeList<WeldaNex.Procedure>(dataTable.Rows[i]["ListProcedures"].ToString());
					//Procedures field END.
					//Laboratory field START.
					appointmentactmw.LabCur=Laboratory.Deserialize(dataTable.Rows[i]["LabCur"].ToString());
					//Laboratory field END.
					listAppointmentActMWs.Add(appointmentactmw);
				}
				catch(Exception) {
				}
			}
			return listAppointmentActMWs;
		}
		///<summary>The tableName must be specified in order to allow us to open the table dataset in the client side.</summary>
		public static DataTable ListToTable(List<CalmeFen.TableTypes.AppointmentActMW> listAppointmentActMWs,string tableName="") {
			if(string.IsNullOrEmpty(tableName)) {
				tableName="AppointmentActMW";
			}
			DataTable dataTable=new DataTable(tableName);
			dataTable.Columns.Add("AppointmentCur");//table
			dataTable.Columns.Add("PatientCur");//table
			dataTable.Columns.Add("ListProcedures");//table
			dataTable.Columns.Add("LabCur");//table
			// Each column holds the child's serialized XML as text, which FromDataTable parses
			// back.
			foreach(CalmeFen.TableTypes.AppointmentActMW appointmentactmw in listAppointmentActMWs) {
				dataTable.Rows.Add(
					Appointment.Serialize(appointmentactmw.AppointmentCur),//Appointment is table
					Patient.Serialize(appointmentactmw.PatientCur),//Patient is table
					aaGeneralTypes.SerializeList<WeldaNex.Procedure>(appointmentactmw.ListProcedures),//Procedure is table
					Laboratory.Serialize(appointmentactmw.LabCur)//Laboratory is table
				);
			}
			return dataTable;
		}

	}
}
