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
	///<summary>Used for serizlizing/deserializing PatientPortalPP passed across HQ network</summary>
	public class PatientPortalPP {

		///<summary>Serializes patientportalpp class object so that it is sent over the wire for our desktop clients. Leave serialization alone.</summary>
		public static string Serialize(TableTypes.PatientPortalPP patientportalpp)  {
			// The object carries no fields, so a non-null value always serializes to an empty pair
			// of root tags.
			StringBuilder strb=new StringBuilder();
			if(patientportalpp==null)  {
				strb.Append("<PatientPortalPP/>");
				return strb.ToString();
			}
			strb.Append("<PatientPortalPP>");
			strb.Append("</PatientPortalPP>");
			return strb.ToString();
		}

		///<summary>Deserializes patientportalpp class object on the client side of the HQ web service that was sent over the wire from the cloud server.</summary>
		public static TableTypes.PatientPortalPP Deserialize(string xml)  {
			TableTypes.PatientPortalPP patientportalpp=new TableTypes.PatientPortalPP();
			using(XmlReader reader=XmlReader.Create(new System.IO.StringReader(xml))) {
				reader.MoveToContent();
				// Null input round-trips as a self-closing root and comes back as null.
				if(reader.IsEmptyElement) {
					return null;
				}
				// Any child elements are read through and discarded, since there are no fields to
				// fill.
				while(reader.Read()) {
					if(!reader.IsStartElement()) {
						continue;
					}
					reader.Read();
				}
			}
			return patientportalpp;
		}

		/// <summary>Gets PatientPortalPP objects from the passed in .NET DataTable.  
		/// New PatientPortalPP objects are created, one per row.
		/// If errors occur deserializing rows, rows are just skipped and do not stop the process.</summary>
		public static List<TableTypes.PatientPortalPP> FromDataTable(DataTable dataTable)  {
			List<TableTypes.PatientPortalPP> listPatientPortalPPs=new List<TableTypes.PatientPortalPP>();
			// Row contents are never read; one empty object is produced per row, so only the row
			// count matters.
			for(int i=0;i<dataTable.Rows.Count;i++)  {
				try {
					TableTypes.PatientPortalPP patientportalpp=new TableTypes.PatientPortalPP();
					listPatientPortalPPs.Add(patientportalpp);
				}
				catch { }//Just skip over field?  Not sure what else to do in this case.
			}
			return listPatientPortalPPs;
		}

		/// <summary>Gets a .NET DataTable from List of PatientPortalPP objects.  
		/// Creates no columns.  If you update this method and think this summary is incorrect/missing info, please update it.</summary>
		public static DataTable ListToTable(List<TableTypes.PatientPortalPP> listPatientPortalPPs,string tableName="")  {
			// The returned table has no columns, so rows cannot be added to it as built here.
			if(string.IsNullOrEmpty(tableName))  {
				tableName="PatientPortalPP";
			}
			DataTable dataTable=new DataTable(tableName);
			return dataTable;
		}

	}
}
