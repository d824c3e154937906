using System;

namespace WeldaNex {
	///<summary>A row of the creditcard table: a card kept on file for a patient, by the processor's token.</summary>
	[Serializable]
	[CrudTable]
	public class CreditCard:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long CreditCardNum;
		public long PatNum;
		public string CCNumberMasked;
		public DateTime CCExpiration;
		public string XChargeToken;
		public string PayConnectToken;
		public long ClinicNum;
		public CreditCardSource CCSource;
	}
}
