using System;
using WeldaNex;

namespace CalmeFen.TableTypes {
	/// <summary>
	/// Summary of a single payment for display in the portal; ProcessStatus holds its transaction
	/// state.
	/// </summary>
	[TableTypeWebCore(HasJavaTableType = true, AutoGenCSharpDtoMethods = true, AutoGenJavaDtoMethods = true, AutoGenCSharpDataInterface = true)]
	public class PaymentPP {
		///<summary>Primary Key of the payment.</summary>
		public long PayNum;
		///<summary>The name of the patient this payment was for.</summary>
		public string PatNamePayor;
		///<summary>The date that the payment took place.</summary>
		public DateTime PayDate;
		///<summary>Amount of the payment.</summary>
		public double PayAmt;
		///<summary>Written description of the payment method.</summary>
		public string PayMethod;
		///<summary>The status of an item in the transactions table.</summary>
		public ProcessStat ProcessStatus;
	}
}
