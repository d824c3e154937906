/*
 * Converts an EServiceVersion record between an XML string, the object, and a DataTable, with one
 * child element or column per field. Unlike name-based enum fields, EService travels as an integer
 * in both forms. It is written with ToOrdinalFromEnum and read back through Convert.ToInt32 and
 * ToEnumFromOrdinal, so both readers expect integer text in that slot. Only Version passes through
 * the string escapes.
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
using CalmeFen.Extensions;

namespace CalmeFen.Serializing{
    /// <summary>
    /// Static methods only, with no shared state.
    /// </summary>
    public class EServiceVersion {
        ///<summary>Serialize the object into an xml string so that it can be transfered to the client and deserialized.</summary>
        public static string Serialize(CalmeFen.TableTypes.EServiceVersion eserviceversion) {
            StringBuilder strbuild=new StringBuilder();
            // Null is written as an explicit open and close pair, not a self-closing tag.
            // Deserialize's empty-element check does not match that shape, so a null sent through
            // here comes back as a default object rather than null.
            if(eserviceversion==null) {
                strbuild.Append(@"<EServiceVersion></EServiceVersion>");
                return strbuild.ToString();
            }
            strbuild.Append("<EServiceVersion>");		
            strbuild.Append("<EServiceVersionNum>").Append(eserviceversion.EServiceVersionNum).Append("</EServiceVersionNum>");		
            // The enum is stored as an integer, which the Convert.ToInt32 in Deserialize requires.
            strbuild.Append("<EService>").Append(eserviceversion.EService.ToOrdinalFromEnum()).Append("</EService>");		
            // Version is escaped because it is free text. Deserialize applies ReplaceEscapes to
            // undo this.
            strbuild.Append("<Version>").Append(SerializeStringEscapes.EscapeForXml(eserviceversion.Version)).Append("</Version>");		
            strbuild.Append("</EServiceVersion>");
            return strbuild.ToString();
        }

        ///<summary>Deserializes xml into an object.</summary>
        public static CalmeFen.TableTypes.EServiceVersion Deserialize(string xml) {
            // Fields whose elements are absent keep the constructor's defaults.
            CalmeFen.TableTypes.EServiceVersion eserviceversion=new CalmeFen.TableTypes.EServiceVersion();
            using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
                reader.MoveToContent();//Moves to root node.
                // Only a self-closing root returns null. Any other root is read for children.
                if(reader.IsEmptyElement) {
                    //don't read any further
                    return null;//Elements missing means empty object.
                }
                // Read first steps past the root, so only the child elements reach the switch.
                while(reader.Read()) {
                    if(reader.IsStartElement()) {
                        // The name must be taken before Read, because the text node that follows
                        // has an empty Name.
                        string elementName=reader.Name;
                        reader.Read();//force read to content of current element					
                        switch(elementName) {
                            case "EServiceVersionNum":
                                eserviceversion.EServiceVersionNum=Convert.ToInt64(reader.ReadContentAsString());
                                break;
                            case "EService":
                                // Non-integer text makes Convert.ToInt32 throw, and the exception
                                // leaves Deserialize uncaught.
                                eserviceversion.EService=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<WeldaNex.eServiceCode>();
                                break;
                            case "Version":
                                eserviceversion.Version=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
                                break;
                        }//end switch()
                    }
                }
            }
            return eserviceversion;
        }

        /// <summary>
        /// A row that fails any conversion is silently dropped by the empty catch, so the result
        /// may hold fewer records than the table has rows. An empty table gives an empty list.
        /// </summary>
        public static List<CalmeFen.TableTypes.EServiceVersion> FromDataTable(DataTable dataTable) {
            //IMPORTANT CHANGE CAREFULLY.
            //Most calls to CRUD go through here.
            //This converts a DataTable which we could have created either from a local database query
            //or by deserializing the results of a web service call.
            List<CalmeFen.TableTypes.EServiceVersion> retVal=new List<CalmeFen.TableTypes.EServiceVersion>();
            for(int i=0;i<dataTable.Rows.Count;i++) {
                try {
                    CalmeFen.TableTypes.EServiceVersion eserviceversion=new CalmeFen.TableTypes.EServiceVersion();
                    eserviceversion.EServiceVersionNum=Convert.ToInt64(dataTable.Rows[i]["EServiceVersionNum"]);
                    // Convert.ToInt32 accepts an integer cell or its text, such as the value
                    // written by ListToTable.
                    eserviceversion.EService=Convert.ToInt32(dataTable.Rows[i]["EService"]).ToEnumFromOrdinal<WeldaNex.eServiceCode>();
                    eserviceversion.Version=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Version"]));
                    retVal.Add(eserviceversion);
                }
                catch {
                }
            }
            return retVal;
        }

        ///<summary>Converts a list into a data table for database independant data manipulation.</summary>
        public static DataTable ListToTable(List<CalmeFen.TableTypes.EServiceVersion> listEServiceVersions,string tableName="") {
            // Null or empty names default to "EServiceVersion".
            if(string.IsNullOrEmpty(tableName)) {
                tableName="EServiceVersion";
            }
            DataTable table=new DataTable(tableName);
            table.Columns.Add("EServiceVersionNum");
            table.Columns.Add("EService");
            table.Columns.Add("Version");
            // An empty list gives a table with the three columns and no rows.
            foreach(CalmeFen.TableTypes.EServiceVersion eserviceversion in listEServiceVersions) {
                // Cells are matched to columns by position, so this order must follow the
                // Columns.Add calls. EService goes in as its integer ordinal, the form
                // FromDataTable reads back.
                table.Rows.Add(new object[] {
                    DataConnectionBase.SOut.Long(			eserviceversion.EServiceVersionNum),
                    DataConnectionBase.SOut.Int(eserviceversion.EService.ToOrdinalFromEnum()),
                                                             eserviceversion.Version,
                });
            }
            return table;
        }
    }
}
