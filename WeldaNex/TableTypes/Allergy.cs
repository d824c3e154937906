/*
 * Holds one row of the allergy table as public fields, one per column, with AllergyNum marked as
 * its primary key.
 */
using System;

namespace WeldaNex {
	///<summary>A row of the allergy table.</summary>
	[Serializable]
	[CrudTable]
	public class Allergy:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long AllergyNum;
		public long AllergyDefNum;
		public long PatNum;
		public string Reaction;
		/// <summary>
		/// A flag of its own, beside the DateAdverseReaction date.
		/// </summary>
		public bool StatusIsActive;
		public DateTime DateTStamp;
		public DateTime DateAdverseReaction;
		public string SnomedReaction;
		public string SnomedAllergyTo;
		public bool IsCustomReaction;
	}
}
