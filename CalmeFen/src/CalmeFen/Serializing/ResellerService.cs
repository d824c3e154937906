/*
 * Converts a WeldaNex.ResellerService to and from a flat XML string, and to and from DataTable
 * rows, through static methods that share no state. Serialize writes one child element per field,
 * and Deserialize matches them back by element name, so the two must use the same names.
 * ListToTable and FromDataTable pair the same way, through the column names ResellerServiceNum,
 * ResellerNum, CodeNum and Fee.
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
    public class ResellerService
    {
        /// <summary>
        /// A null input becomes a self-closing root element, which Deserialize turns back into
        /// null. Every value here is a number, so nothing is XML-escaped.
        /// </summary>
        public static string Serialize(WeldaNex.ResellerService resellerservice)
        {
            StringBuilder strbuild=new StringBuilder();
            if(resellerservice==null) {
                strbuild.Append("<ResellerService />");
                return strbuild.ToString();
            }
            strbuild.Append("<ResellerService>");
            strbuild.Append("<ResellerServiceNum>").Append(resellerservice.ResellerServiceNum).Append("</ResellerServiceNum>");
            strbuild.Append("<ResellerNum>").Append(resellerservice.ResellerNum).Append("</ResellerNum>");
            strbuild.Append("<CodeNum>").Append(resellerservice.CodeNum).Append("</CodeNum>");
            // The en-US number format fixes the decimal separator as a period. A fee of 12.5 is
            // written as "12.5" under any current culture, and Deserialize parses it back with the
            // same format.
            strbuild.Append("<Fee>").Append(resellerservice.Fee.ToString(CultureInfo.GetCultureInfo("en-US").NumberFormat)).Append("</Fee>");
            strbuild.Append("</ResellerService>");
            return strbuild.ToString();
        }

        public static WeldaNex.ResellerService Deserialize(string xml)
        {
            WeldaNex.ResellerService resellerservice=new WeldaNex.ResellerService();
            using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
                reader.MoveToContent();
                // MoveToContent leaves the reader on the root element, and a self-closing root is
                // exactly what Serialize writes for null.
                if(reader.IsEmptyElement) {
                    return null;
                }
                while(reader.Read()) {
                    if(reader.IsStartElement()) {
                        string name=reader.Name;
                        // Stepping past the start tag puts the reader on the element's text, so
                        // ReadContentAsString returns the value. Names not in the switch are
                        // skipped, and a field whose element is absent keeps its default value.
                        reader.Read();
                        switch(name) {
                            case "ResellerServiceNum":
                                // Non-numeric text makes Convert throw, and nothing here catches
                                // it, so the exception leaves this method.
                                resellerservice.ResellerServiceNum=Convert.ToInt64(reader.ReadContentAsString());
                                break;
                            case "ResellerNum":
                                resellerservice.ResellerNum=Convert.ToInt64(reader.ReadContentAsString());
                                break;
                            case "CodeNum":
                                resellerservice.CodeNum=Convert.ToInt64(reader.ReadContentAsString());
                                break;
                            case "Fee":
                                resellerservice.Fee=Convert.ToDouble(reader.ReadContentAsString(),CultureInfo.GetCultureInfo("en-US").NumberFormat);
                                break;
                        }
                    }
                }
            }
            return resellerservice;
        }

        public static List<WeldaNex.ResellerService> FromDataTable(DataTable dataTable)
        {
            List<WeldaNex.ResellerService> retVal=new List<WeldaNex.ResellerService>();
            for(int i=0;i<dataTable.Rows.Count;i++) {
                // A row with a missing column or a DBNull cell throws during conversion and is
                // dropped silently, so the list can hold fewer items than the table has rows.
                try {
                    WeldaNex.ResellerService resellerservice=new WeldaNex.ResellerService();
                    resellerservice.ResellerServiceNum=Convert.ToInt64(dataTable.Rows[i]["ResellerServiceNum"]);
                    resellerservice.ResellerNum=Convert.ToInt64(dataTable.Rows[i]["ResellerNum"]);
                    resellerservice.CodeNum=Convert.ToInt64(dataTable.Rows[i]["CodeNum"]);
                    resellerservice.Fee=Convert.ToDouble(dataTable.Rows[i]["Fee"]);
                    retVal.Add(resellerservice);
                }
                catch {
                    //ignore
                }
            }
            return retVal;
        }

        public static DataTable ListToTable(List<WeldaNex.ResellerService> listResellerServices,string tableName="")
        {
            if(String.IsNullOrEmpty(tableName)) {
                tableName="ResellerService";
            }
            DataTable dataTable=new DataTable(tableName);
            // These columns are added without a type, so they hold strings. The values passed to
            // Rows.Add below must follow this column order.
            dataTable.Columns.Add("ResellerServiceNum");
            dataTable.Columns.Add("ResellerNum");
            dataTable.Columns.Add("CodeNum");
            dataTable.Columns.Add("Fee");
            // A null list throws here before any row is added.
            foreach(WeldaNex.ResellerService resellerservice in listResellerServices) {
                dataTable.Rows.Add(SOut.Long(resellerservice.ResellerServiceNum),SOut.Long(resellerservice.ResellerNum),SOut.Long(resellerservice.CodeNum),SOut.Double(resellerservice.Fee,true));
            }
            return dataTable;
        }
    }
}
