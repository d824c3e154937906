using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using CodeBase;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	public partial class AutoComm {
		///<summary>What sends the messages' email; the eConnector points it at its email process. With none, TrySend sends it directly.</summary>
		public static Func<ISendEmail> GetEmailSender=() => null;
		///<summary>The Web Sched recall messages made by PrepAutomaticWebSchedNotifications that RunWebSchedRecallReminders sends.</summary>
		private static ConcurrentDictionary<long,WebSchedAgg> _dictWebSchedAggsByRecallNum=new ConcurrentDictionary<long,WebSchedAgg>();

		///<summary>Sends the reminders of the Reminder rules: for each scheduled appointment whose reminder time has come (its time less the rule's
		///TSPrior) and that has no reminder by that rule for that time. Each one sent is recorded in apptremindersent.</summary>
		public static void RunReminders(Logger.IWriteLine log,TimeSpan runFrequency) {
			foreach(ApptReminderRule rule in ApptReminderRules.GetForType(ApptReminderType.Reminder)) {
				List<ApptReminderSent> listSent=RowCrud.SelectMany<ApptReminderSent>("ApptReminderRuleNum="+SOut.Long(rule.ApptReminderRuleNum));
				foreach(Appointment appt in GetApptsDue(rule)) {
					if(listSent.Any(x => x.ApptNum==appt.AptNum && x.ApptDateTime==appt.AptDateTime)) {
						continue;
					}
					Patient patient=Patients.GetPat(appt.PatNum);
					bool isSmsSent;
					bool isEmailSent;
					if(!TrySend(log,patient,appt.ClinicNum,SmsMessageSource.Reminder,ReplaceTags(rule.TemplateSMS,patient,appt,""),ReplaceTags(rule.TemplateEmailSubject,patient,appt,""),
						ReplaceTags(rule.TemplateEmail,patient,appt,""),out isSmsSent,out isEmailSent))
					{
						continue;
					}
					RowCrud.Insert(new ApptReminderSent { ApptNum=appt.AptNum,ApptDateTime=appt.AptDateTime,ApptReminderRuleNum=rule.ApptReminderRuleNum,PatNum=appt.PatNum,
						ClinicNum=appt.ClinicNum,TSPrior=rule.TSPrior,IsSmsSent=isSmsSent,IsEmailSent=isEmailSent,DateTimeSent=DateTime.Now });
				}
			}
			log.WriteLine("Reminders done; next run in "+runFrequency,LogLevel.Verbose);
		}

		///<summary>Sends the confirmation requests of the ConfirmationFutureDay rules: for each scheduled, not yet confirmed appointment whose request
		///time has come and that has no request for its time. Each one sent is a confirmationrequest row waiting for the patient's answer.</summary>
		public static void RunConfirmations(Logger.IWriteLine log,TimeSpan runFrequency) {
			List<long> listConfirmed=Appointments.GetConfirmedStatuses();
			foreach(ApptReminderRule rule in ApptReminderRules.GetForType(ApptReminderType.ConfirmationFutureDay)) {
				foreach(Appointment appt in GetApptsDue(rule)) {
					if(listConfirmed.Contains(appt.Confirmed)
						|| RowCrud.SelectMany<ConfirmationRequest>("ApptNum="+SOut.Long(appt.AptNum)).Any(x => x.AptDateTimeOrig==appt.AptDateTime))
					{
						continue;
					}
					Patient patient=Patients.GetPat(appt.PatNum);
					string confirmCode=new Random().Next(1000,10000).ToString();
					ConfirmationRequest request=new ConfirmationRequest { ClinicNum=appt.ClinicNum,PatNum=appt.PatNum,ApptNum=appt.AptNum,PhonePat=patient?.WirelessPhone??"",
						DateTimeConfirmExpire=appt.AptDateTime,SecondsFromEntryToExpire=(int)appt.AptDateTime.Subtract(DateTime.Now).TotalSeconds,
						ShortGUID=Guid.NewGuid().ToString("N").Substring(0,10),ConfirmCode=confirmCode,
						MsgTextToMobileTemplate=rule.TemplateSMS,MsgTextToMobile=ReplaceTags(rule.TemplateSMS,patient,appt,confirmCode),
						EmailSubjTemplate=rule.TemplateEmailSubject,EmailSubj=ReplaceTags(rule.TemplateEmailSubject,patient,appt,confirmCode),
						EmailTextTemplate=rule.TemplateEmail,EmailText=ReplaceTags(rule.TemplateEmail,patient,appt,confirmCode),
						DateTimeEntry=DateTime.Now,AptDateTimeOrig=appt.AptDateTime,TSPrior=rule.TSPrior,ResponseDescript="",GuidMessageToMobile="",GuidMessageFromMobile="",ShortGuidEmail="" };
					bool isSmsSent;
					bool isEmailSent;
					if(!TrySend(log,patient,appt.ClinicNum,SmsMessageSource.Confirmation,request.MsgTextToMobile,request.EmailSubj,request.EmailText,out isSmsSent,out isEmailSent)) {
						continue;
					}
					request.IsForSms=isSmsSent;
					request.IsForEmail=isEmailSent;
					request.SmsSentOk=isSmsSent;
					request.EmailSentOk=isEmailSent;
					request.DateTimeConfirmTransmit=DateTime.Now;
					request.RSVPStatus=RSVPStatusCodes.PendingRsvp;
					RowCrud.Insert(request);
				}
			}
			log.WriteLine("Confirmations done; next run in "+runFrequency,LogLevel.Verbose);
		}

		///<summary>Makes the Web Sched recall messages: one for each active recall that is not scheduled, is due by today and has had no message,
		///from the WebSchedRecallMsgTextToMobile and WebSchedRecallMsgEmailBody templates. Returns the errors met, one per recall.</summary>
		public static List<string> PrepAutomaticWebSchedNotifications(Logger.IWriteLine log) {
			List<string> listErrors=new List<string>();
			List<Recall> listRecalls=RowCrud.SelectMany<Recall>("IsDisabled=0 AND DateScheduled<"+SOut.Date(new DateTime(1880,1,1))
				+" AND DateDue>"+SOut.Date(new DateTime(1880,1,1))+" AND DateDue<="+SOut.Date(DateTime.Today));
			foreach(Recall recall in listRecalls) {
				if(_dictWebSchedAggsByRecallNum.ContainsKey(recall.RecallNum) || WebSchedRecalls.GetLastForRecall(recall.RecallNum)!=null) {
					continue;
				}
				try {
					Patient patient=Patients.GetPat(recall.PatNum);
					if(patient==null) {
						throw new ODException("Recall "+recall.RecallNum+": patient "+recall.PatNum+" not found.");
					}
					string shortGuid=Guid.NewGuid().ToString("N").Substring(0,10);
					WebSchedAgg.WebSchedRecallFam fam=new WebSchedAgg.WebSchedRecallFam { RecallNum=recall.RecallNum,NameF=patient.FName,ShortGUID=shortGuid,
						ShortUrl=PrefC.GetString(PrefName.EServicesListenerServiceServerURI).TrimEnd('/')+"/WebSched?recall="+shortGuid };
					string textTemplate=PrefC.GetString(PrefName.WebSchedRecallMsgTextToMobile);
					string emailTemplate=PrefC.GetString(PrefName.WebSchedRecallMsgEmailBody);
					_dictWebSchedAggsByRecallNum[recall.RecallNum]=new WebSchedAgg { ClinicNum=patient.ClinicNum,PhoneContact=patient.WirelessPhone,
						TrySendSMS=!string.IsNullOrEmpty(patient.WirelessPhone) && patient.TxtMsgOk!=YN.No,TrySendEmail=!string.IsNullOrEmpty(patient.Email),
						MsgTextToMobileTemplate=textTemplate,MsgTextToMobile=ReplaceRecallTags(textTemplate,fam),
						EmailSubjTemplate="Time for your recall",EmailSubj="Time for your recall",
						EmailTextTemplate=emailTemplate,EmailText=ReplaceRecallTags(emailTemplate,fam),
						RSVPStatus=RSVPStatusCodes.AwaitingTransmit,ListWebSchedRecallFams=new List<WebSchedAgg.WebSchedRecallFam> { fam } };
				}
				catch(Exception ex) {
					listErrors.Add(ex.Message);
				}
			}
			log.WriteLine("Web Sched recall messages waiting: "+_dictWebSchedAggsByRecallNum.Count,LogLevel.Verbose);
			return listErrors;
		}

		///<summary>Sends the Web Sched recall messages that PrepAutomaticWebSchedNotifications made, and records each one sent in webschedrecall,
		///so that the recall gets no other. A message whose patient has no email or phone is dropped, and made again on a later run.</summary>
		public static void RunWebSchedRecallReminders(Logger.IWriteLine log,TimeSpan runFrequency) {
			foreach(long recallNum in _dictWebSchedAggsByRecallNum.Keys.ToList()) {
				WebSchedAgg agg;
				if(!_dictWebSchedAggsByRecallNum.TryRemove(recallNum,out agg)) {
					continue;
				}
				Recall recall=Recalls.GetMultRecalls(new List<long> { recallNum }).FirstOrDefault();
				Patient patient=recall==null ? null : Patients.GetPat(recall.PatNum);
				bool isSmsSent;
				bool isEmailSent;
				if(!TrySend(log,patient,agg.ClinicNum,SmsMessageSource.RecallWebSched,agg.TrySendSMS ? agg.MsgTextToMobile : "",agg.EmailSubj,agg.TrySendEmail ? agg.EmailText : "",
					out isSmsSent,out isEmailSent))
				{
					continue;
				}
				agg.RSVPStatus=RSVPStatusCodes.PendingRsvp;
				RowCrud.Insert(new WebSchedRecall { RecallNum=recallNum,PatNum=patient.PatNum,MsgTextToMobile=isSmsSent ? agg.MsgTextToMobile : "",
					EmailText=isEmailSent ? agg.EmailText : "",DateTimeEntry=DateTime.Now });
			}
			log.WriteLine("Web Sched recall messages done; next run in "+runFrequency,LogLevel.Verbose);
		}

		///<summary>Invites to the patient portal each patient with an appointment within a PatientPortalInvite rule's time and no portal login yet:
		///makes the login (patient must choose a password) and emails its user name and code. The login is the record that the invite went out.</summary>
		public static void RunPatientPortalInvites(Logger.IWriteLine log,TimeSpan runFrequency) {
			foreach(ApptReminderRule rule in ApptReminderRules.GetForType(ApptReminderType.PatientPortalInvite)) {
				foreach(Appointment appt in GetApptsDue(rule)) {
					if(RowCrud.SelectMany<UserWeb>("FKey="+SOut.Long(appt.PatNum)+" AND FKeyType="+SOut.Int((int)UserWebFKeyType.PatientPortal)).Count>0) {
						continue;
					}
					Patient patient=Patients.GetPat(appt.PatNum);
					UserWeb userWeb=new UserWeb { FKey=appt.PatNum,FKeyType=UserWebFKeyType.PatientPortal,UserName=(patient?.FName??"")+appt.PatNum,PasswordHash="",
						PasswordResetCode=Guid.NewGuid().ToString("N").Substring(0,8),RequireUserNameChange=false,RequirePasswordChange=true };
					string text=ReplaceTags(rule.TemplateEmail,patient,appt,"")+"\r\nUser name: "+userWeb.UserName+"\r\nCode: "+userWeb.PasswordResetCode;
					bool isSmsSent;
					bool isEmailSent;
					if(!TrySend(log,patient,appt.ClinicNum,SmsMessageSource.PatientPortalInvite,"",ReplaceTags(rule.TemplateEmailSubject,patient,appt,""),text,out isSmsSent,out isEmailSent)) {
						continue;
					}
					RowCrud.Insert(userWeb);
				}
			}
			log.WriteLine("Patient portal invites done; next run in "+runFrequency,LogLevel.Verbose);
		}

		///<summary>Made once by each eConnector start: confirmation requests still waiting for an answer for an appointment
		///that has already begun can get none any more and are set Expired.</summary>
		public class ConfirmationRequestsOfPastAppts {
			public static void CallFromEConnector() {
				DataCore.NonQ("UPDATE confirmationrequest SET RSVPStatus="+SOut.Int((int)RSVPStatusCodes.Expired)
					+" WHERE RSVPStatus IN("+SOut.Int((int)RSVPStatusCodes.AwaitingTransmit)+","+SOut.Int((int)RSVPStatusCodes.PendingRsvp)+")"
					+" AND AptDateTimeOrig<"+SOut.DateT(DateTime.Now));
			}
		}

		///<summary>The scheduled appointments from now up to the rule's TSPrior ahead, of the rule's clinic (all clinics for the practice's rule 0).</summary>
		private static List<Appointment> GetApptsDue(ApptReminderRule rule) {
			return RowCrud.SelectMany<Appointment>("AptStatus="+SOut.Int((int)ApptStatus.Scheduled)+" AND AptDateTime>"+SOut.DateT(DateTime.Now)
				+" AND AptDateTime<="+SOut.DateT(DateTime.Now.Add(rule.TSPrior))
				+(rule.ClinicNum==0 ? "" : " AND ClinicNum="+SOut.Long(rule.ClinicNum)));
		}

		///<summary>Sends the text (when the patient has a wireless phone, allows texts and textMsg is not blank) and the email (when the patient
		///has an email address and emailText is not blank). False, and logged, when the patient got neither.</summary>
		private static bool TrySend(Logger.IWriteLine log,Patient patient,long clinicNum,SmsMessageSource source,string textMsg,string emailSubj,string emailText,
			out bool isSmsSent,out bool isEmailSent)
		{
			isSmsSent=false;
			isEmailSent=false;
			if(patient==null) {
				return false;
			}
			if(!string.IsNullOrEmpty(textMsg) && !string.IsNullOrEmpty(patient.WirelessPhone) && patient.TxtMsgOk!=YN.No) {
				try {
					SmsToMobiles.SendSmsSingle(patient.PatNum,patient.WirelessPhone,textMsg,clinicNum,source);
					isSmsSent=true;
				}
				catch(Exception ex) {
					log.WriteLine("Patient "+patient.PatNum+": text not sent: "+ex.Message,LogLevel.Error);
				}
			}
			if(!string.IsNullOrEmpty(emailText) && !string.IsNullOrEmpty(patient.Email)) {
				try {
					EmailAddress emailAddress=EmailAddresses.GetByClinic(clinicNum);
					EmailMessage emailMessage=new EmailMessage { PatNum=patient.PatNum,FromAddress=emailAddress?.SenderAddress??"",ToAddress=patient.Email,
						Subject=emailSubj,BodyText=emailText };
					ISendEmail emailSender=GetEmailSender();
					if(emailSender==null) {//No email process, as outside the service: sent here, as EmailManager sends without one.
						EmailMessages.SendEmailUnsecure(emailMessage,emailAddress);
					}
					else {
						emailSender.SendEmail(emailMessage,emailAddress,clinicNum);
					}
					isEmailSent=true;
				}
				catch(Exception ex) {
					log.WriteLine("Patient "+patient.PatNum+": email not sent: "+ex.Message,LogLevel.Error);
				}
			}
			if(!isSmsSent && !isEmailSent) {
				log.WriteLine("Patient "+patient.PatNum+" skipped: no email or wireless phone to send to.",LogLevel.Information);
				return false;
			}
			return true;
		}

		private static string ReplaceTags(string template,Patient patient,Appointment appt,string confirmCode) {
			return (template??"").Replace("[NameF]",patient?.FName??"").Replace("[ApptDate]",appt.AptDateTime.ToShortDateString())
				.Replace("[ApptTime]",appt.AptDateTime.ToShortTimeString()).Replace("[ConfirmCode]",confirmCode);
		}

		private static string ReplaceRecallTags(string template,WebSchedAgg.WebSchedRecallFam fam) {
			return (template??"").Replace("[NameF]",fam.NameF).Replace("[URL]",fam.ShortUrl);
		}
	}
}
