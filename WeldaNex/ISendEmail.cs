namespace WeldaNex {
	///<summary>Something that sends email: through the email process, directly, or not at all in tests.</summary>
	public interface ISendEmail {
		void SendEmail(EmailMessage message,EmailAddress emailAddress,long clinicNum);
		void SendEmailBasic(string toAddress,string subject,string emailBody,string fromAddress,string fromPassword,string fromDisplayName,string fromSMTPserver,int fromServerPort,bool enableSsl=false,bool isBodyHtml=true);
	}
}
