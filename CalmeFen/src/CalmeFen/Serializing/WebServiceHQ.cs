/*
 * Converts WebServiceHQ objects between XML text and DataTable form, with no fields carried either
 * way. Serialize and Deserialize agree on the "<IsNull />" marker, which keeps null as null
 * through a round trip. FromDataTable and ListToTable keep only the row count, as default
 * instances.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using WeldaNex;
using CodeBase;
using DataConnectionBase;
using CalmeFen.TableTypes;

namespace CalmeFen.Serializing
{
    public class WebServiceHQ
    {
        public WebServiceHQ() {
        }

        public static string Serialize(CalmeFen.TableTypes.WebServiceHQ webservicehq)
        {
            StringBuilder strBuild = new StringBuilder();
            // Null is written as a self-closing marker rather than an empty string, so Deserialize
            // has a root element to read and can map it back to null.
            if (webservicehq == null)
            {
                strBuild.Append("<IsNull />");
                return strBuild.ToString();
            }
            #region MethodBody
			strBuild.Append("<WebServiceHQ>");
			strBuild.Append("</WebServiceHQ>");
			#endregion MethodBody
            return strBuild.ToString();
        }

        public static CalmeFen.TableTypes.WebServiceHQ Deserialize(string xml)
        {
            CalmeFen.TableTypes.WebServiceHQ webservicehq = new CalmeFen.TableTypes.WebServiceHQ();
            using(XmlReader reader = XmlReader.Create(new StringReader(xml)))
            {
                reader.MoveToContent();//skip over <xml> tag
                // Any self-closing root returns null, not only the "<IsNull />" marker. The root's
                // name is never checked.
                if(reader.IsEmptyElement)
					return null;
                while(reader.Read())
                {
                    // Child start elements are still visited, but no case matches, so each is
                    // skipped and the returned instance keeps its defaults.
                    if(!reader.IsStartElement())
                        continue;
                    string nodeName = reader.Name;
                    reader.Read();
                    switch(nodeName)
                    {
                    }
                }
            }
            return webservicehq;
        }

        public static List<CalmeFen.TableTypes.WebServiceHQ> FromDataTable(DataTable dataTable) {
            List<CalmeFen.TableTypes.WebServiceHQ> listWebServiceHQs=new List<CalmeFen.TableTypes.WebServiceHQ>();
            // The loop ignores each row's contents and adds one default instance per row, so the
            // list length equals the row count.
            for(int i=0;i<dataTable.Rows.Count;i++)
            {
                try{
					CalmeFen.TableTypes.WebServiceHQ webservicehq = new CalmeFen.TableTypes.WebServiceHQ();
                    listWebServiceHQs.Add(webservicehq);
                }catch{}
            }
            return listWebServiceHQs;
        }

        public static DataTable ListToTable(List<CalmeFen.TableTypes.WebServiceHQ> listWebServiceHQs,string tableName="") {
            if(string.IsNullOrEmpty(tableName))
                tableName="WebServiceHQ";
            // The list argument is not used, so the result is a named table with no columns or
            // rows.
            DataTable dataTable=new DataTable(tableName);
            return dataTable;
        }
    }
}
