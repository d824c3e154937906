/*
 * Converts WeldaNex.ClinicErx records to and from a flat XML string and DataTable rows. Serialize
 * and Deserialize work as one pair. Strings are escaped on the way out and unescaped on the way
 * back, and EnabledStatus travels as its integer ordinal. FromDataTable and ListToTable work as
 * the other pair over the same nine column names. Every method is static and shares no state, so
 * they can be called in any order.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Data;
using System.Collections.Concurrent;
using System.Collections.Generic;
using DataConnectionBase;
using WeldaNex;
using CalmeFen.Extensions;

namespace CalmeFen.Serializing {
	public class ClinicErx {
		/// <summary>
		/// Writes the nine fields as child elements in a fixed order under one ClinicErx root. A
		/// null record yields the self-closing element, which Deserialize turns back into null.
		/// </summary>
		public static string Serialize(WeldaNex.ClinicErx clinicerx) {
			StringBuilder strBuild=new StringBuilder();
			if(clinicerx == null) {
				strBuild.Append("<ClinicErx />");
				return strBuild.ToString();
			}
			strBuild.Append("<ClinicErx>");
			strBuild.Append("<ClinicErxNum>").Append(clinicerx.ClinicErxNum).Append("</ClinicErxNum>");
			strBuild.Append("<PatNum>").Append(clinicerx.PatNum).Append("</PatNum>");
			strBuild.Append("<ClinicDesc>").Append(SerializeStringEscapes.EscapeForXml(clinicerx.ClinicDesc)).Append("</ClinicDesc>");
			strBuild.Append("<ClinicNum>").Append(clinicerx.ClinicNum).Append("</ClinicNum>");
			// The enum goes out as its ordinal number, matching the ToEnumFromOrdinal call in
			// Deserialize.
			strBuild.Append("<EnabledStatus>").Append(clinicerx.EnabledStatus.ToOrdinalFromEnum()).Append("</EnabledStatus>");
			strBuild.Append("<ClinicId>").Append(SerializeStringEscapes.EscapeForXml(clinicerx.ClinicId)).Append("</ClinicId>");
			strBuild.Append("<ClinicKey>").Append(SerializeStringEscapes.EscapeForXml(clinicerx.ClinicKey)).Append("</ClinicKey>");
			strBuild.Append("<AccountId>").Append(SerializeStringEscapes.EscapeForXml(clinicerx.AccountId)).Append("</AccountId>");
			strBuild.Append("<RegistrationKeyNum>").Append(clinicerx.RegistrationKeyNum).Append("</RegistrationKeyNum>");
			strBuild.Append("</ClinicErx>");
			return strBuild.ToString();
		}

		public static WeldaNex.ClinicErx Deserialize(string xml) {
			WeldaNex.ClinicErx clinicerx=new WeldaNex.ClinicErx();
			using(XmlReader reader = XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				// A self-closing root such as <ClinicErx /> gives null, while
				// <ClinicErx></ClinicErx> falls through and returns a fresh instance with no field
				// taken from the XML.
				if (reader.IsEmptyElement) {
					return null;
				}
				while (reader.Read()) {
					if (!reader.IsStartElement()) {
						//do nothing.
					}
					else {
						string elementName=reader.Name;
						// Steps from the start tag onto its content so ReadContentAsString reads
						// the element's text. Element names not listed in the switch are ignored,
						// and the elements may come in any order.
						reader.Read();
						switch (elementName) {
							case "ClinicErxNum":
								// Convert.ToInt64 throws on text that is not a whole number, and
								// nothing in this method catches it.
								clinicerx.ClinicErxNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "PatNum":
								clinicerx.PatNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "ClinicDesc":
								clinicerx.ClinicDesc=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "ClinicNum":
								clinicerx.ClinicNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
							case "EnabledStatus":
								clinicerx.EnabledStatus=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<ErxStatus>();
								break;
							case "ClinicId":
								clinicerx.ClinicId=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "ClinicKey":
								clinicerx.ClinicKey=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "AccountId":
								clinicerx.AccountId=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
								break;
							case "RegistrationKeyNum":
								clinicerx.RegistrationKeyNum=Convert.ToInt64(reader.ReadContentAsString());
								break;
						}
					}
				}
			}
			return clinicerx;
		}

		/// <summary>
		/// Builds one record per row, reading each value by column name. A row that throws during
		/// any conversion, for example a DBNull in a numeric column, is dropped without notice, so
		/// the list can be shorter than the table.
		/// </summary>
		public static List<WeldaNex.ClinicErx> FromDataTable(DataTable dataTable) {
			List<WeldaNex.ClinicErx> retVal = new List<WeldaNex.ClinicErx>();
			WeldaNex.ClinicErx clinicerx;
			for (int i = 0; i < dataTable.Rows.Count; i++) {
				try {
					clinicerx=new WeldaNex.ClinicErx();
					clinicerx.ClinicErxNum				= Convert.ToInt64(dataTable.Rows[i]["ClinicErxNum"]);
					clinicerx.PatNum					= Convert.ToInt64(dataTable.Rows[i]["PatNum"]);
					// String columns are passed through ReplaceEscapes here, while ListToTable
					// writes them unchanged.
					clinicerx.ClinicDesc				= SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ClinicDesc"]));
					clinicerx.ClinicNum					= Convert.ToInt64(dataTable.Rows[i]["ClinicNum"]);
					clinicerx.EnabledStatus				= Convert.ToInt32(dataTable.Rows[i]["EnabledStatus"]).ToEnumFromOrdinal<ErxStatus>();
					clinicerx.ClinicId					= SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ClinicId"]));
					clinicerx.ClinicKey					= SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ClinicKey"]));
					clinicerx.AccountId					= SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["AccountId"]));
					clinicerx.RegistrationKeyNum		= Convert.ToInt64(dataTable.Rows[i]["RegistrationKeyNum"]);
					retVal.Add(clinicerx);
				} 
				catch(Exception) {
				}
			}
			return retVal;
		}

		/// <summary>
		/// A null or empty tableName becomes ClinicErx. Columns are added without a type, and each
		/// row's values must stay in the same order as the columns added above them. EnabledStatus
		/// is stored as its ordinal so FromDataTable can read it back with Convert.ToInt32.
		/// </summary>
		public static DataTable ListToTable(List<WeldaNex.ClinicErx> listClinicErxs, string tableName="") {
			if(string.IsNullOrEmpty(tableName)) {
				tableName="ClinicErx";
			}
			DataTable dataTable=new DataTable(tableName);
			dataTable.Columns.Add("ClinicErxNum");
			dataTable.Columns.Add("PatNum");
			dataTable.Columns.Add("ClinicDesc");
			dataTable.Columns.Add("ClinicNum");
			dataTable.Columns.Add("EnabledStatus");
			dataTable.Columns.Add("ClinicId");
			dataTable.Columns.Add("ClinicKey");
			dataTable.Columns.Add("AccountId");
			dataTable.Columns.Add("RegistrationKeyNum");
			foreach (WeldaNex.ClinicErx clinicerx in listClinicErxs) {
				dataTable.Rows.Add(new object[] {
					SOut.Long			(clinicerx.ClinicErxNum),
					SOut.Long			(clinicerx.PatNum),
					clinicerx.ClinicDesc,
					SOut.Long			(clinicerx.ClinicNum),
					SOut.Int			(clinicerx.EnabledStatus.ToOrdinalFromEnum()),
					clinicerx.ClinicId,
					clinicerx.ClinicKey,
					clinicerx.AccountId,
					SOut.Long			(clinicerx.RegistrationKeyNum),
				});
			}
			return dataTable;
		}
	}
}
