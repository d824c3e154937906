namespace WeldaNex.Email {
	///<summary>The outcome of one request to the email process. The email process and EmailManager name some outcomes differently; those names share a value.</summary>
	public enum SendOutcome {
		///<summary>The email was not sent because the process has stopped sending. EmailManager calls this RetryNeeded.</summary>
		SendNotAttempted,
		RetryNeeded=SendNotAttempted,
		Success,
		///<summary>Sending threw; ExceptionText says why. EmailManager calls this Failure.</summary>
		Error,
		Failure=Error,
		ExpiredToken,
		TransferError,
		///<summary>Sent on its own after a send timed out: the process sends nothing more.</summary>
		HaltRequests,
		///<summary>The answer to a kill command: the process exits after writing it.</summary>
		ProcessStopped,
	}
}
