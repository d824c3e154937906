using System;
using System.Collections.Generic;
using System.Linq;
using WeldaNex;
using CodeBase;
using static CodeBase.Logger;
using Newtonsoft.Json;
using System.Diagnostics;

namespace CalmeFen {
	public partial class AutoCommWebSchedASAP {
		private IWriteLine _log;
		public DateTime DtNow {
			get { return _dtNow; }
			set { _dtNow = value; }
		}
		private DateTime _dtNow;
		private static HqValidator _hqValidator = new HqValidator(new LogWriter(LogWeb.LogLevelOfApplication,LOG_FILE_BEGINS),TimeSpan.FromMinutes(1),eServiceCode.WebSchedASAP,PrefName.WebSchedAsapEnabled);
		private const string LOG_FILE_BEGINS = "WebSchedASAP";

		/// <summary>
		/// Retrieves the AsapComms which are ready to text and email, sends the messages, and sends the payload to the webservice to process.
		/// </summary>
		public void Send() {
			// When validation fails nothing is read or sent in this run.
			if(!_hqValidator.PerformValidation(_dtNow)) {
				return;
			}
			List<AsapComm> listAsapComms=AsapComms.GetReadyToSend(_dtNow);
			_log.WriteLine(listAsapComms.Count+" AsapComms found for date "+_dtNow,LogLevel.Info,LOG_FILE_BEGINS);
			// Reachability is only checked when there is work, so an empty run does no network
			// call.
			if(listAsapComms.Count > 0) {
				if(!WebServiceMainHQProxy.CanReachWebService()) {
					_log.WriteLine("Unable to reach HQ webservice.  AsapComm payloads cannot get created in a timely manner.",LogLevel.Error,LOG_FILE_BEGINS);
					return;
				}
			}
			var groupsByClinicNum=listAsapComms.GroupBy(x => x.ClinicNum);
			foreach(var group in groupsByClinicNum) {
				// AsapComms whose ClinicNum has no clinic are handled under the practice, as
				// clinic zero.
				Clinic clinic=WeldaNex.Clinics.GetClinic(group.Key) ?? WeldaNex.Clinics.GetPracticeAsClinicZero();
				if(!_hqValidator.IsClinicAllowed(clinic.ClinicNum)) {
					_log.WriteLine("Currently blocked for ClinicNum: "+clinic.ClinicNum,LogLevel.Info,LOG_FILE_BEGINS);
					continue;
				}
				//PatComm for the given clinic, or the practice (even if we are using clinics)
				Dictionary<long,PatComm> dictPatCommsForClinic=WeldaNex.Patients.GetPatComms(group.Select(x => x.PatNum).Distinct().ToList(),clinic).ToDictionary(x => x.PatNum);
				GenerateAndSendMessages(group.ToList(),dictPatCommsForClinic,clinic);
			}
		}

