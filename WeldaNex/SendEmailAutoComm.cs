using System;
using System.Threading.Tasks;

namespace WeldaNex {
	///<summary>Sends the email of the automated communications through DoSend, and gives up with a TimeoutException when a send takes longer than AllowedTime.</summary>
	public abstract class SendEmailAutoComm:ISendEmail {
		///<summary>The longest time one send may take; as long as the email process allows by default.</summary>
		protected virtual TimeSpan AllowedTime {
			get {
				return TimeSpan.FromMilliseconds(180000);
			}
		}

		///<summary>Sends the message through the address's server.</summary>
		protected abstract void DoSend(EmailMessage message,EmailAddress emailAddress,long clinicNum);

		public void SendEmail(EmailMessage message,EmailAddress emailAddress,long clinicNum) {
			Task task=Task.Run(() => DoSend(message,emailAddress,clinicNum));
			if(!task.Wait(AllowedTime)) {
				throw new TimeoutException("Sending the email took longer than "+AllowedTime.TotalSeconds+" seconds.");
			}
		}

		public void SendEmailBasic(string toAddress,string subject,string emailBody,string fromAddress,string fromPassword,string fromDisplayName,string fromSMTPserver,int fromServerPort,bool enableSsl=false,bool isBodyHtml=true) {
			SendEmail(new EmailMessage { ToAddress=toAddress,FromAddress=fromAddress,Subject=subject,BodyText=emailBody },
				new EmailAddress { SMTPserver=fromSMTPserver,ServerPort=fromServerPort,UseSSL=enableSsl,EmailUsername=fromDisplayName,EmailPassword=fromPassword },0);
		}
	}
}
