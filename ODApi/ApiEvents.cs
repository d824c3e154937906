using System;
using System.Data;
using System.Net;
using WeldaNex;

namespace ODApi {
	///<summary>Events of the office database that API subscribers are told of.</summary>
	public class ApiEvents {
		///<summary>Posts each event of the apievent table not fired yet (JSON) to its EndPointUrl and marks it fired. An event whose post fails stays for the next run; the first failure is thrown after the others were tried.</summary>
		public static void FireDbEventsWorker() {
			Exception exceptionFirst=null;
			DataTable table=DataCore.GetTable("SELECT ApiEventNum,EndPointUrl,EventJson FROM apievent WHERE DateTimeFired<'1880-01-01' ORDER BY ApiEventNum");
			foreach(DataRow row in table.Rows) {
				try {
					using(WebClient client=new WebClient()) {
						client.Headers[HttpRequestHeader.ContentType]="application/json";
						client.UploadString(row["EndPointUrl"].ToString(),"POST",row["EventJson"].ToString());
					}
					DataCore.NonQ("UPDATE apievent SET DateTimeFired=NOW() WHERE ApiEventNum=@ApiEventNum",new OdSqlParameter("ApiEventNum",OdDbType.Text,row["ApiEventNum"]));
				}
				catch(Exception ex) {
					exceptionFirst=exceptionFirst??ex;
				}
			}
			if(exceptionFirst!=null) {
				throw exceptionFirst;
			}
		}
	}
}
