using System;

namespace WeldaNex {
	///<summary>A row of the repeatcharge table: a charge made for a patient every month between DateStart and DateStop.</summary>
	[Serializable]
	[CrudTable]
	public class RepeatCharge:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long RepeatChargeNum;
		public long PatNum;
		public string ProcCode;
		public double ChargeAmt;
		///<summary>A second amount for the same charge, -1 when not set.</summary>
		public double ChargeAmtAlt;
		public DateTime DateStart;
		///<summary>MinValue when the charge has no stop date.</summary>
		public DateTime DateStop;
		public bool IsEnabled;
	}
}
