using System.Linq;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads rows of the clinicpref table.</summary>
	public class ClinicPrefs {
		///<summary>The clinic's own row for the preference, or null when the clinic has none.</summary>
		public static ClinicPref GetPref(PrefName prefName,long clinicNum) {
			return RowCrud.SelectMany<ClinicPref>("PrefName="+DbHelper.ParamChar+"prefName AND ClinicNum="+DbHelper.ParamChar+"clinicNum",
				new OdSqlParameter("prefName",OdDbType.Text,prefName.ToString()),new OdSqlParameter("clinicNum",OdDbType.Text,SOut.Long(clinicNum))).FirstOrDefault();
		}
	}
}
