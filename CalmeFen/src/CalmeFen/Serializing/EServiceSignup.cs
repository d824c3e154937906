/*
 * Converts an EServiceSignup record between three forms: an XML string for transfer, the object
 * itself, and a DataTable. Serialize and Deserialize are a pair. Each field becomes a child
 * element named after the field, dates use the fixed pattern yyyy-MM-dd HH:mm:ss, and enums are
 * written by name. Notes and the enum names pass through SerializeStringEscapes on the way out and
 * back in. A null object becomes the self-closing root, which Deserialize turns back into null.
 * FromDataTable and ListToTable are the table pair and use the same thirteen column names, so
 * renaming a column in one means renaming it in the other.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web;
using System.Data;
using WeldaNex;
using System.Xml;
using WeldaNex.Crud;

namespace CalmeFen.Serializing{
    /// <summary>
    /// Holds only static methods and keeps no state, so its methods can be called in any order and
    /// from any caller.
    /// </summary>
    public class EServiceSignup {
        ///<summary>Serialize the object into an xml string so that it can be transfered to the client and deserialized.</summary>
        public static String Serialize(CalmeFen.TableTypes.EServiceSignup eservicesignup) {
            System.Text.StringBuilder strbuild = new System.Text.StringBuilder();
            // A null record is written as the self-closing root, the one shape Deserialize maps
            // back to null.
            if (eservicesignup==null) {
                strbuild.Append(@"<EServiceSignup/>");
                return strbuild.ToString();
            }
            strbuild.Append("<EServiceSignup>");		
            // Numeric fields are appended as plain digits with no escaping, since digits and a
            // minus sign need none.
            strbuild.Append("<EServiceSignupNum>").Append(eservicesignup.EServiceSignupNum).Append("</EServiceSignupNum>");		
            strbuild.Append("<CustPatNum>").Append(eservicesignup.CustPatNum).Append("</CustPatNum>");		
            strbuild.Append("<RegistrationKeyNum>").Append(eservicesignup.RegistrationKeyNum).Append("</RegistrationKeyNum>");		
            strbuild.Append("<ClinicNum>").Append(eservicesignup.ClinicNum).Append("</ClinicNum>");		
            // The enum is written by its member name. Deserialize reads it back with Enum.Parse,
            // so renaming a member makes XML already written with the old name unreadable.
            strbuild.Append("<SignupSource>").Append(SerializeStringEscapes.EscapeForXml(eservicesignup.SignupSource.ToString())).Append("</SignupSource>");		
            strbuild.Append("<EService>").Append(SerializeStringEscapes.EscapeForXml(eservicesignup.EService.ToString())).Append("</EService>");		
            // The pattern keeps whole seconds in 24-hour form and drops fractions and the DateTime
            // kind. For example, a time of 14:05:07.900 is written as 14:05:07, so the 900
            // milliseconds are lost on the round trip.
            strbuild.Append("<DateTimeStart>").Append(eservicesignup.DateTimeStart.ToString("yyyy-MM-dd HH:mm:ss")).Append("</DateTimeStart>");		
            strbuild.Append("<DateTimeStop>").Append(eservicesignup.DateTimeStop.ToString("yyyy-MM-dd HH:mm:ss")).Append("</DateTimeStop>");		
            strbuild.Append("<DateTimeEntry>").Append(eservicesignup.DateTimeEntry.ToString("yyyy-MM-dd HH:mm:ss")).Append("</DateTimeEntry>");		
            strbuild.Append("<DateTStamp>").Append(eservicesignup.DateTStamp.ToString("yyyy-MM-dd HH:mm:ss")).Append("</DateTStamp>");		
            // Notes is free text that may contain characters such as < or &, so it is escaped
            // before it goes between the tags.
            strbuild.Append("<Notes>").Append(SerializeStringEscapes.EscapeForXml(eservicesignup.Notes)).Append("</Notes>");		
            strbuild.Append("<DateTimeStartZipwhip>").Append(eservicesignup.DateTimeStartZipwhip.ToString("yyyy-MM-dd HH:mm:ss")).Append("</DateTimeStartZipwhip>");		
            strbuild.Append("<DateTimeStopZipwhip>").Append(eservicesignup.DateTimeStopZipwhip.ToString("yyyy-MM-dd HH:mm:ss")).Append("</DateTimeStopZipwhip>");		
            strbuild.Append("</EServiceSignup>");
            return strbuild.ToString();
        }

        ///<summary>Deserializes xml into an object.</summary>
        public static CalmeFen.TableTypes.EServiceSignup Deserialize(string xml) {
            // Starts from a default object, so any element missing from the XML leaves that field
            // at the constructor's value.
            CalmeFen.TableTypes.EServiceSignup eservicesignup=new CalmeFen.TableTypes.EServiceSignup();
            using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
                // An empty root such as "<EServiceSignup/>" means no object and returns null. The
                // explicit pair "<EServiceSignup></EServiceSignup>" is not an empty element, so it
                // yields a default object instead.
                reader.MoveToContent();//Moves to root node.
                if(reader.IsEmptyElement) {
                    //don't read any further
                    return null;//Elements missing means empty object.
                }
                // The first Read moves past the root, so the root itself never reaches the switch
                // and its name is not checked.
                while(reader.Read()) {
                    if(reader.IsStartElement()) {
                        // The name is captured before the next Read because the reader then sits
                        // on the text node, whose Name is empty.
                        string elementName=reader.Name;
                        reader.Read();//force read to content of current element					
                        // Elements may come in any order. A name with no case is skipped, and a
                        // repeated element overwrites the earlier value.
                        switch(elementName) {
                            case "EServiceSignupNum":
                                // Convert.ToInt64 throws a FormatException on non-numeric text.
                                // Nothing here catches it, so one bad field fails the whole
                                // Deserialize call.
                                eservicesignup.EServiceSignupNum=Convert.ToInt64(reader.ReadContentAsString());
                                break;
                            case "CustPatNum":
                                eservicesignup.CustPatNum=Convert.ToInt64(reader.ReadContentAsString());
                                break;
                            case "RegistrationKeyNum":
                                eservicesignup.RegistrationKeyNum=Convert.ToInt64(reader.ReadContentAsString());
                                break;
                            case "ClinicNum":
                                eservicesignup.ClinicNum=Convert.ToInt64(reader.ReadContentAsString());
                                break;
                            case "SignupSource":
                                // Enum.Parse matches member names case-sensitively and also
                                // accepts numeric text. An unknown name throws an
                                // ArgumentException, which leaves this method uncaught.
                                eservicesignup.SignupSource=(SignupSources)Enum.Parse(typeof(SignupSources),SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()));
                                break;
                            case "EService":
                                eservicesignup.EService=(WeldaNex.eServiceCode)Enum.Parse(typeof(WeldaNex.eServiceCode),SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()));
                                break;
                            case "DateTimeStart":
                                // With a null provider, ParseExact uses the current culture, and
                                // the text must match the Serialize pattern exactly. A value with
                                // fractional seconds or another layout throws a FormatException.
                                eservicesignup.DateTimeStart=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd HH:mm:ss",null);
                                break;
                            case "DateTimeStop":
                                eservicesignup.DateTimeStop=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd HH:mm:ss",null);
                                break;
                            case "DateTimeEntry":
                                eservicesignup.DateTimeEntry=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd HH:mm:ss",null);
                                break;
                            case "DateTStamp":
                                eservicesignup.DateTStamp=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd HH:mm:ss",null);
                                break;
                            case "Notes":
                                eservicesignup.Notes=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
                                break;
                            case "DateTimeStartZipwhip":
                                eservicesignup.DateTimeStartZipwhip=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd HH:mm:ss",null);
                                break;
                            case "DateTimeStopZipwhip":
                                eservicesignup.DateTimeStopZipwhip=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd HH:mm:ss",null);
                                break;
                        }//end switch()
                    }
                }
            }
            return eservicesignup;
        }

        /// <summary>
        /// Each row is converted on its own. If anything throws, the empty catch drops that row, so
        /// the list can be shorter than the table while keeping the order of the rows that remain.
        /// An empty table gives an empty list. A missing column throws inside the try on every row,
        /// so the result is then empty.
        /// </summary>
        public static List<CalmeFen.TableTypes.EServiceSignup> FromDataTable(DataTable dataTable) {
            //IMPORTANT CHANGE CAREFULLY.
            //Most calls to CRUD go through here.
            //This converts a DataTable which we could have created either from a local database query
            //or by deserializing the results of a web service call.
            List<CalmeFen.TableTypes.EServiceSignup> retVal=new List<CalmeFen.TableTypes.EServiceSignup>();
            for(int i=0;i<dataTable.Rows.Count;i++) {
                try {
                    CalmeFen.TableTypes.EServiceSignup eservicesignup=new CalmeFen.TableTypes.EServiceSignup();
                    // Convert.ToInt64 accepts either a numeric cell or its text, such as the
                    // string cells ListToTable produces. A DBNull cell throws an
                    // InvalidCastException, so that row is dropped.
                    eservicesignup.EServiceSignupNum=Convert.ToInt64(dataTable.Rows[i]["EServiceSignupNum"]);
                    eservicesignup.CustPatNum=Convert.ToInt64(dataTable.Rows[i]["CustPatNum"]);
                    eservicesignup.RegistrationKeyNum=Convert.ToInt64(dataTable.Rows[i]["RegistrationKeyNum"]);
                    eservicesignup.ClinicNum=Convert.ToInt64(dataTable.Rows[i]["ClinicNum"]);
                    // Enums are read back by name, matching the ToString values ListToTable
                    // writes. Escapes are replaced before parsing.
                    eservicesignup.SignupSource=(SignupSources)Enum.Parse(typeof(SignupSources),SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["SignupSource"])));
                    eservicesignup.EService=(WeldaNex.eServiceCode)Enum.Parse(typeof(WeldaNex.eServiceCode),SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["EService"])));
                    // Convert.ToString turns a DBNull cell into an empty string, which is what
                    // reaches SIn.DateT.
                    eservicesignup.DateTimeStart=DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeStart"]));
                    eservicesignup.DateTimeStop=DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeStop"]));
                    eservicesignup.DateTimeEntry=DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeEntry"]));
                    eservicesignup.DateTStamp=DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTStamp"]));
                    eservicesignup.Notes=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Notes"]));
                    eservicesignup.DateTimeStartZipwhip=DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeStartZipwhip"]));
                    eservicesignup.DateTimeStopZipwhip=DataConnectionBase.SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateTimeStopZipwhip"]));
                    // The record is added only after every field has converted, so a partly filled
                    // object never enters the list.
                    retVal.Add(eservicesignup);
                }
                catch {
                }
            }
            return retVal;
        }

        ///<summary>Converts a list into a data table for database independant data manipulation.</summary>
        public static DataTable ListToTable(List<CalmeFen.TableTypes.EServiceSignup> listEServiceSignups,string tableName="") {
            // Both null and empty names fall back to "EServiceSignup".
            if(string.IsNullOrEmpty(tableName)) {
                tableName="EServiceSignup";
            }
            DataTable table=new DataTable(tableName);
            // Columns added without a type are string columns.
            table.Columns.Add("EServiceSignupNum");
            table.Columns.Add("CustPatNum");
            table.Columns.Add("RegistrationKeyNum");
            table.Columns.Add("ClinicNum");
            table.Columns.Add("SignupSource");
            table.Columns.Add("EService");
            table.Columns.Add("DateTimeStart");
            table.Columns.Add("DateTimeStop");
            table.Columns.Add("DateTimeEntry");
            table.Columns.Add("DateTStamp");
            table.Columns.Add("Notes");
            table.Columns.Add("DateTimeStartZipwhip");
            table.Columns.Add("DateTimeStopZipwhip");
            // An empty list yields a table with all columns and no rows.
            foreach(CalmeFen.TableTypes.EServiceSignup eservicesignup in listEServiceSignups) {
                // Rows.Add fills cells by position, so this array must stay in the same order as
                // the Columns.Add calls above. Enums go in by name, and Notes goes in as it
                // stands, without escaping.
                table.Rows.Add(new object[] {
                    DataConnectionBase.SOut.Long(            eservicesignup.EServiceSignupNum),
                    DataConnectionBase.SOut.Long(            eservicesignup.CustPatNum),
                    DataConnectionBase.SOut.Long(            eservicesignup.RegistrationKeyNum),
                    DataConnectionBase.SOut.Long(            eservicesignup.ClinicNum),
                                                             eservicesignup.SignupSource.ToString(),
                                                             eservicesignup.EService.ToString(),
                    DataConnectionBase.SOut.DateT(           eservicesignup.DateTimeStart,false),
                    DataConnectionBase.SOut.DateT(           eservicesignup.DateTimeStop,false),
                    DataConnectionBase.SOut.DateT(           eservicesignup.DateTimeEntry,false),
                    DataConnectionBase.SOut.DateT(           eservicesignup.DateTStamp,false),
                                                             eservicesignup.Notes,
                    DataConnectionBase.SOut.DateT(           eservicesignup.DateTimeStartZipwhip,false),
                    DataConnectionBase.SOut.DateT(           eservicesignup.DateTimeStopZipwhip,false),
                });
            }
            return table;
        }
    }
}
