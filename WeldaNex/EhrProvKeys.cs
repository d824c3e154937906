using System.Collections.Generic;
using System.Data;
using System.Linq;
using DataConnectionBase;
using MySql.Data.MySqlClient;

namespace WeldaNex {
	public class EhrProvKeys {
		public static List<EhrProvKey> GetAllKeys() {
			return Select("SELECT LName,FName,YearValue,ProvKey FROM ehrprovkey ORDER BY LName,FName,YearValue");
		}

		///<summary>The keys of the provider with this last and first name.</summary>
		public static List<EhrProvKey> GetKeysByFLName(string lName,string fName) {
			return Select("SELECT LName,FName,YearValue,ProvKey FROM ehrprovkey WHERE LName=@LName AND FName=@FName ORDER BY YearValue",
				new MySqlParameter("@LName",lName),new MySqlParameter("@FName",fName));
		}

		private static List<EhrProvKey> Select(string command,params MySqlParameter[] parameters) {
			using(DataConnection dcon=new DataConnection()) {
				return dcon.GetTable(command,true,parameters).Rows.OfType<DataRow>().Select(x => new EhrProvKey {
					LName=x["LName"].ToString(),
					FName=x["FName"].ToString(),
					YearValue=SIn.Int(x["YearValue"].ToString()),
					ProvKey=x["ProvKey"].ToString()
				}).ToList();
			}
		}
	}
}
