using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using WeldaNex;
using CalmeFen.TableTypes;
using System.Xml;
using System.IO;
using System.Data;

namespace CalmeFen.Serializing {
	/// <summary>
	/// Converts a saved treatment plan and its planned procedures to and from XML text, and lists
	/// of them to and from a DataTable.
	/// </summary>
	public class TreatmentPlanPP {
		/// <summary>
		///Easy way to serialize the given object into a robust and accurate xml string.  The xml string can then be sent to the client and deserialized to recreate the same object.
		/// </summary>
		public static string Serialize(CalmeFen.TableTypes.TreatmentPlanPP treatmentplanpp) {
			StringBuilder strBuild=new StringBuilder();
			// Null becomes an empty element so Deserialize can return null for it rather than an
			// object with unset fields.
			if(treatmentplanpp==null) {
				strBuild.Append("<TreatmentPlanPP />");
				return strBuild.ToString();
			}
			strBuild.Append("<TreatmentPlanPP>");
			strBuild.Append("<SavedTP>")
				.Append(TreatPlan.Serialize(treatmentplanpp.SavedTP))
				.Append("</SavedTP>");
			strBuild.Append("<SavedProcedures>")
				.Append(aaGeneralTypes.SerializeList(treatmentplanpp.SavedProcedures))
				.Append("</SavedProcedures>");
			strBuild.Append("</TreatmentPlanPP>");
			return strBuild.ToString();
		}

		/// <summary>
		///Deserialize the xml string into an object of the type this method returns.  Used to recreate the object in its original form that matches what the server sent to the client.
		/// </summary>
		public static CalmeFen.TableTypes.TreatmentPlanPP Deserialize(string xml) {
			CalmeFen.TableTypes.TreatmentPlanPP treatmentplanpp=new CalmeFen.TableTypes.TreatmentPlanPP();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				// MoveToContent skips the declaration and whitespace so the empty check looks at
				// the root element.
				reader.MoveToContent();
				if(reader.IsEmptyElement) {
					return null;
				}
				// Unknown element names match no case and are passed over, so extra elements in
				// the text are ignored.
				while(reader.Read()) {
					if(!reader.IsStartElement()) {
						continue;
					}
					string name=reader.Name;
					// This step moves from the start tag onto its content, so ReadOuterXml reads
					// the nested value rather than the wrapper element.
					reader.Read();
					switch(name) {//There are no breaks in this switch because we do ReadOuterXml which moves us to the next element. 
						case "SavedTP":
							treatmentplanpp.SavedTP=TreatPlan.Deserialize(reader.ReadOuterXml());
							continue;//Continue to the top of the loop.
						case "SavedProcedures":
							treatmentplanpp.SavedProcedures=aaGeneralTypes.DeserializeList<WeldaNex.ProcTP>(reader.ReadOuterXml());
							continue;
					}
				}
			}
			return treatmentplanpp;
		}

		/// <summary>
		///Converts our DataTable format into the usable List format.
		/// </summary>
		public static List<CalmeFen.TableTypes.TreatmentPlanPP> FromDataTable(DataTable dataTable) {
			List<CalmeFen.TableTypes.TreatmentPlanPP> data=new List<CalmeFen.TableTypes.TreatmentPlanPP>();
			for(int i = 0;i<dataTable.Rows.Count;i++) {
				// Any failure in a row, such as a missing column or bad XML, silently skips that
				// row only.
				try {
					//Convert the datagrid row into a TreatmentPlanPP.
					CalmeFen.TableTypes.TreatmentPlanPP treatmentplanpp = new CalmeFen.TableTypes.TreatmentPlanPP();
					treatmentplanpp.SavedTP=TreatPlan.Deserialize(dataTable.Rows[i]["SavedTP"].ToString());
					treatmentplanpp.SavedProcedures=aaGeneralTypes.DeserializeList<WeldaNex.ProcTP>(dataTable.Rows[i]["SavedProcedures"].ToString());
					data.Add(treatmentplanpp);
				}
				catch {
				}
			}
			return data;
		}

		/// <summary>
		///Converts a list of TreatmentPlanPPs into a DataTable for serialization.
		/// </summary>
		public static DataTable ListToTable(List<CalmeFen.TableTypes.TreatmentPlanPP> listTreatmentPlanPPs,string tableName="") {
			if(string.IsNullOrEmpty(tableName)) {
				tableName="TreatmentPlanPPs";
			}
			DataTable data = new DataTable(tableName);
			data.Columns.Add("SavedTP");
			data.Columns.Add("SavedProcedures");
			foreach(CalmeFen.TableTypes.TreatmentPlanPP treatmentplanpp in listTreatmentPlanPPs) {
				data.Rows.Add(new object[] {
					TreatPlan.Serialize(treatmentplanpp.SavedTP),
					aaGeneralTypes.SerializeList(treatmentplanpp.SavedProcedures)
                });
			}
			return data;
		}
	}
}