		/// <summary><paramref name="listAsapComms"/> represents all the AsapComms for a given clinic.</summary>
		private void GenerateAndSendMessages(List<AsapComm> listAsapComms,Dictionary<long,PatComm> dictPatCommsForClinic,Clinic clinic) {
			if(listAsapComms.Count <= 0) {
				_log.WriteLine("No AsapComms to process.",LogLevel.Info,LOG_FILE_BEGINS);
				return;
			}
			_log.WriteLine("clinic.ClinicNum: "+clinic.ClinicNum,LogLevel.Info,LOG_FILE_BEGINS);
			//Gather the required information to build the payload for the webservice.
			List<AsapCommPlus> listAsapCommPluses=GetAsapCommPluses(listAsapComms,dictPatCommsForClinic,clinic);
			try {
				//Now check to see that each AsapCommPlus can still be sent. If not, mark it DoNotSend.
				listAsapCommPluses=ValidatesAndMarkDoNotSend(listAsapCommPluses);
				//Just send bare minimum information for the webservice.
				List<AsapCommLite> listAsapCommsToSend=listAsapCommPluses
					.Where(x => x.AsapCommLite!=null)
					.Select(x => x.AsapCommLite)
					.ToList();
				string payload=PayloadHelper.CreatePayload(PayloadHelper.CreatePayloadContent(listAsapCommsToSend,"listAsapCommsToSend"),eServiceCode.WebSchedASAPReal);
				_log.WriteLine("Payload created for sending",LogLevel.Info,LOG_FILE_BEGINS);
				List<AsapCommLite> listAsapCommsToSendResult=WeldaNex.WebServiceSerializer.WebSerializer.DeserializeTag<List<AsapCommLite>>(
					WebServiceMainHQProxy.GetWebServiceMainHQInstance("Payload received from WebSchedAsap")
					.WebSchedAsapSend(payload),"listAsapCommsToSendResult");
				// A count mismatch means results cannot be trusted per item. Throwing here sends
				// every AsapComm of this clinic to the outer catch, which marks each one
				// SendFailed and saves it.
				if(listAsapCommsToSend.Count!=listAsapCommsToSendResult.Count) {
					throw new Exception("Error.  AsapComm listcount does not match before and after sending sms's. "
						+listAsapCommsToSend.Count+" versus "+listAsapCommsToSendResult.Count);
				}
				listAsapCommPluses.Where(x => x.AsapCommLite!=null)
					.ForEach(asapPlus => {
						// Results are matched back by AsapCommNum, not by position. An entry the
						// web service did not return leaves AsapCommLite null, so the per-item
						// loop below marks it SendFailed instead of sending it.
						asapPlus.AsapCommLite=listAsapCommsToSendResult.FirstOrDefault(x => x.AsapCommNum==asapPlus.AsapCommLite.AsapCommNum);
						if(asapPlus.AsapCommLite!=null && !string.IsNullOrEmpty(asapPlus.AsapCommLite.Note)) {
							asapPlus.AppendNote(asapPlus.AsapCommLite.Note);
						}
					});
				//Send emails one by one.
				_log.WriteLine("Process AsapCommPluses.",LogLevel.Info,LOG_FILE_BEGINS);
				//Use emailAddress of clinic if exists, otherwise use default.
				EmailAddress emailAddressClinic=EmailAddresses.GetByClinic(clinic.ClinicNum,true);
				// Falls back to the default email address. If that is missing too,
				// emailAddressClinic stays null and SendEmail marks each email SendFailed.
				if(emailAddressClinic==null) {
					emailAddressClinic=EmailAddresses.GetOne(PrefC.GetLong(PrefName.EmailDefaultAddressNum));
					if(emailAddressClinic==null) {
						_log.WriteLine("WARNING: No email template found for ASAP appointments when trying to send email to waitlist patients for clinic "+clinic.ClinicNum
							+". Using default email template...",LogLevel.Warning,LOG_FILE_BEGINS);
					}
				}
				#region Process Each AsapCommPlus. Do email, sms, and commlog. Save AsapComm results in DB.
				listAsapCommPluses.ForEach(asapCommPlus => {
					try {
						if(asapCommPlus.AsapCommLite==null) {//This should never happen
							throw new Exception("AsapComm is missing deserialized information needed for sending messages.");
						}
						asapCommPlus.SendEmail(dictPatCommsForClinic,emailAddressClinic);
						asapCommPlus.InsertSmsToMobile();
						asapCommPlus.InsertCommlog();
					}
					catch(Exception ex) {
						_log.WriteLine("Error occurred in AsapCommNum: "+asapCommPlus.PatNum+". Exception message: "+ex.Message,LogLevel.Error,LOG_FILE_BEGINS);
						asapCommPlus.MarkSendFailed(Lans.g("AutoCommWebSchedAsap","System error for processing text and email: ")+"\r\n"+ex.Message);
					}
					// Saved outside the try so each AsapComm is persisted even when its email,
					// text or commlog step threw. Since MarkSendFailed only changes statuses still
					// at SendNotAttempted, a channel that already succeeded keeps its result.
					asapCommPlus.SaveAsapComm();//Do not use a transaction. We should marked SendFailed.
				});
				#endregion
			}
			catch(Exception ex) {
				_log.WriteLine(ex.Message,LogLevel.Error,LOG_FILE_BEGINS);
				// Runs when anything before the per-item loop throws, including payload building,
				// the web service call or the email address lookup.
				listAsapCommPluses.ForEach(asapCommPlus => {
					asapCommPlus.MarkSendFailed(Lans.g("AutoCommWebSchedAsap","System error for sending the payload: ")+"\r\n"+ex.Message);
					asapCommPlus.SaveAsapComm();
				});
			}
		}

