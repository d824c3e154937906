/*
 * Converts WebSchedRS objects to and from XML text and DataTable rows. No fields are written or
 * read, so a round trip keeps only whether an object existed and how many there were. Serialize
 * writes an empty root element, or the "<IsNull />" marker for null. Deserialize turns a
 * self-closing root back into null and otherwise returns a fresh instance. FromDataTable and
 * ListToTable form the matching table-side pair.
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
    public class WebSchedRS
    {
        public static string Serialize(CalmeFen.TableTypes.WebSchedRS webschedrs)
        {
            StringBuilder strBuild = new StringBuilder();
            if (webschedrs == null)
            {
                strBuild.Append("<IsNull />");
                return strBuild.ToString();
            }
            #region MethodBody
			strBuild.Append("<WebSchedRS>");
			strBuild.Append("</WebSchedRS>");
			#endregion MethodBody
            return strBuild.ToString();
        }

        public static CalmeFen.TableTypes.WebSchedRS Deserialize(string xml)
        {
            CalmeFen.TableTypes.WebSchedRS webschedrs = new CalmeFen.TableTypes.WebSchedRS();
            using(XmlReader reader = XmlReader.Create(new StringReader(xml)))
            {
                reader.MoveToContent();//skip over <xml> tag
                // A self-closing root such as "<IsNull />" gives null. The non-null output
                // "<WebSchedRS></WebSchedRS>" has a separate end tag, so it is not empty and gives
                // a new instance.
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
            return webschedrs;
        }

        public static List<CalmeFen.TableTypes.WebSchedRS> FromDataTable(DataTable dataTable) {
            List<CalmeFen.TableTypes.WebSchedRS> listWebSchedRSs=new List<CalmeFen.TableTypes.WebSchedRS>();
            for(int i=0;i<dataTable.Rows.Count;i++)
            {
                // Each row yields one new default instance whatever it holds, so a table of three
                // rows gives three objects.
                try{
					CalmeFen.TableTypes.WebSchedRS webschedrs = new CalmeFen.TableTypes.WebSchedRS();
                    listWebSchedRSs.Add(webschedrs);
                }catch{}
            }
            return listWebSchedRSs;
        }

        public static DataTable ListToTable(List<CalmeFen.TableTypes.WebSchedRS> listWebSchedRSs,string tableName="") {
            if(string.IsNullOrEmpty(tableName))
                tableName="WebSchedRS";
            // The list is ignored, so the table has this name but no columns or rows.
            DataTable dataTable=new DataTable(tableName);
            return dataTable;
        }
    }
}
