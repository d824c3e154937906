using DataConnectionBase;
using CalmeFen.Crud;
using CalmeFen.TableTypes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalmeFen {
	public class SMSMOTerminateds {

		/// <summary>
		/// Inserts the MO message to the terminates table, add the message to the transmissions table for the customer to obtain
		/// </summary>
		/// <param name="terminate">MO pending to be terminated</param>
		/// <param name="msgText"> Content of the Text </param>
		public static long Insert(SMSMOTerminated terminate , string msgText, TimeSpan transmissionRetryDuration) {
			#region Lines
			#endregion Lines
			#region Main
			SMSMOTerminatedCrud.Insert(terminate);
			WeldaNex.SmsFromMobile message = new WeldaNex.SmsFromMobile();
			message.MsgRefID = terminate.MsgRefID;
			message.MsgPart = terminate.MsgPart;
			message.MsgText = msgText;
			message.MsgTotal = terminate.MsgTotal;
			message.SmsPhoneNumber = terminate.PhoneProv;
			message.MobilePhoneNumber = terminate.PhonePat;
			message.GuidMessage = terminate.GuidMessage;
			//add to transmission, to use the salt transmisison crud depends on the transmissionnum, keep track of what numbers have been assigned
			long transmissionNum = Transmissions.GetPriKey();
			Transmissions.Insert(new Transmission {
				RegistrationKeyNum = terminate.RegistrationKeyNum,
				TableType = TransmissionTableType.SmsFromMobile,
				FKeyNum = terminate.SMSMOTerminatedNum,
				TransmissionAttempts = 0,
				DateTimeEntry = DateTime.Now,
				DateTimeNextRetry = DateTime.Now,//serves as the point in time where we move on to sending this message to HQ
				DateTimeExpiration = DateTime.Now.Add(transmissionRetryDuration),//mediate to here, if not, save as file and wipe from here, bottom out point
				Tag = "sent",//parent it
				Dto = SmsFromMobileDto.InsertSmsFromMobile(message, transmissionNum),
				TransmissionNum = transmissionNum//enables to the transmission salt crud system
			});
			return terminate.SMSMOTerminatedNum;
			#endregion Main
		}

		public static void Update(SMSMOTerminated sMSNexmoMOTerminated) {
			SMSMOTerminatedCrud.Update(sMSNexmoMOTerminated);
		}

		public static SMSMOTerminated GetOne(long sMSNexmoMOTerminatedNum) {
			#region Lines
			#endregion Lines
			#region Main
			return SMSMOTerminatedCrud.SelectOne(sMSNexmoMOTerminatedNum);
			#endregion Main
		}
     
		public static List<SMSMOTerminated> GetByDateRange(DateTime dateFrom, DateTime dateTo, long regKeyNum = 0, int limit = 0) {
			#region Lines
			#endregion Lines
			#region Main
			string command = "SELECT * FROM smsmoterminated WHERE "
				+ "DateTimeReceived>=" + SOut.Date(dateFrom,true)+" "
				+ "AND DateTimeReceived<=" + SOut.Date(dateTo,true);
			// Zero or negative regKeyNum skips the registration filter; likewise limit of zero or
			// less returns every matching row, oldest received first.
			if (regKeyNum > 0) {
				command += " AND registrationKeyNum=" + SOut.Long(regKeyNum);
			}
			command += " ORDER BY DateTimeReceived";
			if (limit > 0) {
				command += " LIMIT " + limit.ToString();
			}
			return SMSMOTerminatedCrud.SelectMany(command);
			#endregion Main
		}

		/// <summary>
		/// Returns the whole table with no filter or order.
		/// </summary>
		public static List<SMSMOTerminated> GetAll() {
			return SMSMOTerminatedCrud.SelectMany("SELECT * FROM smsmoterminated");
		}

		public static void Delete(long sMSNexmoMOTerminatedNum) {
			SMSMOTerminatedCrud.Delete(sMSNexmoMOTerminatedNum);
		}

	}
}
