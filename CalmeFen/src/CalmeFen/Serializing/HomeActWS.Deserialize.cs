/*
 * Converts HomeActWS records back from the XML the Serialize half writes, and moves lists of them
 * to and from DataTables. All three methods handle the same four flags: Deserialize matches child
 * element names, FromDataTable reads same-named columns from each row, and ListToTable writes them
 * as columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;
using CalmeFen.TableTypes;
using DataConnectionBase;

namespace CalmeFen.Serializing {
	///<summary></summary>
	public partial class HomeActWS{
		///<summary></summary>
		public static TableTypes.HomeActWS Deserialize(string xml){
			TableTypes.HomeActWS homeactws=new TableTypes.HomeActWS();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				// A self-closed root, which Serialize writes for a null record, yields null
				// instead of an empty record.
				if(reader.IsEmptyElement) {
			    return null;
			  }
				while(reader.Read()){
					if(reader.IsStartElement()){
						string strName=reader.Name;
						reader.Read();//Move to the value
						switch(strName) {
							// Any text other than "0" counts as true, so "1" and "true" both set
							// the flag; unlisted element names are ignored and leave that field at
							// its default.
							case "DoAllowChildren": homeactws.DoAllowChildren=(reader.ReadContentAsString()!="0");break;
							case "DoVerifyInfo": homeactws.DoVerifyInfo=(reader.ReadContentAsString()!="0");break;
							case "Do2StepEmailAuth": homeactws.Do2StepEmailAuth=(reader.ReadContentAsString()!="0");break;
							case "Do2StepTextAuth": homeactws.Do2StepTextAuth=(reader.ReadContentAsString()!="0");break;
						}
					}
				}
			}
			return homeactws;
		}

		///<summary></summary>
		public static List<TableTypes.HomeActWS> FromDataTable(DataTable dataTable){
			List<TableTypes.HomeActWS> homeactwss=new List<TableTypes.HomeActWS>();
			for(int i=0;i<dataTable.Rows.Count;i++) {
				try{
					TableTypes.HomeActWS homeactws=new TableTypes.HomeActWS();
					// Each value passes through Int16 first, so a stored 1 or 0 converts, while
					// text such as "true" throws.
					homeactws.DoAllowChildren=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["DoAllowChildren"]));
					homeactws.DoVerifyInfo=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["DoVerifyInfo"]));
					homeactws.Do2StepEmailAuth=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["Do2StepEmailAuth"]));
					homeactws.Do2StepTextAuth=Convert.ToBoolean(Convert.ToInt16(dataTable.Rows[i]["Do2StepTextAuth"]));
					homeactwss.Add(homeactws);
				} catch{ }
			}
			return homeactwss;
		}

		public static DataTable ListToTable(List<TableTypes.HomeActWS> listHomeActWSs,string tableName="") {
			if(string.IsNullOrEmpty(tableName)){
				tableName="HomeActWS";
			}
			DataTable table=new DataTable(tableName);
			#region Columns
			table.Columns.Add("DoAllowChildren");
			table.Columns.Add("DoVerifyInfo");
			table.Columns.Add("Do2StepEmailAuth");
			table.Columns.Add("Do2StepTextAuth");
			#endregion Columns
			#region Rows

            foreach (TableTypes.HomeActWS homeactws in listHomeActWSs) {
			  // Values must stay in the same order as the columns added above.
			  table.Rows.Add(new object[] {
				  SOut.Bool(homeactws.DoAllowChildren),
				  SOut.Bool(homeactws.DoVerifyInfo),
				  SOut.Bool(homeactws.Do2StepEmailAuth),
				  SOut.Bool(homeactws.Do2StepTextAuth),
			});
			}
			#endregion Rows
			#region Return
			return table;
			#endregion Return
		}

	}
}
