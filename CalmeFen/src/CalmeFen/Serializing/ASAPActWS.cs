/*
 * Converts ASAPActWS records between an XML string, handled one record at a time, and a DataTable,
 * handled as a list. The time-slot list and the appointment are passed to the aaGeneralTypes list
 * helpers and the Appointment serializer, and their output is nested inside wrapper elements or
 * stored in columns. The key type travels as its enum ordinal. Deserialize and FromDataTable read
 * back the element and column names that Serialize and ListToTable write.
 */
#region using
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using CalmeFen.Extensions;
using CalmeFen.TableTypes;
using WeldaNex;
#endregion

namespace CalmeFen.Serializing {
	public class ASAPActWS {
		///<summary>Create an XML string from a single ASAPActWS.</summary>
		public static string Serialize(CalmeFen.TableTypes.ASAPActWS asapactws) {
			StringBuilder stringbuilderResult=new StringBuilder();
			// A null record becomes an open/close pair rather than a self-closing tag, so
			// Deserialize passes its empty-element check and returns a default object for it, not
			// null.
			if(asapactws==null) {
				stringbuilderResult.Append("<ASAPActWS></ASAPActWS>");
				return stringbuilderResult.ToString();
			}
			stringbuilderResult.Append("<ASAPActWS>");
			stringbuilderResult.Append("<ListTimeSlots>").Append(aaGeneralTypes.SerializeList<CalmeFen.TableTypes.TimeSlotWS>(asapactws.ListTimeSlots)).Append("</ListTimeSlots>");
			stringbuilderResult.Append("<Appointment>").Append(Appointment.Serialize(asapactws.Appointment)).Append("</Appointment>");
			stringbuilderResult.Append("<FKeyType>").Append(asapactws.FKeyType.ToOrdinalFromEnum()).Append("</FKeyType>");
			stringbuilderResult.Append("</ASAPActWS>");
			return stringbuilderResult.ToString();
		}

		///<summary>Create a CalmeFen.TableTypes.ASAPActWS from an XML string.  Missing nodes keep the object's default values.</summary>
		public static CalmeFen.TableTypes.ASAPActWS Deserialize(string xml) {
			CalmeFen.TableTypes.ASAPActWS asapactws=new CalmeFen.TableTypes.ASAPActWS();
			using(XmlReader reader = XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				if(reader.IsEmptyElement) {
					return null;//I don't think we'll ever need to test this.
				}
				// The loop visits start elements at any depth, and unknown names fall through the
				// switch, so the reader then walks their children as well.
				while(reader.Read()) {
					if(!reader.IsStartElement()) {
						continue;
					}
					string strNodeName=reader.Name;
					// Read steps off the start tag onto its content: the nested root element for
					// the two object fields, or the text node for FKeyType.
					reader.Read();
					switch(strNodeName) {
						case "ListTimeSlots":
							// ReadOuterXml consumes the whole nested subtree, so its inner
							// elements never reach this switch.
							asapactws.ListTimeSlots=aaGeneralTypes.DeserializeList<CalmeFen.TableTypes.TimeSlotWS>(reader.ReadOuterXml());
							break;
						case "Appointment":
							asapactws.Appointment=Appointment.Deserialize(reader.ReadOuterXml());
							break;
						case "FKeyType":
							asapactws.FKeyType=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<AsapCommFKeyType>();
							break;
					}
				}
			}
			return asapactws;
		}

		public static List<CalmeFen.TableTypes.ASAPActWS> FromDataTable(DataTable dataTable) {
			List<CalmeFen.TableTypes.ASAPActWS> listASAPActWSs=new List<CalmeFen.TableTypes.ASAPActWS>();
			// Each row needs all three columns, and a row whose conversion throws is left out, so
			// the list can be shorter than the table.
			for(int r=0;r<dataTable.Rows.Count;r++) {
				try {
					CalmeFen.TableTypes.ASAPActWS asapactws=new CalmeFen.TableTypes.ASAPActWS();
					asapactws.ListTimeSlots=aaGeneralTypes.DeserializeList<CalmeFen.TableTypes.TimeSlotWS>(dataTable.Rows[r]["ListTimeSlots"].ToString());
					asapactws.Appointment=Appointment.Deserialize(dataTable.Rows[r]["Appointment"].ToString());
					asapactws.FKeyType=Convert.ToInt32(dataTable.Rows[r]["FKeyType"]).ToEnumFromOrdinal<AsapCommFKeyType>();
					listASAPActWSs.Add(asapactws);
				}
				catch {

				}
			}
			return listASAPActWSs;
		}

		public static DataTable ListToTable(List<CalmeFen.TableTypes.ASAPActWS> listASAPActWSs,string tableName="") {
			if(String.IsNullOrEmpty(tableName)) {
				tableName="ASAPActWS";
			}
			DataTable dataTable=new DataTable(tableName);
			dataTable.Columns.Add("ListTimeSlots");
			dataTable.Columns.Add("Appointment");
			dataTable.Columns.Add("FKeyType");
			foreach(CalmeFen.TableTypes.ASAPActWS asapactws in listASAPActWSs) {
				dataTable.Rows.Add(new object[] {
					aaGeneralTypes.SerializeList<CalmeFen.TableTypes.TimeSlotWS>(asapactws.ListTimeSlots),
					Appointment.Serialize(asapactws.Appointment),
					DataConnectionBase.SOut.Int(asapactws.FKeyType.ToOrdinalFromEnum()),
				});
			}
			return dataTable;
		}
	}
}
