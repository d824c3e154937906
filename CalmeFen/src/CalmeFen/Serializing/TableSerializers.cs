/*
 * Converts CalmeFen.TableTypes objects to and from XML strings and DataTables through static
 * methods that share no state. In each class, Serialize and Deserialize pair up by child element
 * names, and ListToTable and FromDataTable pair up by column names. A null object is written as a
 * self-closing root, and Deserialize returns null for that shape, so null survives a round trip.
 * ResellerPortal follows the same pattern with no fields, so its output carries only the root
 * element and its row conversions read no cells.
 */
using DataConnectionBase;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace CalmeFen.Serializing
{
    public class ResellerCustomerServiceRP
    {
        /// <summary>
        /// The constructor does nothing, and every other member is static.
        /// </summary>
        public ResellerCustomerServiceRP() { }
        public static string Serialize(CalmeFen.TableTypes.ResellerCustomerServiceRP resellercustomerservicerp)
        {
            StringBuilder strbuild=new StringBuilder();
            if(resellercustomerservicerp==null) {
                strbuild.Append("<ResellerCustomerServiceRP />");
                return strbuild.ToString();
            }
            strbuild.Append("<ResellerCustomerServiceRP>");
            strbuild.Append("<PatNum>").Append(resellercustomerservicerp.PatNum).Append("</PatNum>");
            strbuild.Append("<ResellerNum>").Append(resellercustomerservicerp.ResellerNum).Append("</ResellerNum>");
            strbuild.Append("<RepeatChargeNum>").Append(resellercustomerservicerp.RepeatChargeNum).Append("</RepeatChargeNum>");
            // Descript and ClinicTitle are free text, so they pass through EscapeForXml, and
            // Deserialize reverses this with ReplaceEscapes. The numeric fields need no escaping.
            strbuild.Append("<Descript>").Append(SerializeStringEscapes.EscapeForXml(resellercustomerservicerp.Descript)).Append("</Descript>");
            // Only year, month and day are written, so any time of day is dropped, and a round
            // trip returns the date at midnight.
            strbuild.Append("<DateStart>").Append(resellercustomerservicerp.DateStart.ToString("yyyy-MM-dd")).Append("</DateStart>");
            strbuild.Append("<DateStop>").Append(resellercustomerservicerp.DateStop.ToString("yyyy-MM-dd")).Append("</DateStop>");
            // The en-US format writes a period as the decimal separator whatever the current
            // culture is, and Deserialize parses ChargeAmt with the same format.
            strbuild.Append("<ChargeAmt>").Append(resellercustomerservicerp.ChargeAmt.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append("</ChargeAmt>");
            strbuild.Append("<ClinicNum>").Append(resellercustomerservicerp.ClinicNum).Append("</ClinicNum>");
            strbuild.Append("<ClinicTitle>").Append(SerializeStringEscapes.EscapeForXml(resellercustomerservicerp.ClinicTitle)).Append("</ClinicTitle>");
            strbuild.Append("</ResellerCustomerServiceRP>");
            return strbuild.ToString();
        }

        public static CalmeFen.TableTypes.ResellerCustomerServiceRP Deserialize(string xml)
        {
            CalmeFen.TableTypes.ResellerCustomerServiceRP resellercustomerservicerp=new CalmeFen.TableTypes.ResellerCustomerServiceRP();
            using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
                reader.MoveToContent();
                // A self-closing root is the null marker written by Serialize.
                if(reader.IsEmptyElement) {
                    return null;
                }
                while(reader.Read()) {
                    if(reader.IsStartElement()) {
                        string name=reader.Name;
                        // This moves from the start tag onto its text content. Unknown names fall
                        // through the switch, and fields with no element keep their defaults.
                        reader.Read();
                        switch(name) {
                            case "PatNum":
                                resellercustomerservicerp.PatNum=Convert.ToInt64(reader.ReadContentAsString());
                                break;
                            case "ResellerNum":
                                resellercustomerservicerp.ResellerNum=Convert.ToInt64(reader.ReadContentAsString());
                                break;
                            case "RepeatChargeNum":
                                resellercustomerservicerp.RepeatChargeNum=Convert.ToInt64(reader.ReadContentAsString());
                                break;
                            case "Descript":
                                resellercustomerservicerp.Descript=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
                                break;
                            case "DateStart":
                                // ParseExact accepts only the yyyy-MM-dd shape that Serialize
                                // writes. Any other text throws FormatException, which leaves this
                                // method because nothing here catches it.
                                resellercustomerservicerp.DateStart=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd",null);
                                break;
                            case "DateStop":
                                resellercustomerservicerp.DateStop=DateTime.ParseExact(reader.ReadContentAsString(),"yyyy-MM-dd",null);
                                break;
                            case "ChargeAmt":
                                resellercustomerservicerp.ChargeAmt=Convert.ToDouble(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
                                break;
                            case "ClinicNum":
                                resellercustomerservicerp.ClinicNum=Convert.ToInt64(reader.ReadContentAsString());
                                break;
                            case "ClinicTitle":
                                resellercustomerservicerp.ClinicTitle=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString());
                                break;
                        }
                    }
                }
            }
            return resellercustomerservicerp;
        }

        public static List<CalmeFen.TableTypes.ResellerCustomerServiceRP> FromDataTable(DataTable dataTable)
        {
            List<CalmeFen.TableTypes.ResellerCustomerServiceRP> retVal=new List<CalmeFen.TableTypes.ResellerCustomerServiceRP>();
            for(int i=0;i<dataTable.Rows.Count;i++) {
                // Any conversion failure in a row, such as a missing column or a DBNull numeric
                // cell, drops that row silently, so the result can be shorter than the table.
                try {
                    CalmeFen.TableTypes.ResellerCustomerServiceRP resellercustomerservicerp=new CalmeFen.TableTypes.ResellerCustomerServiceRP();
                    resellercustomerservicerp.PatNum=Convert.ToInt64(dataTable.Rows[i]["PatNum"]);
                    resellercustomerservicerp.ResellerNum=Convert.ToInt64(dataTable.Rows[i]["ResellerNum"]);
                    resellercustomerservicerp.RepeatChargeNum=Convert.ToInt64(dataTable.Rows[i]["RepeatChargeNum"]);
                    // Convert.ToString turns a DBNull cell into an empty string rather than
                    // throwing, so a null text cell alone does not drop the row. Text cells are
                    // also passed through ReplaceEscapes here.
                    resellercustomerservicerp.Descript=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["Descript"]));
                    resellercustomerservicerp.DateStart=SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateStart"]));
                    resellercustomerservicerp.DateStop=SIn.DateT(Convert.ToString(dataTable.Rows[i]["DateStop"]));
                    resellercustomerservicerp.ChargeAmt=Convert.ToDouble(dataTable.Rows[i]["ChargeAmt"]);
                    resellercustomerservicerp.ClinicNum=Convert.ToInt64(dataTable.Rows[i]["ClinicNum"]);
                    resellercustomerservicerp.ClinicTitle=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ClinicTitle"]));
                    retVal.Add(resellercustomerservicerp);
                }
                catch {
                    //ignore
                }
            }
            return retVal;
        }

        public static DataTable ListToTable(List<CalmeFen.TableTypes.ResellerCustomerServiceRP> listResellerCustomerServiceRPs,string tableName="")
        {
            if(String.IsNullOrEmpty(tableName)) {
                tableName="ResellerCustomerServiceRP";
            }
            DataTable dataTable=new DataTable(tableName);
            // The columns are untyped, so they hold strings. Rows.Add below fills them by position
            // in this order.
            dataTable.Columns.Add("PatNum");
            dataTable.Columns.Add("ResellerNum");
            dataTable.Columns.Add("RepeatChargeNum");
            dataTable.Columns.Add("Descript");
            dataTable.Columns.Add("DateStart");
            dataTable.Columns.Add("DateStop");
            dataTable.Columns.Add("ChargeAmt");
            dataTable.Columns.Add("ClinicNum");
            dataTable.Columns.Add("ClinicTitle");
            foreach(CalmeFen.TableTypes.ResellerCustomerServiceRP resellercustomerservicerp in listResellerCustomerServiceRPs) {
                // Descript and ClinicTitle go in as stored, without EscapeForXml, while numbers
                // and dates go through SOut. The argument order must match the columns added
                // above.
                dataTable.Rows.Add(SOut.Long(resellercustomerservicerp.PatNum),SOut.Long(resellercustomerservicerp.ResellerNum),SOut.Long(resellercustomerservicerp.RepeatChargeNum),resellercustomerservicerp.Descript,SOut.DateT(resellercustomerservicerp.DateStart,false),SOut.DateT(resellercustomerservicerp.DateStop,false),SOut.Double(resellercustomerservicerp.ChargeAmt,true),SOut.Long(resellercustomerservicerp.ClinicNum),resellercustomerservicerp.ClinicTitle);
            }
            return dataTable;
        }

    }
    /// <summary>
    /// The serialized type has no fields handled here, so only the root element and the row count
    /// carry any information.
    /// </summary>
    public class ResellerPortal
    {
        /// <summary>
        /// A non-null object becomes an empty open and close pair rather than a self-closing tag.
        /// That difference is what lets Deserialize tell it apart from null.
        /// </summary>
        public static string Serialize(CalmeFen.TableTypes.ResellerPortal resellerportal)
        {
            StringBuilder strbuild=new StringBuilder();
            if(resellerportal==null) {
                strbuild.Append("<ResellerPortal />");
                return strbuild.ToString();
            }
            strbuild.Append("<ResellerPortal>");
            strbuild.Append("</ResellerPortal>");
            return strbuild.ToString();
        }

        public static CalmeFen.TableTypes.ResellerPortal Deserialize(string xml)
        {
            CalmeFen.TableTypes.ResellerPortal resellerportal=new CalmeFen.TableTypes.ResellerPortal();
            using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
                reader.MoveToContent();
                if(reader.IsEmptyElement) {
                    return null;
                }
                // The loop only consumes the document. Any non-empty root yields a fresh default
                // object, whatever children it holds.
                while(reader.Read()) {
                    if(reader.IsStartElement()) {
                        reader.Read();
                    }
                }
            }
            return resellerportal;
        }

        public static List<CalmeFen.TableTypes.ResellerPortal> FromDataTable(DataTable dataTable)
        {
            List<CalmeFen.TableTypes.ResellerPortal> retVal=new List<CalmeFen.TableTypes.ResellerPortal>();
            // One default object is added per row and no cell is read, so the row's contents do
            // not matter.
            for(int i=0;i<dataTable.Rows.Count;i++) {
                try {
                    CalmeFen.TableTypes.ResellerPortal resellerportal=new CalmeFen.TableTypes.ResellerPortal();
                    retVal.Add(resellerportal);
                }
                catch {
                    //ignore
                }
            }
            return retVal;
        }

        public static DataTable ListToTable(List<CalmeFen.TableTypes.ResellerPortal> listResellerPortals,string tableName="")
        {
            if(String.IsNullOrEmpty(tableName)) {
                tableName="ResellerPortal";
            }
            // The list is not read, so the table has the given name but no columns and no rows.
            DataTable dataTable=new DataTable(tableName);
            return dataTable;
        }
    }
}
