using WeldaNex.Crud;

namespace WeldaNex {
	public class DiseaseDefs {
		///<summary>The problem definition, or null.</summary>
		public static DiseaseDef GetItem(long diseaseDefNum) {
			return RowCrud.SelectOne<DiseaseDef>(diseaseDefNum);
		}
	}

	public class AllergyDefs {
		///<summary>The allergy definition, or null.</summary>
		public static AllergyDef GetOne(long allergyDefNum) {
			return RowCrud.SelectOne<AllergyDef>(allergyDefNum);
		}
	}

	public class Medications {
		///<summary>The medication read from the database, or null.</summary>
		public static Medication GetMedicationFromDb(long medicationNum) {
			return RowCrud.SelectOne<Medication>(medicationNum);
		}

		///<summary>The medication, or null.</summary>
		public static Medication GetMedication(long medicationNum) {
			return GetMedicationFromDb(medicationNum);
		}
	}

	public class MedicationPats {
		///<summary>The patient's medication row, or null.</summary>
		public static MedicationPat GetOne(long medicationPatNum) {
			return RowCrud.SelectOne<MedicationPat>(medicationPatNum);
		}
	}
}
