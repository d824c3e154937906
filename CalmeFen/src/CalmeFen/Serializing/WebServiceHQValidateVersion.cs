/*
 * Converts WebServiceHQValidateVersion objects, which hold two version strings and an eServiceCode
 * value, between XML text and DataTable rows. Serialize writes each field as a child element,
 * passing the strings through SerializeStringEscapes.EscapeForXml and the enum through
 * ToOrdinalFromEnum. Deserialize reverses this by element name with ReplaceEscapes and
 * ToEnumFromOrdinal. ListToTable and FromDataTable make the same trip through columns named after
 * the fields. A null object becomes "<IsNull />", which Deserialize turns back into null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using WeldaNex;
using CodeBase;
using DataConnectionBase;
using CalmeFen.Extensions;
using CalmeFen.TableTypes;

namespace CalmeFen.Serializing
{
    public class WebServiceHQValidateVersion
    {
        public WebServiceHQValidateVersion() {
        }

        public static string Serialize(CalmeFen.TableTypes.WebServiceHQValidateVersion webservicehqvalidateversion)
        {
            StringBuilder strBuild = new StringBuilder();
            if (webservicehqvalidateversion == null)
            {
                strBuild.Append("<IsNull />");
                return strBuild.ToString();
            }
            #region MethodBody
			strBuild.Append("<WebServiceHQValidateVersion>");
			strBuild.Append("<ProgramVersion>").Append(SerializeStringEscapes.EscapeForXml(webservicehqvalidateversion.ProgramVersion)).Append("</ProgramVersion>");
			strBuild.Append("<WebAppVersion>").Append(SerializeStringEscapes.EscapeForXml(webservicehqvalidateversion.WebAppVersion)).Append("</WebAppVersion>");
			// The enum is written as the integer from ToOrdinalFromEnum, and both readers rebuild
			// it with Convert.ToInt32 followed by ToEnumFromOrdinal.
			strBuild.Append("<EServiceCode>").Append(webservicehqvalidateversion.EServiceCode.ToOrdinalFromEnum()).Append("</EServiceCode>");
			strBuild.Append("</WebServiceHQValidateVersion>");
			#endregion MethodBody
            return strBuild.ToString();
        }

        public static CalmeFen.TableTypes.WebServiceHQValidateVersion Deserialize(string xml)
        {
            CalmeFen.TableTypes.WebServiceHQValidateVersion webservicehqvalidateversion = new CalmeFen.TableTypes.WebServiceHQValidateVersion();
            using(XmlReader reader = XmlReader.Create(new StringReader(xml)))
            {
                reader.MoveToContent();//skip over <xml> tag
                if(reader.IsEmptyElement)
					return null;
                while(reader.Read())
                {
                    if(!reader.IsStartElement())
                        continue;
                    string nodeName = reader.Name;
                    // This steps from the start tag onto its text node, so ReadContentAsString
                    // below returns the element's value.
                    reader.Read();
                    switch(nodeName)
                    {
                        case "ProgramVersion":
                            webservicehqvalidateversion.ProgramVersion=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()); break;
                        case "WebAppVersion":
                            webservicehqvalidateversion.WebAppVersion=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()); break;
                        case "EServiceCode":
                            // Text that is not an integer makes Convert.ToInt32 throw. Nothing in
                            // Deserialize catches this, so the whole call fails rather than
                            // skipping the field.
                            webservicehqvalidateversion.EServiceCode=Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<eServiceCode>(); break;
                    }
                }
            }
            return webservicehqvalidateversion;
        }

        public static List<CalmeFen.TableTypes.WebServiceHQValidateVersion> FromDataTable(DataTable dataTable) {
            List<CalmeFen.TableTypes.WebServiceHQValidateVersion> listWebServiceHQValidateVersions=new List<CalmeFen.TableTypes.WebServiceHQValidateVersion>();
            for(int i=0;i<dataTable.Rows.Count;i++)
            {
                // Any failing row, for example one with a non-numeric EServiceCode or a missing
                // column, is swallowed and left out. The returned list can therefore be shorter
                // than the table, and it is empty if a column is absent.
                try{
					CalmeFen.TableTypes.WebServiceHQValidateVersion webservicehqvalidateversion = new CalmeFen.TableTypes.WebServiceHQValidateVersion();
                    #region MethodBody
					webservicehqvalidateversion.ProgramVersion=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["ProgramVersion"]));
					webservicehqvalidateversion.WebAppVersion=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["WebAppVersion"]));
					webservicehqvalidateversion.EServiceCode=Convert.ToInt32(dataTable.Rows[i]["EServiceCode"]).ToEnumFromOrdinal<eServiceCode>();
					#endregion MethodBody
                    listWebServiceHQValidateVersions.Add(webservicehqvalidateversion);
                }catch{}
            }
            return listWebServiceHQValidateVersions;
        }

        public static DataTable ListToTable(List<CalmeFen.TableTypes.WebServiceHQValidateVersion> listWebServiceHQValidateVersions,string tableName="") {
            if(string.IsNullOrEmpty(tableName))
                tableName="WebServiceHQValidateVersion";
            DataTable dataTable=new DataTable(tableName);
            #region MethodBody
			// Columns added by name alone take the DataTable default type of string. The integer
			// from SOut.Int is therefore stored as text, and FromDataTable parses it back with
			// Convert.ToInt32.
			dataTable.Columns.Add("ProgramVersion");
			dataTable.Columns.Add("WebAppVersion");
			dataTable.Columns.Add("EServiceCode");
			foreach(CalmeFen.TableTypes.WebServiceHQValidateVersion webservicehqvalidateversion in listWebServiceHQValidateVersions) {
				// Values are matched to columns by position, so they must follow the order of the
				// three Columns.Add calls above.
				dataTable.Rows.Add(webservicehqvalidateversion.ProgramVersion,webservicehqvalidateversion.WebAppVersion,SOut.Int(webservicehqvalidateversion.EServiceCode.ToOrdinalFromEnum()));
			}
			#endregion MethodBody
            return dataTable;
        }
    }
}
