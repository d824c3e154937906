namespace WeldaNex {
	///<summary>The SMTP settings of an email address, as sent to the email process.</summary>
	public class BasicEmailAddress {
		public string SMTPserver;
		public int ServerPort;
		public bool UseSSL;
		public string EmailUsername;
		public string EmailPassword;
	}
}
