using System;

namespace WeldaNex {
	///<summary>A row of the resellerservice table.</summary>
	[Serializable]
	[CrudTable]
	public class ResellerService:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long ResellerServiceNum;
		public long ResellerNum;
		public long CodeNum;
		public double Fee;
	}
}