		///<summary>Contains each AsapComm, their corresponding appt or recall, and AsapCommLite if any message will be sent.</summary>
		private List<AsapCommPlus> GetAsapCommPluses(List<AsapComm> listAsapComms,Dictionary<long,PatComm> dictPatCommsForClinic,Clinic clinic) {
			List<Schedule> listSchedulesForClinic=Schedules.GetByScheduleNum(listAsapComms.Select(x => x.ScheduleNum).Distinct().ToList());
			// Every FKeyType other than Recall is looked up as an appointment.
			List<Appointment> listApptsForClinic=WeldaNex.Appointments.GetMultApts(listAsapComms.Where(x => x.FKeyType!=AsapCommFKeyType.Recall).Select(x => x.FKey).Distinct().ToList());
			List<Recall> listRecallsForClinic=Recalls.GetMultRecalls(listAsapComms.Where(x => x.FKeyType==AsapCommFKeyType.Recall).Select(x => x.FKey).Distinct().ToList());
			// Loads the patients' recent AsapComms for the no-contact check, including the ones
			// being processed now.
			List<AsapComm> listAsapCommsForPats=AsapComms.GetForPats(listAsapComms.Select(x => x.PatNum).ToList());//Get all recently sent AsapComms to same patient
			List<AsapCommPlus> listAsapCommPluses=new List<AsapCommPlus>();
			foreach(AsapComm asapComm in listAsapComms) {
				AsapCommPlus asapPlus=new AsapCommPlus(asapComm,listAsapCommsForPats.FindAll(x => x.PatNum==asapComm.PatNum),_log,_dtNow) {
					Sched=listSchedulesForClinic.FirstOrDefault(x => x.ScheduleNum==asapComm.ScheduleNum)
				};
				if(asapComm.FKeyType==AsapCommFKeyType.Recall) {
					asapPlus.Recall=listRecallsForClinic.FirstOrDefault(x => x.RecallNum==asapComm.FKey);
				}
				else {
					asapPlus.Appt=listApptsForClinic.FirstOrDefault(x => x.AptNum==asapComm.FKey);
				}
				// Nothing is added to the result for this AsapComm, so it is neither validated,
				// sent nor saved in this run.
				if(asapPlus.Sched==null || !dictPatCommsForClinic.ContainsKey(asapComm.PatNum)) {
					_log.WriteLine("No schedule found for AsapCommNum: "+asapComm.PatNum,LogLevel.Error,LOG_FILE_BEGINS);
					continue;
				}
				// Only AsapComms that get an AsapCommLite here are sent to the web service.
				asapPlus.AsapCommLite=new AsapCommLite(){
						AsapCommNum=asapComm.AsapCommNum,
						ClinicNum=clinic.ClinicNum,
						PhonePat=dictPatCommsForClinic[asapComm.PatNum].SmsPhone,
						ShortGUID=asapComm.ShortGUID,
						SmsText=AsapComms.ReplacesTemplateTags(asapComm.TemplateText,clinic.ClinicNum,asapPlus.SlotStart,dictPatCommsForClinic[asapComm.PatNum].FName),
						DoSendText=asapComm.SmsSendStatus==AutoCommStatus.SendNotAttempted
							&& asapComm.DateTimeSmsScheduled <= _dtNow
							&& dictPatCommsForClinic[asapComm.PatNum].IsSmsAnOption,
						DateTimeExpiration=asapComm.DateTimeExpire
				};
				listAsapCommPluses.Add(asapPlus);
			}
			return listAsapCommPluses;
		}

