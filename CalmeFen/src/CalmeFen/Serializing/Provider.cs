/*
 * Converts provider objects to and from two forms: an XML string with one child element per field,
 * and a DataTable with one row per provider and one column per field. Serialize and Deserialize
 * form a pair matched by element name, with a null provider written as a self-closing root and
 * read back as null. FromDataTable builds objects from rows by column name, and ListToTable builds
 * a table whose column names are the ones FromDataTable reads. All methods are static and share no
 * state, so they can be called in any order. The same field list is repeated in all four methods,
 * so a field added to one must be added to the other three.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using WeldaNex;
using DataConnectionBase;
using CalmeFen.Extensions;

namespace CalmeFen.Serializing {
    public class Provider {
        /// <summary>
        /// Builds the markup by hand with a StringBuilder, not an XML writer, so no declaration is
        /// written and the text inside each element depends only on the encoding done here. Field
        /// order means nothing to Deserialize, which matches by name. Each tag name must equal a
        /// case label there, or that value is ignored on read.
        /// </summary>
        public static string Serialize(WeldaNex.Provider provider) {
            StringBuilder sb=new StringBuilder();
            // Writes only the self-closing root, which Deserialize turns back into null.
            if(provider==null) {
                sb.Append(@"<WeldaNex.Provider />");
            }
            else {
                sb.Append(@"<WeldaNex.Provider>");
                // Numeric fields go through StringBuilder.Append with no escaping, since digits
                // and a minus sign cannot break the markup.
                sb.Append(@"<ProvNum>").Append(provider.ProvNum).Append(@"</ProvNum>");
                // String fields pass through EscapeForXml here and through ReplaceEscapes in
                // Deserialize and FromDataTable. A change to one side of that pair must be
                // mirrored on the other, or text will not round trip.
                sb.Append(@"<Abbr>").Append(SerializeStringEscapes.EscapeForXml(provider.Abbr)).Append(@"</Abbr>");
                sb.Append(@"<ItemOrder>").Append(provider.ItemOrder).Append(@"</ItemOrder>");
                sb.Append(@"<LName>").Append(SerializeStringEscapes.EscapeForXml(provider.LName)).Append(@"</LName>");
                sb.Append(@"<FName>").Append(SerializeStringEscapes.EscapeForXml(provider.FName)).Append(@"</FName>");
                sb.Append(@"<MI>").Append(SerializeStringEscapes.EscapeForXml(provider.MI)).Append(@"</MI>");
                sb.Append(@"<Suffix>").Append(SerializeStringEscapes.EscapeForXml(provider.Suffix)).Append(@"</Suffix>");
                sb.Append(@"<FeeSched>").Append(provider.FeeSched).Append(@"</FeeSched>");
                sb.Append(@"<Specialty>").Append(provider.Specialty).Append(@"</Specialty>");
                sb.Append(@"<SSN>").Append(SerializeStringEscapes.EscapeForXml(provider.SSN)).Append(@"</SSN>");
                sb.Append(@"<StateLicense>").Append(SerializeStringEscapes.EscapeForXml(provider.StateLicense)).Append(@"</StateLicense>");
                sb.Append(@"<DEANum>").Append(SerializeStringEscapes.EscapeForXml(provider.DEANum)).Append(@"</DEANum>");
                // Flags are written as 1 or 0. Deserialize reads any text other than exactly 0 as
                // true.
                sb.Append(@"<IsSecondary>").Append(provider.IsSecondary ? 1 : 0).Append(@"</IsSecondary>");
                // Colors are stored as the signed 32-bit ARGB value, so opaque red (alpha 255, red
                // 255) becomes -65536. Color.FromArgb rebuilds the same ARGB value on read, but
                // the result is not a named color even when the source was one.
                sb.Append(@"<ProvColor>").Append(provider.ProvColor.ToArgb()).Append(@"</ProvColor>");
                sb.Append(@"<IsHidden>").Append(provider.IsHidden ? 1 : 0).Append(@"</IsHidden>");
                sb.Append(@"<UsingTIN>").Append(provider.UsingTIN ? 1 : 0).Append(@"</UsingTIN>");
                sb.Append(@"<BlueCrossID>").Append(SerializeStringEscapes.EscapeForXml(provider.BlueCrossID)).Append(@"</BlueCrossID>");
                sb.Append(@"<SigOnFile>").Append(provider.SigOnFile ? 1 : 0).Append(@"</SigOnFile>");
                sb.Append(@"<MedicaidID>").Append(SerializeStringEscapes.EscapeForXml(provider.MedicaidID)).Append(@"</MedicaidID>");
                sb.Append(@"<OutlineColor>").Append(provider.OutlineColor.ToArgb()).Append(@"</OutlineColor>");
                sb.Append(@"<SchoolClassNum>").Append(provider.SchoolClassNum).Append(@"</SchoolClassNum>");
                sb.Append(@"<NationalProvID>").Append(SerializeStringEscapes.EscapeForXml(provider.NationalProvID)).Append(@"</NationalProvID>");
                sb.Append(@"<CanadianOfficeNum>").Append(SerializeStringEscapes.EscapeForXml(provider.CanadianOfficeNum)).Append(@"</CanadianOfficeNum>");
                // Dates use the fixed yyyyMMddHHmmss pattern that Deserialize hands to ParseExact.
                // Fractions of a second are dropped, so a time of 14:05:09.750 comes back as
                // 14:05:09.
                sb.Append(@"<DateTStamp>").Append(provider.DateTStamp.ToString("yyyyMMddHHmmss")).Append(@"</DateTStamp>");
                sb.Append(@"<AnesthProvType>").Append(provider.AnesthProvType).Append(@"</AnesthProvType>");
                sb.Append(@"<TaxonomyCodeOverride>").Append(SerializeStringEscapes.EscapeForXml(provider.TaxonomyCodeOverride)).Append(@"</TaxonomyCodeOverride>");
                sb.Append(@"<IsCDAnet>").Append(provider.IsCDAnet ? 1 : 0).Append(@"</IsCDAnet>");
                sb.Append(@"<EcwID>").Append(SerializeStringEscapes.EscapeForXml(provider.EcwID)).Append(@"</EcwID>");
                sb.Append(@"<StateRxID>").Append(SerializeStringEscapes.EscapeForXml(provider.StateRxID)).Append(@"</StateRxID>");
                sb.Append(@"<IsNotPerson>").Append(provider.IsNotPerson ? 1 : 0).Append(@"</IsNotPerson>");
                sb.Append(@"<StateWhereLicensed>").Append(SerializeStringEscapes.EscapeForXml(provider.StateWhereLicensed)).Append(@"</StateWhereLicensed>");
                sb.Append(@"<EmailAddressNum>").Append(provider.EmailAddressNum).Append(@"</EmailAddressNum>");
                sb.Append(@"<IsInstructor>").Append(provider.IsInstructor ? 1 : 0).Append(@"</IsInstructor>");
                sb.Append(@"<EhrMuStage>").Append(provider.EhrMuStage).Append(@"</EhrMuStage>");
                sb.Append(@"<ProvNumBillingOverride>").Append(provider.ProvNumBillingOverride).Append(@"</ProvNumBillingOverride>");
                sb.Append(@"<CustomID>").Append(SerializeStringEscapes.EscapeForXml(provider.CustomID)).Append(@"</CustomID>");
                // Enums are written as an ordinal through ToOrdinalFromEnum and read back with
                // ToEnumFromOrdinal, both here and in the DataTable methods, so those two calls
                // must stay paired.
                sb.Append(@"<ProvStatus>").Append(provider.ProvStatus.ToOrdinalFromEnum()).Append(@"</ProvStatus>");
                sb.Append(@"<IsHiddenReport>").Append(provider.IsHiddenReport ? 1 : 0).Append(@"</IsHiddenReport>");
                sb.Append(@"<IsErxEnabled>").Append(provider.IsErxEnabled.ToOrdinalFromEnum()).Append(@"</IsErxEnabled>");
                sb.Append(@"<SchedNote>").Append(SerializeStringEscapes.EscapeForXml(provider.SchedNote)).Append(@"</SchedNote>");
                sb.Append(@"<Birthdate>").Append(provider.Birthdate.ToString("yyyyMMddHHmmss")).Append(@"</Birthdate>");
                sb.Append(@"<WebSchedDescript>").Append(SerializeStringEscapes.EscapeForXml(provider.WebSchedDescript)).Append(@"</WebSchedDescript>");
                sb.Append(@"<WebSchedImageLocation>").Append(SerializeStringEscapes.EscapeForXml(provider.WebSchedImageLocation)).Append(@"</WebSchedImageLocation>");
                // The en-US number format fixes the decimal separator as a period. A value of
                // 125.5 is written as 125.5 even on a machine whose culture uses a comma, and
                // Deserialize parses it with the same format.
                sb.Append(@"<HourlyProdGoalAmt>").Append(provider.HourlyProdGoalAmt.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append(@"</HourlyProdGoalAmt>");
                sb.Append(@"<DateTerm>").Append(provider.DateTerm.ToString("yyyyMMddHHmmss")).Append(@"</DateTerm>");
                sb.Append(@"</WeldaNex.Provider>");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Accepts any root element name and checks only child names. Fields whose elements are
        /// missing keep the defaults of a new Provider. Elements may come in any order, names with
        /// no matching case are passed over, and when a name appears twice the later value wins. A
        /// number, date or color that fails to convert throws out of this method, because nothing
        /// here catches it.
        /// </summary>
        public static WeldaNex.Provider Deserialize(string xml) {
            WeldaNex.Provider provider=new WeldaNex.Provider();
            // A null xml string throws from the StringReader constructor before any parsing
            // starts.
            using(XmlReader reader = XmlReader.Create(new StringReader(xml))) {
                // Skips any declaration, comments and whitespace, so the root element is the
                // current node when IsEmptyElement is tested.
                reader.MoveToContent();
                // A self-closing root such as <WeldaNex.Provider /> is what Serialize
                // writes for a null provider, so this returns null to keep that round trip. An
                // open root with no children instead gives a new Provider with default values.
                if(reader.IsEmptyElement) {
                    return null;
                }
                // Each useful pass handles one child. IsStartElement also steps over whitespace.
                // The name is captured before Read moves the reader onto the element's text, and
                // ReadContentAsString then consumes that text, leaving the reader at the closing
                // tag for the next Read to pass.
                while(reader.Read()) {
                    if(reader.IsStartElement()) {
                        string name=reader.Name;
                        // This Read assumes the next node is the element's own text, which holds
                        // for the open-and-close form Serialize writes. Children must keep that
                        // form rather than a self-closing tag.
                        reader.Read();
                        switch(name) {
                            case("ProvNum"): provider.ProvNum = Convert.ToInt64(reader.ReadContentAsString()); break;
                            case("Abbr"): provider.Abbr = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()); break;
                            case("ItemOrder"): provider.ItemOrder = Convert.ToInt32(reader.ReadContentAsString()); break;
                            case("LName"): provider.LName = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()); break;
                            case("FName"): provider.FName = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()); break;
                            case("MI"): provider.MI = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()); break;
                            case("Suffix"): provider.Suffix = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()); break;
                            case("FeeSched"): provider.FeeSched = Convert.ToInt64(reader.ReadContentAsString()); break;
                            case("Specialty"): provider.Specialty = Convert.ToInt64(reader.ReadContentAsString()); break;
                            case("SSN"): provider.SSN = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()); break;
                            case("StateLicense"): provider.StateLicense = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()); break;
                            case("DEANum"): provider.DEANum = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()); break;
                            // Any text other than exactly 0 sets the flag, so 1 reads as true and
                            // only 0 reads as false.
                            case("IsSecondary"): provider.IsSecondary = reader.ReadContentAsString()!="0"; break;
                            case("ProvColor"): provider.ProvColor = Color.FromArgb(Convert.ToInt32(reader.ReadContentAsString())); break;
                            case("IsHidden"): provider.IsHidden = reader.ReadContentAsString()!="0"; break;
                            case("UsingTIN"): provider.UsingTIN = reader.ReadContentAsString()!="0"; break;
                            case("BlueCrossID"): provider.BlueCrossID = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()); break;
                            case("SigOnFile"): provider.SigOnFile = reader.ReadContentAsString()!="0"; break;
                            case("MedicaidID"): provider.MedicaidID = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()); break;
                            case("OutlineColor"): provider.OutlineColor = Color.FromArgb(Convert.ToInt32(reader.ReadContentAsString())); break;
                            case("SchoolClassNum"): provider.SchoolClassNum = Convert.ToInt64(reader.ReadContentAsString()); break;
                            case("NationalProvID"): provider.NationalProvID = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()); break;
                            case("CanadianOfficeNum"): provider.CanadianOfficeNum = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()); break;
                            // The text must match the 14-digit pattern exactly. Any other form
                            // raises a FormatException that reaches the caller.
                            case("DateTStamp"): provider.DateTStamp = DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMddHHmmss",null); break;
                            case("AnesthProvType"): provider.AnesthProvType = Convert.ToInt64(reader.ReadContentAsString()); break;
                            case("TaxonomyCodeOverride"): provider.TaxonomyCodeOverride = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()); break;
                            case("IsCDAnet"): provider.IsCDAnet = reader.ReadContentAsString()!="0"; break;
                            case("EcwID"): provider.EcwID = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()); break;
                            case("StateRxID"): provider.StateRxID = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()); break;
                            case("IsNotPerson"): provider.IsNotPerson = reader.ReadContentAsString()!="0"; break;
                            case("StateWhereLicensed"): provider.StateWhereLicensed = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()); break;
                            case("EmailAddressNum"): provider.EmailAddressNum = Convert.ToInt64(reader.ReadContentAsString()); break;
                            case("IsInstructor"): provider.IsInstructor = reader.ReadContentAsString()!="0"; break;
                            case("EhrMuStage"): provider.EhrMuStage = Convert.ToInt32(reader.ReadContentAsString()); break;
                            case("ProvNumBillingOverride"): provider.ProvNumBillingOverride = Convert.ToInt64(reader.ReadContentAsString()); break;
                            case("CustomID"): provider.CustomID = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()); break;
                            case("ProvStatus"): provider.ProvStatus = Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<WeldaNex.ProviderStatus>(); break;
                            case("IsHiddenReport"): provider.IsHiddenReport = reader.ReadContentAsString()!="0"; break;
                            case("IsErxEnabled"): provider.IsErxEnabled = Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<WeldaNex.ErxEnabledStatus>(); break;
                            case("SchedNote"): provider.SchedNote = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()); break;
                            case("Birthdate"): provider.Birthdate = DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMddHHmmss",null); break;
                            case("WebSchedDescript"): provider.WebSchedDescript = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()); break;
                            case("WebSchedImageLocation"): provider.WebSchedImageLocation = SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()); break;
                            case("HourlyProdGoalAmt"): provider.HourlyProdGoalAmt = Convert.ToDouble(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat); break;
                            case("DateTerm"): provider.DateTerm = DateTime.ParseExact(reader.ReadContentAsString(),"yyyyMMddHHmmss",null); break;
                        }
                    }
                }
            }
            return provider;
        }

        /// <summary>
        /// Reads each row's columns by name and does not check column types. Each row is built
        /// inside its own try, so a row with a missing column, a DBNull in a numeric column or text
        /// that won't convert is left out while the loop moves on. The returned list can therefore
        /// be shorter than the row count, and it gives no sign of which rows were dropped. The
        /// table itself must not be null, because Rows is read outside the try.
        /// </summary>
        public static List<WeldaNex.Provider> FromDataTable(DataTable dataTable) {
            List<WeldaNex.Provider> providerList=new List<WeldaNex.Provider>();
            for(int i=0;i<dataTable.Rows.Count;i++) {
                try {
                    WeldaNex.Provider provider = new WeldaNex.Provider();
                    provider.ProvNum = Convert.ToInt64(dataTable.Rows[i]["ProvNum"]);
                    // Convert.ToString turns DBNull into an empty string, so a null text column
                    // yields an empty string instead of dropping the row.
                    provider.Abbr = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Abbr"]));
                    provider.ItemOrder = Convert.ToInt32(dataTable.Rows[i]["ItemOrder"]);
                    provider.LName = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["LName"]));
                    provider.FName = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["FName"]));
                    provider.MI = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["MI"]));
                    provider.Suffix = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Suffix"]));
                    provider.FeeSched = Convert.ToInt64(dataTable.Rows[i]["FeeSched"]);
                    provider.Specialty = Convert.ToInt64(dataTable.Rows[i]["Specialty"]);
                    provider.SSN = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["SSN"]));
                    provider.StateLicense = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["StateLicense"]));
                    provider.DEANum = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["DEANum"]));
                    // Flags go through Int16 and then Convert.ToBoolean, which gives false for 0
                    // and true for any other number. Text such as "1" converts, but "True" fails
                    // the Int16 step and drops the whole row.
                    provider.IsSecondary = Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsSecondary"]));
                    // Color columns are expected to hold the signed ARGB integer, the same value
                    // ListToTable and Serialize produce.
                    provider.ProvColor = Color.FromArgb(Convert.ToInt32(dataTable.Rows[i]["ProvColor"]));
                    provider.IsHidden = Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsHidden"]));
                    provider.UsingTIN = Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["UsingTIN"]));
                    provider.BlueCrossID = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["BlueCrossID"]));
                    provider.SigOnFile = Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["SigOnFile"]));
                    provider.MedicaidID = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["MedicaidID"]));
                    provider.OutlineColor = Color.FromArgb(Convert.ToInt32(dataTable.Rows[i]["OutlineColor"]));
                    provider.SchoolClassNum = Convert.ToInt64(dataTable.Rows[i]["SchoolClassNum"]);
                    provider.NationalProvID = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["NationalProvID"]));
                    provider.CanadianOfficeNum = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["CanadianOfficeNum"]));
                    provider.DateTStamp = SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTStamp"]));
                    provider.AnesthProvType = Convert.ToInt64(dataTable.Rows[i]["AnesthProvType"]);
                    provider.TaxonomyCodeOverride = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["TaxonomyCodeOverride"]));
                    provider.IsCDAnet = Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsCDAnet"]));
                    provider.EcwID = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["EcwID"]));
                    provider.StateRxID = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["StateRxID"]));
                    provider.IsNotPerson = Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsNotPerson"]));
                    provider.StateWhereLicensed = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["StateWhereLicensed"]));
                    provider.EmailAddressNum = Convert.ToInt64(dataTable.Rows[i]["EmailAddressNum"]);
                    provider.IsInstructor = Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsInstructor"]));
                    provider.EhrMuStage = Convert.ToInt32(dataTable.Rows[i]["EhrMuStage"]);
                    provider.ProvNumBillingOverride = Convert.ToInt64(dataTable.Rows[i]["ProvNumBillingOverride"]);
                    provider.CustomID = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["CustomID"]));
                    // The stored ordinal is read as Int32 and mapped back with ToEnumFromOrdinal,
                    // the partner of the ToOrdinalFromEnum call used in ListToTable.
                    provider.ProvStatus = Convert.ToInt32(dataTable.Rows[i]["ProvStatus"]).ToEnumFromOrdinal<WeldaNex.ProviderStatus>();
                    provider.IsHiddenReport = Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsHiddenReport"]));
                    provider.IsErxEnabled = Convert.ToInt32(dataTable.Rows[i]["IsErxEnabled"]).ToEnumFromOrdinal<WeldaNex.ErxEnabledStatus>();
                    provider.SchedNote = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["SchedNote"]));
                    provider.Birthdate = SIn.DateT(Convert.ToString(dataTable.Rows[i]["Birthdate"]));
                    provider.WebSchedDescript = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["WebSchedDescript"]));
                    provider.WebSchedImageLocation = SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["WebSchedImageLocation"]));
                    provider.HourlyProdGoalAmt = Convert.ToDouble(dataTable.Rows[i]["HourlyProdGoalAmt"]);
                    provider.DateTerm = SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTerm"]));
                    // Add comes last, so a row is kept only if every field above converted. A
                    // half-filled provider never reaches the list.
                    providerList.Add(provider);
                }
                catch {
                    //Skip corrupt rows.
                }
            }
            return providerList;
        } 

        /// <summary>
        /// Names the table after tableName, or Provider when that is null or empty, and gives it
        /// one column per field under the names FromDataTable reads. Columns are added without a
        /// type, which makes each of them a string column, and each provider becomes one row. An
        /// empty list gives a table with all columns and no rows, while a null list throws at the
        /// foreach.
        /// </summary>
        public static DataTable ListToTable(List<WeldaNex.Provider> listProviders,string tableName="") {
            if(string.IsNullOrEmpty(tableName)) {
                tableName="Provider";
            }
            DataTable table=new DataTable(tableName);
            table.Columns.Add("ProvNum");
            table.Columns.Add("Abbr");
            table.Columns.Add("ItemOrder");
            table.Columns.Add("LName");
            table.Columns.Add("FName");
            table.Columns.Add("MI");
            table.Columns.Add("Suffix");
            table.Columns.Add("FeeSched");
            table.Columns.Add("Specialty");
            table.Columns.Add("SSN");
            table.Columns.Add("StateLicense");
            table.Columns.Add("DEANum");
            table.Columns.Add("IsSecondary");
            table.Columns.Add("ProvColor");
            table.Columns.Add("IsHidden");
            table.Columns.Add("UsingTIN");
            table.Columns.Add("BlueCrossID");
            table.Columns.Add("SigOnFile");
            table.Columns.Add("MedicaidID");
            table.Columns.Add("OutlineColor");
            table.Columns.Add("SchoolClassNum");
            table.Columns.Add("NationalProvID");
            table.Columns.Add("CanadianOfficeNum");
            table.Columns.Add("DateTStamp");
            table.Columns.Add("AnesthProvType");
            table.Columns.Add("TaxonomyCodeOverride");
            table.Columns.Add("IsCDAnet");
            table.Columns.Add("EcwID");
            table.Columns.Add("StateRxID");
            table.Columns.Add("IsNotPerson");
            table.Columns.Add("StateWhereLicensed");
            table.Columns.Add("EmailAddressNum");
            table.Columns.Add("IsInstructor");
            table.Columns.Add("EhrMuStage");
            table.Columns.Add("ProvNumBillingOverride");
            table.Columns.Add("CustomID");
            table.Columns.Add("ProvStatus");
            table.Columns.Add("IsHiddenReport");
            table.Columns.Add("IsErxEnabled");
            table.Columns.Add("SchedNote");
            table.Columns.Add("Birthdate");
            table.Columns.Add("WebSchedDescript");
            table.Columns.Add("WebSchedImageLocation");
            table.Columns.Add("HourlyProdGoalAmt");
            table.Columns.Add("DateTerm");
            foreach(WeldaNex.Provider p in listProviders) {
                // Rows.Add maps values by position, not by name, so this array must list fields in
                // exactly the column order above. A missing or shifted value lands under the wrong
                // column header, and an extra value makes the call throw. String fields go in as
                // they are, with no call to EscapeForXml.
                table.Rows.Add(new object[] {
                    SOut.Long(p.ProvNum),
                    p.Abbr,
                    SOut.Int(p.ItemOrder),
                    p.LName,
                    p.FName,
                    p.MI,
                    p.Suffix,
                    SOut.Long(p.FeeSched),
                    SOut.Long(p.Specialty),
                    p.SSN,
                    p.StateLicense,
                    p.DEANum,
                    SOut.Bool(p.IsSecondary),
                    SOut.Int(p.ProvColor.ToArgb()),
                    SOut.Bool(p.IsHidden),
                    SOut.Bool(p.UsingTIN),
                    p.BlueCrossID,
                    SOut.Bool(p.SigOnFile),
                    p.MedicaidID,
                    SOut.Int(p.OutlineColor.ToArgb()),
                    SOut.Long(p.SchoolClassNum),
                    p.NationalProvID,
                    p.CanadianOfficeNum,
                    SOut.DateT(p.DateTStamp,false),
                    SOut.Long(p.AnesthProvType),
                    p.TaxonomyCodeOverride,
                    SOut.Bool(p.IsCDAnet),
                    p.EcwID,
                    p.StateRxID,
                    SOut.Bool(p.IsNotPerson),
                    p.StateWhereLicensed,
                    SOut.Long(p.EmailAddressNum),
                    SOut.Bool(p.IsInstructor),
                    SOut.Int(p.EhrMuStage),
                    SOut.Long(p.ProvNumBillingOverride),
                    p.CustomID,
                    SOut.Int(p.ProvStatus.ToOrdinalFromEnum()),
                    SOut.Bool(p.IsHiddenReport),
                    SOut.Int(p.IsErxEnabled.ToOrdinalFromEnum()),
                    p.SchedNote,
                    SOut.DateT(p.Birthdate,false),
                    p.WebSchedDescript,
                    p.WebSchedImageLocation,
                    SOut.Double(p.HourlyProdGoalAmt,true),
                    SOut.DateT(p.DateTerm,false),
                });
            }
            return table;
        }
    }

}
