using System;

namespace WeldaNex {
	///<summary>An email account of the office: the SMTP server it sends through and its login. A row of the emailaddress table.</summary>
	[Serializable]
	[CrudTable]
	public class EmailAddress:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long EmailAddressNum;
		public string SMTPserver;
		public int ServerPort;
		public bool UseSSL;
		public string EmailUsername;
		public string EmailPassword;
		///<summary>The address mail from this account is sent from.</summary>
		public string SenderAddress;

		///<summary>The address mail from this account shows as sent from: SenderAddress, or the login when that is empty.</summary>
		public string GetFrom() {
			return (string.IsNullOrEmpty(SenderAddress) ? EmailUsername : SenderAddress);
		}
	}
}
