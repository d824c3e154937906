/*
 * Converts a reseller customer record between an object, an XML element string and DataTable rows,
 * in both directions. Serialize writes fixed child elements in a set order: text fields are
 * escaped, the fee uses en-US number format, the boolean is written as 1 or 0, and dates use one
 * fixed pattern. Deserialize reads the children back by element name, so their order does not
 * matter there. The nested services list goes through the aaGeneralTypes list helpers in both the
 * XML and table paths, so it travels as a serialized string inside its parent. FromDataTable and
 * ListToTable map the same twelve columns, and FromDataTable drops any row that throws.
 */
using System;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Text;
using System.Globalization;
using DataConnectionBase;
using CalmeFen.TableTypes;

namespace CalmeFen.Serializing {
	///<summary>Converts reseller customer objects to and from xml strings and DataTables.</summary>
	public class ResellerCustomerRP {
		///<summary>Default Constructor.</summary>
		public ResellerCustomerRP() { }
		#region Methods - Public
		///<summary>Serializes the object to an xml string. Returns an empty root element if passed in object is null.</summary>
		public static string Serialize(TableTypes.ResellerCustomerRP resellercustomerrp)  {
			StringBuilder strbuild =new StringBuilder();
			// A null input yields a root element with no children instead of throwing.
			if(resellercustomerrp==null) {
				strbuild.Append(@"<ResellerCustomerRP></ResellerCustomerRP>");
				return strbuild.ToString();
			}
			strbuild.Append("<ResellerCustomerRP>");
			strbuild.Append("<PatNum>").Append(resellercustomerrp.PatNum).Append("</PatNum>");
			strbuild.Append("<ResellerNum>").Append(resellercustomerrp.ResellerNum).Append("</ResellerNum>");
			strbuild.Append("<RegistrationKeyNum>").Append(resellercustomerrp.RegistrationKeyNum).Append("</RegistrationKeyNum>");
			strbuild.Append("<RegKey>").Append(SerializeStringEscapes.EscapeForXml(resellercustomerrp.RegKey)).Append("</RegKey>");
			strbuild.Append("<LName>").Append(SerializeStringEscapes.EscapeForXml(resellercustomerrp.LName)).Append("</LName>");
			strbuild.Append("<FName>").Append(SerializeStringEscapes.EscapeForXml(resellercustomerrp.FName)).Append("</FName>");
			// The en-US format keeps the decimal separator a period whatever the current culture,
			// so 12.5 is written as "12.5" and not "12,5"; Deserialize parses with the same
			// culture.
			strbuild.Append("<TotalFee>").Append(resellercustomerrp.TotalFee.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append("</TotalFee>");
			strbuild.Append("<SignupPortalUrl>").Append(SerializeStringEscapes.EscapeForXml(resellercustomerrp.SignupPortalUrl)).Append("</SignupPortalUrl>");
			// The services list is serialized by the shared list helper and nested inside this
			// element rather than escaped as text.
			strbuild.Append("<ListServices>").Append(aaGeneralTypes.SerializeList<TableTypes.ResellerCustomerServiceRP>(resellercustomerrp.ListServices)).Append("</ListServices>");
			// The boolean is written as 1 or 0; Deserialize treats any text other than "0" as
			// true.
			strbuild.Append("<HasClinics>").Append(resellercustomerrp.HasClinics?1:0).Append("</HasClinics>");
			// The pattern has no fractional seconds or time zone, so milliseconds are dropped and
			// DateTimeKind is not recorded.
			strbuild.Append("<DateRegKeyEnd>").Append(resellercustomerrp.DateRegKeyEnd.ToString("yyyy-MM-dd'T'HH:mm:ss")).Append("</DateRegKeyEnd>");
			strbuild.Append("<DateRegKeyDisbled>").Append(resellercustomerrp.DateRegKeyDisbled.ToString("yyyy-MM-dd'T'HH:mm:ss")).Append("</DateRegKeyDisbled>");
			strbuild.Append("</ResellerCustomerRP>");
			return strbuild.ToString();
		}

		///<summary>Deserializes an xml string into an object. Returns null if the root element is empty.</summary>
		public static TableTypes.ResellerCustomerRP Deserialize(string xml) {
			// The object is created before reading, so any field whose element is absent from the
			// xml keeps its default value.
			TableTypes.ResellerCustomerRP resellercustomerrp=new TableTypes.ResellerCustomerRP();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				// MoveToContent skips any declaration or whitespace so the reader sits on the root
				// element before the empty check.
				reader.MoveToContent();
				if(reader.IsEmptyElement) {
					return null;
				}
				while(reader.Read()) {
					if(reader.IsStartElement()) {
						string elementName=reader.Name;
						// This advances from the start tag to its content so that
						// ReadContentAsString reads the element's value.
						reader.Read();
						// Element names not listed here fall through and are ignored, which leaves
						// unknown elements without effect.
						switch(elementName) {
							case ("PatNum"):resellercustomerrp.PatNum=Convert.ToInt64(reader.ReadContentAsString());break;
							case ("ResellerNum"):resellercustomerrp.ResellerNum=Convert.ToInt64(reader.ReadContentAsString());break;
							case ("RegistrationKeyNum"):resellercustomerrp.RegistrationKeyNum=Convert.ToInt64(reader.ReadContentAsString());break;
							case ("RegKey"):resellercustomerrp.RegKey=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());break;
							case ("LName"):resellercustomerrp.LName=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());break;
							case ("FName"):resellercustomerrp.FName=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());break;
							// This parses with the same en-US format that Serialize writes, so
							// "12.5" reads back as 12.5 on any machine.
							case ("TotalFee"):resellercustomerrp.TotalFee=Convert.ToDouble(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);break;
							case ("SignupPortalUrl"):resellercustomerrp.SignupPortalUrl=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());break;
							case ("ListServices"):resellercustomerrp.ListServices=aaGeneralTypes.DeserializeList<TableTypes.ResellerCustomerServiceRP>(reader.ReadOuterXml());break;
							case ("HasClinics"):resellercustomerrp.HasClinics=reader.ReadContentAsString()!="0";break;
							// The text must match the Serialize pattern exactly, or ParseExact
							// throws a FormatException.
							case ("DateRegKeyEnd"):resellercustomerrp.DateRegKeyEnd=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd'T'HH:mm:ss",null);break;
							case ("DateRegKeyDisbled"):resellercustomerrp.DateRegKeyDisbled=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd'T'HH:mm:ss",null);break;
						}
					}
				}
			}
			// The object is returned even if no known elements were found, so callers get defaults
			// rather than null in that case.
			return resellercustomerrp;
		}

		///<summary>Converts the rows of a DataTable to a list of objects. Rows that fail to convert are skipped.</summary>
		public static List<TableTypes.ResellerCustomerRP> FromDataTable(DataTable dataTable) {
			List<TableTypes.ResellerCustomerRP> listResellerCustomerRPs = new List<TableTypes.ResellerCustomerRP>();
			for(int i = 0;i<dataTable.Rows.Count;i++) {
				// Each row is converted inside its own try, so one bad cell discards only that row
				// and not the whole table.
				try {
					TableTypes.ResellerCustomerRP resellerCustomerRP =new TableTypes.ResellerCustomerRP();
					resellerCustomerRP.PatNum = Convert.ToInt64(dataTable.Rows[i]["PatNum"]);
					resellerCustomerRP.ResellerNum = Convert.ToInt64(dataTable.Rows[i]["ResellerNum"]);
					resellerCustomerRP.RegistrationKeyNum = Convert.ToInt64(dataTable.Rows[i]["RegistrationKeyNum"]);
					resellerCustomerRP.RegKey = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["RegKey"]));
					resellerCustomerRP.LName = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["LName"]));
					resellerCustomerRP.FName = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["FName"]));
					resellerCustomerRP.TotalFee = Convert.ToDouble(dataTable.Rows[i]["TotalFee"]);
					resellerCustomerRP.SignupPortalUrl = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["SignupPortalUrl"]));
					resellerCustomerRP.ListServices = aaGeneralTypes.DeserializeList<TableTypes.ResellerCustomerServiceRP>(dataTable.Rows[i]["ListServices"].ToString());
					// The cell goes through Int16 first, so 0 maps to false and any other number
					// to true; text such as "True" fails the Int16 conversion and the row is
					// skipped.
					resellerCustomerRP.HasClinics = Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["HasClinics"]));
					resellerCustomerRP.DateRegKeyEnd = SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateRegKeyEnd"]));
					resellerCustomerRP.DateRegKeyDisbled = SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateRegKeyDisbled"]));
					listResellerCustomerRPs.Add(resellerCustomerRP);
				}
				catch {
					//Some rows might fail because they contain invalid data.  We still want to download other rows with valid data, so ignore this row that failed.
				}
			}
			// Rows that threw are missing, so the list can be shorter than dataTable.Rows.Count.
			return listResellerCustomerRPs;
		}

		///<summary>Converts the list of objects to a DataTable.</summary>
		public static DataTable ListToTable(List<TableTypes.ResellerCustomerRP> listResellerCustomerRPs, string tableName = "") {
			// A null or empty name falls back to the class name for the table.
			if(string.IsNullOrEmpty(tableName)) {
				tableName = "ResellerCustomerRP";
			}
			DataTable table = new DataTable(tableName);
			// The columns are added without a type, so the table holds every value as a string,
			// including numbers, booleans, dates and the serialized list.
			table.Columns.Add("PatNum");
			table.Columns.Add("ResellerNum");
			table.Columns.Add("RegistrationKeyNum");
			table.Columns.Add("RegKey");
			table.Columns.Add("LName");
			table.Columns.Add("FName");
			table.Columns.Add("TotalFee");
			table.Columns.Add("SignupPortalUrl");
			table.Columns.Add("ListServices");
			table.Columns.Add("HasClinics");
			table.Columns.Add("DateRegKeyEnd");
			table.Columns.Add("DateRegKeyDisbled");
			foreach(TableTypes.ResellerCustomerRP resellerCustomerRP in listResellerCustomerRPs){
				// The values must be given in the same order as the Columns.Add calls above. The
				// services list is serialized with the same helper that FromDataTable
				// deserializes, so the list survives a round trip through the table.
				table.Rows.Add(SOut.Long(resellerCustomerRP.PatNum),SOut.Long(resellerCustomerRP.ResellerNum),SOut.Long(resellerCustomerRP.RegistrationKeyNum),resellerCustomerRP.RegKey,resellerCustomerRP.LName,resellerCustomerRP.FName,SOut.Double(resellerCustomerRP.TotalFee,true),resellerCustomerRP.SignupPortalUrl,aaGeneralTypes.SerializeList<TableTypes.ResellerCustomerServiceRP>(resellerCustomerRP.ListServices),SOut.Bool(resellerCustomerRP.HasClinics),SOut.DateT(resellerCustomerRP.DateRegKeyEnd,false),SOut.DateT(resellerCustomerRP.DateRegKeyDisbled,false));
			}
			return table;
		}
		#endregion Methods - Public
	}
}
