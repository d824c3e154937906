using System.Data;
using DataConnectionBase;

namespace WeldaNex {
	///<summary>Reads and writes rows of the preference table.</summary>
	public class Prefs {
		///<summary>Reads the whole preference table into PrefC's copy; returns the table.</summary>
		public static DataTable RefreshCache() {
			DataTable table=DataCore.GetTable("SELECT * FROM preference");
			PrefC.FillCache(table);
			return table;
		}

		///<summary>The value in the table now, not the copy.</summary>
		public static bool GetBoolNoCache(PrefName prefName) {
			return SIn.Bool(DataCore.GetScalar("SELECT ValueString FROM preference WHERE PrefName="+DbHelper.ParamChar+"prefName",
				new OdSqlParameter("prefName",OdDbType.Text,prefName.ToString())));
		}

		///<summary>HasClinicsEnabled read from the table now.</summary>
		public static bool HasClinicsEnabledNoCache {
			get { return GetBoolNoCache(PrefName.ClinicsEnabled); }
		}

		///<summary>Writes the value when it differs from the table; true when it changed. Refreshes the copy when it did.</summary>
		public static bool UpdateBool(PrefName prefName,bool value) {
			long count=DataCore.NonQ("UPDATE preference SET ValueString="+DbHelper.ParamChar+"value WHERE PrefName="+DbHelper.ParamChar+"prefName AND ValueString!="+DbHelper.ParamChar+"value",
				new OdSqlParameter("value",OdDbType.Text,SOut.Bool(value)),new OdSqlParameter("prefName",OdDbType.Text,prefName.ToString()));
			if(count>0) {
				RefreshCache();
			}
			return count>0;
		}
	}
}
