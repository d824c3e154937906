/*
 * Converts a HeaderInfoPP record between an XML string, the TableTypes.HeaderInfoPP object and a
 * DataTable. Serialize and Deserialize are a pair: Serialize writes one child element per field
 * under a HeaderInfoPP root, and Deserialize matches those children by element name. A null record
 * is written as an empty root and comes back as null. ListToTable and FromDataTable are the table
 * pair: the first builds eighteen named string columns, and the second reads rows back by column
 * name. Every method is static and no state is kept between calls.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Xml;
using System.Data;
using WeldaNex;
using CalmeFen.TableTypes;
using System.IO;
using System.Reflection;
using DataConnectionBase;
using System.Linq;

namespace CalmeFen.Serializing {
	///<summary>Handles constructing XML for HeaderInfoPP as well as translating it back into a DataTable for the mobile application.</summary>
	public class HeaderInfoPP {
		///<summary>Calls serialization methods for this and any nested classes.</summary>
		public static string Serialize(TableTypes.HeaderInfoPP headerinfopp) {
			StringBuilder strbuild=new StringBuilder();
			// A null record is written as a self-closing root, which Deserialize detects through
			// IsEmptyElement and turns back into null.
			if(headerinfopp==null) {
				strbuild.Append("<HeaderInfoPP />");
				return strbuild.ToString();
			}
			strbuild.Append("<HeaderInfoPP>");
			// Each string field goes through SerializeStringEscapes.EscapeForXml before it is
			// placed between its tags, and Deserialize applies ReplaceEscapes to the text it
			// reads, so changing one side means checking the other.
			strbuild.Append("<PracticeTitle>").Append(SerializeStringEscapes.EscapeForXml(headerinfopp.PracticeTitle)).Append("</PracticeTitle>");
			strbuild.Append("<HeaderSubTitle>").Append(SerializeStringEscapes.EscapeForXml(headerinfopp.HeaderSubTitle)).Append("</HeaderSubTitle>");
			strbuild.Append("<PracticeURL>").Append(SerializeStringEscapes.EscapeForXml(headerinfopp.PracticeURL)).Append("</PracticeURL>");
			strbuild.Append("<ContactAddress>").Append(SerializeStringEscapes.EscapeForXml(headerinfopp.ContactAddress)).Append("</ContactAddress>");
			strbuild.Append("<ContactAddress2>").Append(SerializeStringEscapes.EscapeForXml(headerinfopp.ContactAddress2)).Append("</ContactAddress2>");
			strbuild.Append("<ContactCity>").Append(SerializeStringEscapes.EscapeForXml(headerinfopp.ContactCity)).Append("</ContactCity>");
			strbuild.Append("<ContactState>").Append(SerializeStringEscapes.EscapeForXml(headerinfopp.ContactState)).Append("</ContactState>");
			strbuild.Append("<ContactZip>").Append(SerializeStringEscapes.EscapeForXml(headerinfopp.ContactZip)).Append("</ContactZip>");
			strbuild.Append("<ContactPhone>").Append(SerializeStringEscapes.EscapeForXml(headerinfopp.ContactPhone)).Append("</ContactPhone>");
			strbuild.Append("<ContactFax>").Append(SerializeStringEscapes.EscapeForXml(headerinfopp.ContactFax)).Append("</ContactFax>");
			strbuild.Append("<PayToAddress>").Append(SerializeStringEscapes.EscapeForXml(headerinfopp.PayToAddress)).Append("</PayToAddress>");
			strbuild.Append("<PayToAddress2>").Append(SerializeStringEscapes.EscapeForXml(headerinfopp.PayToAddress2)).Append("</PayToAddress2>");
			strbuild.Append("<PayToCity>").Append(SerializeStringEscapes.EscapeForXml(headerinfopp.PayToCity)).Append("</PayToCity>");
			strbuild.Append("<PayToState>").Append(SerializeStringEscapes.EscapeForXml(headerinfopp.PayToState)).Append("</PayToState>");
			strbuild.Append("<PayToZip>").Append(SerializeStringEscapes.EscapeForXml(headerinfopp.PayToZip)).Append("</PayToZip>");
			strbuild.Append("<PracticeEmail>").Append(SerializeStringEscapes.EscapeForXml(headerinfopp.PracticeEmail)).Append("</PracticeEmail>");
			// Booleans are written as digits: true becomes 1 and false becomes 0, which matches
			// the check against "0" in Deserialize.
			strbuild.Append("<IsPaymentsAllowedFromLogin>").Append(headerinfopp.IsPaymentsAllowedFromLogin?1:0).Append("</IsPaymentsAllowedFromLogin>");
			strbuild.Append("<IsPaymentsAllowedFromPortal>").Append(headerinfopp.IsPaymentsAllowedFromPortal?1:0).Append("</IsPaymentsAllowedFromPortal>");
			strbuild.Append("</HeaderInfoPP>");
			return strbuild.ToString();
		}

		///<summary>Deserializes an xml string back into a class.</summary>
		public static TableTypes.HeaderInfoPP Deserialize(string xml) {
			// Created before parsing, so any field the XML lacks keeps whatever value the
			// TableTypes.HeaderInfoPP constructor gives it.
			TableTypes.HeaderInfoPP headerinfopp=new TableTypes.HeaderInfoPP();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				// Moves past the XML declaration, whitespace and comments so the reader sits on
				// the root element before the empty check.
				reader.MoveToContent();
				// An empty root such as <HeaderInfoPP /> is how Serialize marks a null record, so
				// null is returned here instead of a blank object.
				if(reader.IsEmptyElement) {
					return null;
				}
				while(reader.Read()) {
					// Only start tags matter; end tags left over after a field is read are passed
					// over.
					if(!reader.IsStartElement()) {
						continue;
					}
					// The name must be saved before the next Read, because that call moves the
					// reader from the start tag onto the element's text, and Name then no longer
					// refers to the field.
					string nodeName=reader.Name;
					reader.Read();
					// Fields are matched by name, so the order of child elements does not matter,
					// and any element not listed here is ignored while the loop moves on.
					switch(nodeName) {
						case "PracticeTitle":
							// ReadContentAsString returns the text content and leaves the reader
							// on the closing tag, which the next Read in the loop passes.
							headerinfopp.PracticeTitle=reader.ReadContentAsString().ReplaceEscapes();
							continue;
						case "HeaderSubTitle":
							headerinfopp.HeaderSubTitle=reader.ReadContentAsString().ReplaceEscapes();
							continue;
						case "PracticeURL":
							headerinfopp.PracticeURL=reader.ReadContentAsString().ReplaceEscapes();
							continue;
						case "ContactAddress":
							headerinfopp.ContactAddress=reader.ReadContentAsString().ReplaceEscapes();
							continue;
						case "ContactAddress2":
							headerinfopp.ContactAddress2=reader.ReadContentAsString().ReplaceEscapes();
							continue;
						case "ContactCity":
							headerinfopp.ContactCity=reader.ReadContentAsString().ReplaceEscapes();
							continue;
						case "ContactState":
							headerinfopp.ContactState=reader.ReadContentAsString().ReplaceEscapes();
							continue;
						case "ContactZip":
							headerinfopp.ContactZip=reader.ReadContentAsString().ReplaceEscapes();
							continue;
						case "ContactPhone":
							headerinfopp.ContactPhone=reader.ReadContentAsString().ReplaceEscapes();
							continue;
						case "ContactFax":
							headerinfopp.ContactFax=reader.ReadContentAsString().ReplaceEscapes();
							continue;
						case "PayToAddress":
							headerinfopp.PayToAddress=reader.ReadContentAsString().ReplaceEscapes();
							continue;
						case "PayToAddress2":
							headerinfopp.PayToAddress2=reader.ReadContentAsString().ReplaceEscapes();
							continue;
						case "PayToCity":
							headerinfopp.PayToCity=reader.ReadContentAsString().ReplaceEscapes();
							continue;
						case "PayToState":
							headerinfopp.PayToState=reader.ReadContentAsString().ReplaceEscapes();
							continue;
						case "PayToZip":
							headerinfopp.PayToZip=reader.ReadContentAsString().ReplaceEscapes();
							continue;
						case "PracticeEmail":
							headerinfopp.PracticeEmail=reader.ReadContentAsString().ReplaceEscapes();
							continue;
						case "IsPaymentsAllowedFromLogin":
							// Any text other than "0" counts as true, so the "1" written by
							// Serialize gives true and "0" gives false.
							headerinfopp.IsPaymentsAllowedFromLogin=reader.ReadContentAsString()!="0";
							continue;
						case "IsPaymentsAllowedFromPortal":
							headerinfopp.IsPaymentsAllowedFromPortal=reader.ReadContentAsString()!="0";
							continue;
					}
				}
			}
			// A root that has children but none of the known fields still returns a new object,
			// unlike the empty-root case.
			return headerinfopp;
		}

		///<summary>Translates a DataTable from the mobile data methods into a list of HeaderInfoPPs.</summary>
		public static List<TableTypes.HeaderInfoPP> FromDataTable(DataTable dataTable) {
			List<TableTypes.HeaderInfoPP> listHeaderInfoPPs=new List<TableTypes.HeaderInfoPP>();
			for(int i=0;i<dataTable.Rows.Count;i++) { //there is no guarantee that the datatable we receive has the same column order as the Deserialize method expects.
				try { //for example, different versions of a mobile app, there could be different definitions of the table.
					TableTypes.HeaderInfoPP headerinfopp=new TableTypes.HeaderInfoPP();
					// Values are looked up by column name, so column order does not matter. A
					// table that lacks any one of these eighteen columns throws here, and the
					// catch skips every row, which gives an empty list. A DBNull text cell becomes
					// an empty string through Convert.ToString.
					headerinfopp.PracticeTitle=Convert.ToString(dataTable.Rows[i]["PracticeTitle"]).ReplaceEscapes();
					headerinfopp.HeaderSubTitle=Convert.ToString(dataTable.Rows[i]["HeaderSubTitle"]).ReplaceEscapes();
					headerinfopp.PracticeURL=Convert.ToString(dataTable.Rows[i]["PracticeURL"]).ReplaceEscapes();
					headerinfopp.ContactAddress=Convert.ToString(dataTable.Rows[i]["ContactAddress"]).ReplaceEscapes();
					headerinfopp.ContactAddress2=Convert.ToString(dataTable.Rows[i]["ContactAddress2"]).ReplaceEscapes();
					headerinfopp.ContactCity=Convert.ToString(dataTable.Rows[i]["ContactCity"]).ReplaceEscapes();
					headerinfopp.ContactState=Convert.ToString(dataTable.Rows[i]["ContactState"]).ReplaceEscapes();
					headerinfopp.ContactZip=Convert.ToString(dataTable.Rows[i]["ContactZip"]).ReplaceEscapes();
					headerinfopp.ContactPhone=Convert.ToString(dataTable.Rows[i]["ContactPhone"]).ReplaceEscapes();
					headerinfopp.ContactFax=Convert.ToString(dataTable.Rows[i]["ContactFax"]).ReplaceEscapes();
					headerinfopp.PayToAddress=Convert.ToString(dataTable.Rows[i]["PayToAddress"]).ReplaceEscapes();
					headerinfopp.PayToAddress2=Convert.ToString(dataTable.Rows[i]["PayToAddress2"]).ReplaceEscapes();
					headerinfopp.PayToCity=Convert.ToString(dataTable.Rows[i]["PayToCity"]).ReplaceEscapes();
					headerinfopp.PayToState=Convert.ToString(dataTable.Rows[i]["PayToState"]).ReplaceEscapes();
					headerinfopp.PayToZip=Convert.ToString(dataTable.Rows[i]["PayToZip"]).ReplaceEscapes();
					headerinfopp.PracticeEmail=Convert.ToString(dataTable.Rows[i]["PracticeEmail"]).ReplaceEscapes();
					// The flag cell is converted to a 16-bit integer first, so 0 or "0" gives
					// false and any other number gives true. A DBNull or non-numeric value such as
					// "True" throws, and the row is dropped.
					headerinfopp.IsPaymentsAllowedFromLogin=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsPaymentsAllowedFromLogin"]));
					headerinfopp.IsPaymentsAllowedFromPortal=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsPaymentsAllowedFromPortal"]));
					// The record is added only after all eighteen fields are read, so a row that
					// fails part way leaves nothing in the list.
					listHeaderInfoPPs.Add(headerinfopp);
				}
				catch {
					//Do not crash when processing a row.  Just go to the next row.
					//There is a clear end to this method, and processing the next row will end the method no matter what.
				}
			}
			// Failed rows are simply absent, so the list can be shorter than dataTable.Rows.Count.
			return listHeaderInfoPPs;
		}

		///<summary>Public method to allow api methods to not have knowledge of data table schema.</summary>
		///<param name="tableName">Optional parameter.  Can be used to set the TableName in the returning data table.  If not set, it defaults to the name of the C# class.</param>
		public static DataTable ListToTable(List<TableTypes.HeaderInfoPP> listHeaderInfoPPs,string tableName="") {
			if(string.IsNullOrEmpty(tableName)) {
				// With no name given, the table is named after the declaring class, HeaderInfoPP.
				tableName=MethodBase.GetCurrentMethod().DeclaringType.Name;
			}
			DataTable dataTable=new DataTable(tableName);
			// Columns are added with no type, so each one holds strings; FromDataTable reads them
			// back by these same names.
			dataTable.Columns.Add("PracticeTitle");
			dataTable.Columns.Add("HeaderSubTitle");
			dataTable.Columns.Add("PracticeURL");
			dataTable.Columns.Add("ContactAddress");
			dataTable.Columns.Add("ContactAddress2");
			dataTable.Columns.Add("ContactCity");
			dataTable.Columns.Add("ContactState");
			dataTable.Columns.Add("ContactZip");
			dataTable.Columns.Add("ContactPhone");
			dataTable.Columns.Add("ContactFax");
			dataTable.Columns.Add("PayToAddress");
			dataTable.Columns.Add("PayToAddress2");
			dataTable.Columns.Add("PayToCity");
			dataTable.Columns.Add("PayToState");
			dataTable.Columns.Add("PayToZip");
			dataTable.Columns.Add("PracticeEmail");
			dataTable.Columns.Add("IsPaymentsAllowedFromLogin");
			dataTable.Columns.Add("IsPaymentsAllowedFromPortal");
			foreach(TableTypes.HeaderInfoPP headerinfopp in listHeaderInfoPPs) {
				// Values are placed by position, so this array must stay in the same order as the
				// columns added above. The two flags are passed through SOut.Bool.
				dataTable.Rows.Add(new object[] {
					 headerinfopp.PracticeTitle
					,headerinfopp.HeaderSubTitle
					,headerinfopp.PracticeURL
					,headerinfopp.ContactAddress
					,headerinfopp.ContactAddress2
					,headerinfopp.ContactCity
					,headerinfopp.ContactState
					,headerinfopp.ContactZip
					,headerinfopp.ContactPhone
					,headerinfopp.ContactFax
					,headerinfopp.PayToAddress
					,headerinfopp.PayToAddress2
					,headerinfopp.PayToCity
					,headerinfopp.PayToState
					,headerinfopp.PayToZip
					,headerinfopp.PracticeEmail
					,SOut.Bool(headerinfopp.IsPaymentsAllowedFromLogin)
					,SOut.Bool(headerinfopp.IsPaymentsAllowedFromPortal)
				});
			}
			// An empty list yields a table with all eighteen columns and no rows.
			return dataTable;
		}

	}
}
