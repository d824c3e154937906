/*
 * Converts blockout records of CalmeFen.TableTypes.BlockoutMW between an object, a string of
 * markup and a DataTable. Serialize writes seven fields in a fixed order, placing each value
 * between two strings returned by
 * A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33. Deserialize fills a field
 * only when an element's name equals the string that helper returns for it. Text fields pass
 * through SerializeStringEscapes in both directions, the color travels as an ARGB integer and the
 * flag as a number. FromDataTable and ListToTable carry the same seven fields as table columns,
 * named by strings from the same helper.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using DataConnectionBase;

namespace CalmeFen.Serializing {
    public class BlockoutMW {
        /// <summary>
        /// Builds the text in a StringBuilder. For null input it writes one helper string and
        /// returns it. Otherwise it writes a leading string, then StartDateTime, EndDateTime,
        /// BlockoutType, Color, ListOpNums, DoNotSchedule and Note in that order, then a trailing
        /// string.
        /// </summary>
        public static string Serialize(CalmeFen.TableTypes.BlockoutMW blockoutmw) {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            if (blockoutmw == null) {
                stringBuilder.Append(A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(282119262, 1228954263, 397601950));
                return stringBuilder.ToString();
            }
            stringBuilder.Append(A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(1138462231, 1228954367, 397601948));
            // Both dates are formatted with a format string from the helper. Deserialize parses
            // them with ParseExact against its own helper format, so the two formats must accept
            // the same text, or reading throws FormatException.
            stringBuilder.Append(A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(83639382, 1228954333, 397601946)).Append(blockoutmw.StartDateTime.ToString(A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(1293144870, 1228954171, 397601954))).Append(A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(1113171419, 1228954139, 397601956));
            stringBuilder.Append(A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(981351142, 1228954237, 397601950)).Append(blockoutmw.EndDateTime.ToString(A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(1757553235, 1228954203, 397601954))).Append(A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(907218959, 1228954559, 397601944));
            // BlockoutType and Note go through EscapeForXml before they are placed in the markup.
            // Deserialize and FromDataTable pass these fields through ReplaceEscapes when reading.
            stringBuilder.Append(A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(1971764287, 1228954531, 397601944)).Append(SerializeStringEscapes.EscapeForXml(blockoutmw.BlockoutType)).Append(A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(1949589388, 1228954497, 397601946));
            // Color is stored as its signed 32-bit ARGB value. For example, opaque red gives
            // ToArgb() = -65536 (0xFFFF0000). Color.FromArgb in Deserialize rebuilds the same
            // channels from that number, but not a named color.
            stringBuilder.Append(A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(100113455, 1228954615, 397601930)).Append(blockoutmw.Color.ToArgb()).Append(A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(1457172534, 1228954599, 397601940));
            // The op-number list is written by aaGeneralTypes.SerializeList<long>. It is read back
            // with DeserializeList<long> in both Deserialize and FromDataTable.
            stringBuilder.Append(A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(2078864032, 1228954575, 397601948)).Append(aaGeneralTypes.SerializeList<long>(blockoutmw.ListOpNums)).Append(A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(600384425, 1228954417, 397601950));
            // The flag is written as 1 or 0, not as True/False. This matters because FromDataTable
            // reads the flag column through Convert.ToInt16.
            stringBuilder.Append(A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(672354049, 1228954391, 397601946)).Append(blockoutmw.DoNotSchedule ? 1 : 0).Append(A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(1684076194, 1228954487, 397601956));
            stringBuilder.Append(A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(114296286, 1228954475, 397601928)).Append(SerializeStringEscapes.EscapeForXml(blockoutmw.Note)).Append(A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(198517445, 1228954457, 397601930));
            stringBuilder.Append(A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(1479060895, 1228954435, 397601950));
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Starts from a new BlockoutMW, so a field whose element is absent keeps whatever value a
        /// new instance has. No try block surrounds the reader, so a bad date or number aborts the
        /// whole call.
        /// </summary>
        public static CalmeFen.TableTypes.BlockoutMW Deserialize(string xml) {
            CalmeFen.TableTypes.BlockoutMW blockoutMW = new CalmeFen.TableTypes.BlockoutMW();

            using (System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(new System.IO.StringReader(xml))) {
                xmlReader.MoveToContent();
                // An empty root element such as a self-closing one yields null instead of an
                // object.
                if (xmlReader.IsEmptyElement) {
                    return null;
                }

                // Every start element, nested or not, is visited by this one loop. Names that
                // match no case fall out of the switch and are ignored.
                while (xmlReader.Read()) {
                    if (xmlReader.IsStartElement()) {
                        string name = xmlReader.Name;
                        // Steps past the start tag so the reader sits on the element's content.
                        // ReadContentAsString reads the text at that position.
                        xmlReader.Read();
                        if (name != null) {
                            // The switch first picks a case by the 32-bit value from
                            // Fnv1aHasher.ComputeStringHash, then confirms it with a full string
                            // comparison. A name that merely shares a hash with a field is skipped
                            // rather than assigned.
                            uint stringHash = Fnv1aHasher.ComputeStringHash(name);
                            switch (stringHash) {
                                case 88518354u:
                                    if (name == A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(1660572005, 1228954089, 397601950)) {
                                        // ParseExact with a null provider uses the current
                                        // culture's formatting rules. Text that does not fit the
                                        // helper's format throws FormatException.
                                        blockoutMW.StartDateTime = DateTime.ParseExact(xmlReader.ReadContentAsString(), A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(179171786, 1228953941, 397601954), null);
                                    }
                                    break;
                                case 339788125u:
                                    if (name == A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(1875018465, 1228953983, 397601932)) {
                                        blockoutMW.Note = SerializeStringEscapes.ReplaceEscapes(xmlReader.ReadContentAsString());
                                    }
                                    break;
                                case 1734074732u:
                                    if (name == A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(574268041, 1228953863, 397601950)) {
                                        // DoNotSchedule becomes true for any content that differs
                                        // from the helper's string, not only for the value
                                        // Serialize writes for true.
                                        blockoutMW.DoNotSchedule = xmlReader.ReadContentAsString() != A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(375795264, 1228954285, 397601926);
                                    }
                                    break;
                                case 2590644015u:
                                    if (name == A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(1840010441, 1228953885, 397601936)) {
                                        // Unlike the other fields, this hands ReadOuterXml to
                                        // DeserializeList instead of the text content. Whatever
                                        // markup sits at the reader's position is passed whole.
                                        blockoutMW.ListOpNums = aaGeneralTypes.DeserializeList<long>(xmlReader.ReadOuterXml());
                                    }
                                    break;
                                case 2891228710u:
                                    if (name == A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(486853245, 1228953919, 397601948)) {
                                        blockoutMW.BlockoutType = SerializeStringEscapes.ReplaceEscapes(xmlReader.ReadContentAsString());
                                    }
                                    break;
                                case 3056355047u:
                                    if (name == A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(1279000654, 1228954071, 397601938)) {
                                        blockoutMW.EndDateTime = DateTime.ParseExact(xmlReader.ReadContentAsString(), A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(460416791, 1228954291, 397601954), null);
                                    }
                                    break;
                                case 3853794552u:
                                    if (name == A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(2093771145, 1228953905, 397601934)) {
                                        // Convert.ToInt32 accepts the signed decimal text
                                        // Serialize produces, e.g. "-65536". A value outside the
                                        // Int32 range throws OverflowException.
                                        blockoutMW.Color = Color.FromArgb(Convert.ToInt32(xmlReader.ReadContentAsString()));
                                    }
                                    break;
                            }
                        }
                    }
                }
            }

            return blockoutMW;
        }

        /// <summary>
        /// Builds one BlockoutMW per row, reading each column by a helper-supplied name. An empty
        /// table gives an empty list. A null table throws NullReferenceException when Rows is read.
        /// </summary>
        public static List<CalmeFen.TableTypes.BlockoutMW> FromDataTable(DataTable dataTable) {
            List<CalmeFen.TableTypes.BlockoutMW> blockoutMWList = new List<CalmeFen.TableTypes.BlockoutMW>();
            for (int rowIdx = 0; rowIdx < dataTable.Rows.Count; ++rowIdx) {
                // Any exception while reading a row drops only that row. Causes include a missing
                // column, a DBNull color or a non-numeric flag. The result can therefore be
                // shorter than the table, and list positions stop matching row indexes.
                try {
                    CalmeFen.TableTypes.BlockoutMW blockoutMW = new CalmeFen.TableTypes.BlockoutMW();
                    blockoutMW.StartDateTime = SIn.DateT(Convert.ToString(dataTable.Rows[rowIdx][A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(593082413, 1228953713, 397601950)]));
                    blockoutMW.EndDateTime = SIn.DateT(Convert.ToString(dataTable.Rows[rowIdx][A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(1242449428, 1228953695, 397601938)]));
                    blockoutMW.BlockoutType = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[rowIdx][A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(785040576, 1228953671, 397601948)]));
                    blockoutMW.Color = Color.FromArgb(Convert.ToInt32(dataTable.Rows[rowIdx][A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(884351531, 1228954041, 397601934)]));
                    blockoutMW.ListOpNums = aaGeneralTypes.DeserializeList<long>(dataTable.Rows[rowIdx][A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(374958652, 1228954021, 397601936)].ToString());
                    // The flag is read as a 16-bit number and then converted. "1" gives true and
                    // "0" gives false, while text such as "True" throws FormatException, and the
                    // row is skipped.
                    blockoutMW.DoNotSchedule = Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[rowIdx][A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(905507767, 1228953999, 397601950)]));
                    blockoutMW.Note = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[rowIdx][A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(1285444689, 1228953991, 397601932)]));
                    blockoutMWList.Add(blockoutMW);
                } catch {
                }
            }

            return blockoutMWList;
        }

        /// <summary>
        /// Creates seven columns. Each is added by name alone and so holds strings. Each row's
        /// values must stay in the same order as the columns, or values land in the wrong column.
        /// </summary>
        public static DataTable ListToTable(
          List<CalmeFen.TableTypes.BlockoutMW> listBlockoutMWs,
          string tableName = "")
        {
            // A null or empty tableName falls back to a name supplied by the helper.
            if (string.IsNullOrEmpty(tableName))
                tableName = A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(151050658, 1228953751, 397601936);
            DataTable dataTable = new DataTable(tableName);
            dataTable.Columns.Add(A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(1421716037, 1228953849, 397601950));
            dataTable.Columns.Add(A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(1353904722, 1228953831, 397601938));
            dataTable.Columns.Add(A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(114133966, 1228953807, 397601948));
            dataTable.Columns.Add(A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(587271535, 1228953793, 397601934));
            dataTable.Columns.Add(A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(949690909, 1228953645, 397601936));
            dataTable.Columns.Add(A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(263712797, 1228953623, 397601950));
            dataTable.Columns.Add(A50f05f9b8d724dadab3feeaf978ee61f.A53bdf8628ad54b08b3a7010e49487f33(166846859, 1228953615, 397601932));
            // Each record becomes one row, and a null list throws at the foreach. BlockoutType and
            // Note are stored without the EscapeForXml step that Serialize applies.
            foreach (CalmeFen.TableTypes.BlockoutMW listBlockoutMW in listBlockoutMWs)
                dataTable.Rows.Add(new object[7] {
          SOut.DateT(listBlockoutMW.StartDateTime, false),
          SOut.DateT(listBlockoutMW.EndDateTime, false),
          listBlockoutMW.BlockoutType,
          SOut.Int(listBlockoutMW.Color.ToArgb()),
          aaGeneralTypes.SerializeList<long>(listBlockoutMW.ListOpNums),
          SOut.Bool(listBlockoutMW.DoNotSchedule),
          listBlockoutMW.Note
        });
            return dataTable;
        }
    }
}
