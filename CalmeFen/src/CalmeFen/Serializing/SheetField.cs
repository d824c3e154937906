/*
 * Converts WeldaNex.SheetField objects to and from a hand-built XML string, and between lists of
 * them and a DataTable. Serialize writes one child element per property; enums go out as integers
 * from ToOrdinalFromEnum, booleans as 1 or 0, colors as ARGB integers, font size in en-US number
 * format and the signature date in a fixed pattern. Deserialize matches elements by name and
 * reverses each of those encodings, so both methods must change together. FromDataTable and
 * ListToTable form a second pair that reads and writes the same columns through DataConnectionBase
 * helpers; SigKey travels only in the XML form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using WeldaNex;
using CalmeFen.Extensions;

namespace CalmeFen.Serializing {
	/// <summary>
	/// Stateless helpers only; every member is static and builds a new object, string or table on
	/// each call.
	/// </summary>
	public class SheetField {
		///<summary>Serializes the object as an XML string.</summary>
		public static string Serialize(WeldaNex.SheetField sheetfield) {
			StringBuilder strbuild=new StringBuilder();
			// A null field is written as the empty element <SheetField/>, which Deserialize
			// recognises through IsEmptyElement and turns back into null.
			if(sheetfield==null) {
				strbuild.Append("<SheetField/>");
				return strbuild.ToString();
			}
			strbuild.Append("<SheetField>");
			strbuild.Append("<SheetFieldNum>").Append(sheetfield.SheetFieldNum).Append("</SheetFieldNum>");
			strbuild.Append("<SheetNum>").Append(sheetfield.SheetNum).Append("</SheetNum>");
			// The enum is written as the integer that ToOrdinalFromEnum returns, and Deserialize
			// reads it with Convert.ToInt32 followed by ToEnumFromOrdinal, so the text here must
			// stay a plain integer.
			strbuild.Append("<FieldType>").Append(sheetfield.FieldType.ToOrdinalFromEnum()).Append("</FieldType>");
			// Each string property passes through EscapeForXml so characters such as < or & cannot
			// break the surrounding markup; Deserialize undoes this with ReplaceEscapes.
			strbuild.Append("<FieldName>").Append(SerializeStringEscapes.EscapeForXml(sheetfield.FieldName)).Append("</FieldName>");
			strbuild.Append("<FieldValue>").Append(SerializeStringEscapes.EscapeForXml(sheetfield.FieldValue)).Append("</FieldValue>");
			strbuild.Append("<FontSize>").Append(sheetfield.FontSize.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append("</FontSize>");
			strbuild.Append("<FontName>").Append(SerializeStringEscapes.EscapeForXml(sheetfield.FontName)).Append("</FontName>");
			// Booleans are written as 1 or 0; on the way back any text other than "0" counts as
			// true.
			strbuild.Append("<FontIsBold>").Append(sheetfield.FontIsBold?1:0).Append("</FontIsBold>");
			strbuild.Append("<XPos>").Append(sheetfield.XPos).Append("</XPos>");
			strbuild.Append("<YPos>").Append(sheetfield.YPos).Append("</YPos>");
			strbuild.Append("<Width>").Append(sheetfield.Width).Append("</Width>");
			strbuild.Append("<Height>").Append(sheetfield.Height).Append("</Height>");
			strbuild.Append("<GrowthBehavior>").Append(sheetfield.GrowthBehavior.ToOrdinalFromEnum()).Append("</GrowthBehavior>");
			strbuild.Append("<RadioButtonValue>").Append(SerializeStringEscapes.EscapeForXml(sheetfield.RadioButtonValue)).Append("</RadioButtonValue>");
			strbuild.Append("<RadioButtonGroup>").Append(SerializeStringEscapes.EscapeForXml(sheetfield.RadioButtonGroup)).Append("</RadioButtonGroup>");
			strbuild.Append("<IsRequired>").Append(sheetfield.IsRequired?1:0).Append("</IsRequired>");
			strbuild.Append("<TabOrder>").Append(sheetfield.TabOrder).Append("</TabOrder>");
			strbuild.Append("<ReportableName>").Append(SerializeStringEscapes.EscapeForXml(sheetfield.ReportableName)).Append("</ReportableName>");
			strbuild.Append("<TextAlign>").Append(sheetfield.TextAlign.ToOrdinalFromEnum()).Append("</TextAlign>");
			strbuild.Append("<IsLocked>").Append(sheetfield.IsLocked?1:0).Append("</IsLocked>");
			strbuild.Append("<ItemColor>").Append(sheetfield.ItemColor.ToArgb()).Append("</ItemColor>");
			strbuild.Append("<SigKey>").Append(SerializeStringEscapes.EscapeForXml(sheetfield.SigKey)).Append("</SigKey>");
			strbuild.Append("<DateTimeSig>").Append(sheetfield.DateTimeSig.ToString("yyyy-MM-dd HH:mm:ss")).Append("</DateTimeSig>");
			strbuild.Append("<TabOrderMobile>").Append(sheetfield.TabOrderMobile).Append("</TabOrderMobile>");
			strbuild.Append("<UiLabelMobile>").Append(SerializeStringEscapes.EscapeForXml(sheetfield.UiLabelMobile)).Append("</UiLabelMobile>");
			strbuild.Append("<UiLabelMobileRadioButton>").Append(SerializeStringEscapes.EscapeForXml(sheetfield.UiLabelMobileRadioButton)).Append("</UiLabelMobileRadioButton>");
			strbuild.Append("</SheetField>");
			return strbuild.ToString();
		}

		///<summary>Returns a single deserialized instance from an xml string.</summary>
		public static WeldaNex.SheetField Deserialize(string xml) {
			WeldaNex.SheetField sheetfield=new WeldaNex.SheetField();
			// MoveToContent skips any declaration and whitespace so the reader sits on the root
			// element before the empty check.
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				// Only the empty root written for a null field takes this path; a root with
				// children always yields an object.
				if(reader.IsEmptyElement) {
					return null;
				}
				// Every start element is visited, the root included; names with no matching case
				// fall through the switch, so elements may arrive in any order and absent ones
				// keep the defaults of the new object.
				while(reader.Read()) {
					if(!reader.IsStartElement()) {
						continue;
					}
					string localName=reader.Name;
					// After this Read the reader is on the text node, so ReadContentAsString
					// returns the value; for an element with no content it sits on the end tag and
					// returns an empty string.
					reader.Read();//Moves to element content (the value).
					switch(localName) {
						case "SheetFieldNum":
							sheetfield.SheetFieldNum=Convert.ToInt64(reader.ReadContentAsString());;
							break;
						case "SheetNum":
							sheetfield.SheetNum=Convert.ToInt64(reader.ReadContentAsString());;
							break;
						case "FieldType":
							sheetfield.FieldType=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<SheetFieldType>();;
							break;
						case "FieldName":
							sheetfield.FieldName=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());;
							break;
						case "FieldValue":
							sheetfield.FieldValue=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());;
							break;
						case "FontSize":
							// Same en-US format as Serialize, so "8.5" parses as 8.5 regardless of
							// the machine's culture.
							sheetfield.FontSize=Convert.ToSingle(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);;
							break;
						case "FontName":
							sheetfield.FontName=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());;
							break;
						case "FontIsBold":
							// Any text except "0" becomes true, so "1" and any other value both
							// set the flag.
							sheetfield.FontIsBold=(reader.ReadContentAsString()!="0");;
							break;
						case "XPos":
							sheetfield.XPos=Convert.ToInt32(reader.ReadContentAsString());;
							break;
						case "YPos":
							sheetfield.YPos=Convert.ToInt32(reader.ReadContentAsString());;
							break;
						case "Width":
							sheetfield.Width=Convert.ToInt32(reader.ReadContentAsString());;
							break;
						case "Height":
							sheetfield.Height=Convert.ToInt32(reader.ReadContentAsString());;
							break;
						case "GrowthBehavior":
							sheetfield.GrowthBehavior=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<GrowthBehaviorEnum>();;
							break;
						case "RadioButtonValue":
							sheetfield.RadioButtonValue=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());;
							break;
						case "RadioButtonGroup":
							sheetfield.RadioButtonGroup=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());;
							break;
						case "IsRequired":
							sheetfield.IsRequired=(reader.ReadContentAsString()!="0");;
							break;
						case "TabOrder":
							sheetfield.TabOrder=Convert.ToInt32(reader.ReadContentAsString());;
							break;
						case "ReportableName":
							sheetfield.ReportableName=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());;
							break;
						case "TextAlign":
							sheetfield.TextAlign=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<HorizontalAlignment>();;
							break;
						case "IsLocked":
							sheetfield.IsLocked=(reader.ReadContentAsString()!="0");;
							break;
						case "ItemColor":
							sheetfield.ItemColor=Color.FromArgb(Convert.ToInt32(reader.ReadContentAsString()));;
							break;
						case "SigKey":
							sheetfield.SigKey=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());;
							break;
						case "DateTimeSig":
							// The pattern is the one Serialize writes; a null provider means the
							// current culture supplies any culture-specific parts.
							sheetfield.DateTimeSig=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd HH:mm:ss",null);
							break;
						#region Mobile Fields
						case "TabOrderMobile":
							sheetfield.TabOrderMobile=Convert.ToInt32(reader.ReadContentAsString());;
							break;
						case "UiLabelMobile":
							sheetfield.UiLabelMobile=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());;
							break;
						case "UiLabelMobileRadioButton":
							sheetfield.UiLabelMobileRadioButton=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());;
							break;
						#endregion
					}
				}
			}
			// Properties whose elements were missing keep whatever the WeldaNex.SheetField
			// constructor gave them.
			return sheetfield;
		}

		///<summary>Create a List of SheetField from a DataTable</summary>
		public static List<WeldaNex.SheetField> FromDataTable(DataTable dataTable) {
			List<WeldaNex.SheetField> listSheetFields=new List<WeldaNex.SheetField>();
			WeldaNex.SheetField sheetField;
			// Each row is converted inside its own try block, so one bad row does not stop the
			// rest.
			for(int i=0;i<dataTable.Rows.Count;i++) {
				// Any conversion that throws, such as a missing column or a DBNull in a numeric
				// column, skips the whole row; the result can therefore hold fewer items than the
				// table has rows.
				try {
					sheetField=new WeldaNex.SheetField();
					sheetField.SheetFieldNum=Convert.ToInt64(dataTable.Rows[i]["SheetFieldNum"]);
					sheetField.SheetNum=Convert.ToInt64(dataTable.Rows[i]["SheetNum"]);
					sheetField.FieldType=Convert.ToInt32(dataTable.Rows[i]["FieldType"]).ToEnumFromOrdinal<SheetFieldType>();
					sheetField.FieldName=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["FieldName"]));
					sheetField.FieldValue=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["FieldValue"]));
					sheetField.FontSize=Convert.ToSingle(dataTable.Rows[i]["FontSize"]);
					sheetField.FontName=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["FontName"]));
					// The value goes through Int16 first, so "0" gives false and any nonzero
					// number such as "1" gives true, while text like "True" would throw and drop
					// the row.
					sheetField.FontIsBold=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["FontIsBold"]));
					sheetField.XPos=Convert.ToInt32(dataTable.Rows[i]["XPos"]);
					sheetField.YPos=Convert.ToInt32(dataTable.Rows[i]["YPos"]);
					sheetField.Width=Convert.ToInt32(dataTable.Rows[i]["Width"]);
					sheetField.Height=Convert.ToInt32(dataTable.Rows[i]["Height"]);
					sheetField.GrowthBehavior=Convert.ToInt32(dataTable.Rows[i]["GrowthBehavior"]).ToEnumFromOrdinal<GrowthBehaviorEnum>();
					sheetField.RadioButtonValue=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["RadioButtonValue"]));
					sheetField.RadioButtonGroup=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["RadioButtonGroup"]));
					sheetField.IsRequired=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsRequired"]));
					sheetField.TabOrder=Convert.ToInt32(dataTable.Rows[i]["TabOrder"]);
					sheetField.ReportableName=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ReportableName"]));
					sheetField.TextAlign=Convert.ToInt32(dataTable.Rows[i]["TextAlign"]).ToEnumFromOrdinal<HorizontalAlignment>();
					sheetField.IsLocked=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsLocked"]));
					sheetField.ItemColor=Color.FromArgb(Convert.ToInt32(dataTable.Rows[i]["ItemColor"]));
					// The date comes back through DataConnectionBase.SIn.DateT, the reading side
					// of the SOut.DateT call that ListToTable uses for this column.
					sheetField.DateTimeSig=DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeSig"]));
					#region Mobile Fields
					sheetField.TabOrderMobile=Convert.ToInt32(dataTable.Rows[i]["TabOrderMobile"]);
					sheetField.UiLabelMobile=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["UiLabelMobile"]));
					sheetField.UiLabelMobileRadioButton=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["UiLabelMobileRadioButton"]));
					#endregion
					// A field is added only after every column above converted without error.
					listSheetFields.Add(sheetField);
				}
				catch {
				}
			}
			return listSheetFields;
		}

		/// <summary>
		/// Turns a list into a table whose columns match the names FromDataTable reads, so its
		/// output can be fed back into FromDataTable.
		/// </summary>
		public static DataTable ListToTable(List<WeldaNex.SheetField> listSheetFields,string tableName="") {
			// A null or empty name falls back to "SheetField".
			if(string.IsNullOrEmpty(tableName)) {
				tableName="SheetField";
			}
			DataTable table=new DataTable(tableName);
			#region Columns
			// Columns are added without a type, so each one holds strings and every value placed
			// in a row is stored as text.
			table.Columns.Add("SheetFieldNum");
			table.Columns.Add("SheetNum");
			table.Columns.Add("FieldType");
			table.Columns.Add("FieldName");
			table.Columns.Add("FieldValue");
			table.Columns.Add("FontSize");
			table.Columns.Add("FontName");
			table.Columns.Add("FontIsBold");
			table.Columns.Add("XPos");
			table.Columns.Add("YPos");
			table.Columns.Add("Width");
			table.Columns.Add("Height");
			table.Columns.Add("GrowthBehavior");
			table.Columns.Add("RadioButtonValue");
			table.Columns.Add("RadioButtonGroup");
			table.Columns.Add("IsRequired");
			table.Columns.Add("TabOrder");
			table.Columns.Add("ReportableName");
			table.Columns.Add("TextAlign");
			table.Columns.Add("IsLocked");
			table.Columns.Add("ItemColor");
			table.Columns.Add("DateTimeSig");
			#region Mobile Fields
			table.Columns.Add("TabOrderMobile");
			table.Columns.Add("UiLabelMobile");
			table.Columns.Add("UiLabelMobileRadioButton");
			#endregion
			#endregion
			foreach(WeldaNex.SheetField sheetField in listSheetFields) {
				// Values are matched to columns by position, so this array must list them in
				// exactly the column order above; adding a column means inserting its value at the
				// same index. String properties go in as they are, without EscapeForXml.
				table.Rows.Add(new object[] {DataConnectionBase.SOut.Long(sheetField.SheetFieldNum),
					DataConnectionBase.SOut.Long(sheetField.SheetNum),DataConnectionBase.SOut.Int(sheetField.FieldType.ToOrdinalFromEnum()),
					sheetField.FieldName,sheetField.FieldValue,DataConnectionBase.SOut.Float(sheetField.FontSize),sheetField.FontName,
					DataConnectionBase.SOut.Bool(sheetField.FontIsBold),DataConnectionBase.SOut.Int(sheetField.XPos),
					DataConnectionBase.SOut.Int(sheetField.YPos),DataConnectionBase.SOut.Int(sheetField.Width),DataConnectionBase.SOut.Int(sheetField.Height),
					DataConnectionBase.SOut.Int(sheetField.GrowthBehavior.ToOrdinalFromEnum()),sheetField.RadioButtonValue,sheetField.RadioButtonGroup,
					DataConnectionBase.SOut.Bool(sheetField.IsRequired),DataConnectionBase.SOut.Int(sheetField.TabOrder),
					sheetField.ReportableName,DataConnectionBase.SOut.Int(sheetField.TextAlign.ToOrdinalFromEnum()),DataConnectionBase.SOut.Bool(sheetField.IsLocked),
					DataConnectionBase.SOut.Int(sheetField.ItemColor.ToArgb()),DataConnectionBase.SOut.DateT(sheetField.DateTimeSig,false),
					#region Mobile Fields
					DataConnectionBase.SOut.Int(sheetField.TabOrderMobile),sheetField.UiLabelMobile,sheetField.UiLabelMobileRadioButton,
					#endregion
					}
				);
			}
			return table;
		}
	}
}
