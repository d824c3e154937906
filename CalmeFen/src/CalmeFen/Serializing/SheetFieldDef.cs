/*
 * Converts WeldaNex.SheetFieldDef objects to and from an XML string and to and from DataTable
 * rows. Serialize writes one child element per property and Deserialize reads the same element
 * names back, undoing each encoding: enums as ordinals, booleans as 1 or 0, colors as ARGB
 * integers, FontSize in en-US number format, and strings escaped. ListToTable builds a table whose
 * column names match what FromDataTable reads, and FromDataTable skips any row it cannot convert.
 * Every method is static and builds a fresh object, list or table, so no state is shared between
 * calls.
 */
using DataConnectionBase;
using CalmeFen.Extensions;
using WeldaNex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Xml;

namespace CalmeFen.Serializing {
	/// <summary>
	/// Holds only static conversion methods; an instance made with the public parameterless
	/// constructor carries no state.
	/// </summary>
	public class SheetFieldDef {
		#region Serialization
		public SheetFieldDef() {
		}
		///<summary>Serialize a the SheetFieldDef into an Xml string.</summary>>
		public static string Serialize(WeldaNex.SheetFieldDef sheetfielddef) {
			// A null input becomes the self-closing root element, which Deserialize turns back
			// into null through its IsEmptyElement check.
			StringBuilder sb=new StringBuilder();
			if(sheetfielddef==null) {
				sb.Append("<SheetFieldDef />");
				return sb.ToString();
			}
			sb.Append("<SheetFieldDef>");
			sb.Append("<SheetFieldDefNum>").Append(sheetfielddef.SheetFieldDefNum).Append("</SheetFieldDefNum>");
			sb.Append("<SheetDefNum>").Append(sheetfielddef.SheetDefNum).Append("</SheetDefNum>");
			// Enums are stored as the integer from ToOrdinalFromEnum, and Deserialize reverses
			// this with ToEnumFromOrdinal of the same enum type.
			sb.Append("<FieldType>").Append(sheetfielddef.FieldType.ToOrdinalFromEnum()).Append("</FieldType>");
			// Each string property goes through EscapeForXml here and through ReplaceEscapes in
			// Deserialize, so the two escape helpers must stay inverses of each other.
			sb.Append("<FieldName>").Append(SerializeStringEscapes.EscapeForXml(sheetfielddef.FieldName)).Append("</FieldName>");
			sb.Append("<FieldValue>").Append(SerializeStringEscapes.EscapeForXml(sheetfielddef.FieldValue)).Append("</FieldValue>");
			// Fixing the culture keeps the decimal point stable, so 10.5 is written as "10.5" even
			// where the current culture uses a comma; Deserialize parses with the same en-US
			// format.
			sb.Append("<FontSize>").Append(sheetfielddef.FontSize.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append("</FontSize>");
			sb.Append("<FontName>").Append(SerializeStringEscapes.EscapeForXml(sheetfielddef.FontName)).Append("</FontName>");
			// Booleans become 1 or 0; Deserialize reads any text other than "0" as true.
			sb.Append("<FontIsBold>").Append(sheetfielddef.FontIsBold ? 1 : 0).Append("</FontIsBold>");
			sb.Append("<XPos>").Append(sheetfielddef.XPos).Append("</XPos>");
			sb.Append("<YPos>").Append(sheetfielddef.YPos).Append("</YPos>");
			sb.Append("<Width>").Append(sheetfielddef.Width).Append("</Width>");
			sb.Append("<Height>").Append(sheetfielddef.Height).Append("</Height>");
			sb.Append("<GrowthBehavior>").Append(sheetfielddef.GrowthBehavior.ToOrdinalFromEnum()).Append("</GrowthBehavior>");
			sb.Append("<RadioButtonValue>").Append(SerializeStringEscapes.EscapeForXml(sheetfielddef.RadioButtonValue)).Append("</RadioButtonValue>");
			sb.Append("<RadioButtonGroup>").Append(SerializeStringEscapes.EscapeForXml(sheetfielddef.RadioButtonGroup)).Append("</RadioButtonGroup>");
			sb.Append("<IsRequired>").Append(sheetfielddef.IsRequired ? 1 : 0).Append("</IsRequired>");
			sb.Append("<ImageData>").Append(SerializeStringEscapes.EscapeForXml(sheetfielddef.ImageData)).Append("</ImageData>");
			sb.Append("<TabOrder>").Append(sheetfielddef.TabOrder).Append("</TabOrder>");
			sb.Append("<ReportableName>").Append(SerializeStringEscapes.EscapeForXml(sheetfielddef.ReportableName)).Append("</ReportableName>");
			sb.Append("<TextAlign>").Append(sheetfielddef.TextAlign.ToOrdinalFromEnum()).Append("</TextAlign>");
			sb.Append("<IsPaymentOption>").Append(sheetfielddef.IsPaymentOption ? 1 : 0).Append("</IsPaymentOption>");
			sb.Append("<IsLocked>").Append(sheetfielddef.IsLocked ? 1 : 0).Append("</IsLocked>");
			// ToArgb packs alpha, red, green and blue into one int, so opaque colors come out
			// negative, for example opaque red gives -65536; Color.FromArgb restores the same ARGB
			// value but not a color name.
			sb.Append("<ItemColor>").Append(sheetfielddef.ItemColor.ToArgb()).Append("</ItemColor>");
			sb.Append("<TabOrderMobile>").Append(sheetfielddef.TabOrderMobile).Append("</TabOrderMobile>");
			sb.Append("<UiLabelMobile>").Append(SerializeStringEscapes.EscapeForXml(sheetfielddef.UiLabelMobile)).Append("</UiLabelMobile>");
			sb.Append("<UiLabelMobileRadioButton>").Append(SerializeStringEscapes.EscapeForXml(sheetfielddef.UiLabelMobileRadioButton)).Append("</UiLabelMobileRadioButton>");
			sb.Append("<LayoutMode>").Append(sheetfielddef.LayoutMode.ToOrdinalFromEnum()).Append("</LayoutMode>");
			sb.Append("</SheetFieldDef>");
			return sb.ToString();
		}
		///<summary>Deserialize the XML string into a SheetFieldDef.</summary>
		public static WeldaNex.SheetFieldDef Deserialize(string xml) {
			WeldaNex.SheetFieldDef sheetfielddef=new WeldaNex.SheetFieldDef();
			// The whole string is read through a forward-only XmlReader; a null string fails in
			// StringReader before any parsing.
			using(XmlReader xmlR=XmlReader.Create(new System.IO.StringReader(xml))) {
				// Skips any declaration or whitespace so the reader sits on the root element.
				xmlR.MoveToContent();
				// Matches the empty element Serialize writes for a null object.
				if(xmlR.IsEmptyElement) {
					return null;
				}
				// Read first moves past the root into its children, so the root name never reaches
				// the switch.
				while(xmlR.Read()) {
					if(xmlR.IsStartElement()) {
						String strNodeName=xmlR.Name;
						// Steps from the start tag onto its text, which ReadContentAsString then
						// returns; element names outside the switch are ignored, and properties
						// whose elements are missing keep the values of a new SheetFieldDef.
						xmlR.Read();
						#pragma warning disable 612
						switch(strNodeName) {
							case "SheetFieldDefNum":
								// Convert.ToInt64 throws on text that is not a number, and nothing
								// in this method catches that, so one bad element fails the whole
								// call.
								sheetfielddef.SheetFieldDefNum=Convert.ToInt64(xmlR.ReadContentAsString());
								break;
							case "SheetDefNum":
								sheetfielddef.SheetDefNum=Convert.ToInt64(xmlR.ReadContentAsString());
								break;
							case "FieldType":
								sheetfielddef.FieldType=Convert.ToInt32(xmlR.ReadContentAsString()).ToEnumFromOrdinal<WeldaNex.SheetFieldType>();
								break;
							case "FieldName":
								sheetfielddef.FieldName=SerializeStringEscapes.ReplaceEscapes(xmlR.ReadContentAsString());
								break;
							case "FieldValue":
								sheetfielddef.FieldValue=SerializeStringEscapes.ReplaceEscapes(xmlR.ReadContentAsString());
								break;
							case "FontSize":
								sheetfielddef.FontSize=Convert.ToSingle(xmlR.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
								break;
							case "FontName":
								sheetfielddef.FontName=SerializeStringEscapes.ReplaceEscapes(xmlR.ReadContentAsString());
								break;
							case "FontIsBold":
								// Any value other than "0", such as "1", sets the flag to true.
								sheetfielddef.FontIsBold=xmlR.ReadContentAsString()!="0";
								break;
							case "XPos":
								sheetfielddef.XPos=Convert.ToInt32(xmlR.ReadContentAsString());
								break;
							case "YPos":
								sheetfielddef.YPos=Convert.ToInt32(xmlR.ReadContentAsString());
								break;
							case "Width":
								sheetfielddef.Width=Convert.ToInt32(xmlR.ReadContentAsString());
								break;
							case "Height":
								sheetfielddef.Height=Convert.ToInt32(xmlR.ReadContentAsString());
								break;
							case "GrowthBehavior":
								sheetfielddef.GrowthBehavior=Convert.ToInt32(xmlR.ReadContentAsString()).ToEnumFromOrdinal<WeldaNex.GrowthBehaviorEnum>();
								break;
							case "RadioButtonValue":
								sheetfielddef.RadioButtonValue=SerializeStringEscapes.ReplaceEscapes(xmlR.ReadContentAsString());
								break;
							case "RadioButtonGroup":
								sheetfielddef.RadioButtonGroup=SerializeStringEscapes.ReplaceEscapes(xmlR.ReadContentAsString());
								break;
							case "IsRequired":
								sheetfielddef.IsRequired=xmlR.ReadContentAsString()!="0";
								break;
							case "ImageData":
								sheetfielddef.ImageData=SerializeStringEscapes.ReplaceEscapes(xmlR.ReadContentAsString());
								break;
							case "TabOrder":
								sheetfielddef.TabOrder=Convert.ToInt32(xmlR.ReadContentAsString());
								break;
							case "ReportableName":
								sheetfielddef.ReportableName=SerializeStringEscapes.ReplaceEscapes(xmlR.ReadContentAsString());
								break;
							case "TextAlign":
								sheetfielddef.TextAlign=Convert.ToInt32(xmlR.ReadContentAsString()).ToEnumFromOrdinal<System.Windows.Forms.HorizontalAlignment>();
								break;
							case "IsPaymentOption":
								sheetfielddef.IsPaymentOption=xmlR.ReadContentAsString()!="0";
								break;
							case "IsLocked":
								sheetfielddef.IsLocked=xmlR.ReadContentAsString()!="0";
								break;
							case "ItemColor":
								// Turns the signed ARGB integer written by Serialize back into a
								// Color.
								sheetfielddef.ItemColor=Color.FromArgb(Convert.ToInt32(xmlR.ReadContentAsString()));
								break;
							case "TabOrderMobile":
								sheetfielddef.TabOrderMobile=Convert.ToInt32(xmlR.ReadContentAsString());
								break;
							case "UiLabelMobile":
								sheetfielddef.UiLabelMobile=SerializeStringEscapes.ReplaceEscapes(xmlR.ReadContentAsString());
								break;
							case "UiLabelMobileRadioButton":
								sheetfielddef.UiLabelMobileRadioButton=SerializeStringEscapes.ReplaceEscapes(xmlR.ReadContentAsString());
								break;
							case "LayoutMode":
								sheetfielddef.LayoutMode=Convert.ToInt32(xmlR.ReadContentAsString()).ToEnumFromOrdinal<WeldaNex.SheetFieldLayoutMode>();
								break;
						}
						#pragma warning restore 612
					}
				}
			}
			return sheetfielddef;
		}
		///<summary>Deserializes from DataTable object. Attempts to avoid any database only data.</summary>
		public static List<WeldaNex.SheetFieldDef> FromDataTable(DataTable dataTable) {
			List<WeldaNex.SheetFieldDef> listSheetFieldDefs=new List<WeldaNex.SheetFieldDef>();
			for(int i=0;i<dataTable.Rows.Count;i++) {
				// The try covers one row, so a missing column, a DBNull in a numeric cell or a bad
				// number drops only that row, and the list can be shorter than Rows.Count.
				try {
					WeldaNex.SheetFieldDef sheetfielddef=new WeldaNex.SheetFieldDef();
					sheetfielddef.SheetFieldDefNum=Convert.ToInt64(dataTable.Rows[i]["SheetFieldDefNum"]);
					sheetfielddef.SheetDefNum=Convert.ToInt64(dataTable.Rows[i]["SheetDefNum"]);
					sheetfielddef.FieldType=Convert.ToInt32(dataTable.Rows[i]["FieldType"]).ToEnumFromOrdinal<WeldaNex.SheetFieldType>();
					sheetfielddef.FieldName=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["FieldName"]));
					sheetfielddef.FieldValue=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["FieldValue"]));
					// With no format provider, a string cell is parsed with the current culture,
					// unlike the fixed en-US format used in the XML path.
					sheetfielddef.FontSize=Convert.ToSingle(dataTable.Rows[i]["FontSize"]);
					sheetfielddef.FontName=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["FontName"]));
					// The cell goes through Int16 and then Boolean, so any nonzero number gives
					// true; a cell holding "True" fails the Int16 step and the whole row is
					// skipped.
					sheetfielddef.FontIsBold=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["FontIsBold"]));
					sheetfielddef.XPos=Convert.ToInt32(dataTable.Rows[i]["XPos"]);
					sheetfielddef.YPos=Convert.ToInt32(dataTable.Rows[i]["YPos"]);
					sheetfielddef.Width=Convert.ToInt32(dataTable.Rows[i]["Width"]);
					sheetfielddef.Height=Convert.ToInt32(dataTable.Rows[i]["Height"]);
					sheetfielddef.GrowthBehavior=Convert.ToInt32(dataTable.Rows[i]["GrowthBehavior"]).ToEnumFromOrdinal<WeldaNex.GrowthBehaviorEnum>();
					sheetfielddef.RadioButtonValue=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["RadioButtonValue"]));
					sheetfielddef.RadioButtonGroup=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["RadioButtonGroup"]));
					sheetfielddef.IsRequired=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsRequired"]));
					// ImageData is not read here, and ListToTable writes no ImageData column, so a
					// table round trip does not carry it.
					sheetfielddef.TabOrder=Convert.ToInt32(dataTable.Rows[i]["TabOrder"]);
					sheetfielddef.ReportableName=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ReportableName"]));
					sheetfielddef.TextAlign=Convert.ToInt32(dataTable.Rows[i]["TextAlign"]).ToEnumFromOrdinal<System.Windows.Forms.HorizontalAlignment>();
					sheetfielddef.IsPaymentOption=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsPaymentOption"]));
					sheetfielddef.IsLocked=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsLocked"]));
					// Rebuilds the color from the same signed ARGB integer that ListToTable
					// stores.
					sheetfielddef.ItemColor=Color.FromArgb(Convert.ToInt32(dataTable.Rows[i]["ItemColor"]));
					sheetfielddef.TabOrderMobile=Convert.ToInt32(dataTable.Rows[i]["TabOrderMobile"]);
					sheetfielddef.UiLabelMobile=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["UiLabelMobile"]));
					sheetfielddef.UiLabelMobileRadioButton=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["UiLabelMobileRadioButton"]));
					sheetfielddef.LayoutMode=Convert.ToInt32(dataTable.Rows[i]["LayoutMode"]).ToEnumFromOrdinal<WeldaNex.SheetFieldLayoutMode>();
					// A row is added only after every column has converted, so the list never
					// holds a partly filled object.
					listSheetFieldDefs.Add(sheetfielddef);
				}catch {
					//Do nothing. We are unable to parse this row, likely due to an unhandled database value. If something needs to be handled continue to add it to this method. 
				}
			}
			// An empty table, or one whose rows all fail, gives an empty list, never null.
			return listSheetFieldDefs;
		}
		///<summary>Converts a list of SheetFieldDef objects to a datatable. Primarily used for writing the cache file.</summary>
		public static DataTable ListToTable(List<WeldaNex.SheetFieldDef> listSheetFieldDefs,string tableName="") {
			// A null or empty name falls back to "SheetFieldDef".
			if(string.IsNullOrEmpty(tableName)) {
				tableName="SheetFieldDef";
			}
			DataTable table=new DataTable(tableName);
			// Columns added by name alone are typed as string, so each value below is stored as
			// text and FromDataTable converts it back.
			table.Columns.Add("SheetFieldDefNum");
			table.Columns.Add("SheetDefNum");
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
			table.Columns.Add("IsPaymentOption");
			table.Columns.Add("IsLocked");
			table.Columns.Add("ItemColor");
			table.Columns.Add("TabOrderMobile");
			table.Columns.Add("UiLabelMobile");
			table.Columns.Add("UiLabelMobileRadioButton");
			table.Columns.Add("LayoutMode");
			foreach(WeldaNex.SheetFieldDef sheetfielddef in listSheetFieldDefs) {
				// Rows.Add places the values by position, so this array must keep exactly the
				// order of the columns added above.
				table.Rows.Add(new object[] {
					SOut.Long(sheetfielddef.SheetFieldDefNum),
					SOut.Long(sheetfielddef.SheetDefNum),
					SOut.Int(sheetfielddef.FieldType.ToOrdinalFromEnum()),
					sheetfielddef.FieldName,
					sheetfielddef.FieldValue,
					SOut.Float(sheetfielddef.FontSize),
					sheetfielddef.FontName,
					SOut.Bool(sheetfielddef.FontIsBold),
					SOut.Int(sheetfielddef.XPos),
					SOut.Int(sheetfielddef.YPos),
					SOut.Int(sheetfielddef.Width),
					SOut.Int(sheetfielddef.Height),
					SOut.Int(sheetfielddef.GrowthBehavior.ToOrdinalFromEnum()),
					sheetfielddef.RadioButtonValue,
					sheetfielddef.RadioButtonGroup,
					SOut.Bool(sheetfielddef.IsRequired),
					SOut.Int(sheetfielddef.TabOrder),
					sheetfielddef.ReportableName,
					SOut.Int(sheetfielddef.TextAlign.ToOrdinalFromEnum()),
					SOut.Bool(sheetfielddef.IsPaymentOption),
					SOut.Bool(sheetfielddef.IsLocked),
					SOut.Int(sheetfielddef.ItemColor.ToArgb()),
					SOut.Int(sheetfielddef.TabOrderMobile),
					sheetfielddef.UiLabelMobile,
					sheetfielddef.UiLabelMobileRadioButton,
					SOut.Int(sheetfielddef.LayoutMode.ToOrdinalFromEnum())
				});
			}
			// The table has one row per list item, in list order; an empty list gives a table with
			// only the columns.
			return table;
		}
		#endregion
	}
}
