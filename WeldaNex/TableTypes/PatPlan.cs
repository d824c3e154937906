using System;

namespace WeldaNex {
	///<summary>A row of the patplan table.</summary>
	[Serializable]
	[CrudTable]
	public class PatPlan:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long PatPlanNum;
		public long PatNum;
		public long InsSubNum;
	}
}
