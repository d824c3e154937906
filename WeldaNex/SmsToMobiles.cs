using System;
using System.Linq;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Texts from the office to patients' phones. They leave through HQ, which sends them through its gateway.</summary>
	public class SmsToMobiles {
		///<summary>Hands the text to HQ for the clinic's phone and records it in smstomobile, as sent and waiting for its receipt. Throws when HQ refuses it.</summary>
		public static SmsToMobile SendSmsSingle(long patNum,string wirelessPhone,string message,long clinicNum,SmsMessageSource smsMessageSource,bool makeCommLog=true,
			object user=null,bool canCheckBal=true)
		{
			string guidMessage=WebServiceMainHQProxy.GetWebServiceMainHQInstance().SendSms(clinicNum,wirelessPhone,message);
			SmsToMobile smsToMobile=new SmsToMobile { PatNum=patNum,GuidMessage=guidMessage,GuidBatch=guidMessage,SmsPhoneNumber="",MobilePhoneNumber=wirelessPhone,
				IsTimeSensitive=true,MsgType=smsMessageSource,MsgText=message,SmsStatus=SmsDeliveryStatus.Pending,MsgParts=1,ClinicNum=clinicNum,CustErrorText="",
				DateTimeSent=DateTime.Now };
			RowCrud.Insert(smsToMobile);
			return smsToMobile;
		}
		///<summary>Records a text already sent (by HQ) in smstomobile; returns its new key.</summary>
		public static long Insert(SmsToMobile smsToMobile) {
			return RowCrud.Insert(smsToMobile);
		}

		///<summary>The phone in the digits a gateway takes: digits only, with the country code 1 put in front of a ten-digit number of the US/Canada plan.</summary>
		public static string ConvertPhoneToInternational(string phoneRaw,string countryCodeLocal,string countryCodePhone) {
			string digits=new string((phoneRaw??"").Where(char.IsDigit).ToArray());
			if(digits.Length==10 && (countryCodePhone=="US" || countryCodePhone=="CA")) {
				return "1"+digits;
			}
			return digits;
		}
	}
}
