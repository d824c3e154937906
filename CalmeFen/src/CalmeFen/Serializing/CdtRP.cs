/*
 * Serializes CalmeFen.TableTypes.CdtRP without reading or writing any field data. Serialize writes
 * only a leading and a trailing helper string, or one string for null input. Deserialize walks the
 * elements without reading them. The table methods produce default objects or an empty table.
 */
using System.Collections.Generic;
using System.Data;

namespace CalmeFen.Serializing {
    public class CdtRP {
        public static string Serialize(CalmeFen.TableTypes.CdtRP cdtrp) {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            if (cdtrp == null) {
                stringBuilder.Append(A58f34ba6334147f68f60039a3151e563.A8afc0358774443308f92dff275d6e13d(1449411763, 1244696294, 1390526488));
                return stringBuilder.ToString();
            }
            stringBuilder.Append(A58f34ba6334147f68f60039a3151e563.A8afc0358774443308f92dff275d6e13d(1159647041, 1244696296, 1390526470));
            stringBuilder.Append(A58f34ba6334147f68f60039a3151e563.A8afc0358774443308f92dff275d6e13d(571931714, 1244696312, 1390526488));
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Returns null for an empty root element. Otherwise it skips every element and returns a
        /// new CdtRP.
        /// </summary>
        public static CalmeFen.TableTypes.CdtRP Deserialize(string xml) {
            CalmeFen.TableTypes.CdtRP cdtRp = new CalmeFen.TableTypes.CdtRP();

            using (System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(new System.IO.StringReader(xml))) {
                xmlReader.MoveToContent();
                if (xmlReader.IsEmptyElement)
                    return null;
                while (xmlReader.Read()) {
                    if (xmlReader.IsStartElement()) {
                        xmlReader.Read();
                    }
                }
            }

            return cdtRp;
        }

        public static System.Collections.Generic.List<CalmeFen.TableTypes.CdtRP> FromDataTable(
          System.Data.DataTable dataTable) {
            List<CalmeFen.TableTypes.CdtRP> cdtRpList = new List<CalmeFen.TableTypes.CdtRP>();
            // Adds one new CdtRP per row without reading any column, so a table of three rows
            // yields three default objects.
            for (int index = 0; index < dataTable.Rows.Count; ++index) {
                try {
                    cdtRpList.Add(new CalmeFen.TableTypes.CdtRP());
                } catch {
                }
            }

            return cdtRpList;
        }

        /// <summary>
        /// Ignores listCdtRPs entirely and returns a table with no columns or rows. The table is
        /// named by the helper when tableName is null or empty.
        /// </summary>
        public static System.Data.DataTable ListToTable(
            List<CalmeFen.TableTypes.CdtRP> listCdtRPs,
            string tableName = "") {
            if (string.IsNullOrEmpty(tableName))
                tableName = A58f34ba6334147f68f60039a3151e563.A8afc0358774443308f92dff275d6e13d(2075947953, 1244696278, 1390526466);
            DataTable dataTable = new DataTable(tableName);
            return dataTable;
        }
    }
}
