using System;

namespace WeldaNex {
	///<summary>A row of the insplan table.</summary>
	[Serializable]
	[CrudTable]
	public class InsPlan:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long PlanNum;
	}
}
