/*
 * Converts the shared XWeb type to and from XML and DataTable form. No fields are written or read,
 * so only null versus non-null and the row count survive. Unlike the class name, both the XML root
 * element and the default table name are "xWeb" with a lowercase x.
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
using WeldaNex.WebTypes.Shared.XWeb;

namespace CalmeFen.Serializing
{
    public class XWeb
    {
        public XWeb() {
        }

        public static string Serialize(WeldaNex.WebTypes.Shared.XWeb.XWeb xweb)
        {
            StringBuilder strBuild = new StringBuilder();
            // The null marker is the same one the other serializers use, so Deserialize can map it
            // back to null.
            if (xweb == null)
            {
                strBuild.Append("<IsNull />");
                return strBuild.ToString();
            }
            #region MethodBody
			strBuild.Append("<xWeb>");
			strBuild.Append("</xWeb>");
			#endregion MethodBody
            return strBuild.ToString();
        }

        public static WeldaNex.WebTypes.Shared.XWeb.XWeb Deserialize(string xml)
        {
            WeldaNex.WebTypes.Shared.XWeb.XWeb xweb = new WeldaNex.WebTypes.Shared.XWeb.XWeb();
            using(XmlReader reader = XmlReader.Create(new StringReader(xml)))
            {
                reader.MoveToContent();//skip over <xml> tag
                // A self-closing root gives null, but the non-null output "<xWeb></xWeb>" has an
                // end tag and gives a new default instance. The root name itself is never
                // compared.
                if(reader.IsEmptyElement)
					return null;
                while(reader.Read())
                {
                    if(!reader.IsStartElement())
                        continue;
                    string nodeName = reader.Name;
                    reader.Read();
                    switch(nodeName)
                    {
                    }
                }
            }
            return xweb;
        }

        public static List<WeldaNex.WebTypes.Shared.XWeb.XWeb> FromDataTable(DataTable dataTable) {
            List<WeldaNex.WebTypes.Shared.XWeb.XWeb> listXWebs=new List<WeldaNex.WebTypes.Shared.XWeb.XWeb>();
            // Row contents are not read; each row simply becomes one default instance.
            for(int i=0;i<dataTable.Rows.Count;i++)
            {
                try{
					WeldaNex.WebTypes.Shared.XWeb.XWeb xweb = new WeldaNex.WebTypes.Shared.XWeb.XWeb();
                    listXWebs.Add(xweb);
                }catch{}
            }
            return listXWebs;
        }

        public static DataTable ListToTable(List<WeldaNex.WebTypes.Shared.XWeb.XWeb> listXWebs,string tableName="") {
            if(string.IsNullOrEmpty(tableName))
                tableName="xWeb";
            // The list is ignored, so the table comes back named but with no columns or rows.
            DataTable dataTable=new DataTable(tableName);
            return dataTable;
        }
    }
}
