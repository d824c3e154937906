/*
 * Holds a payment row as public fields that the CRUD layer maps to columns, with PayNum as the
 * primary key.
 */
using System;

namespace WeldaNex {
	///<summary>A row of the payment table.</summary>
	[Serializable]
	[CrudTable]
	public class Payment:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long PayNum;
		public DateTime PayDate;
		public double PayAmt;
		public string PayNote;
		public long PatNum;
		public long ClinicNum;
		public string Receipt;
		public CreditCardSource PaymentSource;
	}
}
