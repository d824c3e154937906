using System;

namespace WeldaNex {
	///<summary>A row of the reseller table.</summary>
	[Serializable]
	[CrudTable]
	public class Reseller:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long ResellerNum;
		public long PatNum;
		public string UserName;
		public string ResellerPassword;
	}
}