		/// <summary>Does NOT save any AsapComms. Returns listAsapComms so it can be chained with other methods if desired.</summary>
		private List<AsapCommPlus> ValidatesAndMarkDoNotSend(List<AsapCommPlus> listAsapCommPluses) {
			AsapComms.ApptAvailabilityChecker apptAvailChecker=new AsapComms.ApptAvailabilityChecker();
			foreach(AsapCommPlus asapCommPlus in listAsapCommPluses) {
				if(asapCommPlus.Appt==null && asapCommPlus.Recall==null) {
					//Appt or recall doesn't exist, mark as do not send so we don't keep trying.
					asapCommPlus.MarkDoNotSend(Lans.g("AutoCommWebSchedAsap","Cannot determine Appt or Recall."));
					continue;
				}
				// Ops[0] is used for the availability check below, so an empty Ops list must stop
				// here.
				if(asapCommPlus.Sched==null || asapCommPlus.Sched.Ops.Count == 0) {
					asapCommPlus.MarkDoNotSend(Lans.g("AutoCommWebSchedAsap","Cannot determine provider leave time."));
					continue;
				}
				if(asapCommPlus.HasPatientRequestedNoContact()) {
					asapCommPlus.MarkDoNotSend(Lans.g("AutoCommWebSchedAsap","Patient requested No Contact."));
					continue;
				}
				// Checks the status as originally read from the database, not the copy this run
				// may change.
				if(asapCommPlus.OrigRSVPStatus==AsapRSVPStatus.Completed) {
					asapCommPlus.MarkDoNotSend(Lans.g("AutoCommWebSchedAsap","ASAP already processed into a scheduled appt before this message was sent."));
					continue;
				}
				// Only one of Appt or Recall is set, chosen by FKeyType when the list was built.
				if((asapCommPlus.Appt!=null && !apptAvailChecker.IsApptSlotAvailable(asapCommPlus.Appt,asapCommPlus.Sched.Ops[0],asapCommPlus.SlotStart,asapCommPlus.SlotEnd))
					|| (asapCommPlus.Recall!=null && !apptAvailChecker.IsApptSlotAvailable(asapCommPlus.Recall,asapCommPlus.Sched.Ops[0],asapCommPlus.SlotStart,asapCommPlus.SlotEnd)))
				{
					asapCommPlus.MarkDoNotSend(Lans.g("AutoCommWebSchedAsap","The recipient is no longer available for the slot at this time."));
					continue;
				}
			}
			return listAsapCommPluses;
		}

		///<summary>The minimal information for each AsapComm that is sent to and returned from the webservice.</summary>
		[Serializable]
		public class AsapCommLite {
			public long AsapCommNum;
			public long ClinicNum;
			public long PatNum;
			public string PhonePat;
			public string ShortGUID;
			///<summary>The external url to retrieve this web page on another machine.</summary>
			public string AsapUrl;
			///<summary>The message to send the patient via email or text.</summary>
			public string SmsText;
			public bool DoSendText;
			///<summary>Error information returned from the webservice.</summary>
			public string Note;
			public DateTime DateTimeExpiration;
			///<summary>Instantiated on the web service where the texts get sent.
			///This object will be created if DoSendText is true.</summary>
			public SmsToMobile SmsToMobileMsg;
		}

