using System;

namespace WeldaNex {
	///<summary>A row of the referral table: a person or practice in the address book that patients are referred to or from.</summary>
	[Serializable]
	[CrudTable]
	public class Referral:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long ReferralNum;
		public string LName;
		public string FName;
		public string EMail;
	}
}
