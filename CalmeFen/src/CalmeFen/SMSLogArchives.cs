using DataConnectionBase;
using CalmeFen.TableTypes;
using System.Collections.Generic;
using System.Linq;
using CalmeFen.Crud;

namespace CalmeFen {
	// For the moment there isn't a way to view logs so they are only being written to the database for future reference.
	public class SMSLogArchives {

		public SMSLogArchives() {
		}

		///<summary>Gets from the database without remoting role check.</summary>
		public static List<SMSLogArchive> GetAll() {
			// Returns every archive row with no filter.
			return Crud.SMSLogArchiveCrud.SelectMany("SELECT * FROM smslogarchive");
		}

		//BIG NOTE: These methods are used in both WeldaNex and CalmeFen.
		//The ConnectionStore determines which database is accessed by considering the connection name, ODHQ or HQMiddleTier (default: OpenDentHQ).
		///<summary>Inserts a new SMSNexmoLogArchive into the database.  Returns the new primary key (SMSNexmoLogArchiveNum).</summary>
		public static long Insert(SMSLogArchive sMSNexmoLogArchive) {
			return Crud.SMSLogArchiveCrud.Insert(sMSNexmoLogArchive);
		}
	}
}
