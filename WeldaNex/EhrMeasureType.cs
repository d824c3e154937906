namespace WeldaNex {
	///<summary>The kinds of EHR measure; EhrMeasures.MeasureTypeTitleHelper gives each a title.</summary>
	public enum EhrMeasureType {
		ProblemList,
		MedicationList,
		AllergyList,
		Demographics,
		VitalSigns,
		Smoking,
		Lab,
		Education,
		ElectronicCopy,
		TimelyAccess,
		Reminders,
		MedReconcile,
		SummaryOfCare,
		CPOE,
		Rx
	}
}
