using System;
using System.Collections.Generic;
using System.Linq;
using CalmeFen.Crud;
using CalmeFen.TableTypes;
using CodeBase;
using DataConnectionBase;
using WeldaNex;

namespace CalmeFen {
	///<summary>The people at HQ who get an email for the eService error signals.</summary>
	public class ErrorAlertSubscribers {
		///<summary>Mails each eService signal not mailed yet to the subscribers whose SeverityLevel it reaches and who, when they have
		///subscriptions, subscribed to its reason code; then stamps its DateTimeErrorEmailSent so that it is mailed once.
		///The mail goes through sendEmail, or the email process when null, from the practice's default email address.</summary>
		public static void SendEmailAlerts(Logger.IWriteLine log,ISendEmail sendEmail) {
			sendEmail=sendEmail??EmailManager.Manager;
			List<EServiceSignalHQ> listSignals=EServiceSignalHQCrud.SelectMany("SELECT * FROM eservicesignalhq WHERE DateTimeErrorEmailSent<"+SOut.DateT(new DateTime(1880,1,1))
				+" AND Severity>="+SOut.Int((int)eServiceSignalSeverity.Warning));
			if(listSignals.Count==0) {
				return;
			}
			List<ErrorAlertSubscriber> listSubscribers=ErrorAlertSubscriberCrud.SelectMany("SELECT * FROM erroralertsubscriber");
			List<ErrorAlertSubscription> listSubscriptions=ErrorAlertSubscriptionCrud.SelectMany("SELECT * FROM erroralertsubscription");
			EmailAddress emailAddress=EmailAddresses.GetOne(PrefC.GetLong(PrefName.EmailDefaultAddressNum));
			foreach(EServiceSignalHQ signal in listSignals) {
				foreach(ErrorAlertSubscriber subscriber in listSubscribers) {
					List<ErrorAlertSubscription> listSubscribed=listSubscriptions.FindAll(x => x.ErrorAlertSubscriberNum==subscriber.ErrorAlertSubscriberNum);
					if(signal.Severity<subscriber.SeverityLevel
						|| (listSubscribed.Count>0 && !listSubscribed.Any(x => (int)x.BroadcasterErrorCode==signal.ReasonCode)))
					{
						continue;
					}
					try {
						sendEmail.SendEmail(new EmailMessage {
							FromAddress=emailAddress?.SenderAddress??"",
							ToAddress=subscriber.SubscriberEmail,
							Subject="eService "+signal.Severity+": "+signal.Description,
							BodyText=signal.SigDateTime.ToString()+"\r\nRegistration key: "+signal.RegistrationKeyNum+"\r\nReason: "+signal.ReasonCode+"\r\n"+signal.Description
						},emailAddress,0);
						log.WriteLine("Error alert "+signal.EServiceSignalHQNum+" mailed to "+subscriber.SubscriberEmail,LogLevel.Information);
					}
					catch(Exception ex) {
						log.WriteLine("Error alert "+signal.EServiceSignalHQNum+" not mailed to "+subscriber.SubscriberEmail+": "+ex.Message,LogLevel.Error);
					}
				}
				EServiceSignalHQ signalOld=signal.Copy();
				signal.DateTimeErrorEmailSent=DateTime.Now;
				EServiceSignalHQCrud.Update(signal,signalOld);
			}
		}
	}
}
