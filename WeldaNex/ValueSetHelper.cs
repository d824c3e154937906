namespace WeldaNex {
	///<summary>Identifiers (OIDs and URIs) of the code systems clinical codes come from.</summary>
	public class ValueSetHelper {
		public const string SNOMED_AT_OID="2.16.840.1.113883.6.96";
		public const string ICD10CM_OID="2.16.840.1.113883.6.90";
		public const string ICD9CM_OID="2.16.840.1.113883.6.103";
		public const string CONDITION_CLINICALSTATUS_OID="http://hl7.org/fhir/condition-clinical";
	}
}
