/*
 * Converts SMSAccount records to and from two forms: a flat XML string and a DataTable. Serialize
 * writes one child element per field, and Deserialize matches those element names to fill a new
 * object, so both methods must use the same names. A null account is written as an empty root
 * element, and Deserialize turns that back into null. FromDataTable reads rows by column name, and
 * ListToTable builds a table with those same column names, so tables from one can be fed to the
 * other.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using CalmeFen.TableTypes;
using DataConnectionBase;
using Newtonsoft.Json;
using CodeBase;
using Newtonsoft.Json.Linq;
using System.Data;

namespace CalmeFen.Serializing {
	public class SMSAccount {

		///<summary>Serializes the given SMSAccount into an XML string.</summary>
		public static string Serialize(CalmeFen.TableTypes.SMSAccount smsaccount) {
			StringBuilder strbuild=new StringBuilder();
			// A null account becomes a self-closing root element, which Deserialize maps back to
			// null.
			if(smsaccount==null) {
				strbuild.Append("<SMSAccount />");
				return strbuild.ToString();
			}
			strbuild.Append("<SMSAccount>");
			strbuild.Append("<SMSAccountNum>").Append(smsaccount.SMSAccountNum).Append("</SMSAccountNum>");
			strbuild.Append("<RegistrationKeyNum>").Append(smsaccount.RegistrationKeyNum).Append("</RegistrationKeyNum>");
			strbuild.Append("<CustPatNum>").Append(smsaccount.CustPatNum).Append("</CustPatNum>");
			// The "O" round-trip format keeps full precision and Kind, and Deserialize parses it
			// with the same "O" pattern.
			strbuild.Append("<DateTimeInitial>").Append(smsaccount.DateTimeInitial.ToString("O")).Append("</DateTimeInitial>");
			strbuild.Append("<DateInactive>").Append(smsaccount.DateInactive.ToString("O")).Append("</DateInactive>");
			// Only the free-text field is escaped; the numbers and "O" dates written here contain
			// no markup characters.
			strbuild.Append("<ReasonInactive>").Append(SerializeStringEscapes.EscapeForXml(smsaccount.ReasonInactive)).Append("</ReasonInactive>");
			strbuild.Append("</SMSAccount>");
			return strbuild.ToString();
		}

		///<summary>Deserializes the XML String that represents an SMSAccount object.</summary>
		public static CalmeFen.TableTypes.SMSAccount Deserialize(string xml) {
			CalmeFen.TableTypes.SMSAccount smsaccount=new CalmeFen.TableTypes.SMSAccount();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))){
				reader.MoveToContent();
				// The root is empty only when Serialize was given null, so the null round-trips.
				if(reader.IsEmptyElement) {
					return null;
				}
				while(reader.Read()) {
					// End tags, whitespace and text nodes are skipped; only the start tag of a
					// field starts a read.
					if(!reader.IsStartElement()) {
						continue;
					}
					string elementName=reader.Name;
					// Moves from the start tag to its text content, which ReadContentAsString then
					// consumes.
					reader.Read();
					// Unknown element names are ignored, and a missing element leaves that field
					// at its default value.
					switch(elementName) {
						case "SMSAccountNum":
							smsaccount.SMSAccountNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "RegistrationKeyNum":
							smsaccount.RegistrationKeyNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "CustPatNum":
							smsaccount.CustPatNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "DateTimeInitial":
							smsaccount.DateTimeInitial=DateTime.ParseExact(reader.ReadContentAsString(),"O",null);
							break;
						case "DateInactive":
							smsaccount.DateInactive=DateTime.ParseExact(reader.ReadContentAsString(),"O",null);
							break;
						case "ReasonInactive":
							smsaccount.ReasonInactive=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
					}
				}
			}
			return smsaccount;
		}
		
		public static List<CalmeFen.TableTypes.SMSAccount> FromDataTable(DataTable dataTable) {
			List<CalmeFen.TableTypes.SMSAccount> listSMSAccounts=new List<CalmeFen.TableTypes.SMSAccount>() {  };
			for(int i=0;i<dataTable.Rows.Count;i++) {
				// A row that fails to convert is dropped. For example, a DBNull SMSAccountNum
				// makes Convert.ToInt64 throw, so the returned list can be shorter than
				// Rows.Count.
				try {
					CalmeFen.TableTypes.SMSAccount newSMSAccount=new CalmeFen.TableTypes.SMSAccount();
					newSMSAccount.SMSAccountNum=Convert.ToInt64(dataTable.Rows[i]["SMSAccountNum"]);
					newSMSAccount.RegistrationKeyNum=Convert.ToInt64(dataTable.Rows[i]["RegistrationKeyNum"]);
					newSMSAccount.CustPatNum=Convert.ToInt64(dataTable.Rows[i]["CustPatNum"]);
					newSMSAccount.DateTimeInitial=SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeInitial"]));
					newSMSAccount.DateInactive=SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateInactive"]));
					newSMSAccount.ReasonInactive=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ReasonInactive"]));
					listSMSAccounts.Add(newSMSAccount);
				}
				catch {
					//ignore and continue to next record in dataTable
				}
			}
			return listSMSAccounts;
		}

		public static System.Data.DataTable ListToTable(List<CalmeFen.TableTypes.SMSAccount> listSMSAccounts,string tableName="") {
			// A null or empty name falls back to the type's name.
			if(string.IsNullOrEmpty(tableName)) {
				tableName="SMSAccount";
			}
			System.Data.DataTable dataTable=new System.Data.DataTable(tableName);
			// Columns added without a type hold strings, and their order must match the value
			// array built below.
			dataTable.Columns.Add("SMSAccountNum");
			dataTable.Columns.Add("RegistrationKeyNum");
			dataTable.Columns.Add("CustPatNum");
			dataTable.Columns.Add("DateTimeInitial");
			dataTable.Columns.Add("DateInactive");
			dataTable.Columns.Add("ReasonInactive");
			foreach(CalmeFen.TableTypes.SMSAccount smsaccount in listSMSAccounts) {
				dataTable.Rows.Add(new object[] {
					SOut.Long(smsaccount.SMSAccountNum),
					SOut.Long(smsaccount.RegistrationKeyNum),
					SOut.Long(smsaccount.CustPatNum),
					SOut.DateT(smsaccount.DateTimeInitial,false),
					SOut.DateT(smsaccount.DateInactive,false),
					smsaccount.ReasonInactive,
				});
			}
			return dataTable;
		}

	}
}
