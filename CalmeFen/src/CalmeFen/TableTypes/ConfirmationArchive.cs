/*
 * Extends ConfirmationTerminated with its own primary key and an archive timestamp, stored in a
 * synchable CRUD table on the WEB connection.
 */
using System;
using WeldaNex;

namespace CalmeFen.TableTypes {
	[Serializable]
	[CrudTable(IsSynchable = true)]
	[ConvertDbWebCore(ConnectionName = ConnectionNames.WEB)]
	public class ConfirmationArchive : ConfirmationTerminated {
		[CrudColumn(IsPriKey = true)]
		public long ConfirmationArchiveNum;
		[CrudColumn(SpecialType = CrudSpecialColType.DateTEntry)]
		public DateTime DateTimeArchive;
	}
}
