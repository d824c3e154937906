namespace WeldaNex {
	///<summary>An email account of the office: the SMTP server it sends through and its login.</summary>
	public class EmailAddress {
		public string SMTPserver;
		public int ServerPort;
		public bool UseSSL;
		public string EmailUsername;
		public string EmailPassword;
	}
}
