/*
 * Converts XChargeCreditCardPP objects, which hold two long keys, a masked card number string and
 * an expiration DateTime, between XML text and DataTable rows. Serialize and Deserialize are
 * paired by child element name, and ListToTable and FromDataTable are paired by column name. The
 * two paths write the date differently. XML uses the round-trip "o" pattern, while the table goes
 * through SOut.DateT and SIn.DateT, so the XML reader accepts only the "o" form.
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
using CalmeFen.TableTypes;

namespace CalmeFen.Serializing
{
    public class XChargeCreditCardPP
    {
        public XChargeCreditCardPP() {
        }

        public static string Serialize(CalmeFen.TableTypes.XChargeCreditCardPP xchargecreditcardpp)
        {
            StringBuilder strBuild = new StringBuilder();
            if (xchargecreditcardpp == null)
            {
                strBuild.Append("<IsNull />");
                return strBuild.ToString();
            }
            #region MethodBody
			strBuild.Append("<XChargeCreditCardPP>");
			// Both longs are read back with Convert.ToInt64, which throws on empty or non-numeric
			// text.
			strBuild.Append("<CreditCardNum>").Append(xchargecreditcardpp.CreditCardNum).Append("</CreditCardNum>");
			strBuild.Append("<PatNum>").Append(xchargecreditcardpp.PatNum).Append("</PatNum>");
			strBuild.Append("<CCNumberMasked>").Append(SerializeStringEscapes.EscapeForXml(xchargecreditcardpp.CCNumberMasked)).Append("</CCNumberMasked>");
			// The "o" pattern keeps full precision and the DateTimeKind, which lets
			// DateTime.ParseExact with the same pattern restore the value exactly.
			strBuild.Append("<CCExpiration>").Append(xchargecreditcardpp.CCExpiration.ToString("o")).Append("</CCExpiration>");
			strBuild.Append("</XChargeCreditCardPP>");
			#endregion MethodBody
            return strBuild.ToString();
        }

        public static CalmeFen.TableTypes.XChargeCreditCardPP Deserialize(string xml)
        {
            CalmeFen.TableTypes.XChargeCreditCardPP xchargecreditcardpp = new CalmeFen.TableTypes.XChargeCreditCardPP();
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
                    reader.Read();
                    switch(nodeName)
                    {
                        case "CreditCardNum":
                            // Conversion errors here and in the cases below are not caught, so one
                            // bad field makes the whole Deserialize call throw.
                            xchargecreditcardpp.CreditCardNum=Convert.ToInt64(reader.ReadContentAsString()); break;
                        case "PatNum":
                            xchargecreditcardpp.PatNum=Convert.ToInt64(reader.ReadContentAsString()); break;
                        case "CCNumberMasked":
                            xchargecreditcardpp.CCNumberMasked=SerializeStringEscapes.ReplaceEscapes(reader.ReadContentAsString()); break;
                        case "CCExpiration":
                            // Text not in the exact "o" form, such as a date written by the table
                            // path, makes ParseExact throw.
                            xchargecreditcardpp.CCExpiration=DateTime.ParseExact(reader.ReadContentAsString(),"o",null); break;
                    }
                }
            }
            return xchargecreditcardpp;
        }

        public static List<CalmeFen.TableTypes.XChargeCreditCardPP> FromDataTable(DataTable dataTable) {
            List<CalmeFen.TableTypes.XChargeCreditCardPP> listXChargeCreditCardPPs=new List<CalmeFen.TableTypes.XChargeCreditCardPP>();
            for(int i=0;i<dataTable.Rows.Count;i++)
            {
                // A row that fails, such as one with a non-numeric key or a missing column, is
                // silently dropped. The list can therefore hold fewer objects than the table has
                // rows.
                try{
					CalmeFen.TableTypes.XChargeCreditCardPP xchargecreditcardpp = new CalmeFen.TableTypes.XChargeCreditCardPP();
                    #region MethodBody
					xchargecreditcardpp.CreditCardNum=Convert.ToInt64(dataTable.Rows[i]["CreditCardNum"]);
					xchargecreditcardpp.PatNum=Convert.ToInt64(dataTable.Rows[i]["PatNum"]);
					xchargecreditcardpp.CCNumberMasked=SerializeStringEscapes.ReplaceEscapes(Convert.ToString(dataTable.Rows[i]["CCNumberMasked"]));
					// The cell is converted to a string first, so SIn.DateT parses text whatever
					// type the column holds.
					xchargecreditcardpp.CCExpiration=SIn.DateT(Convert.ToString(dataTable.Rows[i]["CCExpiration"]));
					#endregion MethodBody
                    listXChargeCreditCardPPs.Add(xchargecreditcardpp);
                }catch{}
            }
            return listXChargeCreditCardPPs;
        }

        public static DataTable ListToTable(List<CalmeFen.TableTypes.XChargeCreditCardPP> listXChargeCreditCardPPs,string tableName="") {
            if(string.IsNullOrEmpty(tableName))
                tableName="XChargeCreditCardPP";
            DataTable dataTable=new DataTable(tableName);
            #region MethodBody
			dataTable.Columns.Add("CreditCardNum");
			dataTable.Columns.Add("PatNum");
			dataTable.Columns.Add("CCNumberMasked");
			dataTable.Columns.Add("CCExpiration");
			foreach(CalmeFen.TableTypes.XChargeCreditCardPP xchargecreditcardpp in listXChargeCreditCardPPs) {
				// Values are matched to columns by position and must follow the four Columns.Add
				// calls above. The columns are string-typed by default, so every value is stored
				// as text.
				dataTable.Rows.Add(SOut.Long(xchargecreditcardpp.CreditCardNum),SOut.Long(xchargecreditcardpp.PatNum),xchargecreditcardpp.CCNumberMasked,SOut.DateT(xchargecreditcardpp.CCExpiration,false));
			}
			#endregion MethodBody
            return dataTable;
        }
    }
}
