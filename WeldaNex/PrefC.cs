using System.Data;
using DataConnectionBase;
using MySql.Data.MySqlClient;

namespace WeldaNex {
	///<summary>Reads the office's preferences from the preference table.</summary>
	public class PrefC {
		///<summary>The value of the preference; "" when it has no row.</summary>
		public static string GetString(PrefName prefName) {
			using(DataConnection dcon=new DataConnection()) {
				return dcon.GetScalar("SELECT ValueString FROM preference WHERE PrefName=@PrefName",true,new MySqlParameter("@PrefName",prefName.ToString()));
			}
		}

		///<summary>The value of the preference as a number; 0 when it has no row or is empty.</summary>
		public static int GetInt(PrefName prefName) {
			return SIn.Int(GetString(prefName));
		}
	}
}
