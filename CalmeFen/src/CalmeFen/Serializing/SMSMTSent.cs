/*
 * Converts SMSMTSent records between the typed object, an XML string and a DataTable. Serialize
 * writes one element per field: strings pass through EscapeForXml, the boolean becomes 1 or 0, the
 * enum becomes an ordinal, floats use en-US formatting and dates use yyyyMMddHHmmss. Deserialize
 * reads those same encodings back, so the two methods must change together. FromDataTable builds
 * objects from rows by column name and drops any row that fails to convert. ListToTable goes the
 * other way, and its column order must match the order of values in each added row.
 */
namespace CalmeFen.Serializing {
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Text;
    using System.Xml;
    using CalmeFen.Extensions;
    using WeldaNex;
    using SMSMTSentT = CalmeFen.TableTypes.SMSMTSent;
    
    /// <summary>
    /// All members are static and keep no state, so the methods can be called in any order.
    /// </summary>
    public class SMSMTSent {
        // Serialize  ------------------------------------------------------------------------------
        /// <summary>
        /// Serialize an SMSMTSent object to an XML string
        /// </summary>
        public static string Serialize(SMSMTSentT smsmtsent) {
            StringBuilder strbuild = new StringBuilder();
            // A null record becomes a self-closing root element, which Deserialize turns back into
            // null rather than into a default object.
            if (smsmtsent == null) {
                strbuild.Append("<SMSMTSent />");
                return strbuild.ToString();
            }
            strbuild.Append("<SMSMTSent>");
            strbuild.Append("<SMSMTSentNum>").Append(smsmtsent.SMSMTSentNum).Append("</SMSMTSentNum>");
            // Only string fields are escaped, because numeric, boolean and date fields are written
            // in forms that cannot contain markup characters.
            strbuild.Append("<GuidMessage>").Append(SerializeStringEscapes.EscapeForXml(smsmtsent.GuidMessage)).Append("</GuidMessage>");
            strbuild.Append("<GuidBatch>").Append(SerializeStringEscapes.EscapeForXml(smsmtsent.GuidBatch)).Append("</GuidBatch>");
            strbuild.Append("<RegistrationKeyNum>").Append(smsmtsent.RegistrationKeyNum).Append("</RegistrationKeyNum>");
            strbuild.Append("<CustPatNum>").Append(smsmtsent.CustPatNum).Append("</CustPatNum>");
            strbuild.Append("<ClinicNum>").Append(smsmtsent.ClinicNum).Append("</ClinicNum>");
            // The boolean is written as 1 or 0, and Deserialize treats any text other than "0" as
            // true.
            strbuild.Append("<IsTimeSensitive>").Append(smsmtsent.IsTimeSensitive?1:0).Append("</IsTimeSensitive>");
            // The enum is stored through ToOrdinalFromEnum and read back through
            // ToEnumFromOrdinal, so those two calls must stay inverse for a round trip to keep
            // MsgType.
            strbuild.Append("<MsgType>").Append(smsmtsent.MsgType.ToOrdinalFromEnum()).Append("</MsgType>");
            strbuild.Append("<CustSenderIP>").Append(SerializeStringEscapes.EscapeForXml(smsmtsent.CustSenderIP)).Append("</CustSenderIP>");
            strbuild.Append("<PhonePat>").Append(SerializeStringEscapes.EscapeForXml(smsmtsent.PhonePat)).Append("</PhonePat>");
            strbuild.Append("<PhoneProv>").Append(SerializeStringEscapes.EscapeForXml(smsmtsent.PhoneProv)).Append("</PhoneProv>");
            strbuild.Append("<MsgParts>").Append(smsmtsent.MsgParts).Append("</MsgParts>");
            // Fixing the en-US format makes the decimal separator a period, for example 0.05
            // rather than 0,05 under a comma-decimal culture, and Deserialize parses with the same
            // culture.
            strbuild.Append("<MsgCostEuro>").Append(smsmtsent.MsgCostEuro.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append("</MsgCostEuro>");
            strbuild.Append("<MsgChargeUSD>").Append(smsmtsent.MsgChargeUSD.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append("</MsgChargeUSD>");
            // The pattern has no milliseconds or offset, so sub-second precision is lost on a
            // round trip and the parsed value carries no time zone.
            strbuild.Append("<DateTimeEntry>").Append(smsmtsent.DateTimeEntry.ToString("yyyyMMddHHmmss")).Append("</DateTimeEntry>");
            strbuild.Append("<DateTimeSendAttempt>").Append(smsmtsent.DateTimeSendAttempt.ToString("yyyyMMddHHmmss")).Append("</DateTimeSendAttempt>");
            strbuild.Append("<MsgDiscountUSD>").Append(smsmtsent.MsgDiscountUSD.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append("</MsgDiscountUSD>");
            strbuild.Append("<MessageId>").Append(SerializeStringEscapes.EscapeForXml(smsmtsent.MessageId)).Append("</MessageId>");
            strbuild.Append("</SMSMTSent>");
            return strbuild.ToString();
        }

        // Deserialize -----------------------------------------------------------------------------
        ///<summary>Deserialize an XML string into an SMSMTSent object.</summary>
        public static SMSMTSentT Deserialize(string xml) {
            SMSMTSentT smsmtsent = new SMSMTSentT();
            // A null xml makes the StringReader constructor throw ArgumentNullException before any
            // parsing starts.
            using(XmlReader reader = XmlReader.Create(new System.IO.StringReader(xml))) {
                // Skips any declaration or whitespace so the reader stands on the root element.
                reader.MoveToContent();
                // An empty root, as written by Serialize for a null record, yields null instead of
                // a record with default values.
                if(reader.IsEmptyElement) {
                    return null;
                }
                // Every node is visited, but only start elements whose names match a case below
                // are used. Unknown elements are ignored, and missing ones leave the field at its
                // default.
                while(reader.Read()) {
                    if(reader.IsStartElement()) {
                        string nodeName = reader.Name;
                        // Steps from the start tag onto its content, so ReadContentAsString
                        // returns the element's text; an empty element yields an empty string.
                        reader.Read();
                        switch(nodeName) {
                            case "SMSMTSentNum":
                                // No exception is caught here, so a non-numeric value makes the
                                // whole call throw, unlike FromDataTable, which skips the bad row.
                                smsmtsent.SMSMTSentNum = Convert.ToInt64(reader.ReadContentAsString());
                                break;
                            case "GuidMessage":
                                smsmtsent.GuidMessage = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
                                break;
                            case "GuidBatch":
                                smsmtsent.GuidBatch = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
                                break;
                            case "RegistrationKeyNum":
                                smsmtsent.RegistrationKeyNum = Convert.ToInt64(reader.ReadContentAsString());
                                break;
                            case "CustPatNum":
                                smsmtsent.CustPatNum = Convert.ToInt64(reader.ReadContentAsString());
                                break;
                            case "ClinicNum":
                                smsmtsent.ClinicNum = Convert.ToInt64(reader.ReadContentAsString());
                                break;
                            case "IsTimeSensitive":
                                // For example, "1" and "true" both become true, and only the exact
                                // text "0" gives false.
                                smsmtsent.IsTimeSensitive = (reader.ReadContentAsString()!="0");
                                break;
                            case "MsgType":
                                // The ordinal is parsed as Int32 first, so a non-integer value
                                // throws before the enum conversion is tried.
                                smsmtsent.MsgType = Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<SmsMessageSource>();
                                break;
                            case "CustSenderIP":
                                smsmtsent.CustSenderIP = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
                                break;
                            case "PhonePat":
                                smsmtsent.PhonePat = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
                                break;
                            case "PhoneProv":
                                smsmtsent.PhoneProv = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
                                break;
                            case "MsgParts":
                                smsmtsent.MsgParts = Convert.ToInt32(reader.ReadContentAsString());
                                break;
                            case "MsgCostEuro":
                                // Parsed with the same en-US format Serialize used, so a period is
                                // read as the decimal separator regardless of the machine's
                                // culture.
                                smsmtsent.MsgCostEuro = Convert.ToSingle(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
                                break;
                            case "MsgChargeUSD":
                                smsmtsent.MsgChargeUSD = Convert.ToSingle(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
                                break;
                            case "DateTimeEntry":
                                // The text must be exactly 14 digits in this pattern, or
                                // ParseExact throws FormatException; the resulting value has Kind
                                // Unspecified.
                                smsmtsent.DateTimeEntry = DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMddHHmmss",null);
                                break;
                            case "DateTimeSendAttempt":
                                smsmtsent.DateTimeSendAttempt = DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMddHHmmss",null);
                                break;
                            case "MsgDiscountUSD":
                                smsmtsent.MsgDiscountUSD = Convert.ToSingle(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
                                break;
                            case "MessageId":
                                smsmtsent.MessageId = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
                                break;
                        }
                    }
                }
            }
            // Returns a fully populated record only when all elements were present; otherwise
            // absent fields keep their defaults.
            return smsmtsent;
        }

        ///<summary>If the structure of the table ever change, then this needs to be udpated to account for the new table structure.</summary>
        public static List<SMSMTSentT> FromDataTable(DataTable dataTable) {
            // Rows are read by column name, so the table must contain every column listed below,
            // or that row throws and is skipped.
            List<SMSMTSentT> retVal=new List<SMSMTSentT>();
            for(int i=0;i<dataTable.Rows.Count;i++) {
                // Each row converts inside its own try, so one bad row drops only itself. For
                // example, three rows with one unparsable value return a list of two.
                try {
                    SMSMTSentT smsmtsent = new SMSMTSentT();
                    // A DBNull in any numeric column makes Convert throw InvalidCastException,
                    // which drops the row.
                    smsmtsent.SMSMTSentNum = Convert.ToInt64(dataTable.Rows[i]["SMSMTSentNum"]);
                    // Convert.ToString turns DBNull into an empty string, so null text columns do
                    // not drop the row, and strings are unescaped here as in Deserialize.
                    smsmtsent.GuidMessage = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["GuidMessage"]));
                    smsmtsent.GuidBatch = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["GuidBatch"]));
                    smsmtsent.RegistrationKeyNum = Convert.ToInt64(dataTable.Rows[i]["RegistrationKeyNum"]);
                    smsmtsent.CustPatNum = Convert.ToInt64(dataTable.Rows[i]["CustPatNum"]);
                    smsmtsent.ClinicNum = Convert.ToInt64(dataTable.Rows[i]["ClinicNum"]);
                    // Read through Int16, so any nonzero number is true and a string such as "1"
                    // parses. Text such as "true" throws and drops the row.
                    smsmtsent.IsTimeSensitive = Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsTimeSensitive"]));
                    smsmtsent.MsgType = Convert.ToInt32(dataTable.Rows[i]["MsgType"]).ToEnumFromOrdinal<SmsMessageSource>();
                    smsmtsent.CustSenderIP = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["CustSenderIP"]));
                    smsmtsent.PhonePat = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["PhonePat"]));
                    smsmtsent.PhoneProv = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["PhoneProv"]));
                    smsmtsent.MsgParts = Convert.ToInt32(dataTable.Rows[i]["MsgParts"]);
                    // No culture is passed here, so a cell that holds a string is parsed with the
                    // current culture rather than en-US.
                    smsmtsent.MsgCostEuro = Convert.ToSingle(dataTable.Rows[i]["MsgCostEuro"]);
                    smsmtsent.MsgChargeUSD = Convert.ToSingle(dataTable.Rows[i]["MsgChargeUSD"]);
                    // The cell is turned into a string first and then converted by SIn.DateT, so
                    // both DateTime and text cells go through the same path.
                    smsmtsent.DateTimeEntry = DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeEntry"]));
                    smsmtsent.DateTimeSendAttempt = DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeSendAttempt"]));
                    smsmtsent.MsgDiscountUSD = Convert.ToSingle(dataTable.Rows[i]["MsgDiscountUSD"]);
                    smsmtsent.MessageId = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["MessageId"]));
                    retVal.Add(smsmtsent);
                } catch {
                    //Intentionally skip including records in the retVal if we fail to parse for any reason.
                }
            }
            return retVal;
        }

        /// <summary>
        /// Converts from List of SMSMTSent back to DataTable. 
        /// Sets the tablename from the optional parameter if it is passed in. Else, default to "SMSMTSent".
        /// </summary>
        public static DataTable ListToTable(List<SMSMTSentT> listSMSMTSents,string tableName="") {
            // Both null and empty names fall back to the default, so callers can pass either.
            if(string.IsNullOrEmpty(tableName)) {
                tableName="SMSMTSent";
            }
            // The columns are added without a type, so each defaults to string, and every value
            // placed in a row is stored in that form.
            DataTable dataTable = new DataTable(tableName);
            // Rows.Add below fills columns by position, so this order and the order of the value
            // array must stay identical when a field is added or moved.
            dataTable.Columns.Add("SMSMTSentNum");
            dataTable.Columns.Add("GuidMessage");
            dataTable.Columns.Add("GuidBatch");
            dataTable.Columns.Add("RegistrationKeyNum");
            dataTable.Columns.Add("CustPatNum");
            dataTable.Columns.Add("ClinicNum");
            dataTable.Columns.Add("IsTimeSensitive");
            dataTable.Columns.Add("MsgType");
            dataTable.Columns.Add("CustSenderIP");
            dataTable.Columns.Add("PhonePat");
            dataTable.Columns.Add("PhoneProv");
            dataTable.Columns.Add("MsgParts");
            dataTable.Columns.Add("MsgCostEuro");
            dataTable.Columns.Add("MsgChargeUSD");
            dataTable.Columns.Add("DateTimeEntry");
            dataTable.Columns.Add("DateTimeSendAttempt");
            dataTable.Columns.Add("MsgDiscountUSD");
            dataTable.Columns.Add("MessageId");
            // A null list throws NullReferenceException here, while an empty list returns a table
            // with columns and no rows.
            foreach(SMSMTSentT smsmtsent in listSMSMTSents) {
                // String fields are stored as they are, without EscapeForXml, while the other
                // fields go through the matching SOut helper for their type.
                dataTable.Rows.Add(new object[] {
                    DataConnectionBase.SOut.Long(smsmtsent.SMSMTSentNum),
                    smsmtsent.GuidMessage,
                    smsmtsent.GuidBatch,
                    DataConnectionBase.SOut.Long(smsmtsent.RegistrationKeyNum),
                    DataConnectionBase.SOut.Long(smsmtsent.CustPatNum),
                    DataConnectionBase.SOut.Long(smsmtsent.ClinicNum),
                    DataConnectionBase.SOut.Bool(smsmtsent.IsTimeSensitive),
                    DataConnectionBase.SOut.Int(smsmtsent.MsgType.ToOrdinalFromEnum()),
                    smsmtsent.CustSenderIP,
                    smsmtsent.PhonePat,
                    smsmtsent.PhoneProv,
                    DataConnectionBase.SOut.Int(smsmtsent.MsgParts),
                    DataConnectionBase.SOut.Float(smsmtsent.MsgCostEuro),
                    DataConnectionBase.SOut.Float(smsmtsent.MsgChargeUSD),
                    DataConnectionBase.SOut.DateT(smsmtsent.DateTimeEntry,false),
                    DataConnectionBase.SOut.DateT(smsmtsent.DateTimeSendAttempt,false),
                    DataConnectionBase.SOut.Float(smsmtsent.MsgDiscountUSD),
                    smsmtsent.MessageId
                });
            }
            // The table has one row per record, in list order, and no primary key is set.
            return dataTable;
        }

    }
}
