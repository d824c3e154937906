namespace WeldaNex {
	///<summary>An email account of the office: the SMTP server it sends through and its login.</summary>
	public class EmailAddress {
		public long EmailAddressNum;
		///<summary>The address mail is sent from; when empty the login is the address.</summary>
		public string SenderAddress;
		public string SMTPserver;
		public int ServerPort;
		public bool UseSSL;
		public string EmailUsername;
		public string EmailPassword;

		///<summary>The address mail from this account shows as sent from.</summary>
		public string GetFrom() {
			return (string.IsNullOrEmpty(SenderAddress) ? EmailUsername : SenderAddress);
		}
	}
}
