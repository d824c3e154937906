namespace WeldaNex.Email {
	///<summary>The answer of the email process to one EmailRequest.</summary>
	public class EmailResult {
		public string RequestIdentifier;
		public SendOutcome Status;
		public string ExceptionText;
	}
}
