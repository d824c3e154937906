using System.Collections.Generic;
using System.Net;
using System.Net.Mail;

namespace WeldaNex.Email {
	public static class SendEmail {
		///<summary>Sends the message over SMTP through the server of the address. Credentials are sent only when the address has a password. Throws if sending fails or takes longer than timeoutMs.</summary>
		public static void WireEmailUnsecure(BasicEmailAddress address,BasicEmailMessage message,List<Attachment> listAttachments,int timeoutMs) {
			using(MailMessage mailMessage=new MailMessage(message.FromAddress,message.ToAddress))
			using(SmtpClient client=new SmtpClient(address.SMTPserver,address.ServerPort)) {
				mailMessage.Subject=message.Subject;
				mailMessage.IsBodyHtml=message.IsHtml;
				mailMessage.Body=(message.IsHtml ? message.HtmlBody : message.BodyText);
				listAttachments?.ForEach(x => mailMessage.Attachments.Add(x));
				client.EnableSsl=address.UseSSL;
				client.Timeout=timeoutMs;
				if(!string.IsNullOrEmpty(address.EmailPassword)) {
					client.Credentials=new NetworkCredential(address.EmailUsername,address.EmailPassword);
				}
				client.Send(mailMessage);
			}
		}
	}
}