		///<summary>Contains a single AsapComm which requires preference, db, and network calls to send the email and insert the note.</summary>
		private partial class AsapCommPlus {
			///<summary>The original AsapComm from the db.</summary>
			private AsapComm _asapComm;
			///<summary>May be the same object as the original AsapComm from the db. Do not insert or update the original AsapComm from the db.</summary>
			private AsapComm _asapCommNew;
			///<summary>All AsapComms sent to this patient in the past AsapComm.DaysBackScan. Includes the original _asapComm from the db.</summary>
			private List<AsapComm> _listAsapCommsForPat;
			public AsapCommLite AsapCommLite;
			public long PatNum { get { return _asapCommNew.PatNum; } }
			///<summary>Used to get email address and provider leave time.</summary>
			public Schedule Sched;
			///<summary>Appointment it corresponds to.</summary>
			public Appointment Appt;
			///<summary>Recall it corresponds to.</summary>
			public Recall Recall;
			public EmailMessage EmailMsg;
			private IWriteLine _log;
			private DateTime _dtNow;
			public DateTime SlotStart {
				get {
					if(Sched==null) {
						return DateTime.MinValue;
					}
					// Date part of SchedDate plus StartTime. A SchedDate at midnight with
					// StartTime 09:30 gives 09:30 that day. Without a schedule it is
					// DateTime.MinValue.
					return Sched.SchedDate.Date.Add(Sched.StartTime);
				}
			}
			public DateTime SlotEnd {
				get {
					if(Sched==null) {
						return DateTime.MinValue;
					}
					return Sched.SchedDate.Date.Add(Sched.StopTime);
				}
			}
			public bool DidSendText {
				// Successful only if this run changed the status. An AsapComm whose text already
				// succeeded earlier does not count, so InsertCommlog writes no second commlog for
				// it.
				get { return _asapCommNew.SmsSendStatus==AutoCommStatus.SendSuccessful && _asapComm.SmsSendStatus!=AutoCommStatus.SendSuccessful; }
			}
			public bool DidSendEmail {
				get { return _asapCommNew.EmailSendStatus==AutoCommStatus.SendSuccessful && _asapComm.EmailSendStatus!=AutoCommStatus.SendSuccessful; }
			}
			public AsapRSVPStatus OrigRSVPStatus {
				get { return _asapComm.ResponseStatus; }
			}
			public SmsToMobile SmsToMobileMsg {
				get {
					//SmsToMobile will be instantiated from the deserialized webservice result AsapCommLite.
					if(AsapCommLite==null) {
						return null;
					}
					return AsapCommLite.SmsToMobileMsg;
				}
			}

