using System;
using System.Collections.Generic;

namespace WeldaNex {
	///<summary>A row of the schedule table.</summary>
	[Serializable]
	[CrudTable]
	public class Schedule:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long ScheduleNum;
		public DateTime SchedDate;
		public TimeSpan StartTime;
		public TimeSpan StopTime;
		public long ProvNum;
		public ScheduleType SchedType;
		public long BlockoutType;
		public string Note;
		public long ClinicNum;
		///<summary>The operatories of the schedule (its scheduleop rows). Not stored; filled by Schedules.GetByScheduleNum.</summary>
		[CrudColumn(IsNotDbColumn=true)]
		public List<long> Ops=new List<long>();
	}

	///<summary>What a schedule row is. Stored as its number; the callers name only Blockout.</summary>
	public enum ScheduleType {
		None,
		Blockout
	}
}
