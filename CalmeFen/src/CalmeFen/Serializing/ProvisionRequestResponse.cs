/*
 * Moves TableTypes.ProvisionRequestResponse objects between object, XML and DataTable forms.
 * Serialize emits a Serializable element with IsSuccessfulRequest, Description and StatusCode
 * children. Deserialize walks the children by name to rebuild the object, so both methods depend
 * on the same tag names and on writing the flag as 1 or 0. FromDataTable and ListToTable share a
 * set of column names in the same way. No member keeps state, and the static methods have no
 * required call order.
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
	///<summary>Use this class to convert to and from ProvisionRequestResponse and xml strings.</summary>
	public class ProvisionRequestResponse {
		#region Serialize and Deserialize
		public ProvisionRequestResponse() { }

		///<summary>Generates an xml string based on a given ProvisionRequestResponse object.</summary>
		public static string Serialize(TableTypes.ProvisionRequestResponse provisionrequestresponse) {
			StringBuilder retVal=new StringBuilder();
			// Null produces only the is_null marker, and none of the field elements are written.
			if(provisionrequestresponse==null) {
				retVal.Append("<is_null>1</is_null>");
				return retVal.ToString();
			}
			retVal.Append("<Serializable>");
			// The flag becomes 1 or 0 here; Deserialize treats every value except "0" as true.
			retVal.Append("<IsSuccessfulRequest>").Append(provisionrequestresponse.IsSuccessfulRequest?1:0).Append("</IsSuccessfulRequest>");
			// The paired ReplaceEscapes call in Deserialize has to undo whatever this call does,
			// or Description changes on a round trip.
			retVal.Append("<Description>").Append(SerializeStringEscapes.EscapeForXml(provisionrequestresponse.Description)).Append("</Description>");
			retVal.Append("<StatusCode>").Append(provisionrequestresponse.StatusCode).Append("</StatusCode>");
			retVal.Append("</Serializable>");
			return retVal.ToString();
		}

		///<summary>Converts an xml string back into a ProvisionRequestResponse object.</summary>
		public static TableTypes.ProvisionRequestResponse Deserialize(string xml) {
			// The bare class name would resolve to this serializer, so TableTypes is spelled out.
			TableTypes.ProvisionRequestResponse provisionrequestresponse=new TableTypes.ProvisionRequestResponse();
			using(XmlReader reader = XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				// Only a self-closing root yields null; a root with children always yields an
				// object.
				if(reader.IsEmptyElement) {
					return null;
				}
				while(reader.Read()) {
					// After the name is taken, Read steps onto the text node, which
					// ReadContentAsString consumes.
					if(reader.IsStartElement()) {
						string nodeName=reader.Name;
						reader.Read();
						// Unrecognised elements fall through the switch untouched, and any order
						// of children works.
						switch(nodeName) {
							case "IsSuccessfulRequest":
								provisionrequestresponse.IsSuccessfulRequest=(reader.ReadContentAsString()!="0");
								break;
							case "Description":
								provisionrequestresponse.Description=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "StatusCode":
								// Non-numeric or empty text makes Convert.ToInt32 throw out of the
								// method, for example an empty StatusCode element.
								provisionrequestresponse.StatusCode=Convert.ToInt32(reader.ReadContentAsString());
								break;
						}
					}
				}
			}
			// Elements missing from the XML leave the matching fields at their constructed values.
			return provisionrequestresponse;
		}

		///<summary>Converts a list of DataRows into a list of objects.</summary>
		public static List<TableTypes.ProvisionRequestResponse> FromDataTable(DataTable dataTable) {
			List<TableTypes.ProvisionRequestResponse> listObjs=new List<TableTypes.ProvisionRequestResponse>();
			for(int i=0;i<dataTable.Rows.Count;i++) {
				// A failure in any column discards only that row; the loop continues with the next
				// one.
				try
				{
					TableTypes.ProvisionRequestResponse provisionrequestresponse=new TableTypes.ProvisionRequestResponse();
					// Int16 first, then Boolean: a cell of "0" gives false, "2" gives true, and
					// non-numeric text throws and skips the row.
					provisionrequestresponse.IsSuccessfulRequest = Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsSuccessfulRequest"]));
					provisionrequestresponse.Description = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Description"]));
					provisionrequestresponse.StatusCode = Convert.ToInt32(dataTable.Rows[i]["StatusCode"]);
					listObjs.Add(provisionrequestresponse);
				}
				catch(Exception ex){
					//ignore for now.
				}
			}
			return listObjs;
		}

		///<summary>Converts a list of objects into a DataTable.</summary>
		public static DataTable ListToTable(List<TableTypes.ProvisionRequestResponse> listProvisionRequestResponses,string tableName="") {
			// Both null and empty names fall back to "ProvisionRequestResponse".
			if(string.IsNullOrEmpty(tableName)) {
				tableName="ProvisionRequestResponse";
			}
			DataTable table=new DataTable(tableName);
			// Columns are string-typed and named like the keys FromDataTable reads back.
			table.Columns.Add("IsSuccessfulRequest");
			table.Columns.Add("Description");
			table.Columns.Add("StatusCode");
			foreach(TableTypes.ProvisionRequestResponse provisionrequestresponse in listProvisionRequestResponses) {
				// Values are added by position and must line up with the three columns;
				// Description goes in unescaped.
				table.Rows.Add(new object[] {
					SOut.Bool(provisionrequestresponse.IsSuccessfulRequest),
					provisionrequestresponse.Description,
					SOut.Int(provisionrequestresponse.StatusCode),
				});
			}
			return table;
		}
		#endregion Serialize and Deserialize
	}
}
