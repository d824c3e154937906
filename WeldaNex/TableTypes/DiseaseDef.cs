using System;

namespace WeldaNex {
	///<summary>A row of the diseasedef table.</summary>
	[Serializable]
	[CrudTable]
	public class DiseaseDef:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long DiseaseDefNum;
		public string DiseaseName;
		public string ICD9Code;
		public string SnomedCode;
		public string Icd10Code;
	}
}
