namespace WeldaNex {
	///<summary>What deflink.FKey points at.</summary>
	public enum DefLinkType {
		///<summary>FKey is appointmenttype.AppointmentTypeNum.</summary>
		AppointmentType,
		///<summary>FKey is operatory.OperatoryNum.</summary>
		Operatory
	}
}
