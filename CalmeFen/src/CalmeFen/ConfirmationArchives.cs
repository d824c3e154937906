/*
 * Inserts archived confirmation rows through the CRUD layer, returning the new key, and reads back
 * only the rows that carry one fixed registration key.
 */
using System.Collections.Generic;
using System.Linq;
using CodeBase;
using DataConnectionBase;
using CalmeFen.Crud;
using CalmeFen.TableTypes;

namespace CalmeFen {
	public class ConfirmationArchives {
		public static long Insert(ConfirmationArchive confirmationArchive) {
			return ConfirmationArchiveCrud.Insert(confirmationArchive);
		}

		public static List<ConfirmationArchive> GetAll() {
			return ConfirmationArchiveCrud.SelectMany("SELECT * FROM confirmationarchive WHERE RegistrationKeyNum=2");
		}

	}
}
