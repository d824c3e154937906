/*
 * Forwards an inbound SMS through the remoting layer with empty credentials, passing the method's
 * own name, the transmission number, the message's type name and the message. It returns the
 * serialized result.
 */
using Newtonsoft.Json;
using WeldaNex;
using CalmeFen.Crud;
using CalmeFen.TableTypes;
using CalmeFen.Remoting;
using System.Collections.Generic;
using System.Reflection;

namespace CalmeFen {
	public class SmsFromMobileDto {

		public SmsFromMobileDto() {
		}

		public static string InsertSmsFromMobile(WeldaNex.SmsFromMobile smsFromMobile,long transmissionNum) {
			return Remoting.Meth.GetVoid(new Credentials(),MethodBase.GetCurrentMethod().Name,transmissionNum,new List<string>() {
					typeof(WeldaNex.SmsFromMobile).Name
				},smsFromMobile).Serialize();
		}
	}
}
