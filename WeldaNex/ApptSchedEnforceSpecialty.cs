namespace WeldaNex {
	///<summary>What happens when a patient's specialty is not one of the appointment's clinic's. Stored as its number in the preference of that name.</summary>
	public enum ApptSchedEnforceSpecialty {
		DontEnforce,
		///<summary>The user is asked whether to go on.</summary>
		Warn,
		///<summary>The appointment is not made.</summary>
		Block
	}
}
