/*
 * Holds one row of the medicationpat table, with MedicationPatNum as the primary key.
 */
using System;

namespace WeldaNex {
	///<summary>A row of the medicationpat table.</summary>
	[Serializable]
	[CrudTable]
	public class MedicationPat:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long MedicationPatNum;
		public long PatNum;
		/// <summary>
		/// The key of a medication row, next to the PatNum it belongs to.
		/// </summary>
		public long MedicationNum;
		public string PatNote;
		public DateTime DateTStamp;
		public DateTime DateStart;
		public DateTime DateStop;
		public string MedDescript;
	}
}
