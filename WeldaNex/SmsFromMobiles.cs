using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads and writes rows of the smsfrommobile table: texts patients sent to the office's numbers.</summary>
	public class SmsFromMobiles {
		///<summary>Keeps each text that HQ passed on: the clinic is the one of the office number it was sent to, the patient the one whose wireless phone is the sending number (MatchCount tells how many are; PatNum stays 0 unless exactly one). A text already kept (same GuidMessage) is passed over, as HQ sends again until the office answers.</summary>
		public static void ProcessInboundSms(List<SmsFromMobile> listSmsFromMobiles) {
			foreach(SmsFromMobile sms in listSmsFromMobiles) {
				if(!string.IsNullOrEmpty(sms.GuidMessage)
					&& DataCore.GetScalar("SELECT COUNT(*) FROM smsfrommobile WHERE GuidMessage="+DbHelper.ParamChar+"guid",
						new OdSqlParameter("guid",OdDbType.Text,sms.GuidMessage))!="0")
				{
					continue;
				}
				sms.ClinicNum=SIn.Long(DataCore.GetScalar("SELECT ClinicNum FROM smsphone WHERE PhoneNumber="+DbHelper.ParamChar+"vln LIMIT 1",
					new OdSqlParameter("vln",OdDbType.Text,sms.SmsPhoneNumber??"")),false);
				string digits=new string((sms.MobilePhoneNumber??"").Where(char.IsDigit).ToArray());
				digits=digits.Length>10 ? digits.Substring(digits.Length-10) : digits;
				List<long> listPatNums=new List<long>();
				if(digits!="") {
					listPatNums=DataCore.GetTable("SELECT PatNum FROM patient WHERE RIGHT(REGEXP_REPLACE(WirelessPhone,'[^0-9]',''),10)="+DbHelper.ParamChar+"phone",
						new OdSqlParameter("phone",OdDbType.Text,digits)).Rows.OfType<DataRow>().Select(x => SIn.Long(x["PatNum"].ToString())).ToList();
				}
				sms.MatchCount=listPatNums.Count;
				sms.PatNum=(listPatNums.Count==1) ? listPatNums[0] : 0;
				sms.DateTimeReceived=DateTime.Now;
				sms.Flags=sms.Flags??"";
				RowCrud.Insert(sms);
			}
		}
	}
}
