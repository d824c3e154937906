namespace WeldaNex.Email {
	///<summary>One email, or a kill command, sent to the email process.</summary>
	public class EmailRequest {
		///<summary>Unique to the request; the result carries the same value.</summary>
		public string RequestIdentifier;
		public bool IsKillCommand;
		public BasicEmailAddress Address;
		public BasicEmailMessage Message;

		public EmailRequest() {
		}

		public EmailRequest(string requestIdentifier,BasicEmailAddress address,BasicEmailMessage message) {
			RequestIdentifier=requestIdentifier;
			Address=address;
			Message=message;
		}
	}
}
