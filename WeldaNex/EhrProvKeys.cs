/*
 * Reads rows of the ehrprovkey table as EhrProvKey objects. Both public queries send their SQL
 * through the private Select, which converts each row.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DataConnectionBase;

namespace WeldaNex {
	public class EhrProvKeys {
		public static List<EhrProvKey> GetAllKeys() {
			// Sorted by name, then year.
			return Select("SELECT LName,FName,YearValue,ProvKey FROM ehrprovkey ORDER BY LName,FName,YearValue");
		}

		///<summary>The keys of the provider with this last and first name.</summary>
		public static List<EhrProvKey> GetKeysByFLName(string lName,string fName) {
			// The names are passed as parameters.
			return Select("SELECT LName,FName,YearValue,ProvKey FROM ehrprovkey WHERE LName=@LName AND FName=@FName ORDER BY YearValue",
				new OdSqlParameter("LName",OdDbType.Text,lName),new OdSqlParameter("FName",OdDbType.Text,fName));
		}

		/// <summary>
		/// YearValue goes through SIn.Int; the other columns are taken as text.
		/// </summary>
		private static List<EhrProvKey> Select(string command,params OdSqlParameter[] parameters) {
			return DataCore.GetTable(command,parameters).Rows.OfType<DataRow>().Select(x => new EhrProvKey {
				LName=x["LName"].ToString(),
				FName=x["FName"].ToString(),
				YearValue=SIn.Int(x["YearValue"].ToString()),
				ProvKey=x["ProvKey"].ToString()
			}).ToList();
		}
	}
}
