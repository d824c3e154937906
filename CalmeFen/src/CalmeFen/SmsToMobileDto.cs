using System.Collections.Generic;
using System.Reflection;
using CalmeFen.TableTypes;

namespace CalmeFen {
	public class SmsToMobileDto {

		///<summary>The Dto of a transmission that tells the office the outcome of one of its outgoing texts: the terminated message as the office's smstomobile row (matched there by GuidMessage), sent as a call of this method's name.</summary>
		public static string UpdateSmsToMobile(SMSMTTerminated sMSMTTerminated,long transmissionNum) {
			WeldaNex.SmsToMobile smsToMobile=new WeldaNex.SmsToMobile() {
				PatNum=sMSMTTerminated.CustPatNum,
				GuidMessage=sMSMTTerminated.GuidMessage,
				GuidBatch=sMSMTTerminated.GuidBatch,
				SmsPhoneNumber=sMSMTTerminated.PhoneProv,
				MobilePhoneNumber=sMSMTTerminated.PhonePat,
				IsTimeSensitive=sMSMTTerminated.IsTimeSensitive,
				MsgType=sMSMTTerminated.MsgType,
				SmsStatus=sMSMTTerminated.MsgStatusCust,
				MsgParts=sMSMTTerminated.MsgParts,
				MsgChargeUSD=sMSMTTerminated.MsgChargeUSD,
				MsgDiscountUSD=sMSMTTerminated.MsgDiscountUSD,
				ClinicNum=sMSMTTerminated.ClinicNum,
				CustErrorText=sMSMTTerminated.CustErrorText,
				DateTimeSent=sMSMTTerminated.DateTimeSendAttempt,
				DateTimeTerminated=sMSMTTerminated.DateTimeTerminated,
			};
			return Remoting.Meth.GetVoid(new Credentials(),MethodBase.GetCurrentMethod().Name,transmissionNum,new List<string>() {
					typeof(WeldaNex.SmsToMobile).Name
				},smsToMobile).Serialize();
		}
	}
}
