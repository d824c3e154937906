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
		///<summary>The office hours changed (HQ phones).</summary>
		Hours,
		///<summary>A phone extension changed (HQ phones); signalod.FKey names it, FKeyType says what it is.</summary>
		Extension,
	}
}
