/*
 * Holds one row of the eservicesignal table, with EServiceSignalNum as the primary key.
 */
using System;

namespace WeldaNex {
	///<summary>A row of the eservicesignal table.</summary>
	[Serializable]
	[CrudTable]
	public class EServiceSignal:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long EServiceSignalNum;
		/// <summary>
		/// ServiceCode, ReasonCategory and ReasonCode are plain ints, not enums.
		/// </summary>
		public int ServiceCode;
		public int ReasonCategory;
		public int ReasonCode;
		public eServiceSignalSeverity Severity;
		public string Description;
		public DateTime SigDateTime;
		public string Tag;
		public bool IsProcessed;
	}
}
