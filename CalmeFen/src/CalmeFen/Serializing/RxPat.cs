/*
 * Converts WeldaNex.RxPat records to and from two forms: a flat XML string and a DataTable.
 * Serialize and Deserialize are a matched pair. They share element names, the "yyyy-MM-dd
 * HH:mm:ss" date format, 1/0 booleans, enum ordinals and en-US decimals, so a change to one must
 * be mirrored in the other. FromDataTable reads table rows by column name, and ListToTable writes
 * them by column position. The conversion methods are static and keep no shared state, so they can
 * be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Xml;
using DataConnectionBase;
using WeldaNex;
using CalmeFen.Extensions;

namespace CalmeFen.Serializing
{
    public class RxPat
    {
        /// <summary>
        /// The constructor does nothing; every conversion is reached through the static methods.
        /// </summary>
        public RxPat()
        {
        }

        /// <summary>
        /// Builds the XML by hand, writing one child element per field in a fixed order.
        /// Deserialize matches elements by name, so the order matters only to readers that expect
        /// it.
        /// </summary>
        public static string Serialize(WeldaNex.RxPat rxpat)
        {
            var strbuild = new System.Text.StringBuilder();
            // A null record becomes the self-closing "<RxPat />". Deserialize checks for that
            // empty element and turns it back into null, so null round-trips.
            if (rxpat == null)
            {
                strbuild.Append("<RxPat />");
                return strbuild.ToString();
            }

            strbuild.Append("<RxPat>");
            strbuild.Append("<RxNum>").Append(rxpat.RxNum).Append("</RxNum>");
            strbuild.Append("<PatNum>").Append(rxpat.PatNum).Append("</PatNum>");
            // Only whole seconds are kept, so fractional seconds are lost on a round trip. The
            // exact pattern must stay in step with the ParseExact calls in Deserialize.
            strbuild.Append("<RxDate>").Append(rxpat.RxDate.ToString("yyyy-MM-dd HH:mm:ss")).Append("</RxDate>");
            // Free-text fields go through EscapeForXml before they are placed between tags;
            // numeric and boolean fields are appended as they are.
            strbuild.Append("<Drug>").Append(SerializeStringEscapes.EscapeForXml(rxpat.Drug)).Append("</Drug>");
            strbuild.Append("<Sig>").Append(SerializeStringEscapes.EscapeForXml(rxpat.Sig)).Append("</Sig>");
            strbuild.Append("<Disp>").Append(SerializeStringEscapes.EscapeForXml(rxpat.Disp)).Append("</Disp>");
            strbuild.Append("<Refills>").Append(SerializeStringEscapes.EscapeForXml(rxpat.Refills)).Append("</Refills>");
            strbuild.Append("<ProvNum>").Append(rxpat.ProvNum).Append("</ProvNum>");
            strbuild.Append("<Notes>").Append(SerializeStringEscapes.EscapeForXml(rxpat.Notes)).Append("</Notes>");
            strbuild.Append("<PharmacyNum>").Append(rxpat.PharmacyNum).Append("</PharmacyNum>");
            // Booleans are written as 1 or 0, not "True"/"False". For example, IsControlled true
            // produces "<IsControlled>1</IsControlled>".
            strbuild.Append("<IsControlled>").Append(rxpat.IsControlled ? 1 : 0).Append("</IsControlled>");
            strbuild.Append("<DateTStamp>").Append(rxpat.DateTStamp.ToString("yyyy-MM-dd HH:mm:ss")).Append("</DateTStamp>");
            // The enum is stored as its ordinal number, and Deserialize maps it back with
            // ToEnumFromOrdinal. Reordering RxSendStatus members would therefore change what
            // stored values mean.
            strbuild.Append("<SendStatus>").Append(WebCoreExtensions.ToOrdinalFromEnum<RxSendStatus>(rxpat.SendStatus)).Append("</SendStatus>");
            strbuild.Append("<RxCui>").Append(rxpat.RxCui).Append("</RxCui>");
            strbuild.Append("<DosageCode>").Append(SerializeStringEscapes.EscapeForXml(rxpat.DosageCode)).Append("</DosageCode>");
            strbuild.Append("<ErxGuid>").Append(SerializeStringEscapes.EscapeForXml(rxpat.ErxGuid)).Append("</ErxGuid>");
            strbuild.Append("<IsErxOld>").Append(rxpat.IsErxOld ? 1 : 0).Append("</IsErxOld>");
            strbuild.Append("<ErxPharmacyInfo>").Append(SerializeStringEscapes.EscapeForXml(rxpat.ErxPharmacyInfo)).Append("</ErxPharmacyInfo>");
            strbuild.Append("<IsProcRequired>").Append(rxpat.IsProcRequired ? 1 : 0).Append("</IsProcRequired>");
            strbuild.Append("<ProcNum>").Append(rxpat.ProcNum).Append("</ProcNum>");
            // The en-US number format fixes the decimal separator as a period. For example, 7.5 is
            // written as "7.5" whatever the current culture, and Deserialize parses it with the
            // same format.
            strbuild.Append("<DaysOfSupply>").Append(rxpat.DaysOfSupply.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append("</DaysOfSupply>");
            strbuild.Append("<PatientInstruction>").Append(SerializeStringEscapes.EscapeForXml(rxpat.PatientInstruction)).Append("</PatientInstruction>");
            strbuild.Append("<ClinicNum>").Append(rxpat.ClinicNum).Append("</ClinicNum>");
            strbuild.Append("</RxPat>");
            return strbuild.ToString();
        }

        /// <summary>
        /// Fills a new RxPat from the XML field by field. Any element that is absent leaves the
        /// property at the value the parameterless constructor gives it. Conversion errors such as
        /// a malformed number or date are not caught and propagate to the caller.
        /// </summary>
        public static WeldaNex.RxPat Deserialize(string xml)
        {
            var rxpat = new WeldaNex.RxPat();
            using (var reader = XmlReader.Create(new System.IO.StringReader(xml)))
            {
                // Skips the XML declaration and whitespace so the reader sits on the root element
                // before the empty-element check.
                reader.MoveToContent();
                // "<RxPat />" has no children and stands for a null record, matching the null
                // branch in Serialize.
                if (reader.IsEmptyElement)
                {
                    return null;
                }

                // The first Read moves past the root start tag, so the loop only ever sees child
                // elements.
                while (reader.Read())
                {
                    if (reader.IsStartElement())
                    {
                        // The name is captured before Read moves the reader off the start tag and
                        // onto the element's text.
                        var strNodeName = reader.Name;
                        reader.Read();
                        // Unrecognised element names fall through the switch untouched, so extra
                        // elements in the input are ignored rather than rejected.
                        switch (strNodeName)
                        {
                            case "RxNum":
                                rxpat.RxNum = Convert.ToInt64(reader.ReadContentAsString());
                                break;
                            case "PatNum":
                                rxpat.PatNum = Convert.ToInt64(reader.ReadContentAsString());
                                break;
                            case "RxDate":
                                rxpat.RxDate = DateTime.ParseExact(reader.ReadContentAsString(), "yyyy-MM-dd HH:mm:ss", null);
                                break;
                            case "Drug":
                                rxpat.Drug = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
                                break;
                            case "Sig":
                                rxpat.Sig = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
                                break;
                            case "Disp":
                                rxpat.Disp = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
                                break;
                            case "Refills":
                                rxpat.Refills = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
                                break;
                            case "ProvNum":
                                rxpat.ProvNum = Convert.ToInt64(reader.ReadContentAsString());
                                break;
                            case "Notes":
                                rxpat.Notes = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
                                break;
                            case "PharmacyNum":
                                rxpat.PharmacyNum = Convert.ToInt64(reader.ReadContentAsString());
                                break;
                            case "IsControlled":
                                // Anything other than "0" counts as true. For example, both "1"
                                // and "true" give true.
                                rxpat.IsControlled = reader.ReadContentAsString() != "0";
                                break;
                            case "DateTStamp":
                                rxpat.DateTStamp = DateTime.ParseExact(reader.ReadContentAsString(), "yyyy-MM-dd HH:mm:ss", null);
                                break;
                            case "SendStatus":
                                // The ordinal is parsed as an Int32 and mapped back to
                                // RxSendStatus. This is the reverse of ToOrdinalFromEnum in
                                // Serialize.
                                rxpat.SendStatus = WebCoreExtensions.ToEnumFromOrdinal<RxSendStatus>(Convert.ToInt32(reader.ReadContentAsString()));
                                break;
                            case "RxCui":
                                rxpat.RxCui = Convert.ToInt64(reader.ReadContentAsString());
                                break;
                            case "DosageCode":
                                rxpat.DosageCode = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
                                break;
                            case "ErxGuid":
                                rxpat.ErxGuid = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
                                break;
                            case "IsErxOld":
                                rxpat.IsErxOld = reader.ReadContentAsString() != "0";
                                break;
                            case "ErxPharmacyInfo":
                                rxpat.ErxPharmacyInfo = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
                                break;
                            case "IsProcRequired":
                                rxpat.IsProcRequired = reader.ReadContentAsString() != "0";
                                break;
                            case "ProcNum":
                                rxpat.ProcNum = Convert.ToInt64(reader.ReadContentAsString());
                                break;
                            case "DaysOfSupply":
                                rxpat.DaysOfSupply = Convert.ToDouble(reader.ReadContentAsString(), CultureInfo.GetCultureInfo("en-US").NumberFormat);
                                break;
                            case "PatientInstruction":
                                rxpat.PatientInstruction = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
                                break;
                            case "ClinicNum":
                                rxpat.ClinicNum = Convert.ToInt64(reader.ReadContentAsString());
                                break;
                        }
                    }
                }
            }

            return rxpat;
        }

        /// <summary>
        /// Builds one RxPat per row by looking columns up by name. A row that fails any conversion
        /// is dropped, so the returned list can be shorter than the table. If a column is missing
        /// entirely, every row fails and the result is empty.
        /// </summary>
        public static List<WeldaNex.RxPat> FromDataTable(DataTable dataTable)
        {
            List<WeldaNex.RxPat> listRxPats = new List<WeldaNex.RxPat>();
            WeldaNex.RxPat rxpat;
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                try
                {
                    // Convert.ToInt64 and similar conversions throw on DBNull or on text that does
                    // not parse, which sends the row to the catch below. Convert.ToString turns
                    // DBNull into an empty string, so null text columns do not drop a row.
                    rxpat = new WeldaNex.RxPat
                    {
                        RxNum = Convert.ToInt64(dataTable.Rows[i]["RxNum"]),
                        PatNum = Convert.ToInt64(dataTable.Rows[i]["PatNum"]),
                        RxDate = SIn.DateT(Convert.ToString(dataTable.Rows[i]["RxDate"])),
                        Drug = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Drug"])),
                        Sig = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Sig"])),
                        Disp = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Disp"])),
                        Refills = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Refills"])),
                        ProvNum = Convert.ToInt64(dataTable.Rows[i]["ProvNum"]),
                        Notes = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Notes"])),
                        PharmacyNum = Convert.ToInt64(dataTable.Rows[i]["PharmacyNum"]),
                        IsControlled = Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsControlled"])),
                        DateTStamp = SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTStamp"])),
                        SendStatus = WebCoreExtensions.ToEnumFromOrdinal<RxSendStatus>(Convert.ToInt32(dataTable.Rows[i]["SendStatus"])),
                        RxCui = Convert.ToInt64(dataTable.Rows[i]["RxCui"]),
                        DosageCode = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["DosageCode"])),
                        ErxGuid = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ErxGuid"])),
                        IsErxOld = Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsErxOld"])),
                        ErxPharmacyInfo = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ErxPharmacyInfo"])),
                        IsProcRequired = Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsProcRequired"])),
                        ProcNum = Convert.ToInt64(dataTable.Rows[i]["ProcNum"]),
                        DaysOfSupply = Convert.ToDouble(dataTable.Rows[i]["DaysOfSupply"]),
                        PatientInstruction = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["PatientInstruction"])),
                        ClinicNum = Convert.ToInt64(dataTable.Rows[i]["ClinicNum"]),
                    };

                    listRxPats.Add(rxpat);
                }
                catch
                {
                    continue;
                }
            }

            return listRxPats;
        }

        /// <summary>
        /// Produces one row per record. A null or empty tableName falls back to "RxPat". Passing a
        /// null list throws when the foreach starts.
        /// </summary>
        public static DataTable ListToTable(List<WeldaNex.RxPat> listRxPats, string tableName = "")
        {
            if (string.IsNullOrEmpty(tableName))
            {
                tableName = "RxPat";
            }

            // The columns are added without a type, so each column takes the DataColumn default
            // type of string.
            DataTable dataTable = new DataTable(tableName);
            dataTable.Columns.Add("RxNum");
            dataTable.Columns.Add("PatNum");
            dataTable.Columns.Add("RxDate");
            dataTable.Columns.Add("Drug");
            dataTable.Columns.Add("Sig");
            dataTable.Columns.Add("Disp");
            dataTable.Columns.Add("Refills");
            dataTable.Columns.Add("ProvNum");
            dataTable.Columns.Add("Notes");
            dataTable.Columns.Add("PharmacyNum");
            dataTable.Columns.Add("IsControlled");
            dataTable.Columns.Add("DateTStamp");
            dataTable.Columns.Add("SendStatus");
            dataTable.Columns.Add("RxCui");
            dataTable.Columns.Add("DosageCode");
            dataTable.Columns.Add("ErxGuid");
            dataTable.Columns.Add("IsErxOld");
            dataTable.Columns.Add("ErxPharmacyInfo");
            dataTable.Columns.Add("IsProcRequired");
            dataTable.Columns.Add("ProcNum");
            dataTable.Columns.Add("DaysOfSupply");
            dataTable.Columns.Add("PatientInstruction");
            dataTable.Columns.Add("ClinicNum");

            // Rows.Add assigns values by position, so the argument order below must match the
            // order in which the columns were added above. Swapping two Add calls would silently
            // put values under the wrong names.
            foreach (WeldaNex.RxPat item in listRxPats)
            {
                // Numeric, date, boolean and enum fields are formatted through the SOut helpers,
                // while text fields are stored as they are with no escaping.
                dataTable.Rows.Add(
                    SOut.Long(item.RxNum),
                    SOut.Long(item.PatNum),
                    SOut.DateT(item.RxDate, false),
                    item.Drug,
                    item.Sig,
                    item.Disp,
                    item.Refills,
                    SOut.Long(item.ProvNum),
                    item.Notes,
                    SOut.Long(item.PharmacyNum),
                    SOut.Bool(item.IsControlled),
                    SOut.DateT(item.DateTStamp, false),
                    SOut.Int(WebCoreExtensions.ToOrdinalFromEnum<RxSendStatus>(item.SendStatus)),
                    SOut.Long(item.RxCui),
                    item.DosageCode,
                    item.ErxGuid,
                    SOut.Bool(item.IsErxOld),
                    item.ErxPharmacyInfo,
                    SOut.Bool(item.IsProcRequired),
                    SOut.Long(item.ProcNum),
                    SOut.Double(item.DaysOfSupply, true),
                    item.PatientInstruction,
                    SOut.Long(item.ClinicNum)
                );
            }

            return dataTable;
        }
    }
}
