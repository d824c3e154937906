using System;

namespace WeldaNex {
	///<summary>A row of the procedurecode table.</summary>
	[Serializable]
	[CrudTable]
	public class ProcedureCode:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long CodeNum;
		public string ProcCode;
		public string Descript;
		public long ProcCat;
		public int BaseUnits;
		public string MedicalCode;
		public string RevenueCodeDefault;
		///<summary>ItemName of the definition ProcCat, set by the code that reads the codes.</summary>
		[CrudColumn(IsNotDbColumn=true)]
		public string ProcCatDescript;
	}
}
