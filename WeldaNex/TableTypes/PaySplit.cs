using System;

namespace WeldaNex {
	///<summary>A row of the paysplit table: the part of a payment that goes to one patient and provider.</summary>
	[Serializable]
	[CrudTable]
	public class PaySplit:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long SplitNum;
		public double SplitAmt;
		public long PatNum;
		public DateTime DatePay;
		public long PayNum;
		public long ProvNum;
		public long ClinicNum;
	}
}
