/*
 * Converts the ESignupFP table type to and from a hand-built XML string and to and from a
 * DataTable, with every method static and no shared state. Serialize writes one child element per
 * field in a fixed order: booleans as 1 or 0, EService and SignupStatus as integer ordinals,
 * SignupSource by name, doubles in en-US number format, and string fields passed through
 * EscapeForXml. Deserialize reverses this by matching element names, so child order does not
 * matter and unknown elements are ignored. FromDataTable builds objects from named columns, and
 * ListToTable writes the same fields into string columns in the same order as Serialize.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using DataConnectionBase;
using CalmeFen.Extensions;
using WeldaNex;

namespace CalmeFen.Serializing {
    public class ESignupFP {
        /// <summary>
        /// A null object becomes the self-closing root &lt;ESignupFPNull/&gt;, and Deserialize
        /// turns any self-closing root back into null, so null survives a round trip.
        /// </summary>
        public static string Serialize(CalmeFen.TableTypes.ESignupFP esignupfp) {
            StringBuilder strbuild=new StringBuilder();
            if(esignupfp==null) {
                strbuild.Append("<ESignupFPNull/>");
                return strbuild.ToString();
            }
            // The root element name is written here but never checked by Deserialize, which only
            // looks at child element names.
            strbuild.Append("<ESignupFP>");
            // Numeric keys are appended with StringBuilder's default formatting, and Deserialize
            // reads them back with Convert.ToInt64.
            strbuild.Append("<EServiceSignupNum>").Append(esignupfp.EServiceSignupNum).Append("</EServiceSignupNum>");
            strbuild.Append("<CustPatNum>").Append(esignupfp.CustPatNum).Append("</CustPatNum>");
            strbuild.Append("<RegistrationKeyNum>").Append(esignupfp.RegistrationKeyNum).Append("</RegistrationKeyNum>");
            strbuild.Append("<ClinicNum>").Append(esignupfp.ClinicNum).Append("</ClinicNum>");
            // Free-text fields go through EscapeForXml so characters such as < or & cannot break
            // the markup, and Deserialize undoes this with ReplaceEscapes.
            strbuild.Append("<ProcCode>").Append(SerializeStringEscapes.EscapeForXml(esignupfp.ProcCode)).Append("</ProcCode>");
            // Written as the integer from ToOrdinalFromEnum and read back with ToEnumFromOrdinal,
            // so the stored number is only meaningful while both conversions agree on the enum's
            // members.
            strbuild.Append("<EService>").Append(esignupfp.EService.ToOrdinalFromEnum()).Append("</EService>");
            strbuild.Append("<RepeatChargeNum>").Append(esignupfp.RepeatChargeNum).Append("</RepeatChargeNum>");
            // Booleans are written as 1 or 0. Deserialize treats any text other than "0" as true,
            // so a hand-edited "false" would read back as true.
            strbuild.Append("<HasExistingRepeatCharge>").Append(esignupfp.HasExistingRepeatCharge?1:0).Append("</HasExistingRepeatCharge>");
            strbuild.Append("<HasActiveRepeatCharge>").Append(esignupfp.HasActiveRepeatCharge?1:0).Append("</HasActiveRepeatCharge>");
            strbuild.Append("<HasExistingClinicChargeForSelf>").Append(esignupfp.HasExistingClinicChargeForSelf?1:0).Append("</HasExistingClinicChargeForSelf>");
            strbuild.Append("<HasExistingBundleChargeForSelf>").Append(esignupfp.HasExistingBundleChargeForSelf?1:0).Append("</HasExistingBundleChargeForSelf>");
            strbuild.Append("<HasExistingClinicChargeForOtherClinic>").Append(esignupfp.HasExistingClinicChargeForOtherClinic?1:0).Append("</HasExistingClinicChargeForOtherClinic>");
            strbuild.Append("<IsFreeWithSupport>").Append(esignupfp.IsFreeWithSupport?1:0).Append("</IsFreeWithSupport>");
            // The en-US number format keeps the decimal separator a period whatever the current
            // culture, so 12.5 is written as "12.5" and never as "12,5". Deserialize parses it
            // with the same format.
            strbuild.Append("<ChargeAmt>").Append(esignupfp.ChargeAmt.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append("</ChargeAmt>");
            strbuild.Append("<EServiceLabel>").Append(SerializeStringEscapes.EscapeForXml(esignupfp.EServiceLabel)).Append("</EServiceLabel>");
            strbuild.Append("<SpecialNote>").Append(SerializeStringEscapes.EscapeForXml(esignupfp.SpecialNote)).Append("</SpecialNote>");
            strbuild.Append("<MarketingDescription>").Append(SerializeStringEscapes.EscapeForXml(esignupfp.MarketingDescription)).Append("</MarketingDescription>");
            // Unlike EService, SignupSource is stored by member name through ToString, so renaming
            // a member makes older XML fail in Enum.Parse during Deserialize.
            strbuild.Append("<SignupSource>").Append(SerializeStringEscapes.EscapeForXml(esignupfp.SignupSource.ToString())).Append("</SignupSource>");
            strbuild.Append("<HostedUrl>").Append(SerializeStringEscapes.EscapeForXml(esignupfp.HostedUrl)).Append("</HostedUrl>");
            strbuild.Append("<HostedUrlPayment>").Append(SerializeStringEscapes.EscapeForXml(esignupfp.HostedUrlPayment)).Append("</HostedUrlPayment>");
            strbuild.Append("<SignupStatus>").Append(esignupfp.SignupStatus.ToOrdinalFromEnum()).Append("</SignupStatus>");
            strbuild.Append("<IsModified>").Append(esignupfp.IsModified?1:0).Append("</IsModified>");
            strbuild.Append("<IsSignupDesired>").Append(esignupfp.IsSignupDesired?1:0).Append("</IsSignupDesired>");
            strbuild.Append("<ChargeAmtZipwhip>").Append(esignupfp.ChargeAmtZipwhip.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append("</ChargeAmtZipwhip>");
            // The closing root tag must come last. Without it the XmlReader in Deserialize reaches
            // end of input before the root closes.
            strbuild.Append("</ESignupFP>");
            return strbuild.ToString();
        }

        /// <summary>
        /// Starts from a default-constructed object, so any field whose element is absent keeps its
        /// default value instead of causing an error.
        /// </summary>
        public static CalmeFen.TableTypes.ESignupFP Deserialize(string xml) {
            CalmeFen.TableTypes.ESignupFP esignupfp=new CalmeFen.TableTypes.ESignupFP();
            using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
                // Skips any declaration or whitespace and stops on the root element, so the
                // empty-element check below looks at the root itself.
                reader.MoveToContent();
                //Detect whether the XML is self-closing.
                if(reader.IsEmptyElement) {
                    return null;//To prevent next read loop, this indicates there isn't a message.
                }
                // The first Read moves past the root start tag, so only child elements reach the
                // switch. The loop then walks every node, skipping text, whitespace and end tags.
                while(reader.Read()) {
                    if(!reader.IsStartElement()) {
                        continue;
                    }
                    // The name is saved before the next Read because after that call the reader
                    // sits on the text node, where Name no longer gives the element name.
                    string nodeName=reader.Name;
                    reader.Read();//move to text
                    // Element names with no matching case fall through, so extra elements are
                    // ignored. The reader keeps going, and later nodes are still visited.
                    switch(nodeName){
                        case "EServiceSignupNum":
                            // Convert.ToInt64 throws on non-numeric text, and nothing in this
                            // method catches it, so a malformed number aborts the whole
                            // deserialize.
                            esignupfp.EServiceSignupNum=Convert.ToInt64(reader.ReadContentAsString());
                            break;
                        case "CustPatNum":
                            esignupfp.CustPatNum=Convert.ToInt64(reader.ReadContentAsString());
                            break;
                        case "RegistrationKeyNum":
                            esignupfp.RegistrationKeyNum=Convert.ToInt64(reader.ReadContentAsString());
                            break;
                        case "ClinicNum":
                            esignupfp.ClinicNum=Convert.ToInt64(reader.ReadContentAsString());
                            break;
                        case "ProcCode":
                            esignupfp.ProcCode=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
                            break;
                        case "EService":
                            // The parsed integer is mapped back through ToEnumFromOrdinal,
                            // matching the ToOrdinalFromEnum call in Serialize.
                            esignupfp.EService=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<eServiceCode>();
                            break;
                        case "RepeatChargeNum":
                            esignupfp.RepeatChargeNum=Convert.ToInt64(reader.ReadContentAsString());
                            break;
                        case "HasExistingRepeatCharge":
                            // Any value other than the exact text "0" counts as true, including
                            // "1" as written by Serialize.
                            esignupfp.HasExistingRepeatCharge=reader.ReadContentAsString()!="0";
                            break;
                        case "HasActiveRepeatCharge":
                            esignupfp.HasActiveRepeatCharge=reader.ReadContentAsString()!="0";
                            break;
                        case "HasExistingClinicChargeForSelf":
                            esignupfp.HasExistingClinicChargeForSelf=reader.ReadContentAsString()!="0";
                            break;
                        case "HasExistingBundleChargeForSelf":
                            esignupfp.HasExistingBundleChargeForSelf=reader.ReadContentAsString()!="0";
                            break;
                        case "HasExistingClinicChargeForOtherClinic":
                            esignupfp.HasExistingClinicChargeForOtherClinic=reader.ReadContentAsString()!="0";
                            break;
                        case "IsFreeWithSupport":
                            esignupfp.IsFreeWithSupport=reader.ReadContentAsString()!="0";
                            break;
                        case "ChargeAmt":
                            // Parsed with the same en-US format Serialize used, so "12.5" reads
                            // back as 12.5 even when the current culture uses a comma separator.
                            esignupfp.ChargeAmt=Convert.ToDouble(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
                            break;
                        case "EServiceLabel":
                            esignupfp.EServiceLabel=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
                            break;
                        case "SpecialNote":
                            esignupfp.SpecialNote=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
                            break;
                        case "MarketingDescription":
                            esignupfp.MarketingDescription=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
                            break;
                        case "SignupSource":
                            // The name is unescaped first and then matched by Enum.Parse, which is
                            // case-sensitive here and throws for a name the enum lacks.
                            esignupfp.SignupSource=(SignupSources)Enum.Parse(typeof(SignupSources),SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()));
                            break;
                        case "HostedUrl":
                            esignupfp.HostedUrl=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
                            break;
                        case "HostedUrlPayment":
                            esignupfp.HostedUrlPayment=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
                            break;
                        case "SignupStatus":
                            // Parsed with ToEnumFromOrdinal, the same mapping used for EService.
                            esignupfp.SignupStatus=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<SignupStatuses>();
                            break;
                        case "IsModified":
                            esignupfp.IsModified=reader.ReadContentAsString()!="0";
                            break;
                        case "IsSignupDesired":
                            esignupfp.IsSignupDesired=reader.ReadContentAsString()!="0";
                            break;
                        case "ChargeAmtZipwhip":
                            // Same en-US parsing as ChargeAmt, mirroring how Serialize wrote this
                            // field.
                            esignupfp.ChargeAmtZipwhip=Convert.ToDouble(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
                            break;
                    }
                }
            }
            // Returns the filled object. Only the self-closing root case above returns null.
            return esignupfp;
        }

        ///<summary>Used to convert data to a list of objects.  The supplied DataTable must include a column for each field.
        ///Rows that cannot be converted are skipped.</summary>
        public static List<CalmeFen.TableTypes.ESignupFP> FromDataTable(DataTable dataTable) {
            //No need to check RemotingRole; no call to db.
            List<CalmeFen.TableTypes.ESignupFP> list_eSignupFPs=new List<CalmeFen.TableTypes.ESignupFP>();
            // Each row is converted inside its own try, so one bad row is dropped without
            // affecting the others.
            for(int i=0;i<dataTable.Rows.Count;i++) {
                try {
                    // A new object per row means a partly filled object from a failed row is never
                    // added.
                    CalmeFen.TableTypes.ESignupFP ESF=new CalmeFen.TableTypes.ESignupFP();
                    // A missing column makes the row indexer throw, and the empty catch swallows
                    // it. A table lacking any listed column therefore yields an empty list rather
                    // than an error.
                    ESF.EServiceSignupNum=Convert.ToInt64(dataTable.Rows[i]["EServiceSignupNum"]);
                    ESF.CustPatNum=Convert.ToInt64(dataTable.Rows[i]["CustPatNum"]);
                    ESF.RegistrationKeyNum=Convert.ToInt64(dataTable.Rows[i]["RegistrationKeyNum"]);
                    ESF.ClinicNum=Convert.ToInt64(dataTable.Rows[i]["ClinicNum"]);
                    // Text columns are unescaped with ReplaceEscapes on the way in. ListToTable
                    // adds the same fields without escaping.
                    ESF.ProcCode=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ProcCode"]));
                    ESF.EService=Convert.ToInt32(dataTable.Rows[i]["EService"]).ToEnumFromOrdinal<eServiceCode>();
                    ESF.RepeatChargeNum=Convert.ToInt64(dataTable.Rows[i]["RepeatChargeNum"]);
                    // Booleans pass through Int16 first, so numeric text such as "1" or "0" works
                    // and any nonzero value is true. Text such as "True" fails ToInt16 and the row
                    // is skipped.
                    ESF.HasExistingRepeatCharge=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["HasExistingRepeatCharge"]));
                    ESF.HasActiveRepeatCharge=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["HasActiveRepeatCharge"]));
                    ESF.HasExistingClinicChargeForSelf=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["HasExistingClinicChargeForSelf"]));
                    ESF.HasExistingBundleChargeForSelf=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["HasExistingBundleChargeForSelf"]));
                    ESF.HasExistingClinicChargeForOtherClinic=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["HasExistingClinicChargeForOtherClinic"]));
                    ESF.IsFreeWithSupport=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsFreeWithSupport"]));
                    ESF.ChargeAmt=Convert.ToDouble(dataTable.Rows[i]["ChargeAmt"]);
                    ESF.EServiceLabel=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["EServiceLabel"]));
                    ESF.SpecialNote=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["SpecialNote"]));
                    ESF.MarketingDescription=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["MarketingDescription"]));
                    // SignupSource is parsed by name. A cell holding an unknown name throws and
                    // the row is skipped.
                    ESF.SignupSource=(SignupSources)Enum.Parse(typeof(SignupSources),SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["SignupSource"])));
                    ESF.HostedUrl=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["HostedUrl"]));
                    ESF.HostedUrlPayment=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["HostedUrlPayment"]));
                    ESF.SignupStatus=Convert.ToInt32(dataTable.Rows[i]["SignupStatus"]).ToEnumFromOrdinal<SignupStatuses>();
                    ESF.IsModified=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsModified"]));
                    ESF.IsSignupDesired=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["IsSignupDesired"]));
                    ESF.ChargeAmtZipwhip=Convert.ToDouble(dataTable.Rows[i]["ChargeAmtZipwhip"]);
                    // A row is added only after every field has converted, so the result can be
                    // shorter than the table but never holds partial objects.
                    list_eSignupFPs.Add(ESF);
                }
                catch { }
            }
            return list_eSignupFPs;
        }

        ///<summary>Converts the supplied list of objects into a DataTable.</summary>
        public static DataTable ListToTable(List<CalmeFen.TableTypes.ESignupFP> listESignupFPs,string tableName="") {
            //No need to check RemotingRole; no call to db.
            if(string.IsNullOrEmpty(tableName)) {
                // A null or empty name falls back to the type name, so the caller can leave the
                // argument out.
                tableName="ESignupFP";
            }
            DataTable table=new DataTable(tableName);
            // Columns are added by name only, which makes every column a string column. The typed
            // values passed to Rows.Add below are stored as text.
            table.Columns.Add("EServiceSignupNum");
            table.Columns.Add("CustPatNum");
            table.Columns.Add("RegistrationKeyNum");
            table.Columns.Add("ClinicNum");
            table.Columns.Add("ProcCode");
            table.Columns.Add("EService");
            table.Columns.Add("RepeatChargeNum");
            table.Columns.Add("HasExistingRepeatCharge");
            table.Columns.Add("HasActiveRepeatCharge");
            table.Columns.Add("HasExistingClinicChargeForSelf");
            table.Columns.Add("HasExistingBundleChargeForSelf");
            table.Columns.Add("HasExistingClinicChargeForOtherClinic");
            table.Columns.Add("IsFreeWithSupport");
            table.Columns.Add("ChargeAmt");
            table.Columns.Add("EServiceLabel");
            table.Columns.Add("SpecialNote");
            table.Columns.Add("MarketingDescription");
            table.Columns.Add("SignupSource");
            table.Columns.Add("HostedUrl");
            table.Columns.Add("HostedUrlPayment");
            table.Columns.Add("SignupStatus");
            table.Columns.Add("IsModified");
            table.Columns.Add("IsSignupDesired");
            table.Columns.Add("ChargeAmtZipwhip");
            // Rows.Add matches values to columns by position, so this argument list must stay in
            // the same order as the Columns.Add calls above.
            foreach(CalmeFen.TableTypes.ESignupFP eSignupFP in listESignupFPs) {
                // Numeric, boolean and enum fields are formatted through SOut helpers, and enum
                // fields go through ToOrdinalFromEnum first, matching the integer form
                // FromDataTable reads.
                table.Rows.Add(SOut.Long(eSignupFP.EServiceSignupNum),
                    SOut.Long(eSignupFP.CustPatNum),
                    SOut.Long(eSignupFP.RegistrationKeyNum),
                    SOut.Long(eSignupFP.ClinicNum),
                    eSignupFP.ProcCode,
                    SOut.Int(eSignupFP.EService.ToOrdinalFromEnum()),
                    SOut.Long(eSignupFP.RepeatChargeNum),
                    SOut.Bool(eSignupFP.HasExistingRepeatCharge),
                    SOut.Bool(eSignupFP.HasActiveRepeatCharge),
                    SOut.Bool(eSignupFP.HasExistingClinicChargeForSelf),
                    SOut.Bool(eSignupFP.HasExistingBundleChargeForSelf),
                    SOut.Bool(eSignupFP.HasExistingClinicChargeForOtherClinic),
                    SOut.Bool(eSignupFP.IsFreeWithSupport),
                    SOut.Double(eSignupFP.ChargeAmt,true),
                    eSignupFP.EServiceLabel,
                    eSignupFP.SpecialNote,
                    eSignupFP.MarketingDescription,
                    eSignupFP.SignupSource.ToString(),
                    eSignupFP.HostedUrl,
                    eSignupFP.HostedUrlPayment,
                    SOut.Int(eSignupFP.SignupStatus.ToOrdinalFromEnum()),
                    SOut.Bool(eSignupFP.IsModified),
                    SOut.Bool(eSignupFP.IsSignupDesired),
                    SOut.Double(eSignupFP.ChargeAmtZipwhip,true));
            }
            // The returned table has one row per list item, in list order.
            return table;
        }
    }
}
