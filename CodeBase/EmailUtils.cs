using System.Net;
using System.Net.Mail;

namespace CodeBase {
	public static class EmailUtils {
		///<summary>Sends one email over SMTP. An empty server or from address falls back to the mailSettings of the config file; credentials are sent only when a password is given.</summary>
		public static void SendEmail(string toAddress,string subject,string body,string fromAddress,string fromPassword,string fromDisplayName,
			string smtpServer,int serverPort,bool enableSsl=false,bool isBodyHtml=true)
		{
			using(MailMessage message=new MailMessage())
			using(SmtpClient client=(string.IsNullOrEmpty(smtpServer) ? new SmtpClient() : new SmtpClient(smtpServer,serverPort))) {
				if(!string.IsNullOrEmpty(fromAddress)) {
					message.From=new MailAddress(fromAddress,fromDisplayName);
				}
				message.To.Add(toAddress);
				message.Subject=subject;
				message.Body=body;
				message.IsBodyHtml=isBodyHtml;
				client.EnableSsl=enableSsl;
				if(!string.IsNullOrEmpty(fromPassword)) {
					client.Credentials=new NetworkCredential(fromAddress,fromPassword);
				}
				client.Send(message);
			}
		}
	}
}
