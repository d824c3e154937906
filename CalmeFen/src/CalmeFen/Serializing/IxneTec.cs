/*
 * Converts IxneTec records to and from XML strings and DataTables, but no field of the record is
 * written or read. Serialize emits only the root element, Deserialize only tells null from
 * non-null, and the table methods pass along at most the row count.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace CalmeFen.Serializing {
	public class IxneTec {
		public static string Serialize(CalmeFen.TableTypes.IxneTec ixnetec) {
			System.Text.StringBuilder buffer = new System.Text.StringBuilder();
			if (ixnetec == null) {
				// A null record is written as a self-closing element, which Deserialize turns back into
				// null.
				buffer.Append("<IxneTec/>");
				return buffer.ToString();
			}
			buffer.Append("<IxneTec>");
			buffer.Append("</IxneTec>");
			return buffer.ToString();
		}

		/// <summary>
		/// Returns null only for a self-closing root; "&lt;IxneTec&gt;&lt;/IxneTec&gt;" is not an
		/// empty element, so it yields a new default instance.
		/// </summary>
		public static CalmeFen.TableTypes.IxneTec Deserialize(string xml) {
			CalmeFen.TableTypes.IxneTec ixnetec = new CalmeFen.TableTypes.IxneTec();
			using (XmlReader reader = XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				if (reader.IsEmptyElement) {
					return null;
				}
				while (reader.Read()) {
					if (!reader.IsStartElement()) { continue; }
					reader.Read();
				}
			}
			return ixnetec;
		}

		public static List<CalmeFen.TableTypes.IxneTec> FromDataTable(DataTable dataTable) {
			List<CalmeFen.TableTypes.IxneTec> retVal = new List<CalmeFen.TableTypes.IxneTec>();
			// Yields one default record per row, and no column is read, so the table's schema has
			// no effect on the result.
			for (int i = 0; i < dataTable.Rows.Count; i++) {
				try {
					CalmeFen.TableTypes.IxneTec ixnetec = new CalmeFen.TableTypes.IxneTec();
					retVal.Add(ixnetec);
				}
				catch { }
			}
			return retVal;
		}

		public static DataTable ListToTable(List<CalmeFen.TableTypes.IxneTec> listIxneTecs,string tableName = "") {
			if (string.IsNullOrEmpty(tableName)) {
				tableName = "IxneTec";
			}
			// The table has no columns and no rows whatever the list holds, because listIxneTecs
			// is never read.
			DataTable table = new DataTable(tableName);
			return table;
		}
	}
}