			public void SendEmail(Dictionary<long,PatComm> dictPatCommsForClinic,EmailAddress clinicEmail) {
				// Email goes out only once per AsapComm, and only to patients who allow email.
				if(_asapCommNew.EmailSendStatus!=AutoCommStatus.SendNotAttempted
					|| !dictPatCommsForClinic[_asapCommNew.PatNum].IsEmailAnOption)
				{
					return;
				}
				// Cleared before trying, so a failure below does not leave an EmailMessageNum from
				// an earlier attempt on a comm marked SendFailed.
				_asapCommNew.EmailMessageNum=0;//Clear reference to email from a previously failed send attempt.
				string patEmailAddress="";
				try{
					if(clinicEmail==null) {//may happen with practice clinics and no defaulte email address
						throw new Exception("The practice's default email setup in Setup | Email is missing.");
					}
					patEmailAddress=dictPatCommsForClinic[_asapCommNew.PatNum].Email;
					EmailMessage emailMessage=new EmailMessage() {
						BodyText=WeldaNex.EmailMessages.FindAndReplacePostalAddressTag(
							AsapComms.ReplacesTemplateTags(_asapCommNew.TemplateEmail,_asapCommNew.ClinicNum,SlotStart,dictPatCommsForClinic[_asapCommNew.PatNum].FName,AsapCommLite.AsapUrl),
							_asapCommNew.ClinicNum),
						FromAddress=clinicEmail.GetFrom(),
						MsgDateTime=_dtNow,
						PatNum=_asapCommNew.PatNum,
						PatNumSubj=_asapCommNew.PatNum,
						RecipientAddress=patEmailAddress,
						Subject=AsapComms.ReplacesTemplateTags(_asapCommNew.TemplateEmailSubj,_asapCommNew.ClinicNum,SlotStart,dictPatCommsForClinic[_asapCommNew.PatNum].FName,null),
						ToAddress=patEmailAddress,
						SentOrReceived=EmailSentOrReceived.Sent
					};
					//Send using the clinic email (if exists) or the default.
					EmailManager.Manager.SendEmail(emailMessage,clinicEmail,_asapCommNew.ClinicNum);
					// Inserted only after SendEmail returns without an exception, so a send that
					// throws leaves no EmailMessage row.
					_asapCommNew.EmailMessageNum=WeldaNex.EmailMessages.Insert(emailMessage);
					_asapCommNew.EmailSendStatus=AutoCommStatus.SendSuccessful;
					_asapCommNew.DateTimeEmailSent=_dtNow;
					// Sending by either channel moves the response to WebSched.
					_asapCommNew.ResponseStatus=AsapRSVPStatus.WebSched;
					EmailMsg=emailMessage;
				}
				catch(Exception ex) {
					_log.WriteLine("Exception thrown: "+ex.Message+"\r\n"+JsonConvert.SerializeObject(new {PatNum=_asapCommNew.PatNum,ClinicNum=_asapCommNew.ClinicNum,PatEmailAddress=patEmailAddress,
						ClinicEmailAddressNum=(clinicEmail==null ? 0 : clinicEmail.EmailAddressNum)}),LogLevel.Error,LOG_FILE_BEGINS);
					_asapCommNew.EmailSendStatus=AutoCommStatus.SendFailed;
					AppendNote(Lans.g("AutoCommWebSchedAsap","System error for sending email: ")+"\r\n"+ex.Message);
				}
			}

			public void InsertSmsToMobile() {
				// DoSendText may have been turned off by MarkDoNotSend, so no SmsToMobile is
				// stored for those entries.
				if(!AsapCommLite.DoSendText) {
					return;
				}
				//The Sms has been successfully sent at this point.
				//Therefore, this should never fail.
				//Just in case it fails, will keep track of each sms sent in the db so recipients don't repeatedly get the same message.
				try {
					if(SmsToMobileMsg==null) {//This should never happen
						throw new Exception("Missing information required to insert message into the database.");
					}
					// The sent time is set here, not by the web service.
					SmsToMobileMsg.DateTimeSent=_dtNow;
					SmsToMobiles.Insert(SmsToMobileMsg);
					_asapCommNew.GuidMessageToMobile=SmsToMobileMsg.GuidMessage;
					_asapCommNew.SmsSendStatus=AutoCommStatus.SendSuccessful;
					_asapCommNew.DateTimeSmsSent=_dtNow;
					_asapCommNew.ResponseStatus=AsapRSVPStatus.WebSched;
				}
				catch(Exception ex) {
					_log.WriteLine("Error occurred in AsapCommNum: "+ex.Message+"\r\n"+JsonConvert.SerializeObject(new {PatNum=_asapCommNew.PatNum,ClinicNum=_asapCommNew.ClinicNum,AsapCommNum=_asapCommNew.AsapCommNum}),LogLevel.Error,LOG_FILE_BEGINS);
					_asapCommNew.SmsSendStatus=AutoCommStatus.SendFailed;
					AppendNote(Lans.g("AutoCommWebSchedAsap","System error for inserting sms: ")+"\r\n"+ex.Message);
				}
			}

