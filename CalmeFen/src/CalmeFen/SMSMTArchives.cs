/*
 * Lists and inserts rows of the smsmtarchive table through SMSMTArchiveCrud, and the class has no
 * update or delete method.
 */
using DataConnectionBase;
using CalmeFen.Crud;
using CalmeFen.TableTypes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalmeFen {
	public class SMSMTArchives {
		public SMSMTArchives() {	}

		/// <summary>
		/// Both ends of the range are inclusive against dateSent, and a regKeyNum of zero or less
		/// leaves out the registration key filter.
		/// </summary>
		public static List<SMSMTArchive> GetMany(DateTime dateFrom, DateTime dateTo, long regKeyNum = 0) {
			string command = "SELECT * FROM smsmtarchive "
				+ "WHERE dateSent>=" + SOut.Date(dateFrom, true) + " "
				+ "AND dateSent<=" + SOut.Date(dateTo, true);
			if(regKeyNum > 0) {
				command += " AND registrationkeynum=" + SOut.Long(regKeyNum);
			}
			return SMSMTArchiveCrud.SelectMany(command);
		}

		///<summary>Archives never get an update once they are inserted.</summary>
		public static long Insert(SMSMTArchive sMSNexmoMTArchive) {
			#region Lines
			#endregion Lines
			#region Main
			return SMSMTArchiveCrud.Insert(sMSNexmoMTArchive);
			#endregion Main
		}

	}
}
