using System;
using WeldaNex;

namespace CalmeFen.TableTypes {
	/// <summary>Archived copy of SMSMTTerminated.</summary>
	[Serializable]
	[ConvertDbWebCore(ConnectionName = ConnectionNames.HQ)]
	[CrudTable(IsSynchable=true)]
	public class SMSMTArchive:SMSMTTerminated {
	///<summary>Primary key.</summary>
		[CrudColumn(IsPriKey=true)]
		public long SMSMTArchiveNum;
		///<summary>Date time the row was archived.</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.DateTEntry)]
		public DateTime DateTimeArchive;
	}
}
