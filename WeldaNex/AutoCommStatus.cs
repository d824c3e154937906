namespace WeldaNex {
	///<summary>Where the sending of an automated message stands. Stored as its number.</summary>
	public enum AutoCommStatus {
		Undefined,
		DoNotSend,
		SendNotAttempted,
		SendSuccessful,
		SendFailed
	}
}
