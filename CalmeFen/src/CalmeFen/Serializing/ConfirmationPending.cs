/*
 * Converts a TableTypes.ConfirmationPending record to and from three forms: a hand-built XML
 * string, a parsed XML string, and rows of a DataTable. Serialize and Deserialize are a pair.
 * Deserialize expects the element names, the 1/0 booleans and the yyyy-MM-dd HH:mm:ss date text
 * that Serialize writes, and it turns the self-closing root written for null back into null.
 * FromDataTable reads rows by column name and drops any row that fails to convert. ListToTable
 * builds a table whose row values are matched to columns by position. All four methods are static
 * and share no state.
 */
using System;
using System.Xml;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Data;
using WeldaNex;
using CalmeFen.TableTypes;
using CalmeFen.Extensions;

namespace CalmeFen.Serializing {
    /// <summary>
    /// Stateless holder for the conversions; it shares its name with the record type, so the record
    /// is always referred to as TableTypes.ConfirmationPending to tell them apart.
    /// </summary>
    public class ConfirmationPending {
        /// <summary>
        /// Builds the XML by string concatenation rather than through an XmlWriter, so the element
        /// order here is the order readers will see, and every string field must go through
        /// EscapeForXml to keep the output well formed.
        /// </summary>
        public static string Serialize(TableTypes.ConfirmationPending confirmationpending) {
            StringBuilder strbuild=new StringBuilder();
            // A null record becomes a self-closing root marked xsi:nil; Deserialize relies on the
            // element being empty, not on the nil attribute, to return null.
            if(confirmationpending==null) {
                strbuild.Append("<ConfirmationPending xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:nil=\"true\" />");
                return strbuild.ToString();
            }
            strbuild.Append("<ConfirmationPending>");
            // Numeric fields are appended as raw numbers with no escaping, since their text cannot
            // contain markup characters.
            strbuild.Append("<ConfirmationPendingNum>").Append(confirmationpending.ConfirmationPendingNum).Append("</ConfirmationPendingNum>");
            strbuild.Append("<RegistrationKeyNum>").Append(confirmationpending.RegistrationKeyNum).Append("</RegistrationKeyNum>");
            strbuild.Append("<ClinicNum>").Append(confirmationpending.ClinicNum).Append("</ClinicNum>");
            // Booleans are written as 1 or 0 rather than true/false, and Deserialize treats any
            // text other than "0" as true.
            strbuild.Append("<IsForSms>").Append(confirmationpending.IsForSms?1:0).Append("</IsForSms>");
            strbuild.Append("<IsForEmail>").Append(confirmationpending.IsForEmail?1:0).Append("</IsForEmail>");
            strbuild.Append("<ApptNum>").Append(confirmationpending.ApptNum).Append("</ApptNum>");
            strbuild.Append("<PhonePat>").Append(SerializeStringEscapes.EscapeForXml(confirmationpending.PhonePat)).Append("</PhonePat>");
            // Dates use a fixed pattern with quoted literal separators, so the output does not
            // depend on culture separators; there is no fractional part, so for example
            // 10:15:30.750 is written as 10:15:30 and milliseconds are lost on a round trip.
            strbuild.Append("<DateTimeConfirmExpire>").Append(confirmationpending.DateTimeConfirmExpire.ToString("yyyy'-'MM'-'dd' 'HH':'mm':'ss")).Append("</DateTimeConfirmExpire>");
            strbuild.Append("<SecondsFromEntryToExpire>").Append(confirmationpending.SecondsFromEntryToExpire).Append("</SecondsFromEntryToExpire>");
            strbuild.Append("<ShortGUID>").Append(SerializeStringEscapes.EscapeForXml(confirmationpending.ShortGUID)).Append("</ShortGUID>");
            strbuild.Append("<ConfirmCode>").Append(SerializeStringEscapes.EscapeForXml(confirmationpending.ConfirmCode)).Append("</ConfirmCode>");
            strbuild.Append("<MsgTextToMobileTemplate>").Append(SerializeStringEscapes.EscapeForXml(confirmationpending.MsgTextToMobileTemplate)).Append("</MsgTextToMobileTemplate>");
            strbuild.Append("<MsgTextToMobile>").Append(SerializeStringEscapes.EscapeForXml(confirmationpending.MsgTextToMobile)).Append("</MsgTextToMobile>");
            strbuild.Append("<EmailSubjTemplate>").Append(SerializeStringEscapes.EscapeForXml(confirmationpending.EmailSubjTemplate)).Append("</EmailSubjTemplate>");
            strbuild.Append("<EmailSubj>").Append(SerializeStringEscapes.EscapeForXml(confirmationpending.EmailSubj)).Append("</EmailSubj>");
            strbuild.Append("<EmailTextTemplate>").Append(SerializeStringEscapes.EscapeForXml(confirmationpending.EmailTextTemplate)).Append("</EmailTextTemplate>");
            strbuild.Append("<EmailText>").Append(SerializeStringEscapes.EscapeForXml(confirmationpending.EmailText)).Append("</EmailText>");
            strbuild.Append("<DateTimeEntryHQ>").Append(confirmationpending.DateTimeEntryHQ.ToString("yyyy'-'MM'-'dd' 'HH':'mm':'ss")).Append("</DateTimeEntryHQ>");
            strbuild.Append("<DateTimeRSVP>").Append(confirmationpending.DateTimeRSVP.ToString("yyyy'-'MM'-'dd' 'HH':'mm':'ss")).Append("</DateTimeRSVP>");
            // The enum is written through ToOrdinalFromEnum and read back through
            // ToEnumFromOrdinal in both Deserialize and FromDataTable, so the three places must
            // stay in step.
            strbuild.Append("<RSVPStatus>").Append(confirmationpending.RSVPStatus.ToOrdinalFromEnum()).Append("</RSVPStatus>");
            strbuild.Append("<ResponseDescript>").Append(SerializeStringEscapes.EscapeForXml(confirmationpending.ResponseDescript)).Append("</ResponseDescript>");
            strbuild.Append("<GuidMessageToMobile>").Append(SerializeStringEscapes.EscapeForXml(confirmationpending.GuidMessageToMobile)).Append("</GuidMessageToMobile>");
            strbuild.Append("</ConfirmationPending>");
            return strbuild.ToString();
        }

