using System;

namespace WeldaNex {
	///<summary>A row of the clinicpref table: a clinic's own value of a preference.</summary>
	[Serializable]
	[CrudTable]
	public class ClinicPref {
		[CrudColumn(IsPriKey=true)]
		public long ClinicPrefNum;
		public long ClinicNum;
		[CrudColumn(SpecialType=CrudSpecialColType.EnumAsString)]
		public PrefName PrefName;
		public string ValueString;
	}
}
