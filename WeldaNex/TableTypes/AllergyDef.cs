using System;

namespace WeldaNex {
	///<summary>A row of the allergydef table.</summary>
	[Serializable]
	[CrudTable]
	public class AllergyDef:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long AllergyDefNum;
		public string Description;
		public bool IsHidden;
		public DateTime DateTStamp;
		public SnomedAllergy SnomedType;
		public long MedicationNum;
		public string UniiCode;
	}

	///<summary>The SNOMED group of an allergy. Stored as its ordinal.</summary>
	public enum SnomedAllergy {
		None,
		AdverseReactions,
		AdverseReactionsToDrug,
		AdverseReactionsToFood,
		AdverseReactionsToSubstance,
		AllergyToSubstance,
		DrugAllergy,
		DrugIntolerance,
		FoodAllergy,
		FoodIntolerance
	}
}
