using System;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads and writes rows of the payment table.</summary>
	public class Payments {
		///<summary>Enters a card payment the processor approved: the payment and one split of all of it to the patient and provider. Returns its PayNum.</summary>
		public static long InsertFromXWeb(long patNum,long provNum,long clinicNum,double amount,string payNote,string receipt,CreditCardSource ccSource) {
			Payment payment=new Payment();
			payment.PayDate=DateTime.Today;
			payment.PayAmt=amount;
			payment.PayNote=payNote;
			payment.PatNum=patNum;
			payment.ClinicNum=clinicNum;
			payment.Receipt=receipt;
			payment.PaymentSource=ccSource;
			RowCrud.Insert(payment);
			PaySplit paySplit=new PaySplit();
			paySplit.SplitAmt=amount;
			paySplit.PatNum=patNum;
			paySplit.DatePay=payment.PayDate;
			paySplit.PayNum=payment.PayNum;
			paySplit.ProvNum=provNum;
			paySplit.ClinicNum=clinicNum;
			RowCrud.Insert(paySplit);
			return payment.PayNum;
		}
	}
}
