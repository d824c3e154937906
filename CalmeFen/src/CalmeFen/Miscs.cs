/*
 * Creates a verification code and sends it by email, by text message or both, returning the code
 * when at least one send went out and a plain message string otherwise; callers get a string in
 * every case, including after an exception, which is logged.
 */
using System;
using WeldaNex;

namespace CalmeFen {
	public class Miscs {
		public static string Generate2StepAuthCode(Credentials credentials, long clinicNum, string email,string wirelessPhone) {
			try {
				bool isSent=false;
				string verificationCode=ShortGuidHQ.GenerateVerificationCode();
				if(!string.IsNullOrEmpty(email)) {
					EmailAddress emailAddress=EmailAddresses.GetByClinic(clinicNum,false);
					// Email is skipped without error when the clinic's sending address has no
					// username, so a request with only an email then returns the no-contact
					// message.
					if(!string.IsNullOrEmpty(emailAddress.EmailUsername)) {
						EmailMessage emailMessage=new EmailMessage() {
							ToAddress=email,
							FromAddress=emailAddress.GetFrom(),
							Subject="Two Step Authentication Code",
							BodyText="Your verification code is: "+verificationCode,
							MsgDateTime=DateTime.Now
						};
						EmailManager.Manager.SendEmail(emailMessage,emailAddress,clinicNum);
						isSent=true;
					}
				}
				if(!string.IsNullOrEmpty(wirelessPhone)) {
					SmsToMobiles.SendSmsSingle(0,wirelessPhone,"Your verification code is: "+verificationCode,clinicNum,SmsMessageSource.TwoFactorAuth,false,null,false);
					isSent=true;
				}
				return isSent ? verificationCode : "No email or phone number available for two step auth code";
			}
			catch(Exception ex) {
				LogWeb.InsertException(ex, "Unable to automatically generate two step auth code for " + clinicNum.ToString());
				return "Notification for two step auth code failed";
			}
		}
	}
}
