/*
 * Holds outgoing messages in the smsmtsent table once a send has been attempted.
 * MoveToSentFromUnsent copies an SMSMTUnsent row into a new sent row with the send details and
 * then deletes the unsent row. Lookups match a guid or vendor id together with the provider phone.
 */
using DataConnectionBase;
using CalmeFen.Crud;
using CalmeFen.TableTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace CalmeFen {
	public class SMSMTSents {

		public SMSMTSents() { }

		public static long MoveToSentFromUnsent(SMSMTUnsent unsent, string phoneProv, byte messageCount, float messageCost, SMSMessageCharge messageCharge, string messageIdVendor) {
			// A null charge is replaced by new SMSMessageCharge(0,0) so its USD charge and
			// discount fields can be read below.
			messageCharge = messageCharge ?? new SMSMessageCharge(0,0);
			long retVal = Insert(new SMSMTSent {
				GuidBatch = unsent.GuidBatch,
				GuidMessage = unsent.GuidMessage,
				CustPatNum = unsent.CustPatNum,
				RegistrationKeyNum = unsent.RegistrationKeyNum,
				ClinicNum = unsent.ClinicNum,
				CustSenderIP = unsent.CustSenderIP,
				DateTimeEntry = unsent.DateTimeEntry,
				DateTimeSendAttempt = DateTime.Now,
				IsTimeSensitive = unsent.IsTimeSensitive,
				MsgCostEuro = messageCost,
				MsgChargeUSD = messageCharge.MsgChargeUSD,
				MsgDiscountUSD = messageCharge.MsgDiscountUSD,
				MsgParts = messageCount,
				MsgType = unsent.MsgType,
				PhonePat = unsent.PhonePat,
				PhoneProv = phoneProv,
				MessageId = messageIdVendor
			});
			// The unsent row is deleted only after the insert returns, so if the insert throws,
			// the message stays in the unsent table.
			SMSMTUnsents.Delete(unsent.SMSMTUnsentNum);
			return retVal;
		}

		public static void Delete(long sMSNexmoMTSentNum) {
			SMSMTSentCrud.Delete(sMSNexmoMTSentNum);
		}

		public static SMSMTSent GetByMessageGuid(string guidMessage, string provPhone) {
			#region Lines
			#endregion Lines
			#region Main
			// Guid and phone are matched exactly as given, and LIMIT 1 keeps a single row if
			// several match.
			return SMSMTSentCrud.SelectOne(
				"SELECT * FROM smsmtsent "
				+ "WHERE guidMessage='" + SOut.String(guidMessage) + "' "
				+ "AND phoneProv='" + SOut.String(provPhone) + "' "
				+ "LIMIT 1");
			#endregion Main
		}

		public static SMSMTSent GetByMessageId(string messageId,string provPhone) {
			#region Lines
			#endregion Lines
			#region Main
			//may contain "+", remove it
			string unPlussedProv = Regex.Replace(provPhone, @"[^\d]","");
			// Every non-digit is stripped from the provider phone first, so "+1 555-0100" becomes
			// "15550100", and only a stored phoneProv made of digits can match.
			return SMSMTSentCrud.SelectOne(
				"SELECT * FROM smsmtsent "
				+ "WHERE messageId='" + SOut.String(messageId) + "' "
				+ "AND phoneProv='" + SOut.String(unPlussedProv)+"' "
				+ "LIMIT 1");
			#endregion Main
		}

		public static long Insert(SMSMTSent sMSNexmoMTSent) {
			#region Lines
			#endregion Lines
			#region Main
			return SMSMTSentCrud.Insert(sMSNexmoMTSent);
			#endregion Main
		}

		public static List<SMSMTSent> GetByDateRange(DateTime dateFrom, DateTime dateTo) {
			#region Lines
			#endregion Lines
			#region Main
			// Both ends are inclusive, and no ORDER BY is given, so row order is whatever the
			// database returns.
			return SMSMTSentCrud.SelectMany(
				"SELECT * FROM smsmtsent "
				+ "WHERE DateTimeSendAttempt>=" + SOut.DateT(dateFrom, true) + " "
				+ "AND DateTimeSendAttempt<=" + SOut.DateT(dateTo, true));
		#endregion Main
	}
	}
}
