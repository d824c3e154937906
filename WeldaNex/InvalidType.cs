namespace WeldaNex {
	///<summary>What a signal (signalod.IType) says is out of date, for the programs that read the signals. Stored as its number.</summary>
	public enum InvalidType {
		None,
		EServiceSetup,
		///<summary>The office's email and texting: its texting numbers (smsphone) changed.</summary>
		Email,
		Programs,
		ClinicErxs,
		Providers,
		///<summary>Schedules (openings) changed.</summary>
		Schedules,
	}
}
