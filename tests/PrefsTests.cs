using System;
using WeldaNex;
using Xunit;

namespace Tests {
	public class PrefsTests {
		///<summary>A value changed in the preference table is seen through PrefC only after Prefs.RefreshCache. Needs db/start.sh first.</summary>
		[Fact]
		public void PrefC_SeesChangeAfterRefreshCache() {
			string valueOld="A"+Guid.NewGuid().ToString("N");
			string valueNew="B"+Guid.NewGuid().ToString("N");
			DataAction.GetT(() => {
				SetPref(PrefName.WebSchedNewPatApptMessage.ToString(),valueOld);
				Prefs.RefreshCache();
				Assert.Equal(valueOld,PrefC.GetString(PrefName.WebSchedNewPatApptMessage));
				SetPref(PrefName.WebSchedNewPatApptMessage.ToString(),valueNew);
				Assert.Equal(valueOld,PrefC.GetString(PrefName.WebSchedNewPatApptMessage));
				Prefs.RefreshCache();
				Assert.Equal(valueNew,PrefC.GetString(PrefName.WebSchedNewPatApptMessage));
				return true;
			},ConnectionNames.office);
		}

		///<summary>Writes the preference in the office database; PrefC sees it after Prefs.RefreshCache.</summary>
		internal static void SetPref(string prefName,string value) {
			DataAction.GetT(() => DataCore.NonQ("INSERT INTO preference (PrefName,ValueString) VALUES (@name,@value) ON DUPLICATE KEY UPDATE ValueString=@value",
				new OdSqlParameter("name",OdDbType.Text,prefName),new OdSqlParameter("value",OdDbType.Text,value)),ConnectionNames.office);
		}
	}
}
