/*
 * Converts CalmeFen.TableTypes.CCDPP records between an object, a string of markup and a
 * DataTable. Each record has five string fields: XslFileContents, XslFileName, XmlFileContents,
 * XmlFileName and ZipFileName. Serialize escapes each field with
 * SerializeStringEscapes.EscapeForXml and places it between strings from
 * A4e0224192661467493016adfd59e5da5.Ad50ddf71b3004e928c1134e210b1372e. Deserialize and
 * FromDataTable pass every value they read through ReplaceEscapes. ListToTable writes the fields
 * in the same order FromDataTable reads them, under column names taken from the same helper.
 */
namespace CalmeFen.Serializing
{
    public class CCDPP
    {
        /// <summary>
        /// For null input it returns one helper string. Otherwise it writes a leading string, the
        /// five fields in a fixed order, then a trailing string.
        /// </summary>
        public static string Serialize(CalmeFen.TableTypes.CCDPP ccdpp)
        {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            if (ccdpp == null)
            {
                stringBuilder.Append(A4e0224192661467493016adfd59e5da5.Ad50ddf71b3004e928c1134e210b1372e(722828088, 246241946, 1130215807));
                return stringBuilder.ToString();
            }
            stringBuilder.Append(A4e0224192661467493016adfd59e5da5.Ad50ddf71b3004e928c1134e210b1372e(138269321, 246242024, 1130215777));
            // Each value, whether file contents or a short name, goes through EscapeForXml before
            // it sits between its pair of helper strings.
            stringBuilder.Append(A4e0224192661467493016adfd59e5da5.Ad50ddf71b3004e928c1134e210b1372e(2088464759, 246241994, 1130215757)).Append(SerializeStringEscapes.EscapeForXml(ccdpp.XslFileContents)).Append(A4e0224192661467493016adfd59e5da5.Ad50ddf71b3004e928c1134e210b1372e(2016284364, 246242094, 1130215755));
            stringBuilder.Append(A4e0224192661467493016adfd59e5da5.Ad50ddf71b3004e928c1134e210b1372e(1865591473, 246242056, 1130215797)).Append(SerializeStringEscapes.EscapeForXml(ccdpp.XslFileName)).Append(A4e0224192661467493016adfd59e5da5.Ad50ddf71b3004e928c1134e210b1372e(788604089, 246242068, 1130215795));
            stringBuilder.Append(A4e0224192661467493016adfd59e5da5.Ad50ddf71b3004e928c1134e210b1372e(1486214689, 246242166, 1130215757)).Append(SerializeStringEscapes.EscapeForXml(ccdpp.XmlFileContents)).Append(A4e0224192661467493016adfd59e5da5.Ad50ddf71b3004e928c1134e210b1372e(53865619, 246242218, 1130215755));
            stringBuilder.Append(A4e0224192661467493016adfd59e5da5.Ad50ddf71b3004e928c1134e210b1372e(362938561, 246242228, 1130215797)).Append(SerializeStringEscapes.EscapeForXml(ccdpp.XmlFileName)).Append(A4e0224192661467493016adfd59e5da5.Ad50ddf71b3004e928c1134e210b1372e(502969891, 246242192, 1130215795));
            stringBuilder.Append(A4e0224192661467493016adfd59e5da5.Ad50ddf71b3004e928c1134e210b1372e(1986047340, 246242298, 1130215797)).Append(SerializeStringEscapes.EscapeForXml(ccdpp.ZipFileName)).Append(A4e0224192661467493016adfd59e5da5.Ad50ddf71b3004e928c1134e210b1372e(244209758, 246242246, 1130215795));
            stringBuilder.Append(A4e0224192661467493016adfd59e5da5.Ad50ddf71b3004e928c1134e210b1372e(637846415, 246242262, 1130215807));
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Returns a new CCDPP filled from the elements whose names match. An empty root element
        /// gives null. A bad read throws out of the whole call, since no try block surrounds the
        /// reader.
        /// </summary>
        public static CalmeFen.TableTypes.CCDPP Deserialize(string xml)
        {
            CalmeFen.TableTypes.CCDPP ccdpp = new CalmeFen.TableTypes.CCDPP();
            using (System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(new System.IO.StringReader(xml)))
            {
                xmlReader.MoveToContent();
                if (xmlReader.IsEmptyElement)
                    return null;
                while (xmlReader.Read())
                {
                    if (xmlReader.IsStartElement())
                    {
                        string name = xmlReader.Name;
                        // Steps onto the element's content so ReadContentAsString reads its text.
                        xmlReader.Read();
                        if (name != null)
                        {
                            // The test for the first field is inverted. A name equal to the first
                            // helper string skips the other checks and reaches the XslFileContents
                            // assignment below. Every other name is tested in turn, and each
                            // branch ends with continue.
                            if (!(name == A4e0224192661467493016adfd59e5da5.Ad50ddf71b3004e928c1134e210b1372e(496780916, 246241898, 1130215793)))
                            {
                                if (name == A4e0224192661467493016adfd59e5da5.Ad50ddf71b3004e928c1134e210b1372e(1121433933, 246241904, 1130215801))
                                {
                                    ccdpp.XslFileName = SerializeStringEscapes.ReplaceEscapes(xmlReader.ReadContentAsString());
                                    continue;
                                }
                                if (name == A4e0224192661467493016adfd59e5da5.Ad50ddf71b3004e928c1134e210b1372e(1199212082, 246241886, 1130215793))
                                {
                                    ccdpp.XmlFileContents = SerializeStringEscapes.ReplaceEscapes(xmlReader.ReadContentAsString());
                                    continue;
                                }
                                if (name == A4e0224192661467493016adfd59e5da5.Ad50ddf71b3004e928c1134e210b1372e(1819486459, 246241956, 1130215801))
                                {
                                    ccdpp.XmlFileName = SerializeStringEscapes.ReplaceEscapes(xmlReader.ReadContentAsString());
                                    continue;
                                }
                                if (name == A4e0224192661467493016adfd59e5da5.Ad50ddf71b3004e928c1134e210b1372e(449868799, 246241930, 1130215801))
                                {
                                    ccdpp.ZipFileName = SerializeStringEscapes.ReplaceEscapes(xmlReader.ReadContentAsString());
                                    continue;
                                }
                                // A name that matches none of the five strings is ignored.
                                continue;
                            }
                            // Reached only when the name matched the first comparison above.
                            ccdpp.XslFileContents = SerializeStringEscapes.ReplaceEscapes(xmlReader.ReadContentAsString());
                        }
                    }
                }
            }
            return ccdpp;
        }

        /// <summary>
        /// Builds one CCDPP per row. A row whose read throws, for example because a column is
        /// missing, is dropped silently, so the list can be shorter than the table.
        /// </summary>
        public static System.Collections.Generic.List<CalmeFen.TableTypes.CCDPP> FromDataTable(System.Data.DataTable dataTable)
        {
            System.Collections.Generic.List<CalmeFen.TableTypes.CCDPP> ccdppList = new System.Collections.Generic.List<CalmeFen.TableTypes.CCDPP>();
            for (int index = 0; index < dataTable.Rows.Count; ++index)
            {
                try
                {
                    CalmeFen.TableTypes.CCDPP ccdpp = new CalmeFen.TableTypes.CCDPP();
                    // Convert.ToString turns a DBNull cell into an empty string before
                    // ReplaceEscapes receives it.
                    ccdpp.XslFileContents = SerializeStringEscapes.ReplaceEscapes(System.Convert.ToString(dataTable.Rows[index][A4e0224192661467493016adfd59e5da5.Ad50ddf71b3004e928c1134e210b1372e(1867356283, 246241772, 1130215793)]));
                    ccdpp.XslFileName = SerializeStringEscapes.ReplaceEscapes(System.Convert.ToString(dataTable.Rows[index][A4e0224192661467493016adfd59e5da5.Ad50ddf71b3004e928c1134e210b1372e(152656959, 246241778, 1130215801)]));
                    ccdpp.XmlFileContents = SerializeStringEscapes.ReplaceEscapes(System.Convert.ToString(dataTable.Rows[index][A4e0224192661467493016adfd59e5da5.Ad50ddf71b3004e928c1134e210b1372e(1871961397, 246241744, 1130215793)]));
                    ccdpp.XmlFileName = SerializeStringEscapes.ReplaceEscapes(System.Convert.ToString(dataTable.Rows[index][A4e0224192661467493016adfd59e5da5.Ad50ddf71b3004e928c1134e210b1372e(1023703640, 246241830, 1130215801)]));
                    ccdpp.ZipFileName = SerializeStringEscapes.ReplaceEscapes(System.Convert.ToString(dataTable.Rows[index][A4e0224192661467493016adfd59e5da5.Ad50ddf71b3004e928c1134e210b1372e(2089723634, 246241804, 1130215801)]));
                    ccdppList.Add(ccdpp);
                }
                catch
                {
                }
            }
            return ccdppList;
        }

        /// <summary>
        /// Creates five columns, each added by name alone and so holding strings. Each row's values
        /// must stay in the same order as the columns. The table name comes from the helper when
        /// tableName is null or empty.
        /// </summary>
        public static System.Data.DataTable ListToTable(
          System.Collections.Generic.List<CalmeFen.TableTypes.CCDPP> listCCDPPs,
          string tableName = "")
        {
            if (string.IsNullOrEmpty(tableName))
                tableName = A4e0224192661467493016adfd59e5da5.Ad50ddf71b3004e928c1134e210b1372e(520557475, 246241536, 1130215781);
            System.Data.DataTable dataTable = new System.Data.DataTable(tableName);
            dataTable.Columns.Add(A4e0224192661467493016adfd59e5da5.Ad50ddf71b3004e928c1134e210b1372e(2059210592, 246241646, 1130215793));
            dataTable.Columns.Add(A4e0224192661467493016adfd59e5da5.Ad50ddf71b3004e928c1134e210b1372e(1979611260, 246241652, 1130215801));
            dataTable.Columns.Add(A4e0224192661467493016adfd59e5da5.Ad50ddf71b3004e928c1134e210b1372e(1738960151, 246241618, 1130215793));
            dataTable.Columns.Add(A4e0224192661467493016adfd59e5da5.Ad50ddf71b3004e928c1134e210b1372e(1151067898, 246241720, 1130215801));
            dataTable.Columns.Add(A4e0224192661467493016adfd59e5da5.Ad50ddf71b3004e928c1134e210b1372e(894743870, 246241678, 1130215801));
            // Values are stored as they are, without the EscapeForXml step Serialize applies,
            // although FromDataTable runs ReplaceEscapes on them when reading. A null list throws
            // at the foreach.
            foreach (CalmeFen.TableTypes.CCDPP listCCDPP in listCCDPPs)
                dataTable.Rows.Add(new object[5]
                {
          listCCDPP.XslFileContents,
          listCCDPP.XslFileName,
          listCCDPP.XmlFileContents,
          listCCDPP.XmlFileName,
          listCCDPP.ZipFileName
                });
            return dataTable;
        }
    }
}