        /// <summary>
        /// Fields whose elements are absent keep whatever value the TableTypes.ConfirmationPending
        /// constructor gives them, and unknown elements fall through the switch and are ignored, so
        /// element order does not matter.
        /// </summary>
        public static TableTypes.ConfirmationPending Deserialize(string xml) {
            TableTypes.ConfirmationPending confirmationpending=new TableTypes.ConfirmationPending();
            using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
                // Skips any XML declaration or whitespace and stops on the root element, so the
                // emptiness test below checks the root itself.
                reader.MoveToContent();
                // Matches the self-closing output Serialize writes for null; any empty root, with
                // or without xsi:nil, yields null rather than a default record.
                if(reader.IsEmptyElement) return null;
                while(reader.Read()) {
                    // IsStartElement also moves past whitespace, so only child start elements
                    // reach the switch; end elements and text nodes are passed over by the outer
                    // Read loop.
                    if(reader.IsStartElement()) {
                        // The name must be saved before the next Read, because after that call the
                        // reader sits on the element's text node and Name no longer reports the
                        // element.
                        string element=reader.Name;
                        // Steps from the start tag onto its content so that ReadContentAsString
                        // returns the element's text.
                        reader.Read();
                        switch(element) {
                            case "ConfirmationPendingNum":
                                // Convert.ToInt64 throws a FormatException on non-numeric text,
                                // and that exception is not caught here, so one bad number fails
                                // the whole call.
                                confirmationpending.ConfirmationPendingNum=Convert.ToInt64(reader.ReadContentAsString());
                                break;
                            case "RegistrationKeyNum":
                                confirmationpending.RegistrationKeyNum=Convert.ToInt64(reader.ReadContentAsString());
                                break;
                            case "ClinicNum":
                                confirmationpending.ClinicNum=Convert.ToInt64(reader.ReadContentAsString());
                                break;
                            case "IsForSms":
                                // Only the exact text "0" means false; "1", "true" or any other
                                // text, even "false", yields true.
                                confirmationpending.IsForSms=reader.ReadContentAsString()!="0";
                                break;
                            case "IsForEmail":
                                confirmationpending.IsForEmail=reader.ReadContentAsString()!="0";
                                break;
                            case "ApptNum":
                                confirmationpending.ApptNum=Convert.ToInt64(reader.ReadContentAsString());
                                break;
                            case "PhonePat":
                                confirmationpending.PhonePat=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
                                break;
                            case "DateTimeConfirmExpire":
                                // Passing null as the format provider means the current culture is
                                // used, but the quoted literals fix the separators, so text such
                                // as "2020-01-31 08:05:00" parses the same way everywhere; text
                                // that does not match throws.
                                confirmationpending.DateTimeConfirmExpire=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy'-'MM'-'dd' 'HH':'mm':'ss",null);
                                break;
                            case "SecondsFromEntryToExpire":
                                confirmationpending.SecondsFromEntryToExpire=Convert.ToInt32(reader.ReadContentAsString());
                                break;
                            case "ShortGUID":
                                confirmationpending.ShortGUID=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
                                break;
                            case "ConfirmCode":
                                confirmationpending.ConfirmCode=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
                                break;
                            case "MsgTextToMobileTemplate":
                                confirmationpending.MsgTextToMobileTemplate=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
                                break;
                            case "MsgTextToMobile":
                                confirmationpending.MsgTextToMobile=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
                                break;
                            case "EmailSubjTemplate":
                                confirmationpending.EmailSubjTemplate=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
                                break;
                            case "EmailSubj":
                                confirmationpending.EmailSubj=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
                                break;
                            case "EmailTextTemplate":
                                confirmationpending.EmailTextTemplate=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
                                break;
                            case "EmailText":
                                confirmationpending.EmailText=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
                                break;
                            case "DateTimeEntryHQ":
                                confirmationpending.DateTimeEntryHQ=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy'-'MM'-'dd' 'HH':'mm':'ss",null);
                                break;
                            case "DateTimeRSVP":
                                confirmationpending.DateTimeRSVP=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy'-'MM'-'dd' 'HH':'mm':'ss",null);
                                break;
                            case "RSVPStatus":
                                // Parses the stored integer, then maps it back onto
                                // RSVPStatusCodes through the same ordinal helper used by
                                // FromDataTable.
                                confirmationpending.RSVPStatus=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<RSVPStatusCodes>();
                                break;
                            case "ResponseDescript":
                                confirmationpending.ResponseDescript=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
                                break;
                            case "GuidMessageToMobile":
                                confirmationpending.GuidMessageToMobile=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
                                break;
                        }
                    }
                }
            }
            return confirmationpending;
        }

