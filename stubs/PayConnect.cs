// Stand-in for the PayConnect card processor, an outside service that can't be had here: its hosted form for storing a
// card and its charges on a stored card token. It records each call in Sent and takes no money: a charge is declined
// unless a test sets IsApproved, and then the payment is entered as an approved one would be.
// Compiled into WeldaNex/WeldaNex.csproj.
using System.Collections.Generic;
using CodeBase;
using DataConnectionBase;

namespace WeldaNex {
	public class PayConnect {
		///<summary>Each call made, as its name and arguments.</summary>
		public static List<string> Sent=new List<string>();
		///<summary>Set by a test to have charges approved.</summary>
		public static bool IsApproved;

		///<summary>What the office's PayConnect settings allow for a clinic.</summary>
		public class WebPaymentProperties {
			public bool IsPaymentsAllowed;
		}

		///<summary>The address of the processor's form where the patient enters a card to keep on file.</summary>
		public static string GetHpfUrlForCreditCardAlias(Patient patient,bool isMobile) {
			Record("GetHpfUrlForCreditCardAlias",patient.PatNum,isMobile);
			return "http://127.0.0.1/payconnect/hpf?patnum="+patient.PatNum;
		}

		///<summary>Charges the card's token. Throws when the processor declines.</summary>
		public static void MakePaymentWithAlias(Patient patient,string payNote,double amount,CreditCard creditCard) {
			Record("MakePaymentWithAlias",patient.PatNum,payNote,amount,creditCard.CreditCardNum);
			if(!IsApproved) {
				throw new ODException("The payment was declined.",ODException.ErrorCodes.MobileError);
			}
			Payments.InsertFromXWeb(patient.PatNum,patient.PriProv,patient.ClinicNum,amount,payNote,"",CreditCardSource.PayConnectPortal);
		}

		///<summary>Has the processor drop the card's token, then clears it from the card, which stays on file.</summary>
		public static void DeleteCreditCard(Patient patient,CreditCard creditCard) {
			Record("DeleteCreditCard",patient.PatNum,creditCard.CreditCardNum);
			DataCore.NonQ("UPDATE creditcard SET PayConnectToken='' WHERE CreditCardNum="+SOut.Long(creditCard.CreditCardNum));
		}

		private static void Record(string method,params object[] args) {
			lock(Sent) {
				Sent.Add(method+"("+string.Join(",",args)+")");
			}
		}
		///<summary>Raised when a web payment is started, so that the monitor looks at once.</summary>
		public static System.EventHandler WakeupWebPaymentsMonitor;

		///<summary>Looks at the processor for forms the patients finished. This processor keeps no open forms (a card form is answered at once),
		///so each run only asks and records it, then waits a minute.</summary>
		public class Monitor {
			public static System.EventHandler<Logger.LoggerEventArgs> LoggerEvent;

			public static void OnThreadRun(ODThread odThread) {
				odThread.TimeIntervalMS=(int)System.TimeSpan.FromMinutes(1).TotalMilliseconds;
				Record("Monitor");
				LoggerEvent?.Invoke(null,new Logger.LoggerEventArgs("PayConnect: no pending web payments.",LogLevel.Verbose));
			}
		}
	}
}
