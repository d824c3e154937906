/*
 * Converts SheetDef sheet definitions between an XML string, the object and a DataTable. Serialize
 * writes one child element per property under a root element named for the type, and Deserialize
 * reads them back by the same nameof-derived names, so the two must change together. Enums travel
 * as integers, bools as 1 or 0, and FontSize with en-US number formatting. The nested
 * SheetFieldDefs list goes through aaGeneralTypes in both directions. The DataTable path carries
 * every property the XML does except SheetFieldDefs. A null SheetDef round-trips as a self-closing
 * root element.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Data;
using System.Xml;
using WeldaNex;
using DataConnectionBase;
using CalmeFen.Extensions;

namespace CalmeFen.Serializing {
	public class SheetDef {

		public SheetDef() {
		}

		public static string Serialize(WeldaNex.SheetDef sheetdef) {
			StringBuilder strbuild=new StringBuilder();
			if(sheetdef==null) {
				strbuild.Append("<");
				strbuild.Append(nameof(WeldaNex.SheetDef));
				strbuild.Append("/>");
				return strbuild.ToString();
			}
			strbuild.Append("<");
			strbuild.Append(nameof(WeldaNex.SheetDef));
			strbuild.Append(">");
			strbuild.Append("<");
			strbuild.Append(nameof(sheetdef.SheetDefNum));
			strbuild.Append(">");
			strbuild.Append(sheetdef.SheetDefNum);
			strbuild.Append("</");
			strbuild.Append(nameof(sheetdef.SheetDefNum));
			strbuild.Append(">");
			strbuild.Append("<");
			strbuild.Append(nameof(sheetdef.Description));
			strbuild.Append(">");
			strbuild.Append(SerializeStringEscapes.EscapeForXml(sheetdef.Description));
			strbuild.Append("</");
			strbuild.Append(nameof(sheetdef.Description));
			strbuild.Append(">");
			strbuild.Append("<");
			strbuild.Append(nameof(sheetdef.SheetType));
			strbuild.Append(">");
			// SheetType goes out as an integer from ToOrdinalFromEnum. Deserialize parses that
			// integer with Convert.ToInt32 and maps it back with ToEnumFromOrdinal.
			strbuild.Append(sheetdef.SheetType.ToOrdinalFromEnum());
			strbuild.Append("</");
			strbuild.Append(nameof(sheetdef.SheetType));
			strbuild.Append(">");
			strbuild.Append("<");
			strbuild.Append(nameof(sheetdef.FontSize));
			strbuild.Append(">");
			// A fixed en-US format keeps the decimal point as a period, so 8.5 is written "8.5"
			// even where the current culture would write "8,5". Deserialize parses with the same
			// format.
			strbuild.Append(sheetdef.FontSize.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat));
			strbuild.Append("</");
			strbuild.Append(nameof(sheetdef.FontSize));
			strbuild.Append(">");
			strbuild.Append("<");
			strbuild.Append(nameof(sheetdef.FontName));
			strbuild.Append(">");
			strbuild.Append(SerializeStringEscapes.EscapeForXml(sheetdef.FontName));
			strbuild.Append("</");
			strbuild.Append(nameof(sheetdef.FontName));
			strbuild.Append(">");
			strbuild.Append("<");
			strbuild.Append(nameof(sheetdef.Width));
			strbuild.Append(">");
			strbuild.Append(sheetdef.Width);
			strbuild.Append("</");
			strbuild.Append(nameof(sheetdef.Width));
			strbuild.Append(">");
			strbuild.Append("<");
			strbuild.Append(nameof(sheetdef.Height));
			strbuild.Append(">");
			strbuild.Append(sheetdef.Height);
			strbuild.Append("</");
			strbuild.Append(nameof(sheetdef.Height));
			strbuild.Append(">");
			strbuild.Append("<");
			strbuild.Append(nameof(sheetdef.IsLandscape));
			strbuild.Append(">");
			// Bools go out as 1 or 0, and Deserialize treats any text other than "0" as true.
			strbuild.Append(sheetdef.IsLandscape?1:0);
			strbuild.Append("</");
			strbuild.Append(nameof(sheetdef.IsLandscape));
			strbuild.Append(">");
			strbuild.Append("<");
			strbuild.Append(nameof(sheetdef.PageCount));
			strbuild.Append(">");
			strbuild.Append(sheetdef.PageCount);
			strbuild.Append("</");
			strbuild.Append(nameof(sheetdef.PageCount));
			strbuild.Append(">");
			strbuild.Append("<");
			strbuild.Append(nameof(sheetdef.IsMultiPage));
			strbuild.Append(">");
			strbuild.Append(sheetdef.IsMultiPage?1:0);
			strbuild.Append("</");
			strbuild.Append(nameof(sheetdef.IsMultiPage));
			strbuild.Append(">");
			strbuild.Append("<");
			strbuild.Append(nameof(sheetdef.BypassGlobalLock));
			strbuild.Append(">");
			strbuild.Append(sheetdef.BypassGlobalLock.ToOrdinalFromEnum());
			strbuild.Append("</");
			strbuild.Append(nameof(sheetdef.BypassGlobalLock));
			strbuild.Append(">");
			strbuild.Append("<");
			strbuild.Append(nameof(sheetdef.HasMobileLayout));
			strbuild.Append(">");
			strbuild.Append(sheetdef.HasMobileLayout?1:0);
			strbuild.Append("</");
			strbuild.Append(nameof(sheetdef.HasMobileLayout));
			strbuild.Append(">");
			strbuild.Append("<");
			strbuild.Append(nameof(sheetdef.SheetFieldDefs));
			strbuild.Append(">");
			// The nested list is serialized by aaGeneralTypes and placed inside its own
			// SheetFieldDefs element, which Deserialize reads back as one block with ReadOuterXml.
			strbuild.Append(aaGeneralTypes.SerializeList<WeldaNex.SheetFieldDef>(sheetdef.SheetFieldDefs));
			strbuild.Append("</");
			strbuild.Append(nameof(sheetdef.SheetFieldDefs));
			strbuild.Append(">");
			strbuild.Append("</");
			strbuild.Append(nameof(WeldaNex.SheetDef));
			strbuild.Append(">");
			return strbuild.ToString();
		}

		/// <summary>
		/// The first Read moves past the root element. Each start element after it is followed into
		/// its content with a second Read and assigned by name. Names the switch does not list are
		/// passed over, and properties with no element keep a new SheetDef's values.
		/// </summary>
		public static WeldaNex.SheetDef Deserialize(string xml) {
			WeldaNex.SheetDef sheetdef=new WeldaNex.SheetDef();
			using(XmlReader reader=XmlReader.Create(new System.IO.StringReader(xml))) {
				reader.MoveToContent();
				// A self-closing root, as Serialize writes for null, yields null instead of a
				// blank SheetDef.
				if(reader.IsEmptyElement) {
					return null;
				}
				while(reader.Read()) {
					if(!reader.IsStartElement()) {
						continue;
					}
					string name=reader.Name;
					reader.Read();
					switch(name) {
						case nameof(sheetdef.SheetDefNum):
							sheetdef.SheetDefNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case nameof(sheetdef.Description):
							sheetdef.Description=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case nameof(sheetdef.SheetType):
							sheetdef.SheetType=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<WeldaNex.SheetTypeEnum>();
							break;
						case nameof(sheetdef.FontSize):
							// Parsing uses the same en-US format as Serialize, so "8.5" reads as
							// 8.5 regardless of the machine's culture.
							sheetdef.FontSize=Convert.ToSingle(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
							break;
						case nameof(sheetdef.FontName):
							sheetdef.FontName=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case nameof(sheetdef.Width):
							sheetdef.Width=Convert.ToInt32(reader.ReadContentAsString());
							break;
						case nameof(sheetdef.Height):
							sheetdef.Height=Convert.ToInt32(reader.ReadContentAsString());
							break;
						case nameof(sheetdef.IsLandscape):
							// Any text other than "0" reads as true, so "1" gives true and "0"
							// gives false.
							sheetdef.IsLandscape=reader.ReadContentAsString()!="0";
							break;
						case nameof(sheetdef.PageCount):
							sheetdef.PageCount=Convert.ToInt32(reader.ReadContentAsString());
							break;
						case nameof(sheetdef.IsMultiPage):
							sheetdef.IsMultiPage=reader.ReadContentAsString()!="0";
							break;
						case nameof(sheetdef.BypassGlobalLock):
							sheetdef.BypassGlobalLock=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<WeldaNex.BypassLockStatus>();
							break;
						case nameof(sheetdef.HasMobileLayout):
							sheetdef.HasMobileLayout=reader.ReadContentAsString()!="0";
							break;
						case nameof(sheetdef.SheetFieldDefs):
							// After the second Read the reader sits on the list's own element.
							// ReadOuterXml takes that whole subtree and moves past it, so the
							// elements inside the list are handled by DeserializeList and never
							// reach this switch.
							sheetdef.SheetFieldDefs=aaGeneralTypes.DeserializeList<WeldaNex.SheetFieldDef>(reader.ReadOuterXml());
							break;
					}
				}
			}
			return sheetdef;
		}

		/// <summary>
		/// Rows are read by column name with Convert. SheetFieldDefs is not read, so every SheetDef
		/// built here keeps whatever list a new SheetDef holds.
		/// </summary>
		public static List<WeldaNex.SheetDef> FromDataTable(DataTable dataTable) {
			List<WeldaNex.SheetDef> listSheetDefs=new List<WeldaNex.SheetDef>();
			for(int i=0;i<dataTable.Rows.Count;i++) {
				// A row that throws on a missing column or an unconvertible cell is dropped
				// without notice, so the list may be shorter than the table.
				try {
					WeldaNex.SheetDef sheetdef=new WeldaNex.SheetDef();
					sheetdef.SheetDefNum=Convert.ToInt64(dataTable.Rows[i][nameof(sheetdef.SheetDefNum)]);
					sheetdef.Description=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i][nameof(sheetdef.Description)]));
					sheetdef.SheetType=Convert.ToInt32(dataTable.Rows[i][nameof(sheetdef.SheetType)]).ToEnumFromOrdinal<WeldaNex.SheetTypeEnum>();
					sheetdef.FontSize=Convert.ToSingle(dataTable.Rows[i][nameof(sheetdef.FontSize)]);
					sheetdef.FontName=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i][nameof(sheetdef.FontName)]));
					sheetdef.Width=Convert.ToInt32(dataTable.Rows[i][nameof(sheetdef.Width)]);
					sheetdef.Height=Convert.ToInt32(dataTable.Rows[i][nameof(sheetdef.Height)]);
					// Bool columns are read as a number and compared with zero, so a cell holding
					// 1 gives true and 0 gives false.
					sheetdef.IsLandscape=(Convert.ToInt16(dataTable.Rows[i][nameof(sheetdef.IsLandscape)])!=0);
					sheetdef.PageCount=Convert.ToInt32(dataTable.Rows[i][nameof(sheetdef.PageCount)]);
					sheetdef.IsMultiPage=(Convert.ToInt16(dataTable.Rows[i][nameof(sheetdef.IsMultiPage)])!=0);
					sheetdef.BypassGlobalLock=Convert.ToInt32(dataTable.Rows[i][nameof(sheetdef.BypassGlobalLock)]).ToEnumFromOrdinal<WeldaNex.BypassLockStatus>();
					sheetdef.HasMobileLayout=(Convert.ToInt16(dataTable.Rows[i][nameof(sheetdef.HasMobileLayout)])!=0);
					listSheetDefs.Add(sheetdef);
				}
				catch {
					//ignore
				}
			}
			return listSheetDefs;
		}
		/// <summary>
		/// An empty or null tableName falls back to the type name. Each column is added by name
		/// only, so it has the default string type, and the SOut helpers produce the cell values.
		/// </summary>
		public static DataTable ListToTable(List<WeldaNex.SheetDef> listSheetDefs,string tableName="") {
			if(string.IsNullOrEmpty(tableName)) {
				tableName=nameof(WeldaNex.SheetDef);
			}
			DataTable dataTable=new DataTable(tableName);
			dataTable.Columns.Add(nameof(WeldaNex.SheetDef.SheetDefNum));
			dataTable.Columns.Add(nameof(WeldaNex.SheetDef.Description));
			dataTable.Columns.Add(nameof(WeldaNex.SheetDef.SheetType));
			dataTable.Columns.Add(nameof(WeldaNex.SheetDef.FontSize));
			dataTable.Columns.Add(nameof(WeldaNex.SheetDef.FontName));
			dataTable.Columns.Add(nameof(WeldaNex.SheetDef.Width));
			dataTable.Columns.Add(nameof(WeldaNex.SheetDef.Height));
			dataTable.Columns.Add(nameof(WeldaNex.SheetDef.IsLandscape));
			dataTable.Columns.Add(nameof(WeldaNex.SheetDef.PageCount));
			dataTable.Columns.Add(nameof(WeldaNex.SheetDef.IsMultiPage));
			dataTable.Columns.Add(nameof(WeldaNex.SheetDef.BypassGlobalLock));
			dataTable.Columns.Add(nameof(WeldaNex.SheetDef.HasMobileLayout));
			foreach(WeldaNex.SheetDef sheetdef in listSheetDefs) {
				// Values go in the same order the columns were added above, so a new column needs
				// a matching value at the same position here and a matching read in FromDataTable.
				dataTable.Rows.Add(SOut.Long(sheetdef.SheetDefNum),sheetdef.Description,SOut.Int(sheetdef.SheetType.ToOrdinalFromEnum()),SOut.Float(sheetdef.FontSize),sheetdef.FontName,SOut.Int(sheetdef.Width),SOut.Int(sheetdef.Height),SOut.Bool(sheetdef.IsLandscape),SOut.Int(sheetdef.PageCount),SOut.Bool(sheetdef.IsMultiPage),SOut.Int(sheetdef.BypassGlobalLock.ToOrdinalFromEnum()),SOut.Bool(sheetdef.HasMobileLayout));
			}
			return dataTable;
		}
	}
}
