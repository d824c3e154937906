/*
 * Converts WeldaNex.AllergyDef records to and from a hand-built XML string, and between a
 * DataTable and a list of records. Serialize and Deserialize are a matched pair. Each field
 * becomes its own element, with booleans written as 1 or 0, dates in one fixed format and
 * SnomedType as an ordinal. A change to either method must be mirrored in the other. FromDataTable
 * and ListToTable form a second pair over columns named after the fields, and the class keeps no
 * state between calls.
 */
using DataConnectionBase;
using CalmeFen.Extensions;
using WeldaNex;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;

namespace CalmeFen.Serializing {
	public class AllergyDef {
		public AllergyDef() {
		}

		///<summary>Serializes the given object and all of its public members.</summary>
		public static string Serialize(WeldaNex.AllergyDef allergydef) {
			StringBuilder sbSerializedAllergyDef=new StringBuilder();
			// A null record becomes the self-closing AllergyDef element, which Deserialize detects
			// through IsEmptyElement and turns back into null.
			if(allergydef==null){//Creates a null node.
				sbSerializedAllergyDef.Append($"<AllergyDef/>");
				return sbSerializedAllergyDef.ToString();//Serialization complete, return early.
			}
			sbSerializedAllergyDef.Append($"<AllergyDef>");
			sbSerializedAllergyDef.Append($"<AllergyDefNum>").Append(allergydef.AllergyDefNum).Append($"</AllergyDefNum>");
			// Only the two text fields, Description and UniiCode, pass through EscapeForXml here
			// and ReplaceEscapes on reading; the others are numbers or fixed-format dates.
			sbSerializedAllergyDef.Append($"<Description>").Append(SerializeStringEscapes.EscapeForXml(allergydef.Description)).Append($"</Description>");
			sbSerializedAllergyDef.Append($"<IsHidden>").Append(allergydef.IsHidden?1:0).Append($"</IsHidden>");
			// This format must match the one given to ParseExact in Deserialize; it has no
			// fractional seconds, so milliseconds are lost on a round trip.
			sbSerializedAllergyDef.Append($"<DateTStamp>").Append(allergydef.DateTStamp.ToString("yyyy-MM-dd HH:mm:ss")).Append($"</DateTStamp>");
			// Written with ToOrdinalFromEnum and read back with ToEnumFromOrdinal, so those two
			// must stay in agreement.
			sbSerializedAllergyDef.Append($"<SnomedType>").Append(allergydef.SnomedType.ToOrdinalFromEnum()).Append($"</SnomedType>");
			sbSerializedAllergyDef.Append($"<MedicationNum>").Append(allergydef.MedicationNum).Append($"</MedicationNum>");
			sbSerializedAllergyDef.Append($"<UniiCode>").Append(SerializeStringEscapes.EscapeForXml(allergydef.UniiCode)).Append($"</UniiCode>");
			sbSerializedAllergyDef.Append($"</AllergyDef>");
			return sbSerializedAllergyDef.ToString();
		}

		///<summary>Deserializes the given xml.</summary>
		public static WeldaNex.AllergyDef Deserialize(string xml) {
			WeldaNex.AllergyDef retVal=new WeldaNex.AllergyDef();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				if(reader.IsEmptyElement) { // We don't know why the object is null. Perhaps it was intentionally sent over as null on the other side, from this reader's perspective.
					return null;
				}
				while(reader.Read()) {
					// End tags and other non-start nodes are skipped; each field is picked up at
					// its start tag.
					if(!reader.IsStartElement()) {
						continue;
					}
					string elementName=reader.Name;
					// Moves off the start tag onto its content so ReadContentAsString returns the
					// field's text.
					reader.Read();
					switch(elementName) {
						case "AllergyDefNum":
							retVal.AllergyDefNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "Description":
							retVal.Description=reader.ReadContentAsString().ReplaceEscapes();
							break;
						case "IsHidden":
							// Any text other than "0" reads as true, so the "1" written by
							// Serialize gives true.
							retVal.IsHidden=reader.ReadContentAsString()!="0";
							break;
						case "DateTStamp":
							retVal.DateTStamp=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd HH:mm:ss",null);
							break;
						case "SnomedType":
							retVal.SnomedType=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<SnomedAllergy>();
							break;
						case "MedicationNum":
							retVal.MedicationNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "UniiCode":
							retVal.UniiCode=reader.ReadContentAsString().ReplaceEscapes();
							break;
						// Unknown element names are ignored, and any field missing from the XML
						// keeps the value set by the constructor.
						default:
							break;
					}
				}
			}
			return retVal;
		}

		///<summary>Converts a DataTable to a List of objects.</summary>
		public static List<WeldaNex.AllergyDef> FromDataTable(DataTable dataTable) {
			List <WeldaNex.AllergyDef> listAllergyDefs=new List<WeldaNex.AllergyDef>();//Instantiate the list that is going to be returned.
			for(int i=0;i<dataTable.Rows.Count;i++) {//For each row in the table.
				// A row whose conversion throws is left out, so the returned list can be shorter
				// than the row count.
				try {
					WeldaNex.AllergyDef allergydef=new WeldaNex.AllergyDef();
					allergydef.AllergyDefNum=Convert.ToInt64(dataTable.Rows[i]["AllergyDefNum"]);
					allergydef.Description=Convert.ToString(dataTable.Rows[i]["Description"]).ReplaceEscapes();
					// The stored number goes through Int16 to Boolean, so 0 gives false and any
					// other value, for example 1, gives true.
					allergydef.IsHidden=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsHidden"]));
					allergydef.DateTStamp=SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTStamp"]));
					allergydef.SnomedType=Convert.ToInt32(dataTable.Rows[i]["SnomedType"]).ToEnumFromOrdinal<SnomedAllergy>();
					allergydef.MedicationNum=Convert.ToInt64(dataTable.Rows[i]["MedicationNum"]);
					allergydef.UniiCode=Convert.ToString(dataTable.Rows[i]["UniiCode"]).ReplaceEscapes();
					listAllergyDefs.Add(allergydef);
				}
				catch {//Do not care about the potential error.
				}
			}
			return listAllergyDefs;//Return the constructed list.
		}
		
		///<summary>Converts a List of objects to a DataTable.</summary>
		public static DataTable ListToTable(List<WeldaNex.AllergyDef> listAllergyDefs,string tableName="") {
			// A null or empty name falls back to "AllergyDef".
			if(String.IsNullOrEmpty(tableName)) {
				tableName="AllergyDef";
			}
			DataTable dataTable=new DataTable(tableName);
			// Columns are added without a type, so each holds the values passed in from SOut or
			// the raw strings.
			dataTable.Columns.Add("AllergyDefNum");
			dataTable.Columns.Add("Description");
			dataTable.Columns.Add("IsHidden");
			dataTable.Columns.Add("DateTStamp");
			dataTable.Columns.Add("SnomedType");
			dataTable.Columns.Add("MedicationNum");
			dataTable.Columns.Add("UniiCode");
			foreach(WeldaNex.AllergyDef allergydef in listAllergyDefs){
				// Values are matched to columns by position, so this order must follow the order
				// in which the columns were added above.
				dataTable.Rows.Add(
					SOut.Long(allergydef.AllergyDefNum),
					allergydef.Description,
					SOut.Bool(allergydef.IsHidden),
					SOut.DateT(allergydef.DateTStamp,false),
					SOut.Int((allergydef.SnomedType.ToOrdinalFromEnum())),
					SOut.Long(allergydef.MedicationNum),
					allergydef.UniiCode);
			}
			return dataTable;
		}

	}
}
