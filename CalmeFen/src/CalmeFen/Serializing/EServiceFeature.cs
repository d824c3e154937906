/*
 * Converts EServiceFeature records to and from an XML fragment, and between a DataTable and a list
 * of records. Serialize writes ten child elements, with enums as their member names and dates as
 * yyyyMMddHHmmss. Deserialize matches those element names and parses those same formats, so the
 * two methods must change together. FromDataTable and ListToTable form a second pair over the same
 * ten column names, again storing enums by name. Every method is static and builds a fresh result,
 * so no state is shared between calls.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Data;

using WeldaNex;
using DataConnectionBase;
using CodeBase;

using CalmeFen.TableTypes;

namespace CalmeFen.Serializing
{
	public class EServiceFeature
	{
		public EServiceFeature() {

		}

		/// <summary>
		/// A null record is written as a self-closing element marked xsi:nil, which Deserialize
		/// sees as an empty root and turns back into null.
		/// </summary>
		public static string Serialize(TableTypes.EServiceFeature eservicefeature) {
			StringBuilder strBuild=new StringBuilder();
			if(eservicefeature==null) {
				strBuild.Append("<EServiceFeature xsi:nil=\"true\" xmlns:xsi=\"").Append(System.Xml.Schema.XmlSchema.InstanceNamespace).Append("\" />");
				return strBuild.ToString();
			}
			strBuild.Append("<EServiceFeature>");
			// Numeric fields go in unescaped and must stay readable by Convert.ToInt64 in
			// Deserialize.
			strBuild.Append("<EServiceFeatureNum>").Append(eservicefeature.EServiceFeatureNum).Append("</EServiceFeatureNum>");
			strBuild.Append("<CustPatNum>").Append(eservicefeature.CustPatNum).Append("</CustPatNum>");
			strBuild.Append("<RegistrationKeyNum>").Append(eservicefeature.RegistrationKeyNum).Append("</RegistrationKeyNum>");
			// Enums are written by member name, not number, so renaming an enum member stops older
			// XML from parsing through Enum.Parse.
			strBuild.Append("<EService>").Append(SerializeStringEscapes.EscapeForXml(eservicefeature.EService.ToString())).Append("</EService>");
			strBuild.Append("<Feature>").Append(SerializeStringEscapes.EscapeForXml(eservicefeature.Feature.ToString())).Append("</Feature>");
			strBuild.Append("<FeatureStatus>").Append(SerializeStringEscapes.EscapeForXml(eservicefeature.FeatureStatus.ToString())).Append("</FeatureStatus>");
			// The format keeps whole seconds only, so milliseconds are lost on a round trip, and
			// no time zone is recorded.
			strBuild.Append("<DateTimeEntry>").Append(eservicefeature.DateTimeEntry.ToString("yyyyMMddHHmmss")).Append("</DateTimeEntry>");
			strBuild.Append("<DateTStamp>").Append(eservicefeature.DateTStamp.ToString("yyyyMMddHHmmss")).Append("</DateTStamp>");
			// Element order here does not matter to Deserialize, which matches each child by its
			// name.
			strBuild.Append("<Tag>").Append(SerializeStringEscapes.EscapeForXml(eservicefeature.Tag)).Append("</Tag>");
			strBuild.Append("<Notes>").Append(SerializeStringEscapes.EscapeForXml(eservicefeature.Notes)).Append("</Notes>");
			strBuild.Append("</EServiceFeature>");
			return strBuild.ToString();
		}
		
		public static TableTypes.EServiceFeature Deserialize(string xml) {
			TableTypes.EServiceFeature eservicefeature=new TableTypes.EServiceFeature();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				// MoveToContent skips any declaration or whitespace and lands on the root element.
				// An empty root, such as the nil form from Serialize, returns null rather than a
				// default object.
				reader.MoveToContent();
			  	if(reader.IsEmptyElement){
					return null;
			  	}
				while(reader.Read()) {
					// End elements, text and whitespace nodes are skipped, because only start
					// elements carry a field name.
					if(!reader.IsStartElement()) {
						continue;
					}
					string strName=reader.Name;
					// Read steps from the start tag onto its text so ReadContentAsString can
					// collect the value. Element names that match no case are read past and
					// ignored.
					reader.Read();
					switch(strName) {
						case "EServiceFeatureNum":
							// Convert.ToInt64 throws on non-numeric text, and here nothing catches
							// it, unlike in FromDataTable.
							eservicefeature.EServiceFeatureNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "CustPatNum":
							eservicefeature.CustPatNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "RegistrationKeyNum":
							eservicefeature.RegistrationKeyNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "EService":
							eservicefeature.EService=(eServiceCode)Enum.Parse(typeof(eServiceCode),SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()));
							break;
						case "Feature":
							eservicefeature.Feature=(Features)Enum.Parse(typeof(Features),SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()));
							break;
						case "FeatureStatus":
							eservicefeature.FeatureStatus=(FeatureStatuses)Enum.Parse(typeof(FeatureStatuses),SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()));
							break;
						case "DateTimeEntry":
							// ParseExact accepts only the fourteen-digit layout that Serialize
							// writes; any other layout throws.
							eservicefeature.DateTimeEntry=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMddHHmmss",null);
							break;
						case "DateTStamp":
							eservicefeature.DateTStamp=DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMddHHmmss",null);
							break;
						case "Tag":
							eservicefeature.Tag=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "Notes":
							eservicefeature.Notes=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
					}				
				}
			}			
			// Fields whose elements were absent keep whatever values the new object started with.
			return eservicefeature;
		}

		/// <summary>
		/// Each row is converted on its own. If a cell fails to convert, for example an EService
		/// value that names no enum member, that row is dropped inside the try. The returned list
		/// can therefore be shorter than dataTable.Rows.Count.
		/// </summary>
		public static List<TableTypes.EServiceFeature> FromDataTable(DataTable dataTable) {
			List<TableTypes.EServiceFeature> listEServiceFeatures=new List<TableTypes.EServiceFeature>();
			for(int i=0;i<dataTable.Rows.Count;i++) {
				try {
					TableTypes.EServiceFeature eservicefeature = new TableTypes.EServiceFeature();
					eservicefeature.EServiceFeatureNum=Convert.ToInt64(dataTable.Rows[i]["EServiceFeatureNum"]);
					eservicefeature.CustPatNum=Convert.ToInt64(dataTable.Rows[i]["CustPatNum"]);
					eservicefeature.RegistrationKeyNum=Convert.ToInt64(dataTable.Rows[i]["RegistrationKeyNum"]);
					// Enum columns are expected to hold member names, which is what ListToTable
					// writes with ToString.
					eservicefeature.EService=(eServiceCode)Enum.Parse(typeof(eServiceCode), SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["EService"])));
					eservicefeature.Feature=(Features)Enum.Parse(typeof(Features), SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Feature"])));
					eservicefeature.FeatureStatus=(FeatureStatuses)Enum.Parse(typeof(FeatureStatuses), SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["FeatureStatus"])));
					eservicefeature.DateTimeEntry=SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeEntry"]));
					eservicefeature.DateTStamp=SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTStamp"]));
					eservicefeature.Tag=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Tag"]));
					eservicefeature.Notes=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Notes"]));
					listEServiceFeatures.Add(eservicefeature);
				}
				catch(Exception ex){
					ex.DoNothing();
				}
			}
			return listEServiceFeatures;
		}

		/// <summary>
		/// Builds a table with the same ten column names that FromDataTable reads back. A null or
		/// empty tableName falls back to EServiceFeature.
		/// </summary>
		public static DataTable ListToTable(List<TableTypes.EServiceFeature> listEServiceFeatures, string tableName="") {
			if(string.IsNullOrEmpty(tableName)) {
				tableName="EServiceFeature";
			}
			DataTable dataTable=new DataTable(tableName);
			// Columns are added without a type, so each one is a string column.
			dataTable.Columns.Add("EServiceFeatureNum");
			dataTable.Columns.Add("CustPatNum");
			dataTable.Columns.Add("RegistrationKeyNum");
			dataTable.Columns.Add("EService");
			dataTable.Columns.Add("Feature");
			dataTable.Columns.Add("FeatureStatus");
			dataTable.Columns.Add("DateTimeEntry");
			dataTable.Columns.Add("DateTStamp");
			dataTable.Columns.Add("Tag");
			dataTable.Columns.Add("Notes");
			foreach(TableTypes.EServiceFeature eservicefeature in listEServiceFeatures) {
				DataRow dataRow = dataTable.NewRow();
				dataRow["EServiceFeatureNum"] = SOut.Long(eservicefeature.EServiceFeatureNum);
				dataRow["CustPatNum"] = SOut.Long(eservicefeature.CustPatNum);
				dataRow["RegistrationKeyNum"] = SOut.Long(eservicefeature.RegistrationKeyNum);
				dataRow["EService"] = eservicefeature.EService.ToString();
				dataRow["Feature"] = eservicefeature.Feature.ToString();
				dataRow["FeatureStatus"] = eservicefeature.FeatureStatus.ToString();
				// Dates are stored through SOut.DateT, and FromDataTable reads them back with
				// SIn.DateT, so those two calls must agree on the format.
				dataRow["DateTimeEntry"] = SOut.DateT(eservicefeature.DateTimeEntry,false);
				dataRow["DateTStamp"] = SOut.DateT(eservicefeature.DateTStamp,false);
				dataRow["Tag"] = eservicefeature.Tag;
				dataRow["Notes"] = eservicefeature.Notes;
				dataTable.Rows.Add(dataRow);
			}
			return dataTable;
		}

	}
}
