/*
 * Holds one row of the medication table, with MedicationNum as the primary key.
 */
using System;

namespace WeldaNex {
	///<summary>A row of the medication table.</summary>
	[Serializable]
	[CrudTable]
	public class Medication:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long MedicationNum;
		public string MedName;
		public long GenericNum;
		public DateTime DateTStamp;
		/// <summary>
		/// A number, stored as long.
		/// </summary>
		public long RxCui;
		public string MedDescript;
	}
}
