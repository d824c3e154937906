using System;

namespace WeldaNex {
	///<summary>A row of the inssub table.</summary>
	[Serializable]
	[CrudTable]
	public class InsSub:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long InsSubNum;
		public long PlanNum;
	}
}
