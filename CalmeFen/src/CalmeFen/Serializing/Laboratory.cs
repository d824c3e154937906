/*
 * Converts laboratory records between objects, an XML-like text form and ADO.NET DataTables.
 * Serialize writes each field as a quoted attribute after the type name. Deserialize instead walks
 * the child elements of a root element and reads their text. FromDataTable and ListToTable map
 * rows and objects through the same twelve column names. All methods are static and share no
 * state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using WeldaNex;
using DataConnectionBase;

namespace CalmeFen.Serializing {
	public class Laboratory {
		public static string Serialize(WeldaNex.Laboratory laboratory) {
			StringBuilder strbuild=new StringBuilder();
			// A null record still produces text: the type name followed by " null". Callers
			// therefore always get a non-null string.
			if(laboratory==null) {
				strbuild.Append(nameof(WeldaNex.Laboratory)+" null");
				return strbuild.ToString();
			}
			strbuild.Append(nameof(WeldaNex.Laboratory)+" ");
			strbuild.Append("LaboratoryNum=\"").Append(laboratory.LaboratoryNum).Append("\" ");
			// Text fields pass through EscapeForXml, while numeric and flag fields are appended as
			// they are.
			strbuild.Append("Description=\"").Append(SerializeStringEscapes.EscapeForXml(laboratory.Description)).Append("\" ");
			strbuild.Append("Phone=\"").Append(SerializeStringEscapes.EscapeForXml(laboratory.Phone)).Append("\" ");
			strbuild.Append("Notes=\"").Append(SerializeStringEscapes.EscapeForXml(laboratory.Notes)).Append("\" ");
			strbuild.Append("Slip=\"").Append(laboratory.Slip).Append("\" ");
			strbuild.Append("Address=\"").Append(SerializeStringEscapes.EscapeForXml(laboratory.Address)).Append("\" ");
			strbuild.Append("City=\"").Append(SerializeStringEscapes.EscapeForXml(laboratory.City)).Append("\" ");
			strbuild.Append("State=\"").Append(SerializeStringEscapes.EscapeForXml(laboratory.State)).Append("\" ");
			strbuild.Append("Zip=\"").Append(SerializeStringEscapes.EscapeForXml(laboratory.Zip)).Append("\" ");
			strbuild.Append("Email=\"").Append(SerializeStringEscapes.EscapeForXml(laboratory.Email)).Append("\" ");
			strbuild.Append("WirelessPhone=\"").Append(SerializeStringEscapes.EscapeForXml(laboratory.WirelessPhone)).Append("\" ");
			// The flag is written as 1 or 0, which matches the "0" test that Deserialize uses to
			// read it back.
			strbuild.Append("IsHidden=\"").Append(laboratory.IsHidden?1:0).Append("\" ");
			strbuild.Append("/>");
			return strbuild.ToString();
		}

		///<summary>Deserializes xml string to Laboratory object. Returns null if the root element was empty.</summary>
		public static WeldaNex.Laboratory Deserialize(string xml) {
			WeldaNex.Laboratory laboratory=new WeldaNex.Laboratory();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				// MoveToContent skips any declaration or whitespace and stops on the root element.
				// A self-closing root such as <Laboratory/> returns null rather than a default
				// object.
				reader.MoveToContent();
				if(reader.IsEmptyElement) {
					return null;
				}
				while(reader.Read()) {
					// Only start elements carry values, so end tags, whitespace and other nodes
					// are passed over.
					if(!reader.IsStartElement()) {
						continue;
					}
					string nodeName=reader.Name;
					// The element name is kept first, then the reader steps onto the element's
					// text node so ReadContentAsString returns the value. For example,
					// <Slip>7</Slip> yields "7", which becomes 7.
					reader.Read();
					// Names that match no case fall out of the switch, so unknown elements are
					// ignored. Fields with no element keep the defaults of a new Laboratory.
					switch(nodeName) {
						case "LaboratoryNum":
							// Convert.ToInt64 throws FormatException on non-numeric text, and the
							// exception propagates out of Deserialize.
							laboratory.LaboratoryNum=Convert.ToInt64(reader.ReadContentAsString());
							continue;
						case "Description":
							laboratory.Description=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							continue;
						case "Phone":
							laboratory.Phone=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							continue;
						case "Notes":
							laboratory.Notes=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							continue;
						case "Slip":
							laboratory.Slip=Convert.ToInt64(reader.ReadContentAsString());
							continue;
						case "Address":
							laboratory.Address=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							continue;
						case "City":
							laboratory.City=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							continue;
						case "State":
							laboratory.State=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							continue;
						case "Zip":
							laboratory.Zip=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							continue;
						case "Email":
							laboratory.Email=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							continue;
						case "WirelessPhone":
							laboratory.WirelessPhone=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							continue;
						case "IsHidden":
							// Any text other than "0" counts as true. For example, "1" gives true,
							// "0" gives false and empty content also gives true.
							laboratory.IsHidden=(reader.ReadContentAsString()!="0");
							continue;
					}
				}
			}
			return laboratory;
		}

		///<summary>Returns a list of Laboratorys from a filled C# DataTable</summary>
		public static List<WeldaNex.Laboratory> FromDataTable(DataTable dataTable) {
			List<WeldaNex.Laboratory> listLaboratorys=new List<WeldaNex.Laboratory>();
			for(int i=0;i<dataTable.Rows.Count;i++) {
				// If any conversion in a row throws, the exception is swallowed and that row is
				// dropped. A DBNull reaching Convert.ToInt64 is one example. The result can
				// therefore hold fewer items than the table has rows.
				try {
					WeldaNex.Laboratory laboratory=new WeldaNex.Laboratory();
					laboratory.LaboratoryNum=Convert.ToInt64(dataTable.Rows[i]["LaboratoryNum"]);
					// Convert.ToString turns DBNull into an empty string, so null text columns
					// become "" instead of failing.
					laboratory.Description=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Description"]));
					laboratory.Phone=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Phone"]));
					laboratory.Notes=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Notes"]));
					laboratory.Slip=Convert.ToInt64(dataTable.Rows[i]["Slip"]);
					laboratory.Address=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Address"]));
					laboratory.City=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["City"]));
					laboratory.State=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["State"]));
					laboratory.Zip=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Zip"]));
					laboratory.Email=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Email"]));
					laboratory.WirelessPhone=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["WirelessPhone"]));
					// The value goes through Int16 before becoming a bool, so a stored number or
					// numeric string maps 0 to false and any nonzero value, such as 1, to true.
					laboratory.IsHidden=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsHidden"]));
					listLaboratorys.Add(laboratory);
				}
				catch {
				}
			}
			return listLaboratorys;
		}

		///<summary>Returns a C# DataTable from a list of Laboratorys</summary>
		public static DataTable ListToTable(List<WeldaNex.Laboratory> listLaboratorys, string tableName="") {
			// A null and an empty name both fall back to "Laboratory".
			if(string.IsNullOrEmpty(tableName)) {
				tableName="Laboratory";
			}
			DataTable dataTable=new DataTable(tableName);
			// The columns are added without a type, so each is a string column. Their order must
			// match the order of the object array built for each row.
			dataTable.Columns.Add("LaboratoryNum");
			dataTable.Columns.Add("Description");
			dataTable.Columns.Add("Phone");
			dataTable.Columns.Add("Notes");
			dataTable.Columns.Add("Slip");
			dataTable.Columns.Add("Address");
			dataTable.Columns.Add("City");
			dataTable.Columns.Add("State");
			dataTable.Columns.Add("Zip");
			dataTable.Columns.Add("Email");
			dataTable.Columns.Add("WirelessPhone");
			dataTable.Columns.Add("IsHidden");
			foreach(WeldaNex.Laboratory laboratory in listLaboratorys) {
				// Values are placed by position in column order. The numeric and flag fields go
				// through SOut, while the text fields are stored unchanged.
				dataTable.Rows.Add(new object[] {
					SOut.Long(laboratory.LaboratoryNum),laboratory.Description,laboratory.Phone,laboratory.Notes,SOut.Long(laboratory.Slip),laboratory.Address,laboratory.City,laboratory.State,laboratory.Zip,laboratory.Email,laboratory.WirelessPhone,SOut.Bool(laboratory.IsHidden),
				});
			}
			return dataTable;
		}
	}
}
