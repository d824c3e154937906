namespace CalmeFen {
	///<summary>Features of an eService that HQ or the customer can turn on and off (eservicefeature.Feature, stored as text).</summary>
	public enum Features {
		MakePayments,
		ModuleAccount,
		ModuleWebMail,
		ModuleCareSummary,
		ModuleImages,
		ModuleAppointments,
		ModuleTreatmentPlan,
	}

	///<summary>State of one feature; Enabled is the default when no row is saved.</summary>
	public enum FeatureStatuses {
		Enabled,
		DisabledByCustomer,
		DisabledByHQ,
	}
}
