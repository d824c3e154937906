/*
 * Wraps one inbound message in a single-item list and passes it to
 * WeldaNex.SmsFromMobiles.ProcessInboundSms.
 */
using DataConnectionBase;
using WeldaNex;
using CalmeFen.Crud;
using CalmeFen.TableTypes;
using System.Collections.Generic;

namespace CalmeFen {
	public class SmsFromMobiles {

		public static void InsertSmsFromMobile(WeldaNex.SmsFromMobile smsFromMobile) {
		WeldaNex.SmsFromMobiles.ProcessInboundSms(new List<WeldaNex.SmsFromMobile>() { smsFromMobile });
		}
	}
}
