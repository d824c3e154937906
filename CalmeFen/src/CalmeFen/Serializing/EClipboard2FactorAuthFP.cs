/*
 * Converts records of the table type between three forms: an XML string, and a DataTable whose
 * columns are named after the fields. Serialize and Deserialize are a pair: Deserialize matches
 * the element names that Serialize writes, and it turns the null marker back into null.
 * FromDataTable reads rows into a list, and ListToTable builds a table from a list using the same
 * nine column names. The class keeps no state; every method is static and independent.
 */
using DataConnectionBase;
using CalmeFen.TableTypes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;

namespace CalmeFen.Serializing {
	public class EClipboard2FactorAuthFP {
		public EClipboard2FactorAuthFP() {
		}

		/// <summary>
		/// Builds the XML by hand, one child element per field, in a fixed order. For example,
		/// RegKeyNum 5 becomes &lt;RegKeyNum&gt;5&lt;/RegKeyNum&gt;.
		/// </summary>
		public static string Serialize(TableTypes.EClipboard2FactorAuthFP eclipboard2factorauthfp) {
			System.Text.StringBuilder strbuild=new System.Text.StringBuilder();
			// A null record is written as a self-closing root element, so Deserialize can
			// recognize it and return null.
			if(eclipboard2factorauthfp==null) {
				strbuild.Append("<EClipboard2FactorAuthFP null=\"1\" />");
				return strbuild.ToString();
			}
			strbuild.Append("<EClipboard2FactorAuthFP>");
			strbuild.Append("<RegKeyNum>").Append(eclipboard2factorauthfp.RegKeyNum).Append("</RegKeyNum>");
			strbuild.Append("<ClinicNum>").Append(eclipboard2factorauthfp.ClinicNum).Append("</ClinicNum>");
			// Text fields go through EscapeForXml on the way out, and Deserialize applies
			// ReplaceEscapes on the way back. The two calls must stay paired for each field.
			strbuild.Append("<UserName>").Append(SerializeStringEscapes.EscapeForXml(eclipboard2factorauthfp.UserName)).Append("</UserName>");
			strbuild.Append("<AuthCodeEmail>").Append(SerializeStringEscapes.EscapeForXml(eclipboard2factorauthfp.AuthCodeEmail)).Append("</AuthCodeEmail>");
			strbuild.Append("<AuthMessageEmail>").Append(SerializeStringEscapes.EscapeForXml(eclipboard2factorauthfp.AuthMessageEmail)).Append("</AuthMessageEmail>");
			strbuild.Append("<AuthCodePhone>").Append(SerializeStringEscapes.EscapeForXml(eclipboard2factorauthfp.AuthCodePhone)).Append("</AuthCodePhone>");
			strbuild.Append("<AuthMessagePhone>").Append(SerializeStringEscapes.EscapeForXml(eclipboard2factorauthfp.AuthMessagePhone)).Append("</AuthMessagePhone>");
			strbuild.Append("<Email>").Append(SerializeStringEscapes.EscapeForXml(eclipboard2factorauthfp.Email)).Append("</Email>");
			strbuild.Append("<PhoneNumber>").Append(SerializeStringEscapes.EscapeForXml(eclipboard2factorauthfp.PhoneNumber)).Append("</PhoneNumber>");
			strbuild.Append("</EClipboard2FactorAuthFP>");
			return strbuild.ToString();
		}

