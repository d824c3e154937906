/*
 * Holds one row of the labcase table, with LabCaseNum as the primary key.
 */
using System;

namespace WeldaNex {
	///<summary>A row of the labcase table.</summary>
	[Serializable]
	[CrudTable]
	public class LabCase:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long LabCaseNum;
		public long PatNum;
		public long LaboratoryNum;
		/// <summary>
		/// AptNum and PlannedAptNum are two separate appointment keys.
		/// </summary>
		public long AptNum;
		public long PlannedAptNum;
		/// <summary>
		/// One DateTime per step of the case, from due through checked.
		/// </summary>
		public DateTime DateTimeDue;
		public DateTime DateTimeCreated;
		public DateTime DateTimeSent;
		public DateTime DateTimeRecd;
		public DateTime DateTimeChecked;
		public long ProvNum;
		public string Instructions;
		public double LabFee;
		public DateTime DateTStamp;
	}
}
