using System.Collections.Generic;
using System.Data;
using System.Linq.Expressions;
using System.Text;
using System.Xml;
using CodeBase;
using DataConnectionBase;
using CalmeFen.Extensions;
using CalmeFen.TableTypes;

namespace CalmeFen.Serializing {
	///<summary>Used for serizlizing/deserializing PatientActMW passed across HQ network</summary>
	public class PatientActMW {
		public PatientActMW() {
		}

		///<summary>Serializes patient activity object on the server so that it is sent over the wire for our desktop clients.
		///If any changes are made to the Unserialize function, they need to be made to the other one as well.</summary>
		public static string Serialize(TableTypes.PatientActMW patientactmw) {
			// A null record becomes a self-closing root element, which Deserialize turns back into
			// null.
			StringBuilder strb=new StringBuilder();
			if(patientactmw==null) {
				strb.Append("<PatientActMW/>");
				return strb.ToString();
			}
			strb.Append("<PatientActMW>");
			strb.Append("<PatientCur>")
				.Append(Patient.Serialize(patientactmw.PatientCur))
				.Append("</PatientCur>");
			// Element names here must match the case labels in Deserialize exactly, or the section
			// is silently skipped on the client.
			strb.Append("<ListAppointments>")
				.Append(aaGeneralTypes.SerializeList<WeldaNex.Appointment>(patientactmw.ListAppointments))
				.Append("</ListAppointments>");
			strb.Append("<ListAllergies>")
				.Append(aaGeneralTypes.SerializeList<WeldaNex.Allergy>(patientactmw.ListAllergies))
				.Append("</ListAllergies>");
			strb.Append("<ListAllergyDefs>")
				.Append(aaGeneralTypes.SerializeList<WeldaNex.AllergyDef>(patientactmw.ListAllergyDefs))
				.Append("</ListAllergyDefs>");
			strb.Append("<ListRxPats>")
				.Append(aaGeneralTypes.SerializeList<WeldaNex.RxPat>(patientactmw.ListRxPats))
				.Append("</ListRxPats>");
			strb.Append("</PatientActMW>");
			return strb.ToString();
		}

		///<summary>Deserializes patient activity object on the client side that was sent over the wire from the server.
		///If any changes are made to the Serialize function, they need to be made to the other one as well.</summary>
		public static TableTypes.PatientActMW Deserialize(string xml) {
			TableTypes.PatientActMW patientactmw=new TableTypes.PatientActMW();
			using(XmlReader reader=XmlReader.Create(new System.IO.StringReader(xml))) {
				reader.MoveToContent();
				// A self-closing root means Serialize was given null, so null is returned rather
				// than an empty object.
				if(reader.IsEmptyElement) {
					return null;
				}
				// Only start elements are acted on; end tags and whitespace nodes fall through to
				// the next Read.
				while(reader.Read()) {
					if(!reader.IsStartElement()) {
						continue;
					}
					string name=reader.Name;
					// Steps past the wrapper tag so that ReadOuterXml hands the inner payload, not
					// the wrapper, to the nested deserializer.
					reader.Read();
					switch(name) {
						case "PatientCur":
							patientactmw.PatientCur=Patient.Deserialize(reader.ReadOuterXml());
							// ReadOuterXml already moves the reader past the node it returns, so
							// no extra Read is needed before continuing.
							continue;
						case "ListAppointments":
							patientactmw.ListAppointments=aaGeneralTypes.DeserializeList<WeldaNex.Appointment>(reader.ReadOuterXml());
							continue;
						case "ListAllergies":
							patientactmw.ListAllergies=aaGeneralTypes.DeserializeList<WeldaNex.Allergy>(reader.ReadOuterXml());
							continue;
						case "ListAllergyDefs":
							patientactmw.ListAllergyDefs=aaGeneralTypes.DeserializeList<WeldaNex.AllergyDef>(reader.ReadOuterXml());
							continue;
						case "ListRxPats":
							patientactmw.ListRxPats=aaGeneralTypes.DeserializeList<WeldaNex.RxPat>(reader.ReadOuterXml());
							continue;
						default:
							// Unknown elements are ignored, so a newer server can add sections
							// without breaking older clients.
							continue;
					}
				}
			}
			// Sections missing from the XML keep whatever the new object's constructor set.
			return patientactmw;
		}

		/// <summary>Gets PatientActMW objects from the passed in .NET DataTable.  
		/// New PatientActMW objects are created and populated.
		/// If errors occur deserializing rows, rows are just skipped and do not stop the process.</summary>
		public static List<TableTypes.PatientActMW> FromDataTable(DataTable dataTable) {
			List<TableTypes.PatientActMW> listPatientActMWs=new List<TableTypes.PatientActMW>();
			// Each row is one record; the column names must match those added in ListToTable.
			for(int i=0;i<dataTable.Rows.Count;i++) {
				try {
					TableTypes.PatientActMW patientactmw=new TableTypes.PatientActMW();
					patientactmw.PatientCur=Patient.Deserialize(dataTable.Rows[i]["PatientCur"].ToString());
					patientactmw.ListAppointments=aaGeneralTypes.DeserializeList<WeldaNex.Appointment>(dataTable.Rows[i]["ListAppointments"].ToString());
					patientactmw.ListAllergies=aaGeneralTypes.DeserializeList<WeldaNex.Allergy>(dataTable.Rows[i]["ListAllergies"].ToString());
					patientactmw.ListAllergyDefs=aaGeneralTypes.DeserializeList<WeldaNex.AllergyDef>(dataTable.Rows[i]["ListAllergyDefs"].ToString());
					patientactmw.ListRxPats=aaGeneralTypes.DeserializeList<WeldaNex.RxPat>(dataTable.Rows[i]["ListRxPats"].ToString());
					listPatientActMWs.Add(patientactmw);
				}
				catch {
					//Just move on to the next one
				}
			}
			return listPatientActMWs;
		}

		/// <summary>Gets a .NET DataTable from List of PatientActMW objects.  
		/// Creates 5 columns: PatientCur, ListAppointments, ListAllergies, ListAllergyDefs, and ListRxPats.  If you update this method and think this summary is incorrect/missing info, please update it.</summary>
		public static DataTable ListToTable(List<TableTypes.PatientActMW> listPatientActMWs,string tableName="") {
			// Both null and empty fall back to the type name as the table name.
			if(string.IsNullOrEmpty(tableName)) {
				tableName="PatientActMW";
			}
			DataTable dataTable=new DataTable(tableName);
			// Columns are untyped strings holding the nested XML; FromDataTable reads them back by
			// these names.
			dataTable.Columns.Add("PatientCur");
			dataTable.Columns.Add("ListAppointments");
			dataTable.Columns.Add("ListAllergies");
			dataTable.Columns.Add("ListAllergyDefs");
			dataTable.Columns.Add("ListRxPats");
			// A null list throws here; a null element reaches Serialize calls with a null
			// reference.
			foreach(TableTypes.PatientActMW patientactmw in listPatientActMWs) {
				dataTable.Rows.Add(
					Patient.Serialize(patientactmw.PatientCur),
					aaGeneralTypes.SerializeList<WeldaNex.Appointment>(patientactmw.ListAppointments),
					aaGeneralTypes.SerializeList<WeldaNex.Allergy>(patientactmw.ListAllergies),
					aaGeneralTypes.SerializeList<WeldaNex.AllergyDef>(patientactmw.ListAllergyDefs),
					aaGeneralTypes.SerializeList<WeldaNex.RxPat>(patientactmw.ListRxPats));
			}
			return dataTable;
		}
	}
}
