/*
 * Converts an AppointmentActPP, which holds a list of AppointmentPP rows and a list of UrlAnchorST
 * messages, to and from an XML string and to and from DataTable rows. Serialize wraps each list,
 * serialized by aaGeneralTypes.SerializeList, in a ListAppointments or ListMessages element.
 * Deserialize looks for those same element names and hands each inner block to
 * aaGeneralTypes.DeserializeList. ListToTable stores each list as serialized text in a column of
 * the same name, and FromDataTable reads those columns back. Element names, column names and
 * generic types must therefore stay in step across all four methods.
 */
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
	/// Handles logic for serializing and de-serializing AppointmentActPP objects.
	/// </summary>
	public class AppointmentActPP {
		public static string Serialize(CalmeFen.TableTypes.AppointmentActPP appointmentactpp) {
			StringBuilder strb=new StringBuilder();
			// A null object becomes a self-closing root element, which Deserialize detects through
			// IsEmptyElement and turns back into null.
			if(appointmentactpp==null) {
				strb.Append("<AppointmentActPP/>");
				return strb.ToString();
			}
			strb.Append("<AppointmentActPP>");
			//Appointment table START.
			strb.Append("<ListAppointments>");
				strb.Append(aaGeneralTypes.SerializeList<CalmeFen.TableTypes.AppointmentPP>(appointmentactpp.ListAppointments));
			strb.Append("</ListAppointments>");
			//Appointment table END.
			//UrlAnchorST table START.
			strb.Append("<ListMessages>");
			strb.Append(aaGeneralTypes.SerializeList<CalmeFen.TableTypes.UrlAnchorST>(appointmentactpp.ListMessages));
			strb.Append("</ListMessages>");
			//UrlAnchorST table END.
			strb.Append("</AppointmentActPP>");
			return strb.ToString();
		}
		public static CalmeFen.TableTypes.AppointmentActPP Deserialize(string xml) {
			CalmeFen.TableTypes.AppointmentActPP appointmentactpp=new CalmeFen.TableTypes.AppointmentActPP();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				// Paired with the null case in Serialize: an empty root means no object at all,
				// not an object with empty lists.
				if(reader.IsEmptyElement) {
					return null;
				}
				while(reader.Read()) {
					if(reader.IsStartElement()) {
						string startElement=reader.Name;
						// After this Read the reader sits on the first child, the list's own root
						// element, so ReadOuterXml below takes the whole serialized list and moves
						// past it. Element names not handled by the switch are ignored, and the
						// matching property keeps whatever the constructor gave it.
						reader.Read();//Move past opening element to get to the contents.
						switch(startElement) {
							case "ListAppointments":
								appointmentactpp.ListAppointments=aaGeneralTypes.DeserializeList<CalmeFen.TableTypes.AppointmentPP>(reader.ReadOuterXml());
								break;
							case "ListMessages":
								appointmentactpp.ListMessages=aaGeneralTypes.DeserializeList<CalmeFen.TableTypes.UrlAnchorST>(reader.ReadOuterXml());
								break;
						}
					}
				}
			}
			return appointmentactpp;
		}
		public static List<CalmeFen.TableTypes.AppointmentActPP> FromDataTable(DataTable dataTable) {
			List<CalmeFen.TableTypes.AppointmentActPP> listAppointmentActPPs=new List<CalmeFen.TableTypes.AppointmentActPP>();
			for(int i=0;i<dataTable.Rows.Count;i++) {
				// Any exception while reading a row drops that row with no error, so the returned
				// list can be shorter than dataTable.Rows.
				try {
					CalmeFen.TableTypes.AppointmentActPP appointmentactpp=new CalmeFen.TableTypes.AppointmentActPP();
					//Appointment field START.
					appointmentactpp.ListAppointments=aaGeneralTypes.DeserializeList<CalmeFen.TableTypes.AppointmentPP>(dataTable.Rows[i]["ListAppointments"].ToString());
					//Appointment field END.
					//UrlAnchorST field START.
					appointmentactpp.ListMessages=aaGeneralTypes.DeserializeList<CalmeFen.TableTypes.UrlAnchorST>(dataTable.Rows[i]["ListMessages"].ToString());
					//UrlAnchorST field END.
					listAppointmentActPPs.Add(appointmentactpp);
				}
				catch(Exception) {
				}
			}
			return listAppointmentActPPs;
		}
		///<summary>The tableName must be specified in order to allow us to open the table dataset in the client side.</summary>
		public static DataTable ListToTable(List<CalmeFen.TableTypes.AppointmentActPP> listAppointmentActPPs,string tableName="") {
			if(string.IsNullOrEmpty(tableName)) {
				tableName="AppointmentActPP";
			}
			DataTable dataTable=new DataTable(tableName);
			dataTable.Columns.Add("ListAppointments");//table
			dataTable.Columns.Add("ListMessages");//table
			foreach(CalmeFen.TableTypes.AppointmentActPP appointmentactpp in listAppointmentActPPs) {
				// The arguments are positional and must follow the order in which the columns were
				// added above.
				dataTable.Rows.Add(
					aaGeneralTypes.SerializeList<CalmeFen.TableTypes.AppointmentPP>(appointmentactpp.ListAppointments),//Appointment is table
					aaGeneralTypes.SerializeList<CalmeFen.TableTypes.UrlAnchorST>(appointmentactpp.ListMessages)//UrlAnchorST is table
				);
			}
			return dataTable;
		}
	}
}
