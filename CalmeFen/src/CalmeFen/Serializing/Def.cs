/*
 * Converts WeldaNex.Def records to and from XML strings, and to and from DataTable rows, using
 * seven fields. Serialize wraps them in a DefVar element: the category becomes its enum ordinal,
 * the color a single ARGB integer, the hidden flag 1 or 0, and the two text fields pass through
 * EscapeForXml. Deserialize reverses each of these encodings by element name, returning null for
 * the DefNull marker or an empty root. FromDataTable reads the same seven column names that
 * ListToTable creates.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Xml;
using CalmeFen;
using WeldaNex;
using CodeBase;
using DataConnectionBase;
using CalmeFen.Extensions;

namespace CalmeFen.Serializing {
	public class Def {
		public Def() {
		}

		public static string Serialize(WeldaNex.Def def) {
			StringBuilder strBuild=new StringBuilder();
			if(def==null) {
				strBuild.Append("DefNull");
				return strBuild.ToString();
			}
			strBuild.Append("<DefVar>");
			strBuild.Append("<DefNum>"+def.DefNum+"</DefNum>");
			strBuild.Append("<Category>"+def.Category.ToOrdinalFromEnum()+"</Category>");
			strBuild.Append("<ItemOrder>"+def.ItemOrder+"</ItemOrder>");
			strBuild.Append("<ItemName>"+def.ItemName.EscapeForXml()+"</ItemName>");
			strBuild.Append("<ItemValue>"+def.ItemValue.EscapeForXml()+"</ItemValue>");
			// ToArgb packs alpha, red, green and blue into one signed int; opaque white
			// (255,255,255,255) becomes -1, and Color.FromArgb(-1) restores those components,
			// though not a known-color name.
			strBuild.Append("<ItemColor>"+def.ItemColor.ToArgb()+"</ItemColor>");
			// Deserialize treats any text other than "0" as true, so both "1" and an unexpected
			// value give IsHidden true.
			strBuild.Append("<IsHidden>"+(def.IsHidden?1:0)+"</IsHidden>");
			strBuild.Append("</DefVar>");
			return strBuild.ToString();
		}

		public static WeldaNex.Def Deserialize(string xml) {
			if(xml=="DefNull") {
				return null;
			}
			WeldaNex.Def def=new WeldaNex.Def();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				if(reader.IsEmptyElement) {
					return null;
				}
				while(reader.Read()) {
					if(reader.IsStartElement()) {
						string elementName=reader.Name;
						// Steps onto the element's text node before the switch reads it;
						// unrecognised elements are skipped and missing ones keep the defaults of
						// the new Def.
						reader.Read();
						switch(elementName) {
							case "DefNum":
								// Numeric fields go through Convert without a catch, so a
								// malformed number in the XML throws out of Deserialize.
								def.DefNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "Category":
								def.Category=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<DefCat>();
								break;
							case "ItemOrder":
								def.ItemOrder=Convert.ToInt32(reader.ReadContentAsString());
								break;
							case "ItemName":
								def.ItemName=reader.ReadContentAsString().ReplaceEscapes();
								break;
							case "ItemValue":
								def.ItemValue=reader.ReadContentAsString().ReplaceEscapes();
								break;
							case "ItemColor":
								def.ItemColor=Color.FromArgb(Convert.ToInt32(reader.ReadContentAsString()));
								break;
							case "IsHidden":
								def.IsHidden=reader.ReadContentAsString()!="0";
								break;
						}
					}
				}
			}
			return def;
		}

		///<summary>Converts each row of the data table to a Def. Rows that cannot be converted are skipped.</summary>
		public static List<WeldaNex.Def> FromDataTable(DataTable dataTable) {
			List<WeldaNex.Def> listOut=new List<WeldaNex.Def>();
			for(int i=0;i<dataTable.Rows.Count;i++) {
				try {
					WeldaNex.Def def = new WeldaNex.Def();
					def.DefNum=Convert.ToInt64(((DataRow)dataTable.Rows[i])["DefNum"]);
					def.Category=Convert.ToInt32(((DataRow)dataTable.Rows[i])["Category"]).ToEnumFromOrdinal<DefCat>();
					def.ItemOrder=Convert.ToInt32(((DataRow)dataTable.Rows[i])["ItemOrder"]);
					def.ItemName=Convert.ToString(((DataRow)dataTable.Rows[i])["ItemName"]).ReplaceEscapes();
					def.ItemValue=Convert.ToString(((DataRow)dataTable.Rows[i])["ItemValue"]).ReplaceEscapes();
					def.ItemColor=Color.FromArgb(Convert.ToInt32(((DataRow)dataTable.Rows[i])["ItemColor"]));
					// The column is read as a short and then as a bool, so any nonzero number,
					// such as 1, gives true and 0 gives false.
					def.IsHidden=Convert.ToBoolean(Convert.ToInt16(((DataRow)dataTable.Rows[i])["IsHidden"]));
					listOut.Add(def);
				} catch { 
					//Do nothing
				}
			}
			return listOut;
		}

		public static DataTable ListToTable(List<WeldaNex.Def> listDefs,string tableName="") {
			if(string.IsNullOrEmpty(tableName)) {
				tableName="Def";
			}
			DataTable dataTable=new DataTable(tableName);
			dataTable.Columns.Add("DefNum");
			dataTable.Columns.Add("Category");
			dataTable.Columns.Add("ItemOrder");
			dataTable.Columns.Add("ItemName");
			dataTable.Columns.Add("ItemValue");
			dataTable.Columns.Add("ItemColor");
			dataTable.Columns.Add("IsHidden");
			foreach(WeldaNex.Def curDef in listDefs) {
				// Values must follow the order of the Columns.Add calls above, since Rows.Add
				// fills columns by position; passing more values than there are columns throws.
				dataTable.Rows.Add(
					SOut.Long(curDef.DefNum),
					SOut.Int(curDef.Category.ToOrdinalFromEnum()),
					SOut.Int(curDef.ItemOrder),
					curDef.ItemName,
					curDef.ItemValue,
					SOut.Int(curDef.ItemColor.ToArgb()),
					SOut.Bool(curDef.IsHidden));
			}
			return dataTable;
		}

	}
}
