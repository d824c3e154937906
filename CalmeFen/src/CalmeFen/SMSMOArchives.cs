/*
 * Reads and inserts rows of the smsmoarchive table through SMSMOArchiveCrud, building the select
 * text by hand for an inclusive dateSent range.
 */
using DataConnectionBase;
using CalmeFen.Crud;
using CalmeFen.TableTypes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalmeFen
{
	public class SMSMOArchives
	{
		public static List<SMSMOArchive> GetMany(DateTime dateFrom, DateTime dateTo, long regKeyNum = 0) {
			string command = "SELECT * FROM smsmoarchive "
				+ "WHERE dateSent>=" + SOut.Date(dateFrom, true) + " "
				+ "AND dateSent<=" + SOut.Date(dateTo, true);
			// A key of zero or below skips this filter, so rows for every registration key come
			// back.
			if(regKeyNum > 0) {
				command += " AND registrationkeynum=" + SOut.Long(regKeyNum);
			}
			return SMSMOArchiveCrud.SelectMany(command);
		}

		public static long Insert(SMSMOArchive sMSNexmoMOArchive) {
			return SMSMOArchiveCrud.Insert(sMSNexmoMOArchive);
		}


	}
}
