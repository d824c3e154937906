/*
 * Converts CountryCodeFP records to and from XML strings, and to and from DataTable rows.
 * Serialize wraps the two fields in a CountryCodeFPVar element, writing the country code as its
 * enum ordinal and passing Desc through EscapeForXml. Deserialize reads the same element names
 * back, turning the ordinal into an ISO31661 value and applying ReplaceEscapes to the text.
 * FromDataTable and ListToTable use the same two column names, CountryCode and Desc.
 */
#region Usings
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using DataConnectionBase;
using WeldaNex;
using CalmeFen.Extensions;
using CalmeFen.TableTypes;
#endregion

namespace CalmeFen.Serializing {
	#region Class CountryCodeFP
	public class CountryCodeFP {
		#region Methods - Public
		public static string Serialize(CalmeFen.TableTypes.CountryCodeFP countrycodefp) {
			StringBuilder strBuild=new StringBuilder();
			// A null entry becomes a fixed marker rather than XML; Deserialize recognises the same
			// marker and returns null.
			if(countrycodefp==null) {
				strBuild.Append("CountryCodeFPNull");
				return strBuild.ToString();
			}
			strBuild.Append("<CountryCodeFPVar>");
				// The enum is stored as an integer ordinal, not by name, so Deserialize must
				// convert it back with ToEnumFromOrdinal<ISO31661>.
				strBuild.Append("<CountryCode>"+countrycodefp.CountryCode.ToOrdinalFromEnum()+"</CountryCode>");
				strBuild.Append("<Desc>"+countrycodefp.Desc.EscapeForXml()+"</Desc>");
			strBuild.Append("</CountryCodeFPVar>");
			return strBuild.ToString();
		}

		public static CalmeFen.TableTypes.CountryCodeFP Deserialize(string xml) {
			if(xml=="CountryCodeFPNull") {
				return null;
			}
			CalmeFen.TableTypes.CountryCodeFP countrycodefp=new CalmeFen.TableTypes.CountryCodeFP();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				// A self-closing root such as <CountryCodeFPVar/> yields null rather than an
				// object with default fields.
				if(reader.IsEmptyElement) {
					return null;
				}
				while(reader.Read()) {
					if(reader.IsStartElement()) {
						string elementName=reader.Name;
						// Advances from the start tag onto its text node so ReadContentAsString
						// returns the element's value; element names not in the switch are
						// ignored, and absent elements leave the new object's defaults.
						reader.Read();
						switch(elementName) {
							case "CountryCode":
								// Non-numeric text makes Convert.ToInt32 throw, and nothing here
								// catches it.
								countrycodefp.CountryCode=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<ISO31661>();
								break;
							case "Desc":
								countrycodefp.Desc=reader.ReadContentAsString().ReplaceEscapes();
								break;
						}
					}
				}
			}
			return countrycodefp;
		}

		public static List<CalmeFen.TableTypes.CountryCodeFP> FromDataTable(DataTable dataTable) {
			List<CalmeFen.TableTypes.CountryCodeFP> listOut=new List<CalmeFen.TableTypes.CountryCodeFP>();
			for(int i=0;i<dataTable.Rows.Count;i++) {
				try {
					CalmeFen.TableTypes.CountryCodeFP countrycodefp = new CalmeFen.TableTypes.CountryCodeFP();
					// A missing column, DBNull or unconvertible value throws and the empty catch
					// drops the row, so the result can have fewer items than the table has rows,
					// with no record of which were skipped.
					countrycodefp.CountryCode=Convert.ToInt32(((DataRow)dataTable.Rows[i])["CountryCode"]).ToEnumFromOrdinal<ISO31661>();
					countrycodefp.Desc=Convert.ToString(((DataRow)dataTable.Rows[i])["Desc"]).ReplaceEscapes();
					listOut.Add(countrycodefp);
				} catch { 
					//Do nothing
				}
			}
			return listOut;
		}

		public static DataTable ListToTable(List<CalmeFen.TableTypes.CountryCodeFP> listCountryCodeFPs,string tableName="") {
			if(string.IsNullOrEmpty(tableName)) {
				tableName="CountryCodeFP";
			}
			DataTable dataTable=new DataTable(tableName);
			// Columns are added without a type, so DataColumn's default string type applies and
			// every value is stored as text.
			dataTable.Columns.Add("CountryCode");
			dataTable.Columns.Add("Desc");
			foreach (CalmeFen.TableTypes.CountryCodeFP curCountryCodeFP in listCountryCodeFPs) {
				dataTable.Rows.Add(
					SOut.Int(curCountryCodeFP.CountryCode.ToOrdinalFromEnum()),
					curCountryCodeFP.Desc);
			}
			return dataTable;
		}
		#endregion Methods - Public


	}
	#endregion Class CountryCodeFP

}
