/*
 * Converts PreferenceHQ records to and from a compact XML form whose elements are single letters
 * (K, A, B, C), and between lists of records and DataTables that use the full column names.
 * Serialize writes the four fields in a fixed order and passes string fields through
 * SerializeStringEscapes.EscapeForXml. Deserialize reads them back in any order and applies
 * ReplaceEscapes to the strings. A null record is written as an empty PreferenceHQNull element,
 * and Deserialize turns it back into null.
 */
namespace CalmeFen.Serializing {
    public class PreferenceHQ {
        public PreferenceHQ() { }

        /// <summary>
        /// Serialize entire table, all columns.  Used short col names.
        /// </summary>
        public static string Serialize(CalmeFen.TableTypes.PreferenceHQ preferencehq) {
            System.Text.StringBuilder stringbuilderPreferenceHQ=new System.Text.StringBuilder();
            if(preferencehq==null) {
                // A null input becomes a self-closing element, which Deserialize detects with
                // IsEmptyElement and returns as null.
                stringbuilderPreferenceHQ.Append("<PreferenceHQNull/>");
                return stringbuilderPreferenceHQ.ToString();
            }
            stringbuilderPreferenceHQ.Append("<PreferenceHQ>");
            // PrefHQNum is appended as a plain number; only the three string columns go through
            // EscapeForXml before being placed between the tags.
            stringbuilderPreferenceHQ.Append("<K>").Append(preferencehq.PrefHQNum).Append("</K>");//Long
            stringbuilderPreferenceHQ.Append("<A>").Append(SerializeStringEscapes.EscapeForXml(preferencehq.PrefName)).Append("</A>");//String
            stringbuilderPreferenceHQ.Append("<B>").Append(SerializeStringEscapes.EscapeForXml(preferencehq.ValueString)).Append("</B>");//String
            stringbuilderPreferenceHQ.Append("<C>").Append(SerializeStringEscapes.EscapeForXml(preferencehq.Comments)).Append("</C>");//String
            stringbuilderPreferenceHQ.Append("</PreferenceHQ>");
            return stringbuilderPreferenceHQ.ToString();
        }

        /// <summary>
        /// Deserialize from xml that uses short col names.
        /// </summary>
        public static CalmeFen.TableTypes.PreferenceHQ Deserialize(string xml) {
            CalmeFen.TableTypes.PreferenceHQ preferencehq=new CalmeFen.TableTypes.PreferenceHQ();
            using(System.Xml.XmlReader xmlreaderPreferenceHQ=System.Xml.XmlReader.Create(new System.IO.StringReader(xml))) {
                // MoveToContent skips any declaration or whitespace and leaves the reader on the
                // root element, so the empty-element check below tests the root.
                xmlreaderPreferenceHQ.MoveToContent();
                //	<PreferenceHQNull /> if preferenceHQ is null;
                if(xmlreaderPreferenceHQ.IsEmptyElement) {
                    return null;
                }
                // Fields missing from the XML keep the defaults of the new PreferenceHQ, and
                // element names other than K, A, B and C fall through the switch unchanged.
                while(xmlreaderPreferenceHQ.Read()) {
                    //skip over the element if it is not a start element (start element would be the start of a db column).
                    if(!xmlreaderPreferenceHQ.IsStartElement()) {
                        continue;
                    }
                    //the element name is the db column
                    string columnName=xmlreaderPreferenceHQ.Name;
                    // The column name is saved first because this Read moves from the start tag
                    // onto its content, where Name no longer gives the column.
                    xmlreaderPreferenceHQ.Read();
                    switch(columnName) {
                        case "K":
                            // Convert.ToInt64 throws on non-numeric text, and nothing here catches
                            // it, so the exception leaves Deserialize.
                            preferencehq.PrefHQNum=System.Convert.ToInt64(xmlreaderPreferenceHQ.ReadContentAsString());
                            break;
                        case "A":
                            preferencehq.PrefName=SerializeStringEscapes.ReplaceEscapes(xmlreaderPreferenceHQ.ReadContentAsString());
                            break;
                        case "B":
                            preferencehq.ValueString=SerializeStringEscapes.ReplaceEscapes(xmlreaderPreferenceHQ.ReadContentAsString());
                            break;
                        case "C":
                            preferencehq.Comments=SerializeStringEscapes.ReplaceEscapes(xmlreaderPreferenceHQ.ReadContentAsString());
                            break;
                    }
                }
            }
            return preferencehq;
        }

        /// <summary>
        /// From data table to a list of PreferenceHQ. Rows that cannot be converted are skipped.
        /// </summary>
        public static System.Collections.Generic.List<CalmeFen.TableTypes.PreferenceHQ> FromDataTable(System.Data.DataTable dataTable) {
            System.Collections.Generic.List<CalmeFen.TableTypes.PreferenceHQ> preferencehqs=new System.Collections.Generic.List<CalmeFen.TableTypes.PreferenceHQ>();
            for(int i=0;i<dataTable.Rows.Count;i++) {
                try {
                    CalmeFen.TableTypes.PreferenceHQ preferencehqBase=new CalmeFen.TableTypes.PreferenceHQ();
                    // A missing column or an unconvertible PrefHQNum (for example DBNull or "abc")
                    // throws into the catch, so only that row is dropped. DBNull in a string
                    // column becomes an empty string instead.
                    preferencehqBase.PrefHQNum=System.Convert.ToInt64(dataTable.Rows[i]["PrefHQNum"]);
                    preferencehqBase.PrefName=SerializeStringEscapes.ReplaceEscapes(System.Convert.ToString(dataTable.Rows[i]["PrefName"]));
                    preferencehqBase.ValueString=SerializeStringEscapes.ReplaceEscapes(System.Convert.ToString(dataTable.Rows[i]["ValueString"]));
                    preferencehqBase.Comments=SerializeStringEscapes.ReplaceEscapes(System.Convert.ToString(dataTable.Rows[i]["Comments"]));
                    preferencehqs.Add(preferencehqBase);
                }
                catch {
                    // Every exception is swallowed, so a table with the wrong column names returns
                    // an empty list rather than failing.
                    continue;
                }
            }
            return preferencehqs;
        }

        public static System.Data.DataTable ListToTable(System.Collections.Generic.List<CalmeFen.TableTypes.PreferenceHQ> listPreferenceHQs,string tableName="") {
            // A null or empty name falls back to "PreferenceHQ".
            if(string.IsNullOrEmpty(tableName)) {
                tableName="PreferenceHQ";
            }
            System.Data.DataTable dataTablePreferenceHQ=new System.Data.DataTable(tableName);
            // The columns are added without a type, so they use the default string type, and each
            // value is stored as text.
            dataTablePreferenceHQ.Columns.Add("PrefHQNum");
            dataTablePreferenceHQ.Columns.Add("PrefName");
            dataTablePreferenceHQ.Columns.Add("ValueString");
            dataTablePreferenceHQ.Columns.Add("Comments");
            foreach(CalmeFen.TableTypes.PreferenceHQ preferencehq in listPreferenceHQs) {
                // The strings are added as they are, without EscapeForXml. FromDataTable, by
                // contrast, runs ReplaceEscapes on the same columns when it reads them back.
                dataTablePreferenceHQ.Rows.Add(DataConnectionBase.SOut.Long(preferencehq.PrefHQNum),
                    preferencehq.PrefName,
                    preferencehq.ValueString,
                    preferencehq.Comments);
            }
            return dataTablePreferenceHQ;
        }
    }
}
