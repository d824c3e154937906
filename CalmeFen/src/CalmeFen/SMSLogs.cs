/*
 * Inserts, deletes and reads smslog rows. GetByDateRange selects entries by DateTimeEntry over a
 * half-open range.
 */
using DataConnectionBase;
using CalmeFen.TableTypes;
using CalmeFen.Crud;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalmeFen {
	public class SMSLogs {

		///<summary>Inserts a new SMSNexmoLog in to the database.</summary>
		public static long Insert(SMSLog sMSNexmoLog) {
			return Crud.SMSLogCrud.Insert(sMSNexmoLog);
		}

		public static void Delete(long sMSNexmoMTSentLogNum) {
			Crud.SMSLogCrud.Delete(sMSNexmoMTSentLogNum);
		}

		///<summary>dateTo is exclusive.</summary>
		public static List<SMSLog> GetByDateRange(DateTime dateFrom,DateTime dateTo) {
			// If from is midnight of one day and to is midnight of the next, the query returns
			// that whole day and nothing stamped at the second midnight.
			return SMSLogCrud.SelectMany("SELECT * FROM smslog "
				+"WHERE DateTimeEntry >= "+SOut.Date(dateFrom,true)+" "
				+"AND DateTimeEntry < "+SOut.Date(dateTo,true)
				);
		}
	}
}
