using WeldaNex;
using System.Threading;

namespace CalmeFen {
	///<summary>Mocked email service that sleeps for a certain amount of time then returns.</summary>
	public class SleepSendEmail:ISendEmail {
		private int _sleepMilliseconds;
		 
		public void SendEmail(EmailMessage message,EmailAddress emailAddress,long clinicNum) {
			// Both send methods only sleep for _sleepMilliseconds, so tests can simulate a slow
			// send without sending mail.
			Thread.Sleep(_sleepMilliseconds);
		}
		
		public void SendEmailBasic(string toAddress,string subject,string emailBody,string fromAddress,string fromPassword,string fromDisplayName,string fromSMTPserver,int fromServerPort,bool enableSsl=false,bool isBodyHtml=true) {
			Thread.Sleep(_sleepMilliseconds);
		}
	}
}
