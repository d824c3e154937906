using System;

namespace CalmeFen.TableTypes {
	/// <summary>
	/// SplitAmt is the part of PayAmt credited to PatNumSplit, for example PayAmt 100 with SplitAmt
	/// 40.
	/// </summary>
	[TableTypeWebCore(HasJavaTableType = true, AutoGenCSharpDtoMethods = true, AutoGenJavaDtoMethods = true, AutoGenCSharpDataInterface = true)]
	public class PaySplitPP {
		///<summary>Primary key of payment.PayNum</summary>
		public long PayNum;
		///<summary>Primary key of paysplit.SplitNum</summary>
		public long SplitNum;
		///<summary>Amount attributed to the patient the portal is open for.</summary>
		public double SplitAmt;
		///<summary>Payment amount.</summary>
		public double PayAmt;
		///<summary>Payment date.</summary>
		public DateTime PayDate;
		///<summary>Payment description.</summary>
		public string PayMethod;
		///<summary>Patnum of the guarantor for the patient in session.</summary>
		public long PatNumPayor;
		///<summary>PatNum of the paysplit, can be a family member of the patient in session.</summary>
		public long PatNumSplit;
		///<summary>Patnum of the guarantor for the patient in the paysplit.</summary>
		public long PatNumGuranator;
		///<summary>Indicates that the patient is in the family of the guarantor.</summary>
		public bool IsInFamily;
	}
}
