/*
 * Converts WeldaNex appointment types between an XML string, handled one record at a time, and a
 * DataTable, handled as a list. Text fields pass through SerializeStringEscapes on the way out and
 * back in. The color is stored as its packed 32-bit ARGB integer, and in XML the hidden flag is
 * written as 1 or 0. Deserialize matches child elements by name, so their order does not matter
 * and absent ones keep the new object's defaults.
 */
#region using
using CodeBase;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Xml;
using CalmeFen.Extensions;
using DataConnectionBase;
#endregion

namespace CalmeFen.Serializing {
	public class AppointmentType {
		///<summary>Create an XML string from a single AppointmentType.</summary>
		public static string Serialize(WeldaNex.AppointmentType appointmenttype) {
			StringBuilder stringbuilderResult=new StringBuilder();
			if(appointmenttype==null) {
				stringbuilderResult.Append("<AppointmentType></AppointmentType>");
				return stringbuilderResult.ToString();
			}
			stringbuilderResult.Append("<AppointmentType>");
			stringbuilderResult.Append("<AppointmentTypeNum>").Append(appointmenttype.AppointmentTypeNum).Append("</AppointmentTypeNum>");
			stringbuilderResult.Append("<AppointmentTypeName>").Append(SerializeStringEscapes.EscapeForXml(appointmenttype.AppointmentTypeName)).Append("</AppointmentTypeName>");
			// ToArgb packs alpha and RGB into one signed int, so opaque red is -65536, and
			// FromArgb on read restores the same channels.
			stringbuilderResult.Append("<AppointmentTypeColor>").Append(appointmenttype.AppointmentTypeColor.ToArgb()).Append("</AppointmentTypeColor>");
			stringbuilderResult.Append("<ItemOrder>").Append(appointmenttype.ItemOrder).Append("</ItemOrder>");
			stringbuilderResult.Append("<IsHidden>").Append((appointmenttype.IsHidden?1:0).ToString()).Append("</IsHidden>");
			stringbuilderResult.Append("<Pattern>").Append(SerializeStringEscapes.EscapeForXml(appointmenttype.Pattern)).Append("</Pattern>");
			stringbuilderResult.Append("<CodeStr>").Append(SerializeStringEscapes.EscapeForXml(appointmenttype.CodeStr)).Append("</CodeStr>");
			stringbuilderResult.Append("</AppointmentType>");
			return stringbuilderResult.ToString();
		}

		///<summary>Create a WeldaNex.AppointmentType from an XML string.  Missing nodes keep the object's default values.</summary>
		public static WeldaNex.AppointmentType Deserialize(string xml) {
			WeldaNex.AppointmentType appointmenttype=new WeldaNex.AppointmentType();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				if(reader.IsEmptyElement) {
					return null;//I don't think we'll ever need to test this.
				}
				// Every start element is matched by name, and the Read after taking the name moves
				// onto its text, which ReadContentAsString then returns.
				while(reader.Read()) {
					if(!reader.IsStartElement()) {
						continue;
					}
					string strNodeName=reader.Name;
					reader.Read();
					switch(strNodeName) {
						case "AppointmentTypeNum":
							appointmenttype.AppointmentTypeNum=Convert.ToInt64(reader.ReadContentAsString());
							break;
						case "AppointmentTypeName":
							appointmenttype.AppointmentTypeName=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "AppointmentTypeColor":
							// The rebuilt color has the same ARGB value but no known name, so it
							// does not compare equal to a named color such as Color.Red.
							appointmenttype.AppointmentTypeColor=Color.FromArgb(Convert.ToInt32(reader.ReadContentAsString()));
							break;
						case "ItemOrder":
							appointmenttype.ItemOrder=Convert.ToInt32(reader.ReadContentAsString());
							break;
						case "IsHidden":
							// Any text other than "0" counts as hidden, so "1" gives true and "0"
							// gives false.
							appointmenttype.IsHidden= reader.ReadContentAsString()!="0";
							break;
						case "Pattern":
							appointmenttype.Pattern=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
						case "CodeStr":
							appointmenttype.CodeStr=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
							break;
					}
				}
			}
			return appointmenttype;
		}

		public static List<WeldaNex.AppointmentType> FromDataTable(DataTable dataTable) {
			List<WeldaNex.AppointmentType> listAppointmentTypes=new List<WeldaNex.AppointmentType>();
			// A row that is missing a column or holds an unconvertible value throws and is
			// dropped, and the remaining rows are still returned.
			for(int r=0;r<dataTable.Rows.Count;r++) {
				try {
					WeldaNex.AppointmentType appointmenttype=new WeldaNex.AppointmentType();
					appointmenttype.AppointmentTypeNum=Convert.ToInt64(dataTable.Rows[r]["AppointmentTypeNum"]);
					appointmenttype.AppointmentTypeName=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[r]["AppointmentTypeName"]));
					appointmenttype.AppointmentTypeColor=Color.FromArgb(Convert.ToInt32(dataTable.Rows[r]["AppointmentTypeColor"]));
					appointmenttype.ItemOrder=Convert.ToInt32(dataTable.Rows[r]["ItemOrder"]);
					// The column is read as a number, and any nonzero value means hidden, so 1
					// gives true and 0 gives false.
					appointmenttype.IsHidden=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[r]["IsHidden"]));
					appointmenttype.Pattern=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[r]["Pattern"]));
					appointmenttype.CodeStr=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[r]["CodeStr"]));
					listAppointmentTypes.Add(appointmenttype);
				}
				catch {

				}
			}
			return listAppointmentTypes;
		}

		public static DataTable ListToTable(List<WeldaNex.AppointmentType> listAppointmentTypes,string tableName="") {
			if(String.IsNullOrEmpty(tableName)) {
				tableName="AppointmentType";
			}
			DataTable dataTable=new DataTable(tableName);
			// Columns are added without a type, so they are string columns and every value is
			// stored as text, which FromDataTable converts back.
			dataTable.Columns.Add("AppointmentTypeNum");
			dataTable.Columns.Add("AppointmentTypeName");
			dataTable.Columns.Add("AppointmentTypeColor");
			dataTable.Columns.Add("ItemOrder");
			dataTable.Columns.Add("IsHidden");
			dataTable.Columns.Add("Pattern");
			dataTable.Columns.Add("CodeStr");
			// The object array must follow the column order above, because Rows.Add fills columns
			// by position.
			foreach(WeldaNex.AppointmentType appointmenttype in listAppointmentTypes) {
				dataTable.Rows.Add(new object[] {
					SOut.Long(appointmenttype.AppointmentTypeNum),
					appointmenttype.AppointmentTypeName,
					SOut.Int(appointmenttype.AppointmentTypeColor.ToArgb()),
					SOut.Int(appointmenttype.ItemOrder),
					SOut.Bool(appointmenttype.IsHidden),
					appointmenttype.Pattern,
					appointmenttype.CodeStr,
				});
			}
			return dataTable;
		}
	}
}
