/*
 * Converts TableTypes.ProvisionEligibilityResponse objects to and from two other forms: an XML
 * fragment and a DataTable. Serialize writes a Serializable root holding IsEligible, Description
 * and StatusCode elements. Deserialize reads that shape back by element name, so both sides must
 * agree on the element names and on the 1/0 encoding of the flag. FromDataTable and ListToTable do
 * the same for DataTable rows, linked by matching column names. Every member is static and keeps
 * no state, so the calls can be made in any order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using DataConnectionBase;
using WeldaNex;
using CalmeFen.TableTypes;

namespace CalmeFen.Serializing {
	///<summary>Use this class to convert to and from ProvisionEligibilityResponse and xml strings.</summary>
	public class ProvisionEligibilityResponse {
		#region Serialize and Deserialize
		public ProvisionEligibilityResponse() { }

		///<summary>Generates an xml string based on a given ProvisionEligibilityResponse object.</summary>
		public static string Serialize(TableTypes.ProvisionEligibilityResponse provisioneligibilityresponse) {
			StringBuilder retVal=new StringBuilder();
			// A null object is written as the is_null marker instead of a Serializable root, with
			// no field elements.
			if(provisioneligibilityresponse==null) {
				retVal.Append("<is_null>1</is_null>");
				return retVal.ToString();
			}
			retVal.Append("<Serializable>");
			// The flag is written as 1 or 0, which is the text that the check against "0" in
			// Deserialize expects.
			retVal.Append("<IsEligible>").Append(provisioneligibilityresponse.IsEligible?1:0).Append("</IsEligible>");
			// Deserialize runs this element's text through ReplaceEscapes, so the two calls stay
			// paired across a round trip.
			retVal.Append("<Description>").Append(SerializeStringEscapes.EscapeForXml(provisioneligibilityresponse.Description)).Append("</Description>");
			retVal.Append("<StatusCode>").Append(provisioneligibilityresponse.StatusCode).Append("</StatusCode>");
			retVal.Append("</Serializable>");
			return retVal.ToString();
		}

		///<summary>Converts an xml string back into a ProvisionEligibilityResponse object.</summary>
		public static TableTypes.ProvisionEligibilityResponse Deserialize(string xml) {
			// The TableTypes prefix is needed because, inside this class, the bare name refers to
			// the serializer class itself.
			TableTypes.ProvisionEligibilityResponse provisioneligibilityresponse=new TableTypes.ProvisionEligibilityResponse();
			using(XmlReader reader = XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				// A self-closing root such as <Serializable/> has no children, so the method
				// returns null instead of a default object.
				if(reader.IsEmptyElement) {
					return null;
				}
				while(reader.Read()) {
					// The element name is saved before Read moves onto its text; for
					// <StatusCode>200</StatusCode>, nodeName is StatusCode and ReadContentAsString
					// returns 200.
					if(reader.IsStartElement()) {
						string nodeName=reader.Name;
						reader.Read();
						// Matching is by name, so element order does not matter and unknown names
						// are skipped.
						switch(nodeName) {
							case "IsEligible":
								// Any text other than "0" gives true, so "1" becomes true and "0"
								// becomes false.
								provisioneligibilityresponse.IsEligible=(reader.ReadContentAsString()!="0");
								break;
							case "Description":
								provisioneligibilityresponse.Description=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "StatusCode":
								// Text that is not an integer makes Convert.ToInt32 throw, and the
								// exception propagates out of Deserialize.
								provisioneligibilityresponse.StatusCode=Convert.ToInt32(reader.ReadContentAsString());
								break;
						}
					}
				}
			}
			// Fields whose elements were missing keep the values the constructor gave them.
			return provisioneligibilityresponse;
		}

		///<summary>Converts a list of DataRows into a list of objects.</summary>
		public static List<TableTypes.ProvisionEligibilityResponse> FromDataTable(DataTable dataTable) {
			List<TableTypes.ProvisionEligibilityResponse> listObjs=new List<TableTypes.ProvisionEligibilityResponse>();
			for(int i=0;i<dataTable.Rows.Count;i++) {
				// Each row has its own try block, so a row that fails any conversion is dropped
				// and the list can come back shorter than the table.
				try
				{
					TableTypes.ProvisionEligibilityResponse provisioneligibilityresponse=new TableTypes.ProvisionEligibilityResponse();
					// The cell passes through Int16 before Boolean: "1" becomes 1 and then true,
					// while text such as "True" fails the Int16 step and drops the row.
					provisioneligibilityresponse.IsEligible = Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsEligible"]));
					provisioneligibilityresponse.Description = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Description"]));
					provisioneligibilityresponse.StatusCode = Convert.ToInt32(dataTable.Rows[i]["StatusCode"]);
					listObjs.Add(provisioneligibilityresponse);
				}
				catch(Exception ex){
					//ignore for now.
				}
			}
			return listObjs;
		}

		///<summary>Converts a list of objects into a DataTable.</summary>
		public static DataTable ListToTable(List<TableTypes.ProvisionEligibilityResponse> listProvisionEligibilityResponses,string tableName="") {
			// A null or empty name falls back to the type's name.
			if(string.IsNullOrEmpty(tableName)) {
				tableName="ProvisionEligibilityResponse";
			}
			DataTable table=new DataTable(tableName);
			// Columns added by name alone are string-typed, and their names match the keys
			// FromDataTable reads.
			table.Columns.Add("IsEligible");
			table.Columns.Add("Description");
			table.Columns.Add("StatusCode");
			foreach(TableTypes.ProvisionEligibilityResponse provisioneligibilityresponse in listProvisionEligibilityResponses) {
				// The array order must follow the Columns.Add calls above. Description is stored
				// as is, without EscapeForXml.
				table.Rows.Add(new object[] {
					SOut.Bool(provisioneligibilityresponse.IsEligible),
					provisioneligibilityresponse.Description,
					SOut.Int(provisioneligibilityresponse.StatusCode),
				});
			}
			return table;
		}
		#endregion Serialize and Deserialize
	}


}