			public void InsertCommlog() {
				// A commlog is written only for a text sent in this run, never for an email.
				if(!DidSendText) {
					return;
				}
				//Write commlog on same local machine. We cannot assume the webservice is able to write to the remote db, therefore cannot use either
				//webservice or proxy class (since they perform the same funtionality with a network connection). Keep this commlog writing in the same
				//class as the sms sending to 1.) ensure commlogs are on the local machine and 2.) we know for sure it will get inserted if
				//the code reaches here upon the success of sending the sms to the webservice.
				Commlog commlog=new Commlog() {
					CommDateTime=_dtNow,
					PatNum=_asapCommNew.PatNum,
					CommType=Commlogs.GetTypeAuto(CommItemTypeAuto.APPT),
					SentOrReceived=CommSentOrReceived.Sent,
					UserNum=0
				};
				// Without a current user the commlog keeps UserNum 0.
				if(Security.CurUser!=null) {
					commlog.UserNum=Security.CurUser.UserNum;
				}
				commlog.Mode_=CommItemMode.Text;
				commlog.Note=Lans.g("AutoCommWebSchedAsap","Sent text message for approved web sched ASAP.")+"\r\n"+SmsToMobileMsg.MsgText;
				Commlogs.Insert(commlog);
			}

			/// <summary>
			/// Only channels still at SendNotAttempted are changed. A channel that was already sent
			/// or failed keeps its status.
			/// </summary>
			public void MarkDoNotSend(string errorNote) {
				if(_asapCommNew.SmsSendStatus==AutoCommStatus.SendNotAttempted) {
					_asapCommNew.SmsSendStatus=AutoCommStatus.DoNotSend;
				}
				if(_asapCommNew.EmailSendStatus==AutoCommStatus.SendNotAttempted) {
					_asapCommNew.EmailSendStatus=AutoCommStatus.DoNotSend;
				}
				// The response status is moved to Error only while it is still WebSchedPending. A
				// patient's answer or an earlier result is kept.
				if(_asapCommNew.ResponseStatus==AsapRSVPStatus.WebSchedPending) {//Don't modify the response unless we are changing.
					_asapCommNew.ResponseStatus=AsapRSVPStatus.Error;
				}
				AppendNote(errorNote);
				// Without this the entry would still be sent to the web service with a request to
				// text.
				AsapCommLite.DoSendText=false;
			}

			public void MarkSendFailed(string errorNote) {
				if(_asapCommNew.SmsSendStatus==AutoCommStatus.SendNotAttempted) {
					_asapCommNew.SmsSendStatus=AutoCommStatus.SendFailed;
				}
				if(_asapCommNew.EmailSendStatus==AutoCommStatus.SendNotAttempted) {
					_asapCommNew.EmailSendStatus=AutoCommStatus.SendFailed;
				}
				if(_asapCommNew.ResponseStatus==AsapRSVPStatus.WebSchedPending) {//Don't modify the response unless we are changing.
					_asapCommNew.ResponseStatus=AsapRSVPStatus.Error;
				}
				AppendNote(errorNote);
			}

			public bool HasPatientRequestedNoContact() {
				//Do not send message if patient requested no contact with the clinic.
				return _listAsapCommsForPat
					.Where(x => x.FKey==_asapCommNew.FKey && x.FKeyType==_asapCommNew.FKeyType)
					.Any(x => x.ResponseStatus==AsapRSVPStatus.WebPreferredNoContact);
			}

			///<summary>For adding extra notes such as why message was not sent.</summary>
			public void AppendNote(string note) {
				// Notes are joined by line breaks. With an existing note "A", appending "B" gives
				// "A\r\nB". An empty note gets no leading break.
				if(!string.IsNullOrEmpty(_asapCommNew.Note)) {
					_asapCommNew.Note+="\r\n";
				}
				_asapCommNew.Note+=note;
			}

			public void SaveAsapComm() {
				// Copies the ShortGUID back from the value held in AsapCommLite, which was taken
				// from the AsapComm when it was built.
				if(AsapCommLite!=null) {
					_asapCommNew.ShortGUID=AsapCommLite.ShortGUID;
				}
				// The original is passed alongside the new copy so the update can compare the two.
				AsapComms.Update(_asapCommNew,_asapComm);
				AsapComms.UpdateSchedule(_asapCommNew.ScheduleNum);
			}
		}//end AsapCommPlus

	}//end AutoCommWebSchedASAP
}//end namespace
