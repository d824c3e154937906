using WeldaNex.Email;

namespace WeldaNex {
	public class EmailMessages {
		///<summary>Sends the email over SMTP in this process. Throws if sending fails.</summary>
		public static void SendEmailUnsecure(EmailMessage emailMessage,EmailAddress emailAddress) {
			SendEmail.WireEmailUnsecure(ODEmailAddressToBasic(emailAddress),ODEmailMessageToBasic(emailMessage),null,100000);
		}

		public static BasicEmailAddress ODEmailAddressToBasic(EmailAddress emailAddress) {
			return new BasicEmailAddress {
				SMTPserver=emailAddress.SMTPserver,
				ServerPort=emailAddress.ServerPort,
				UseSSL=emailAddress.UseSSL,
				EmailUsername=emailAddress.EmailUsername,
				EmailPassword=emailAddress.EmailPassword
			};
		}

		public static BasicEmailMessage ODEmailMessageToBasic(EmailMessage emailMessage) {
			return new BasicEmailMessage {
				FromAddress=emailMessage.FromAddress,
				ToAddress=emailMessage.ToAddress,
				Subject=emailMessage.Subject,
				BodyText=emailMessage.BodyText
			};
		}
	}
}
