/*
 * Converts ValidateUrlInput records to and from XML text and DataTables. Serialize writes one
 * fixed element per field, and Deserialize reads them back by element name, so the element names
 * in both methods must stay identical. A null record becomes a self-closing element marked
 * xsi:nil, which Deserialize turns back into null. The eService code travels as its integer
 * ordinal in both the XML and the table form. The URL is escaped on write and unescaped on read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Xml;
using CalmeFen.Extensions;
using CalmeFen.TableTypes;
using WeldaNex;

namespace CalmeFen.Serializing {
	public class ValidateUrlInput {
		///<summary>Converts this class to XML text.</summary>
		public static string Serialize(TableTypes.ValidateUrlInput validateurlinput) {
			StringBuilder strbuild=new StringBuilder();
			// A null record is written as a self-closing element with xsi:nil set to true; because
			// it is an empty element, Deserialize returns null for it.
			if(validateurlinput==null) {
				strbuild.Append("<ValidateUrlInput xmlns:xsi=\"").Append(System.Xml.Schema.XmlSchema.InstanceNamespace).Append("\" xsi:nil=\"true\"/>");
				return strbuild.ToString();
			}
			strbuild.Append("<ValidateUrlInput>");
			// The enum is written as its ordinal number, and both Deserialize and FromDataTable
			// rebuild it with ToEnumFromOrdinal.
			strbuild.Append("<ApplicationEServiceCode>").Append(validateurlinput.ApplicationEServiceCode.ToOrdinalFromEnum()).Append("</ApplicationEServiceCode>");
			strbuild.Append("<RegistrationKeyNum>").Append(validateurlinput.RegistrationKeyNum).Append("</RegistrationKeyNum>");
			strbuild.Append("<FullUrl>").Append(SerializeStringEscapes.EscapeForXml(validateurlinput.FullUrl)).Append("</FullUrl>");
			strbuild.Append("</ValidateUrlInput>");
			return strbuild.ToString();
		}

		///<summary>Deserializes the given XML into 1 TableType class.</summary>
		public static TableTypes.ValidateUrlInput Deserialize(string xml) {
			TableTypes.ValidateUrlInput validateurlinput=new TableTypes.ValidateUrlInput();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent(); 
				// Only a self-closing root, such as the nil form, counts as empty here. An open
				// and close pair with no children passes this check and yields a record with
				// default field values.
				if(reader.IsEmptyElement) { 
					return null;
				}
				while(reader.Read()) {
					if(reader.IsStartElement()) {
						string name=reader.Name;
						// Steps from the start tag onto its text so that ReadContentAsString
						// returns the field value. Names not in the switch are skipped. For
						// RegistrationKeyNum holding 42 the field becomes 42, while non-numeric
						// text makes Convert.ToInt64 throw out of Deserialize.
						reader.Read();
						switch(name) {
							case "ApplicationEServiceCode": 
								validateurlinput.ApplicationEServiceCode=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<eServiceCode>();
								break;
							case "RegistrationKeyNum": 
								validateurlinput.RegistrationKeyNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "FullUrl": 
								validateurlinput.FullUrl=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
						}
					}
				}
			}
			return validateurlinput;
		}

		///<summary>Converts a DataTable to a List<T>.</summary>
		public static List<TableTypes.ValidateUrlInput> FromDataTable(DataTable dataTable) {
			List<TableTypes.ValidateUrlInput> listValidateUrlInputs=new List<TableTypes.ValidateUrlInput>();
			for(int validateUrlInput=0;validateUrlInput<dataTable.Rows.Count;validateUrlInput++) {
				// A row with a missing column or an unconvertible value, such as DBNull in
				// RegistrationKeyNum, throws here. That row is left out, so the returned list can
				// be shorter than the table.
				try {
					TableTypes.ValidateUrlInput validateurlinput=new TableTypes.ValidateUrlInput();
					validateurlinput.ApplicationEServiceCode=Convert.ToInt32(dataTable.Rows[validateUrlInput]["ApplicationEServiceCode"]).ToEnumFromOrdinal<eServiceCode>();
					validateurlinput.RegistrationKeyNum=Convert.ToInt64(dataTable.Rows[validateUrlInput]["RegistrationKeyNum"]);
					validateurlinput.FullUrl=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[validateUrlInput]["FullUrl"]));
					listValidateUrlInputs.Add(validateurlinput);
				}
				catch { }
			}
			return listValidateUrlInputs;
		}
		
		///<summary>Converts the given list of TableTypes to a datatable. tableName is optional. If not specified, will default to the class name.</summary>
		public static DataTable ListToTable(List<TableTypes.ValidateUrlInput> listValidateUrlInputs,string tableName="") {
			if(string.IsNullOrEmpty(tableName)) {
				tableName="ValidateUrlInput";
			}
			DataTable table=new DataTable(tableName);
			// Columns are added by name only, so each gets the DataTable default string type; the
			// names match what FromDataTable reads.
			table.Columns.Add("ApplicationEServiceCode");
			table.Columns.Add("RegistrationKeyNum");
			table.Columns.Add("FullUrl");
			// A null list throws here. An empty list gives a table with the three columns and no
			// rows.
			foreach(TableTypes.ValidateUrlInput validateurlinput in listValidateUrlInputs) {
				table.Rows.Add(new object[] 
				{DataConnectionBase.SOut.Int(validateurlinput.ApplicationEServiceCode.ToOrdinalFromEnum()),DataConnectionBase.SOut.Long(validateurlinput.RegistrationKeyNum),validateurlinput.FullUrl}
				);
			}
			return table;
		}
	}
}
