/*
 * Builds serialized Remoting payloads, such as the one SMSPhoneHistories stores in a
 * Transmission's Dto, naming CalmeFen.SmsPhones methods and parameters through nameof so they stay
 * in step with those signatures.
 */
using System.Collections.Generic;
using WeldaNex;

namespace CalmeFen {
	public class SmsPhoneDto {

		public static string Insert(SmsPhone smsPhone,long transmissionNum) {
			return Remoting.Meth.GetLong(new Credentials(),nameof(SmsPhones.Insert),transmissionNum,new List<string>(){nameof(smsPhone)},smsPhone)
				.Serialize();
		}

		public static string SetInactive(string vln,long transmissionNum) {
			return Remoting.Meth.GetVoid(new Credentials(),nameof(SmsPhones.SetInactive),transmissionNum,new List<string>(){nameof(vln)},vln).Serialize();
		}
	}
}
