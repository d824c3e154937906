using System;

namespace WeldaNex {
	///<summary>A row of the preference table.</summary>
	[Serializable]
	[CrudTable]
	public class Pref {
		[CrudColumn(IsPriKey=true)]
		public long PrefNum;
		public string PrefName;
		public string ValueString;
	}
}
