namespace BrideZo {
	///<summary>The FHIR resources this API serves, named as in the request path. Undefined when not given, Null for a reference to no resource type.</summary>
	public enum ResourceType {
		Undefined,
		Null,
		AllergyIntolerance,
		Appointment,
		CapabilityStatement,
		Condition,
		Location,
		Medication,
		MedicationStatement,
		Organization,
		Patient,
		Practitioner,
		Procedure,
		ProcedureRequest,
		Schedule,
		Slot,
		Subscription,
	}
}
