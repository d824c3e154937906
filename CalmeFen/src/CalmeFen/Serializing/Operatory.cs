/*
 * Converts WeldaNex.Operatory objects to and from an XML string, builds them from DataTable rows
 * and writes them back into a DataTable. Serialize writes one element per field, with booleans as
 * 1 or 0, strings escaped through SerializeStringEscapes and the timestamp in a fixed pattern.
 * Deserialize reads the same element names, undoes the escapes and parses the same date pattern.
 * The two DataTable methods use a column set without IsInHQView and ListWSNPAOperatoryDefNums, so
 * in this file those two fields only travel through the XML methods. All methods are static and
 * share no state.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using System.Web;
using CodeBase;
using DataConnectionBase;
using WeldaNex;
using ODCrypt;
namespace CalmeFen.Serializing {
	public class Operatory {
		public Operatory() {
		}

		/// <summary>
		/// A null operatory becomes the empty element "&lt;operatory /&gt;", which Deserialize
		/// turns back into null, so null survives a round trip.
		/// </summary>
		public static string Serialize(WeldaNex.Operatory operatory) {
			StringBuilder strBuild=new StringBuilder();
			if(operatory==null) {
				strBuild.Append("<operatory />");
				return strBuild.ToString();
			}
			strBuild.Append("<operatory>");
			strBuild.Append("<OperatoryNum>").Append(operatory.OperatoryNum).Append("</OperatoryNum>");
			strBuild.Append("<OpName>").Append(SerializeStringEscapes.EscapeForXml(operatory.OpName)).Append("</OpName>");
			strBuild.Append("<Abbrev>").Append(SerializeStringEscapes.EscapeForXml(operatory.Abbrev)).Append("</Abbrev>");
			strBuild.Append("<ItemOrder>").Append(operatory.ItemOrder).Append("</ItemOrder>");
			// Booleans are written as 1 or 0, and Deserialize reads any text other than "0" back
			// as true.
			strBuild.Append("<IsHidden>").Append(operatory.IsHidden?1:0).Append("</IsHidden>");
			strBuild.Append("<ProvDentist>").Append(operatory.ProvDentist).Append("</ProvDentist>");
			strBuild.Append("<ProvHygienist>").Append(operatory.ProvHygienist).Append("</ProvHygienist>");
			strBuild.Append("<IsHygiene>").Append(operatory.IsHygiene?1:0).Append("</IsHygiene>");
			strBuild.Append("<ClinicNum>").Append(operatory.ClinicNum).Append("</ClinicNum>");
			strBuild.Append("<SetProspective>").Append(operatory.SetProspective?1:0).Append("</SetProspective>");
			// The quoted separators are literal characters, so they are not replaced by the
			// culture's date or time separators. This pattern must match the one passed to
			// ParseExact in Deserialize exactly, or reading the value back throws.
			strBuild.Append("<DateTStamp>").Append(operatory.DateTStamp.ToString("yyyy'-'MM'-'dd HH':'mm':'ss")).Append("</DateTStamp>");
			strBuild.Append("<IsWebSched>").Append(operatory.IsWebSched?1:0).Append("</IsWebSched>");
			strBuild.Append("<IsNewPatAppt>").Append(operatory.IsNewPatAppt?1:0).Append("</IsNewPatAppt>");
			strBuild.Append("<IsInHQView>").Append(operatory.IsInHQView?1:0).Append("</IsInHQView>");
			// The list is written as nested markup inside this element, and Deserialize hands that
			// markup to aaGeneralTypes.DeserializeList through ReadOuterXml.
			strBuild.Append("<ListWSNPAOperatoryDefNums>").Append(aaGeneralTypes.SerializeList<long>(operatory.ListWSNPAOperatoryDefNums)).Append("</ListWSNPAOperatoryDefNums>");
			strBuild.Append("</operatory>");
			return strBuild.ToString();
		}

		/// <summary>
		/// Starts from a fresh Operatory, so elements absent from the XML keep the values a new
		/// object has. Element names with no matching case are skipped.
		/// </summary>
		public static WeldaNex.Operatory Deserialize(String xml) {
			WeldaNex.Operatory operatorys=new WeldaNex.Operatory();
			using(System.Xml.XmlReader reader=System.Xml.XmlReader.Create(new System.IO.StringReader(xml))) {
				// MoveToContent skips any declaration or whitespace, so the empty check applies to
				// the root element itself.
				reader.MoveToContent();
				if(reader.IsEmptyElement) {
					return null;
				}
				while(reader.Read()) {
					if(reader.IsStartElement()) {
						string elementName=reader.Name;
						// Steps from the start tag onto its content, so the ReadContentAsString
						// calls below return the element's text rather than the tag.
						reader.Read();
						switch(elementName) {
							case "OperatoryNum":
								// A non-numeric value throws here, and nothing in this method
								// catches it, so a malformed element fails the whole call.
								operatorys.OperatoryNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "OpName":
								operatorys.OpName=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "Abbrev":
								operatorys.Abbrev=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "ItemOrder":
								operatorys.ItemOrder=Convert.ToInt32(reader.ReadContentAsString());
								break;
							case "IsHidden":
								// For example, "1" gives true, "0" gives false, and an empty
								// element also gives true, because only the exact text "0" counts
								// as false.
								operatorys.IsHidden=reader.ReadContentAsString()!="0";
								break;
							case "ProvDentist":
								operatorys.ProvDentist=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "ProvHygienist":
								operatorys.ProvHygienist=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "IsHygiene":
								operatorys.IsHygiene=reader.ReadContentAsString()!="0";
								break;
							case "ClinicNum":
								operatorys.ClinicNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "SetProspective":
								operatorys.SetProspective=reader.ReadContentAsString()!="0";
								break;
							case "DateTStamp":
								// With a null provider, ParseExact uses the current culture, but
								// the quoted separators keep the expected text fixed as written by
								// Serialize.
								operatorys.DateTStamp=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy'-'MM'-'dd HH':'mm':'ss",null);
								break;
							case "IsWebSched":
								operatorys.IsWebSched=reader.ReadContentAsString()!="0";
								break;
							case "IsNewPatAppt":
								operatorys.IsNewPatAppt=reader.ReadContentAsString()!="0";
								break;
							case "IsInHQView":
								operatorys.IsInHQView=reader.ReadContentAsString()!="0";
								break;
							case "ListWSNPAOperatoryDefNums":
								operatorys.ListWSNPAOperatoryDefNums=aaGeneralTypes.DeserializeList<long>(reader.ReadOuterXml());
								break;
						}
					}
				}
			}
			return operatorys;
		}

		/// <summary>
		/// Given a dataTable will return a list of operatorys. Expects the following fields in the dataTable: 
		/// OperatoryNum, OpName, Abbrev, ItemOrder, IsHidden, ProvDentist, ProvHygienist, IsHygiene, ClinicNum, SetProspective,DateTStamp, IsWebSched, IsNewPatAppt.
		/// </summary>
		public static List<WeldaNex.Operatory> FromDataTable(DataTable dataTable) {
			// Each row is converted inside its own try. A row that throws, for example because of
			// a non-numeric value or a missing column, is dropped silently. The list can therefore
			// be shorter than Rows.Count, and if a column is missing, every row is dropped and the
			// list is empty.
			List<WeldaNex.Operatory> operatoryList=new List<WeldaNex.Operatory>();
			for(int i=0;i<dataTable.Rows.Count;i++) {
				try {
					WeldaNex.Operatory newoperatory=new WeldaNex.Operatory();
					newoperatory.OperatoryNum=Convert.ToInt64(dataTable.Rows[i]["OperatoryNum"]);
					newoperatory.OpName=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["OpName"]));
					newoperatory.Abbrev=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Abbrev"]));
					newoperatory.ItemOrder=Convert.ToInt32(dataTable.Rows[i]["ItemOrder"]);
					// The flag is read as a number first, so "0" gives false and any other number
					// gives true, while text such as "True" fails Convert.ToInt16 and drops the
					// row.
					newoperatory.IsHidden=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsHidden"]));
					newoperatory.ProvDentist=Convert.ToInt64(dataTable.Rows[i]["ProvDentist"]);
					newoperatory.ProvHygienist=Convert.ToInt64(dataTable.Rows[i]["ProvHygienist"]);
					newoperatory.IsHygiene=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsHygiene"]));
					newoperatory.ClinicNum=Convert.ToInt64(dataTable.Rows[i]["ClinicNum"]);
					newoperatory.SetProspective=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["SetProspective"]));
					newoperatory.DateTStamp=SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTStamp"]));
					newoperatory.IsWebSched=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsWebSched"]));
					newoperatory.IsNewPatAppt=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsNewPatAppt"]));
					operatoryList.Add(newoperatory);
				}
				catch {
				}
			}
			return operatoryList;
		}

		/// <summary>
		/// An empty or null tableName falls back to "Operatory". The columns are added without a
		/// type, so each cell holds the value produced by the SOut helpers.
		/// </summary>
		public static DataTable ListToTable(List<WeldaNex.Operatory> listOperatorys,string tableName="") { 
			if(string.IsNullOrEmpty(tableName)) {
				tableName="Operatory";
			}
			DataTable Operatorys=new DataTable(tableName);
			Operatorys.Columns.Add("OperatoryNum");
			Operatorys.Columns.Add("OpName");
			Operatorys.Columns.Add("Abbrev");
			Operatorys.Columns.Add("ItemOrder");
			Operatorys.Columns.Add("IsHidden");
			Operatorys.Columns.Add("ProvDentist");
			Operatorys.Columns.Add("ProvHygienist");
			Operatorys.Columns.Add("IsHygiene");
			Operatorys.Columns.Add("ClinicNum");
			Operatorys.Columns.Add("SetProspective");
			Operatorys.Columns.Add("DateTStamp");
			Operatorys.Columns.Add("IsWebSched");
			Operatorys.Columns.Add("IsNewPatAppt");

			// Rows.Add fills the cells by position, so the order of arguments must match the order
			// of the Columns.Add calls above. The list must not be null, because foreach over null
			// throws.
			foreach(WeldaNex.Operatory operatoryCur in listOperatorys) {
				Operatorys.Rows.Add(SOut.Long(operatoryCur.OperatoryNum),
					operatoryCur.OpName,
					operatoryCur.Abbrev,
					SOut.Int(operatoryCur.ItemOrder),
					SOut.Bool(operatoryCur.IsHidden),
					SOut.Long(operatoryCur.ProvDentist),
					SOut.Long(operatoryCur.ProvHygienist),
					SOut.Bool(operatoryCur.IsHygiene),
					SOut.Long(operatoryCur.ClinicNum),
					SOut.Bool(operatoryCur.SetProspective),
					SOut.DateT(operatoryCur.DateTStamp,false),
					SOut.Bool(operatoryCur.IsWebSched),
					SOut.Bool(operatoryCur.IsNewPatAppt));
			}
			return Operatorys;
		}

	}
}
