using System;
using System.Linq;
using WeldaNex;

namespace CalmeFen.TableTypes {
	/// <summary>Archived copy of SMSLog from SMSLog.cs.</summary>
	[Serializable]
	[ConvertDbWebCore(ConnectionName = ConnectionNames.HQ)]
	[CrudTable(IsSynchable=true)]
	public class SMSLogArchive:SMSLog {
	///<summary>Primary key.</summary>
		[CrudColumn(IsPriKey=true)]
		public long SMSLogArchiveNum;
		///<summary>Date time the row was archived.</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.DateTEntry)]
		public DateTime DateTimeArchive;
	}
}
