using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;

namespace CalmeFen.Serializing {
	public class EmployeeContact {

		public EmployeeContact() {
		}

		///<summary>Gets an XML string from the passed-in object. Use XmlSerializer instead for complex objects.</summary>
		public static string Serialize(TableTypes.EmployeeContact employeecontact) {
			StringBuilder sb=new StringBuilder();
			// A null contact is written as the literal text "null" rather than as an XML element.
			if(employeecontact==null) {
				sb.Append("null");
				return sb.ToString();
			}
			sb.Append("<EmployeeContact>");
			sb.Append($"<EmployeeContactNum>{employeecontact.EmployeeContactNum}</EmployeeContactNum>");
			// Name and PhoneNumber are escaped here and passed through ReplaceEscapes when read
			// back, so text containing XML markup characters survives the round trip.
			sb.Append($"<Name>{SerializeStringEscapes.EscapeForXml(employeecontact.Name)}</Name>");
			sb.Append($"<PhoneNumber>{SerializeStringEscapes.EscapeForXml(employeecontact.PhoneNumber)}</PhoneNumber>");
			sb.Append("</EmployeeContact>");
			return sb.ToString();
		}
		
		///<summary>Gets an object from an XML string. Use XmlSerializer instead for complex objects.</summary>
		public static CalmeFen.TableTypes.EmployeeContact Deserialize(string xml) {
			CalmeFen.TableTypes.EmployeeContact employeecontact=new CalmeFen.TableTypes.EmployeeContact();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				// A self-closing root such as <EmployeeContact/> yields null instead of an empty
				// contact.
				if(reader.IsEmptyElement) {
					return null;
				}
				while(reader.Read()) {
					if(reader.IsStartElement()) {
						string name=reader.Name;
						// Steps from the start tag onto its content so ReadContentAsString reads
						// the element's text. Unknown element names fall through the switch and
						// are ignored.
						reader.Read();
						switch(name) {
						case "EmployeeContactNum":
							// Throws if the text is not a valid 64-bit integer.
							employeecontact.EmployeeContactNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "Name":
							employeecontact.Name=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "PhoneNumber":
							employeecontact.PhoneNumber=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						}
					}
				}
			}
			return employeecontact;
		}

		///<summary>Converts the FieldNames found in the passed-in table into a list of TableTypes.EmployeeContact objects.</summary>
		public static List<CalmeFen.TableTypes.EmployeeContact> FromDataTable(DataTable dataTable) {
			List<CalmeFen.TableTypes.EmployeeContact> listEmployeeContacts=new List<CalmeFen.TableTypes.EmployeeContact>();
			for(int i=0;i<dataTable.Rows.Count;i++) {
				// A row whose values fail conversion is dropped, so the returned list can be
				// shorter than the table.
				try {
					CalmeFen.TableTypes.EmployeeContact employeecontact=new CalmeFen.TableTypes.EmployeeContact();
					employeecontact.EmployeeContactNum=Convert.ToInt64(dataTable.Rows[i]["EmployeeContactNum"]);
					employeecontact.Name=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Name"]));
					employeecontact.PhoneNumber=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["PhoneNumber"]));
					listEmployeeContacts.Add(employeecontact);
				}
				catch {
				}
			}
			return listEmployeeContacts;
		}

		///<summary>Converts the passed-in list of TableTypes.EmployeeContact objects into a DataTable.</summary>
		public static DataTable ListToTable(List<CalmeFen.TableTypes.EmployeeContact> listEmployeeContacts,string tableName="") {
			// A null or empty name falls back to "EmployeeContact".
			if(string.IsNullOrEmpty(tableName)) {
				tableName="EmployeeContact";
			}
			DataTable dataTable=new DataTable(tableName);
			//must add columns manually because the list could have zero items in it, causing FromDataTable to throw an exception.
			dataTable.Columns.Add("EmployeeContactNum");
			dataTable.Columns.Add("Name");
			dataTable.Columns.Add("PhoneNumber");
			foreach(CalmeFen.TableTypes.EmployeeContact employeecontact in listEmployeeContacts) {
				dataTable.Rows.Add(DataConnectionBase.SOut.Long(employeecontact.EmployeeContactNum),employeecontact.Name,employeecontact.PhoneNumber);
			}
			return dataTable;
		}

	}
}
