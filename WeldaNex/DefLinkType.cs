namespace WeldaNex {
	///<summary>What deflink.FKey points at.</summary>
	public enum DefLinkType {
		///<summary>FKey is appointmenttype.AppointmentTypeNum.</summary>
		AppointmentType,
		///<summary>FKey is operatory.OperatoryNum.</summary>
		Operatory,
		///<summary>FKey is clinic.ClinicNum; DefNum a specialty the clinic serves.</summary>
		Clinic,
		///<summary>FKey is patient.PatNum; DefNum the patient's specialty.</summary>
		Patient
	}
}
