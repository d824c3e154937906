using System;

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
	}

	///<summary>What a schedule row is. Stored as its number; the callers name only Blockout.</summary>
	public enum ScheduleType {
		None,
		Blockout
	}
}
