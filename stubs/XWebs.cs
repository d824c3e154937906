// Stand-in for the XWeb card processor (hosted payment forms, charges, voids and returns on stored card aliases), an
// outside service that can't be had here. It records each call in Sent and answers without taking any money: a hosted
// form stays pending and a charge on a card is declined, unless a test sets the answer (OtkResults for a form,
// ResultCode for the other calls). A hosted form is entered in the xwebresponse table, as XWebs.Monitor expects.
// Compiled into WeldaNex/WeldaNex.csproj.
using System;
using System.Collections.Generic;
using CodeBase;

namespace WeldaNex.WebTypes.Shared.XWeb {
	public class XWebs {
		///<summary>Each call made, as its name and arguments.</summary>
		public static List<string> Sent=new List<string>();
		///<summary>The processor's answer for a hosted form, by OTK, set by a test; a form not in here is still pending.</summary>
		public static Dictionary<string,XWebResponse> OtkResults=new Dictionary<string,XWebResponse>();
		///<summary>The answer to charges, voids, returns and card deletions.</summary>
		public static XWebResponseCodes ResultCode=XWebResponseCodes.Declined;
		public static bool UseXWebTestGateway;
		public static EventHandler<Logger.LoggerEventArgs> InputEvent;
		public static EventHandler<Logger.LoggerEventArgs> OutputEvent;
		public static EventHandler WakeupMonitor;

		public static XWebResponse GetHpfUrlForPayment(long patNum,string payNote,bool isMobile,double amount,bool createAlias,CreditCardSource ccSource) {
			Record("GetHpfUrlForPayment",patNum,payNote,isMobile,amount,createAlias,ccSource);
			return InsertHpf(patNum,payNote,amount,createAlias ? "CreditSaleTransaction,Alias" : "CreditSaleTransaction",ccSource);
		}

		public static XWebResponse GetHpfUrlForCreditCardAlias(long patNum,bool isMobile) {
			Record("GetHpfUrlForCreditCardAlias",patNum,isMobile);
			return InsertHpf(patNum,"",0,"AliasCreateTransaction",CreditCardSource.XWeb);
		}

		public static XWebResponse MakePaymentWithAlias(long patNum,string payNote,double amount,long creditCardNum,bool doCreatePayment,ChargeSource chargeSource) {
			Record("MakePaymentWithAlias",patNum,payNote,amount,creditCardNum,doCreatePayment,chargeSource);
			return Answer(patNum,payNote,amount);
		}

		public static XWebResponse VoidPayment(long patNum,string payNote,long xWebResponseNum) {
			Record("VoidPayment",patNum,payNote,xWebResponseNum);
			return Answer(patNum,payNote,0);
		}

		public static XWebResponse ReturnPayment(long patNum,string payNote,double amount,long creditCardNum,bool doCreatePayment) {
			Record("ReturnPayment",patNum,payNote,amount,creditCardNum,doCreatePayment);
			return Answer(patNum,payNote,-amount);
		}

		public static XWebResponse DeleteCreditCard(long patNum,long creditCardNum) {
			Record("DeleteCreditCard",patNum,creditCardNum);
			return Answer(patNum,"",0);
		}

		///<summary>The processor's answer for the form; it answers at once, whatever blockUntilResponse asks.</summary>
		public static XWebResponse GetOtkStatus(long patNum,string otk,bool blockUntilResponse) {
			Record("GetOtkStatus",patNum,otk,blockUntilResponse);
			XWebResponse result;
			if(!OtkResults.TryGetValue(otk,out result)) {
				result=new XWebResponse();
				result.ResponseCode=(int)XWebResponseCodes.PendingHPF;
			}
			result.XWebResponseCode=XWebResponse.ConvertResponseCode(result.ResponseCode);
			return result;
		}

		private static void Record(string method,params object[] args) {
			lock(Sent) {
				Sent.Add(method+"("+string.Join(",",args)+")");
			}
		}

		private static XWebResponse Answer(long patNum,string payNote,double amount) {
			XWebResponse response=new XWebResponse();
			response.PatNum=patNum;
			response.PayNote=payNote;
			response.Amount=amount;
			response.ResponseCode=(int)ResultCode;
			response.XWebResponseCode=ResultCode;
			response.DateTEntry=DateTime.Now;
			response.DateTUpdate=DateTime.Now;
			return response;
		}

		private static XWebResponse InsertHpf(long patNum,string payNote,double amount,string transactionType,CreditCardSource ccSource) {
			Patient patient=Patients.GetPat(patNum);
			XWebResponse response=new XWebResponse();
			response.PatNum=patNum;
			response.ProvNum=patient?.PriProv??0;
			response.ClinicNum=patient?.ClinicNum??0;
			response.Amount=amount;
			response.PayNote=payNote;
			response.CCSource=ccSource;
			response.TransactionType=transactionType;
			response.OTK=Guid.NewGuid().ToString("N");
			response.HpfUrl="http://127.0.0.1/xweb/hpf?otk="+response.OTK;
			response.HpfExpiration=DateTime.Now.AddMinutes(15);
			response.TransactionStatus=XWebTransactionStatus.Waiting;
			response.ResponseCode=(int)XWebResponseCodes.PendingHPF;
			response.XWebResponseCode=XWebResponseCodes.PendingHPF;
			response.DateTEntry=DateTime.Now;
			response.DateTUpdate=DateTime.Now;
			XWebResponses.Insert(response);
			return response;
		}
	}
}
