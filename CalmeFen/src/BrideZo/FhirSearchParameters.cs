/*
 * Lower case names and code values of FHIR search parameters, mostly for AllergyIntolerance, so a
 * request's parameter text compares with them as given. A parameter name constant is followed by
 * the values it accepts. Each SearchSystem constant is the code system a token of that parameter
 * may carry.
 */
namespace BrideZo {
	///<summary>Names, values and systems of search parameters, lower case as the searches compare them.</summary>
	public class FhirSearchParameters {
		public const string GenericPatientSearchParam="patient";
		public const string GenericStatusSearchParam="clinical-status";
		/// <summary>
		/// Its values allergy and intolerance match members of AllergyIntoleranceType.
		/// </summary>
		public const string AllergyIntoleranceAllergySearchParam="type";
		public const string AllergyIntoleranceAllergySearchParam_AllergyVal="allergy";
		public const string AllergyIntoleranceAllergySearchParam_IntoleranceVal="intolerance";
		public const string AllergyIntoleranceAllergySearchSystem="http://hl7.org/fhir/allergy-intolerance-type";
		public const string AllergyIntoleranceCategorySearchParam="category";
		public const string AllergyIntoleranceCategorySearchParam_FoodVal="food";
		public const string AllergyIntoleranceCategorySearchParam_MedicationVal="medication";
		public const string AllergyIntoleranceCategorySearchParam_EnvironmentVal="environment";
		/// <summary>
		/// Unlike the three values above, biologic has no AllergyIntoleranceCategory member.
		/// </summary>
		public const string AllergyIntoleranceCategorySearchParam_BiologicVal="biologic";
		public const string AllergyIntoleranceCategorySearchSystem="http://hl7.org/fhir/allergy-intolerance-category";
		public const string AllergyIntoleranceCriticalitySearchParam="criticality";
		public const string AllergyIntoleranceSeveritySearchParam="severity";
		public const string AllergyIntoleranceDateSearchParam="date";
		public const string AllergyIntoleranceLastDateSearchParam="last-date";
		public const string AllergyIntoleranceIdentifierSearchParam="identifier";
		/// <summary>
		/// A system under the urn:meldarel namespace of FHIRNamingSystem.URNOpenDental.
		/// </summary>
		public const string AllergyIntoleranceIdentifierSearchSystem="urn:meldarel:allergy";
		public const string AllergyIntoleranceStatusSearchSystem="http://hl7.org/fhir/allergy-clinical-status";
		public const string AllergyIntoleranceStatusSearchParam_ActiveVal="active";
		public const string AllergyIntoleranceStatusSearchParam_InactiveVal="inactive";
		/// <summary>
		/// AllergyIntoleranceClinicalStatus has active and inactive but no resolved member.
		/// </summary>
		public const string AllergyIntoleranceStatusSearchParam_ResolvedVal="resolved";
	}
}
