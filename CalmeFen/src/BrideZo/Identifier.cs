namespace BrideZo {
	///<summary>An identifier of a resource: a local key, an SSN, ...</summary>
	public class Identifier {
		///<summary>The HL7 participation type code system, the only one appointment participants may use.</summary>
		public const string PARTICIPANT_TYPE_CODE_SYSTEM_STANDARD="http://hl7.org/fhir/v3/ParticipationType";
		///<summary>Participation type "admitter", used for the patient and the location of an appointment.</summary>
		public const string PARTICIPANT_TYPE_CODE_ADMITTER="ADM";
		///<summary>Participation type "primary performer": the appointment's provider.</summary>
		public const string PARTICIPANT_TYPE_CODE_FHIR_PRIMARY_APPT_PROVIDER="PPRF";
		///<summary>Participation type "secondary performer": the appointment's hygienist.</summary>
		public const string PARTICIPANT_TYPE_CODE_FHIR_SECONDARY_APPT_PROVIDER="SPRF";
		public IdentifierUse use;
		public CodeableConcept type;
		public string system;
		public string value;
	}

	public enum IdentifierUse {
		usual,
		official,
	}
}