		/// <summary>
		/// Starts from a new instance. Fields whose element is missing keep their default values,
		/// and element names it does not recognize are skipped.
		/// </summary>
		public static TableTypes.EClipboard2FactorAuthFP Deserialize(string xml) {
			TableTypes.EClipboard2FactorAuthFP retVal=new TableTypes.EClipboard2FactorAuthFP();
			using(XmlReader reader=XmlReader.Create(new System.IO.StringReader(xml))) {
				reader.MoveToContent();
				// An empty root element, such as the null marker from Serialize, returns null. The
				// null attribute itself is not read; any self-closing root gives the same result.
				if(reader.IsEmptyElement) {
					return null;
				}
				while(reader.Read()) {
					if(reader.IsStartElement()) {
						string name=reader.Name;
						// Captures the element name, then moves onto its text node so that
						// ReadContentAsString reads the value. For <RegKeyNum>42</RegKeyNum>, name
						// is "RegKeyNum" and the content is "42".
						reader.Read();
						switch(name) {
							case "RegKeyNum":
								// A non-numeric value makes Convert.ToInt64 throw. No catch is
								// inside this method, so the exception reaches the caller.
								retVal.RegKeyNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "ClinicNum":
								retVal.ClinicNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "UserName":
								retVal.UserName=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "AuthCodeEmail":
								retVal.AuthCodeEmail=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "AuthMessageEmail":
								retVal.AuthMessageEmail=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "AuthCodePhone":
								retVal.AuthCodePhone=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "AuthMessagePhone":
								retVal.AuthMessagePhone=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "Email":
								retVal.Email=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "PhoneNumber":
								retVal.PhoneNumber=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
						}
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// Reads each row by column name. A missing column, or a numeric cell that cannot convert
		/// (DBNull included), throws inside the try.
		/// </summary>
		public static List<TableTypes.EClipboard2FactorAuthFP> FromDataTable(DataTable dataTable) {
			var listEClipboard2FactorAuthFPs=new List<TableTypes.EClipboard2FactorAuthFP>();
			for(var r=0;r<dataTable.Rows.Count;r++) {
				// A row that throws is silently dropped, so the returned list can be shorter than
				// the table. Text cells holding DBNull become empty strings through
				// Convert.ToString.
				try {
					var eClipboard2FactorAuthFP = new TableTypes.EClipboard2FactorAuthFP();
					eClipboard2FactorAuthFP.RegKeyNum						= Convert.ToInt64(dataTable.Rows[r]["RegKeyNum"]);
					eClipboard2FactorAuthFP.ClinicNum						= Convert.ToInt64(dataTable.Rows[r]["ClinicNum"]);
					eClipboard2FactorAuthFP.UserName						= SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[r]["UserName"]));
					eClipboard2FactorAuthFP.AuthCodeEmail					= SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[r]["AuthCodeEmail"]));
					eClipboard2FactorAuthFP.AuthMessageEmail				= SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[r]["AuthMessageEmail"]));
					eClipboard2FactorAuthFP.AuthCodePhone					= SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[r]["AuthCodePhone"]));
					eClipboard2FactorAuthFP.AuthMessagePhone				= SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[r]["AuthMessagePhone"]));
					eClipboard2FactorAuthFP.Email							= SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[r]["Email"]));
					eClipboard2FactorAuthFP.PhoneNumber						= SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[r]["PhoneNumber"]));
					listEClipboard2FactorAuthFPs.Add(eClipboard2FactorAuthFP);
				}
				catch {
				}
			}
			return listEClipboard2FactorAuthFPs;
		}

		/// <summary>
		/// A null or empty tableName falls back to the class name.
		/// </summary>
		public static DataTable ListToTable(List<TableTypes.EClipboard2FactorAuthFP> listEClipboard2FactorAuthFPs,string tableName="") {
			#region Helper Functions
			if(string.IsNullOrEmpty(tableName)) {
				tableName="EClipboard2FactorAuthFP";
			}
			#endregion Helper Functions
			var table=new DataTable(tableName);
			// Columns are added without a type, so DataTable stores them as strings. The values in
			// each row array must follow this column order.
			table.Columns.Add("RegKeyNum");
			table.Columns.Add("ClinicNum");
			table.Columns.Add("UserName");
			table.Columns.Add("AuthCodeEmail");
			table.Columns.Add("AuthMessageEmail");
			table.Columns.Add("AuthCodePhone");
			table.Columns.Add("AuthMessagePhone");
			table.Columns.Add("Email");
			table.Columns.Add("PhoneNumber");
			foreach(TableTypes.EClipboard2FactorAuthFP eClipboard2FactorAuthFP in listEClipboard2FactorAuthFPs) {
				// Text fields are stored without escaping. FromDataTable still runs ReplaceEscapes
				// on them when the table is read back.
				table.Rows.Add(new object[] {
					SOut.Long(eClipboard2FactorAuthFP.RegKeyNum),
					SOut.Long(eClipboard2FactorAuthFP.ClinicNum),
					eClipboard2FactorAuthFP.UserName,
					eClipboard2FactorAuthFP.AuthCodeEmail,
					eClipboard2FactorAuthFP.AuthMessageEmail,
					eClipboard2FactorAuthFP.AuthCodePhone,
					eClipboard2FactorAuthFP.AuthMessagePhone,
					eClipboard2FactorAuthFP.Email,
					eClipboard2FactorAuthFP.PhoneNumber,
				});
			}
			return table;
		}
	}
}