        /// <summary>
        /// Rows are read by column name, so the DataTable's column order does not matter, but every
        /// column read below must exist for a row to be kept.
        /// </summary>
        public static List<TableTypes.ConfirmationPending> FromDataTable(DataTable dataTable) {
            List<TableTypes.ConfirmationPending> listConfirmationPendings=new List<TableTypes.ConfirmationPending>();
            // Each row gets its own try block so that one failing row is dropped without losing
            // the rows already converted or those after it; the returned list can therefore hold
            // fewer items than dataTable.Rows.Count.
            for(int i = 0;i<dataTable.Rows.Count;i++) {
                try {
                    TableTypes.ConfirmationPending confirmationpending=new TableTypes.ConfirmationPending();
                    // A DBNull value here makes Convert.ToInt64 throw InvalidCastException, which
                    // sends the whole row to the catch below.
                    confirmationpending.ConfirmationPendingNum=Convert.ToInt64(dataTable.Rows[i]["ConfirmationPendingNum"]);
                    confirmationpending.RegistrationKeyNum=Convert.ToInt64(dataTable.Rows[i]["RegistrationKeyNum"]);
                    confirmationpending.ClinicNum=Convert.ToInt64(dataTable.Rows[i]["ClinicNum"]);
                    // Goes through Int16 first so that numeric flags stored as 0/1 convert; any
                    // nonzero value, such as 2, becomes true.
                    confirmationpending.IsForSms=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsForSms"]));
                    confirmationpending.IsForEmail=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsForEmail"]));
                    confirmationpending.ApptNum=Convert.ToInt64(dataTable.Rows[i]["ApptNum"]);
                    // Convert.ToString turns DBNull into an empty string, so a null text column
                    // gives "" rather than null before the escapes are replaced.
                    confirmationpending.PhonePat=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["PhonePat"]));
                    // Dates are parsed from their string form by the shared SIn.DateT helper
                    // rather than read as DateTime values.
                    confirmationpending.DateTimeConfirmExpire=DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeConfirmExpire"]));
                    confirmationpending.SecondsFromEntryToExpire=Convert.ToInt32(dataTable.Rows[i]["SecondsFromEntryToExpire"]);
                    confirmationpending.ShortGUID=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ShortGUID"]));
                    confirmationpending.ConfirmCode=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ConfirmCode"]));
                    confirmationpending.MsgTextToMobileTemplate=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["MsgTextToMobileTemplate"]));
                    confirmationpending.MsgTextToMobile=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["MsgTextToMobile"]));
                    confirmationpending.EmailSubjTemplate=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["EmailSubjTemplate"]));
                    confirmationpending.EmailSubj=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["EmailSubj"]));
                    confirmationpending.EmailTextTemplate=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["EmailTextTemplate"]));
                    confirmationpending.EmailText=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["EmailText"]));
                    confirmationpending.DateTimeEntryHQ=DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeEntryHQ"]));
                    confirmationpending.DateTimeRSVP=DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeRSVP"]));
                    // The column holds the enum's integer ordinal; it is converted back with the
                    // same helper used in Deserialize.
                    confirmationpending.RSVPStatus=Convert.ToInt32(dataTable.Rows[i]["RSVPStatus"]).ToEnumFromOrdinal<RSVPStatusCodes>();
                    confirmationpending.ResponseDescript=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ResponseDescript"]));
                    confirmationpending.GuidMessageToMobile=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["GuidMessageToMobile"]));
                    // A record is added only after all 22 columns convert, so no partly filled
                    // record reaches the list.
                    listConfirmationPendings.Add(confirmationpending);
                }
                catch {
                    //A row in a SELECT * FROM TABLE could possibly be a different schema than what the current code (this file) expects.
                    //Especially after the addition of a table column or deletion of a table column.
                }
            }
            // An empty table, or one where every row failed, returns an empty list, not null.
            return listConfirmationPendings;
        }

        /// <summary>
        /// The optional tableName lets callers give the DataTable their own name; null or empty
        /// falls back to the record's type name.
        /// </summary>
        public static DataTable ListToTable(List<TableTypes.ConfirmationPending> listConfirmationPendings,string tableName="") {
            if(String.IsNullOrEmpty(tableName)) {
                tableName="ConfirmationPending";
            }
            // Columns are added without a type, so every column is string typed, and each value
            // below is stored as text made by the SOut helpers or as the raw field string.
            DataTable table=new DataTable(tableName);
            // These 22 columns use the same names FromDataTable reads, so a table built here can
            // be passed back to it; adding a field means adding it to both methods and to the XML
            // pair.
            table.Columns.Add("ConfirmationPendingNum");
            table.Columns.Add("RegistrationKeyNum");
            table.Columns.Add("ClinicNum");
            table.Columns.Add("IsForSms");
            table.Columns.Add("IsForEmail");
            table.Columns.Add("ApptNum");
            table.Columns.Add("PhonePat");
            table.Columns.Add("DateTimeConfirmExpire");
            table.Columns.Add("SecondsFromEntryToExpire");
            table.Columns.Add("ShortGUID");
            table.Columns.Add("ConfirmCode");
            table.Columns.Add("MsgTextToMobileTemplate");
            table.Columns.Add("MsgTextToMobile");
            table.Columns.Add("EmailSubjTemplate");
            table.Columns.Add("EmailSubj");
            table.Columns.Add("EmailTextTemplate");
            table.Columns.Add("EmailText");
            table.Columns.Add("DateTimeEntryHQ");
            table.Columns.Add("DateTimeRSVP");
            table.Columns.Add("RSVPStatus");
            table.Columns.Add("ResponseDescript");
            table.Columns.Add("GuidMessageToMobile");
            // Each record becomes one row, in list order, and an empty list yields a table with
            // the columns but no rows.
            foreach(TableTypes.ConfirmationPending confirmationpending in listConfirmationPendings) {
                // Rows.Add matches values to columns by position only, so this argument list must
                // follow the column order above exactly; one value out of place silently shifts
                // every later field into the wrong column.
                table.Rows.Add(DataConnectionBase.SOut.Long(confirmationpending.ConfirmationPendingNum),DataConnectionBase.SOut.Long(confirmationpending.RegistrationKeyNum),DataConnectionBase.SOut.Long(confirmationpending.ClinicNum)
                    ,DataConnectionBase.SOut.Bool(confirmationpending.IsForSms),DataConnectionBase.SOut.Bool(confirmationpending.IsForEmail)
                    ,DataConnectionBase.SOut.Long(confirmationpending.ApptNum),confirmationpending.PhonePat,DataConnectionBase.SOut.DateT(confirmationpending.DateTimeConfirmExpire,false)
                    ,DataConnectionBase.SOut.Int(confirmationpending.SecondsFromEntryToExpire),confirmationpending.ShortGUID,confirmationpending.ConfirmCode
                    ,confirmationpending.MsgTextToMobileTemplate,confirmationpending.MsgTextToMobile,confirmationpending.EmailSubjTemplate,confirmationpending.EmailSubj,confirmationpending.EmailTextTemplate
                    ,confirmationpending.EmailText,DataConnectionBase.SOut.DateT(confirmationpending.DateTimeEntryHQ,false),DataConnectionBase.SOut.DateT(confirmationpending.DateTimeRSVP,false)
                    ,DataConnectionBase.SOut.Int(confirmationpending.RSVPStatus.ToOrdinalFromEnum()),confirmationpending.ResponseDescript,confirmationpending.GuidMessageToMobile);
            }
            // The returned table holds only formatted text, unlike the typed values in the
            // records, so readers must convert it back, as FromDataTable does.
            return table;
        }
    }
}
