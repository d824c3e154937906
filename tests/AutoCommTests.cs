/*
 * Drives the eConnector's automated communication jobs against the office database and checks what
 * they leave behind. It looks at mail caught by EmailFixture's SMTP server, texts recorded in
 * WebServiceMainHQProxy.Sent, and rows in the reminder, confirmation, recall, ASAP, portal, signal
 * and xwebresponse tables. The constructor points AutoComm at the fixture's sender and makes an
 * SMTP address on the fixture's port the office default. Most tests run a job twice and expect a
 * single send, so a job must record what it sent and skip it next time. Helpers insert patients,
 * appointments and rules in the test's own clinic, and most database work goes through Office to
 * use the office connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CodeBase;
using DataConnectionBase;
using WeldaNex;
using WeldaNex.Crud;
using Xunit;
using AutoCommWebSchedASAP=CalmeFen.AutoCommWebSchedASAP;
using EmailManager=CalmeFen.EmailManager;

namespace Tests {
	///<summary>The jobs of the eConnector's worker threads (ListenerManagerThread's _mainLoop_ methods), through the classes they call, against the
	///office database (db/start.sh first). Emails go to the local SMTP server of EmailFixture, texts to the HQ stand-in (stubs/WebServiceMainHQProxy.cs).
	///Each test works in a clinic of its own, so that its rules select only its own appointments.</summary>
	[Collection("AutoComm")]
	public class AutoCommTests:IClassFixture<EmailFixture> {
		private readonly EmailFixture _fixture;
		/// <summary>
		/// xUnit makes a new instance for each test, so each test gets its own random clinic from
		/// 1,000,000 up, used on every row the helpers insert and in the filters of the checks.
		/// </summary>
		private readonly long _clinicNum=new Random().Next(1000000,int.MaxValue);
		private readonly LogWriter _log=new LogWriter(LogLevel.Verbose,"AutoCommTests");

		public AutoCommTests(EmailFixture fixture) {
			_fixture=fixture;
			// Set again for each test, since FormRemindersTest sets it to null.
			AutoComm.GetEmailSender=() => _fixture.Manager;
			Office(() => {
				// The new address's key becomes EmailDefaultAddressNum, and RefreshCache makes the
				// cached preferences hold it before any job reads them.
				long emailAddressNum=RowCrud.Insert(new EmailAddress { SMTPserver="127.0.0.1",ServerPort=_fixture.Port,EmailUsername="office",SenderAddress="office@example.com" });
				PrefsTests.SetPref(PrefName.EmailDefaultAddressNum.ToString(),emailAddressNum.ToString());
				Prefs.RefreshCache();
				return true;
			});
		}

		/// <summary>
		/// Runs func on the office connection through DataAction.GetT and returns its result; work
		/// with no result is wrapped to return true.
		/// </summary>
		private static T Office<T>(Func<T> func) {
			return DataAction.GetT(func,ConnectionNames.office);
		}

		private Patient Pat(string fName,string email,string phone) {
			// TxtMsgOk is Yes, so a patient with a phone may be texted.
			Patient patient=new Patient { LName="Test",FName=fName,Email=email,WirelessPhone=phone,ClinicNum=_clinicNum,TxtMsgOk=YN.Yes };
			Office(() => Patients.Insert(patient,false));
			return patient;
		}

		private Appointment Appt(Patient patient,DateTime dateTime) {
			Appointment appt=new Appointment { PatNum=patient.PatNum,AptStatus=ApptStatus.Scheduled,AptDateTime=dateTime,ClinicNum=_clinicNum,Pattern="//XX//" };
			Office(() => Appointments.Insert(appt));
			return appt;
		}

		/// <summary>
		/// TSPrior of 48 hours makes appointments within the next two days due. The tags are filled
		/// per patient, and the email checks compare the filled body, e.g. "Dear Ann, your
		/// appointment is at " followed by the appointment's short time.
		/// </summary>
		private void Rule(ApptReminderType type,string subject) {
			Office(() => RowCrud.Insert(new ApptReminderRule { TypeCur=type,TSPrior=TimeSpan.FromHours(48),ClinicNum=_clinicNum,TemplateSMS="[NameF], see you [ApptDate] [ConfirmCode]",
				TemplateEmailSubject=subject,TemplateEmail="Dear [NameF], your appointment is at [ApptTime]." }));
		}

		/// <summary>
		/// The stub records "SendSms clinic phone text", so the spaces on both sides pick out the
		/// phone field; the lock is on the list the stub writes under.
		/// </summary>
		private static int TextsTo(string phone) {
			lock(WebServiceMainHQProxy.Sent) {
				return WebServiceMainHQProxy.Sent.Count(x => x.StartsWith("SendSms ") && x.Contains(" "+phone+" "));
			}
		}

		[Fact]
		public void RunReminders_SendsOnceForApptsInTheRuleWindow_SkipsPatientWithoutContact() {
			// A GUID in the subject picks this test's mail out of the shared mailbox.
			string subject="Reminder "+Guid.NewGuid();
			Rule(ApptReminderType.Reminder,subject);
			string phone="555"+_clinicNum;
			Patient ann=Pat("Ann","ann"+_clinicNum+"@example.com",phone);
			Patient bob=Pat("Bob","","");//No email or phone: skipped.
			Patient cam=Pat("Cam","cam"+_clinicNum+"@example.com","");
			Appointment apptAnn=Appt(ann,DateTime.Now.AddHours(24));
			Appointment apptBob=Appt(bob,DateTime.Now.AddHours(25));
			// Ten days ahead, outside the 48-hour window.
			Appointment apptCam=Appt(cam,DateTime.Now.AddDays(10));//Outside the 48 hours.
			// Run twice in a row: the second run must find the sent record and send nothing more.
			Office(() => { AutoComm.RunReminders(_log,TimeSpan.FromMinutes(10)); AutoComm.RunReminders(_log,TimeSpan.FromMinutes(10)); return true; });
			_fixture.AssertReceived(ann.Email,subject,"Dear Ann, your appointment is at "+apptAnn.AptDateTime.ToShortTimeString()+".");
			Assert.Equal(1,TextsTo(phone));
			List<ApptReminderSent> listSent=Office(() => RowCrud.SelectMany<ApptReminderSent>("ClinicNum="+SOut.Long(_clinicNum)));
			// One record for the clinic: Ann's. Bob has no contact and Cam's appointment is
			// outside the window.
			ApptReminderSent sent=Assert.Single(listSent);//Ann's, once; none for Bob or Cam.
			Assert.Equal(apptAnn.AptNum,sent.ApptNum);
			Assert.True(sent.IsEmailSent && sent.IsSmsSent);
		}

		[Fact]
		public void FormRemindersTest_ReminderNew_MailsWithoutTheEmailProcess() {
			AutoComm.GetEmailSender=() => null;//As on the screen: no service, so no email process.
			string subject="Screen reminder "+Guid.NewGuid();
			Rule(ApptReminderType.Reminder,subject);
			Patient ida=Pat("Ida","ida"+_clinicNum+"@example.com","");
			Appointment appt=Appt(ida,DateTime.Now.AddHours(10));
			// The form is shown and its button clicked through BelraRoFormsTests.Field; using
			// disposes the form afterwards.
			using(BelraRo.FormRemindersTest form=new BelraRo.FormRemindersTest()) {
				form.Show();
				BelraRoFormsTests.Field<System.Windows.Forms.Button>(form,"butReminderNew").PerformClick();
			}
			_fixture.AssertReceived(ida.Email,subject,"Dear Ida, your appointment is at "+appt.AptDateTime.ToShortTimeString()+".");
			Assert.True(Assert.Single(Office(() => RowCrud.SelectMany<ApptReminderSent>("ClinicNum="+SOut.Long(_clinicNum)))).IsEmailSent);
		}

		[Fact]
		public void RunConfirmations_RecordsPendingRequestOnce_HandleConfirmationsApptChanged_ExpiresItWhenMoved() {
			string subject="Confirm "+Guid.NewGuid();
			Rule(ApptReminderType.ConfirmationFutureDay,subject);
			Patient dan=Pat("Dan","dan"+_clinicNum+"@example.com","");
			// Eve has no email or phone, so no request is made for her appointment.
			Patient eve=Pat("Eve","","");
			Appointment appt=Appt(dan,DateTime.Now.AddHours(30));
			Appt(eve,DateTime.Now.AddHours(31));
			Office(() => { AutoComm.RunConfirmations(_log,TimeSpan.FromMinutes(10)); AutoComm.RunConfirmations(_log,TimeSpan.FromMinutes(10)); return true; });
			_fixture.AssertReceived(dan.Email,subject,"Dear Dan, your appointment is at "+appt.AptDateTime.ToShortTimeString()+".");
			// Two runs, one request: the second run skips the appointment that already has one.
			ConfirmationRequest request=Assert.Single(Office(() => RowCrud.SelectMany<ConfirmationRequest>("ClinicNum="+SOut.Long(_clinicNum))));
			Assert.Equal(appt.AptNum,request.ApptNum);
			Assert.Equal(RSVPStatusCodes.PendingRsvp,request.RSVPStatus);
			Assert.True(request.EmailSentOk);
			//The appointment moves after the request went out.
			Appointment apptOld=Office(() => Appointments.GetOneApt(appt.AptNum));
			// Only AptDateTime differs from the stored row apptOld, which is passed alongside the
			// new one.
			Office(() => RowCrud.Update(new Appointment { AptNum=appt.AptNum,PatNum=appt.PatNum,AptStatus=appt.AptStatus,AptDateTime=appt.AptDateTime.AddHours(2),
				ClinicNum=appt.ClinicNum,Pattern=appt.Pattern,Confirmed=apptOld.Confirmed },apptOld));
			// The request still pending for the moved appointment is expected to turn Expired, as
			// checked next.
			Office(() => { ConfirmationRequests.HandleConfirmationsApptChanged(); return true; });
			Assert.Equal(RSVPStatusCodes.Expired,Office(() => RowCrud.SelectOne<ConfirmationRequest>(request.ConfirmationRequestNum)).RSVPStatus);
			//A request for the new time goes out.
			Office(() => { AutoComm.RunConfirmations(_log,TimeSpan.FromMinutes(10)); return true; });
			// The old expired request and the new one for the moved time.
			Assert.Equal(2,Office(() => RowCrud.SelectMany<ConfirmationRequest>("ClinicNum="+SOut.Long(_clinicNum))).Count);
		}

		[Fact]
		public void ConfirmationRequestsOfPastAppts_CallFromEConnector_ExpiresThePendingOnes() {
			// One request an hour past and one five hours ahead, both pending; only the past one
			// should expire.
			ConfirmationRequest past=new ConfirmationRequest { ClinicNum=_clinicNum,AptDateTimeOrig=DateTime.Now.AddHours(-1),RSVPStatus=RSVPStatusCodes.PendingRsvp };
			ConfirmationRequest future=new ConfirmationRequest { ClinicNum=_clinicNum,AptDateTimeOrig=DateTime.Now.AddHours(5),RSVPStatus=RSVPStatusCodes.PendingRsvp };
			Office(() => { RowCrud.Insert(past); RowCrud.Insert(future); AutoComm.ConfirmationRequestsOfPastAppts.CallFromEConnector(); return true; });
			Assert.Equal(RSVPStatusCodes.Expired,Office(() => RowCrud.SelectOne<ConfirmationRequest>(past.ConfirmationRequestNum)).RSVPStatus);
			Assert.Equal(RSVPStatusCodes.PendingRsvp,Office(() => RowCrud.SelectOne<ConfirmationRequest>(future.ConfirmationRequestNum)).RSVPStatus);
		}

		[Fact]
		public void WebSchedRecall_PrepThenRun_SendsOnceForDueRecall() {
			Patient fay=Pat("Fay","fay"+_clinicNum+"@example.com","");
			Patient gus=Pat("Gus","gus"+_clinicNum+"@example.com","");
			// Due yesterday; Gus's recall, due in 30 days, must get nothing.
			Recall due=new Recall { PatNum=fay.PatNum,DateDue=DateTime.Today.AddDays(-1) };
			Recall notDue=new Recall { PatNum=gus.PatNum,DateDue=DateTime.Today.AddDays(30) };
			Office(() => {
				RowCrud.Insert(due);
				RowCrud.Insert(notDue);
				// The [URL] tag is filled in, so Fay's text is checked only for its start, "Fay,
				// book your recall: ".
				PrefsTests.SetPref(PrefName.WebSchedRecallMsgEmailBody.ToString(),"[NameF], book your recall: [URL]");
				Prefs.RefreshCache();
				for(int i=0;i<2;i++) {
					// Each pass expects the prepare step to return an empty list, then runs the
					// send; two passes ending with a single WebSchedRecall row show that nothing
					// was sent twice.
					Assert.Empty(AutoComm.PrepAutomaticWebSchedNotifications(_log));
					AutoComm.RunWebSchedRecallReminders(_log,TimeSpan.FromMinutes(5));
				}
				return true;
			});
			WebSchedRecall sent=Assert.Single(Office(() => RowCrud.SelectMany<WebSchedRecall>("PatNum IN("+fay.PatNum+","+gus.PatNum+")")));
			Assert.Equal(due.RecallNum,sent.RecallNum);
			Assert.StartsWith("Fay, book your recall: ",sent.EmailText);
			string mail=null;//The subject is the same for every recall message: find Fay's.
			// Up to 100 tries 100 ms apart over the maildir's new folder; "\nTo: ...\n" matches
			// the whole To header line of Fay's message.
			for(int i=0;i<100 && mail==null;i++) {
				mail=System.IO.Directory.GetFiles(System.IO.Path.Combine(_fixture.MailDir,"new")).Select(System.IO.File.ReadAllText)
					.FirstOrDefault(x => x.Contains("\nTo: "+fay.Email+"\n"));
				System.Threading.Thread.Sleep(mail==null ? 100 : 0);
			}
			Assert.NotNull(mail);
			Assert.Contains("\nSubject: Time for your recall\n",mail);
			Assert.Contains(sent.EmailText,mail);
		}

		[Fact]
		public void WebSchedAsap_Send_MailsAndTextsTheOpeningOnceWhenHQAllowsTheClinic() {
			// The last three digits of the clinic number end the phone, e.g. clinic 1234567 gives
			// 5035550567.
			Patient ivy=Pat("Ivy","ivy"+_clinicNum+"@example.com","5035550"+_clinicNum%1000);
			string subject="Opening "+Guid.NewGuid();
			AsapComm asapComm=Office(() => {
				Recall recall=new Recall { PatNum=ivy.PatNum,DateDue=DateTime.Today };
				RowCrud.Insert(recall);
				// An opening tomorrow from 9 to 10; the scheduleop row ties it to an operatory
				// whose number is the clinic number.
				Schedule schedule=new Schedule { SchedDate=DateTime.Today.AddDays(1),StartTime=TimeSpan.FromHours(9),StopTime=TimeSpan.FromHours(10),ClinicNum=_clinicNum };
				RowCrud.Insert(schedule);
				DataCore.NonQ("INSERT INTO scheduleop (ScheduleNum,OperatoryNum) VALUES ("+SOut.Long(schedule.ScheduleNum)+","+SOut.Long(_clinicNum)+")");
				// DateTimeSmsScheduled a minute ago makes the text due now, with both sends not
				// yet attempted and the offer expiring tomorrow.
				AsapComm row=new AsapComm { FKey=recall.RecallNum,FKeyType=AsapCommFKeyType.Recall,ScheduleNum=schedule.ScheduleNum,PatNum=ivy.PatNum,ClinicNum=_clinicNum,
					ShortGUID="asap"+_clinicNum,DateTimeExpire=DateTime.Now.AddDays(1),DateTimeSmsScheduled=DateTime.Now.AddMinutes(-1),ResponseStatus=AsapRSVPStatus.WebSchedPending,SmsSendStatus=AutoCommStatus.SendNotAttempted,EmailSendStatus=AutoCommStatus.SendNotAttempted,
					TemplateText="[NameF], an opening at [Date] [Time]",TemplateEmailSubj=subject,TemplateEmail="Dear [NameF], an opening at [Time]." };
				RowCrud.Insert(row);
				return row;
			});
			// The global EmailManager is swapped for the fixture's and put back in finally.
			EmailManager emailManagerOld=EmailManager.Manager;
			EmailManager.Manager=_fixture.Manager;
			try {
				WebServiceMainHQProxy.ListClinicsAllowed=new List<long> { 0 };//The clinic is HQ's practice, clinic 0.
				Office(() => {
					// Sent twice; afterwards one SmsToMobile and one Commlog are expected.
					new AutoCommWebSchedASAP(_log,false).Send();
					new AutoCommWebSchedASAP(_log,false).Send();
					return true;
				});
			}
			finally {
				// Reset so other tests see no clinic allowed.
				WebServiceMainHQProxy.ListClinicsAllowed=new List<long>();
				EmailManager.Manager=emailManagerOld;
			}
			AsapComm sent=Office(() => RowCrud.SelectOne<AsapComm>(asapComm.AsapCommNum));
			Assert.Equal(AutoCommStatus.SendSuccessful,sent.EmailSendStatus);
			Assert.Equal(AutoCommStatus.SendSuccessful,sent.SmsSendStatus);
			Assert.Equal(AsapRSVPStatus.WebSched,sent.ResponseStatus);
			// The stub answers each entry to text with an SmsToMobileMsg under a new GUID; exactly
			// one SmsToMobile row holds the GUID stored on the AsapComm.
			Assert.Single(Office(() => RowCrud.SelectMany<SmsToMobile>("GuidMessage='"+SOut.String(sent.GuidMessageToMobile)+"'")));
			Assert.Single(Office(() => RowCrud.SelectMany<Commlog>("PatNum="+SOut.Long(ivy.PatNum))));
			// [Time] is the opening's start, 9:00 tomorrow, shown as a short time of day.
			_fixture.AssertReceived(ivy.Email,subject,"Dear Ivy, an opening at "+DateTime.Today.AddHours(9).ToShortTimeString()+".");
		}

		[Fact]
		public void RunPatientPortalInvites_MakesLoginAndEmailsItOnce() {
			string subject="Portal "+Guid.NewGuid();
			// The appointment is 3 hours ahead, inside the one-hour-plus-rule window the job is
			// given.
			Rule(ApptReminderType.PatientPortalInvite,subject);
			Patient hal=Pat("Hal","hal"+_clinicNum+"@example.com","");
			Appointment appt=Appt(hal,DateTime.Now.AddHours(3));
			Office(() => { AutoComm.RunPatientPortalInvites(_log,TimeSpan.FromHours(1)); AutoComm.RunPatientPortalInvites(_log,TimeSpan.FromHours(1)); return true; });
			UserWeb userWeb=Assert.Single(Office(() => RowCrud.SelectMany<UserWeb>("FKey="+SOut.Long(hal.PatNum))));
			// The login is made to need a password change, and the mail carries its user name and
			// reset code on lines separated by CRLF.
			Assert.True(userWeb.RequirePasswordChange);
			_fixture.AssertReceived(hal.Email,subject,"Dear Hal, your appointment is at "+appt.AptDateTime.ToShortTimeString()+".\r\nUser name: "
				+userWeb.UserName+"\r\nCode: "+userWeb.PasswordResetCode);
		}

		[Fact]
		public void SendEmailAlerts_MailsNewErrorSignalOnceToSubscriber() {
			string description="Listener down "+Guid.NewGuid();
			// The subscriber's level is Error: the Critical signal is mailed to them, the Warning
			// isn't.
			CalmeFen.TableTypes.ErrorAlertSubscriber subscriber=new CalmeFen.TableTypes.ErrorAlertSubscriber { SubscriberName="Ops",SubscriberEmail="ops"+_clinicNum+"@example.com",
				SeverityLevel=eServiceSignalSeverity.Error };
			CalmeFen.TableTypes.EServiceSignalHQ signal=new CalmeFen.TableTypes.EServiceSignalHQ { Severity=eServiceSignalSeverity.Critical,Description=description,SigDateTime=DateTime.Now,Tag="" };
			CalmeFen.TableTypes.EServiceSignalHQ signalLow=new CalmeFen.TableTypes.EServiceSignalHQ { Severity=eServiceSignalSeverity.Warning,Description="Low "+description,SigDateTime=DateTime.Now,Tag="" };
			try {
				Office(() => {
					CalmeFen.Crud.ErrorAlertSubscriberCrud.Insert(subscriber);
					CalmeFen.Crud.EServiceSignalHQCrud.Insert(signal);
					CalmeFen.Crud.EServiceSignalHQCrud.Insert(signalLow);
					CalmeFen.ErrorAlertSubscribers.SendEmailAlerts(_log,_fixture.Manager);
					CalmeFen.ErrorAlertSubscribers.SendEmailAlerts(_log,_fixture.Manager);
					return true;
				});
				// Registration key and reason are both 0 for a signal inserted with no such
				// values.
				_fixture.AssertReceived(subscriber.SubscriberEmail,"eService Critical: "+description,
					signal.SigDateTime.ToString()+"\r\nRegistration key: 0\r\nReason: 0\r\n"+description);
				// A year after 1880 shows that the sent stamp was set.
				Assert.True(Office(() => CalmeFen.Crud.EServiceSignalHQCrud.SelectOne(signal.EServiceSignalHQNum)).DateTimeErrorEmailSent.Year>1880);
				//The warning is below the subscriber's level: stamped, not mailed to them.
				Assert.DoesNotContain(System.IO.Directory.GetFiles(System.IO.Path.Combine(_fixture.MailDir,"new")).Select(System.IO.File.ReadAllText),x => x.Contains("Low "+description));
				// The warning's description contains the critical one, so a count of one shows the
				// Critical alert went out once and the warning not at all.
				Assert.Equal(1,System.IO.Directory.GetFiles(System.IO.Path.Combine(_fixture.MailDir,"new")).Select(System.IO.File.ReadAllText).Count(x => x.Contains(description)));
			}
			finally {
				// Only the subscriber is removed; the signal rows stay.
				Office(() => { CalmeFen.Crud.ErrorAlertSubscriberCrud.Delete(subscriber.ErrorAlertSubscriberNum); return true; });
			}
		}

		[Fact]
		public void ChangeSignalProcessing_RefreshForWebSeesNewSignal_CleanupCcdDirectoryRemovesEmptyFolders() {
			string appPath=System.IO.Path.Combine(System.IO.Path.GetTempPath(),"AutoCommTests_"+Guid.NewGuid().ToString("N"));
			// An empty ccd folder and a fresh one holding a file, under a temporary app path.
			System.IO.Directory.CreateDirectory(System.IO.Path.Combine(appPath,"ccd","empty"));
			System.IO.Directory.CreateDirectory(System.IO.Path.Combine(appPath,"ccd","fresh"));
			System.IO.File.WriteAllText(System.IO.Path.Combine(appPath,"ccd","fresh","ccd.xml"),"<ccd/>");
			System.IO.File.Copy(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory,"WebModules_QuareVia.config"),System.IO.Path.Combine(appPath,"WebModules_QuareVia.config"));
			CalmeFen.InitWebCore.Init(appPath,appPath,true);//Connects to the office database as the listener tests' Init would, if it is the first.
			Office(() => {
				Signalods.RefreshForWeb();
				// 1100 ms on either side of the signal keep it after the first refresh's second
				// and before the second refresh's second.
				System.Threading.Thread.Sleep(1100);
				Signalods.SetInvalid(InvalidType.EServiceSetup);
				System.Threading.Thread.Sleep(1100);//Signals are stamped to the second.
				Signalods.RefreshForWeb();
				return true;
			});
			// The type of the signal set between the two refreshes is among those the last refresh
			// saw.
			Assert.Contains((int)InvalidType.EServiceSetup,Signalods.ListITypesLastRefresh);
			CalmeFen.EhrCCDs.CleanupCcdDirectory();
			Assert.False(System.IO.Directory.Exists(System.IO.Path.Combine(appPath,"ccd","empty")));
			Assert.True(System.IO.File.Exists(System.IO.Path.Combine(appPath,"ccd","fresh","ccd.xml")));//Less than three minutes old.
			System.IO.Directory.Delete(appPath,true);
		}

		[Fact]
		public void XWebMonitor_OnThreadRun_FinishesTheFormThePatientCancelled() {
			Patient ida=Pat("Ida","","");
			// The stub enters the form in xwebresponse as pending; the OtkResults entry makes
			// GetOtkStatus answer Cancelled for its OTK.
			XWebResponse form=Office(() => WeldaNex.WebTypes.Shared.XWeb.XWebs.GetHpfUrlForCreditCardAlias(ida.PatNum,false));
			WeldaNex.WebTypes.Shared.XWeb.XWebs.OtkResults[form.OTK]=new XWebResponse { ResponseCode=(int)XWebResponseCodes.Cancelled };
			ODThread thread=new ODThread(o => { });
			Office(() => {
				// DateTUpdate is moved a minute back before the monitor runs once on a thread that
				// does nothing.
				DataCore.NonQ("UPDATE xwebresponse SET DateTUpdate="+SOut.DateT(DateTime.Now.AddMinutes(-1))+" WHERE XWebResponseNum="+SOut.Long(form.XWebResponseNum));
				CalmeFen.XWebs.Monitor.OnThreadRun(thread);
				return true;
			});
			Assert.Equal(XWebTransactionStatus.Cancelled,Office(() => XWebResponses.GetOne(form.XWebResponseNum)).TransactionStatus);
		}

		[Fact]
		public void PayConnectMonitor_OnThreadRun_AsksTheProcessorAndWaitsAMinute() {
			ODThread thread=new ODThread(o => { });
			List<string> listLogged=new List<string>();
			// Collects the data of each logged event to show the monitor logged something.
			PayConnect.Monitor.LoggerEvent+=(o,e) => listLogged.Add(e.Data);
			PayConnect.Monitor.OnThreadRun(thread);
			// 60000 ms: the monitor sets its thread to run again in one minute.
			Assert.Equal(60000,thread.TimeIntervalMS);
			Assert.Contains("Monitor()",PayConnect.Sent);
			Assert.NotEmpty(listLogged);
		}

		[Fact]
		public void UpdateEConnectorStats_SendsThisComputerToHQ() {
			// The stub records the stats JSON after "SetEConnectorStatsAsync "; the check looks
			// for this computer's name in it.
			WeldaNex.WebTypes.EConnectorStatistics.UpdateEConnectorStats();
			lock(WebServiceMainHQProxy.Sent) {
				Assert.Contains(WebServiceMainHQProxy.Sent,x => x.StartsWith("SetEConnectorStatsAsync ") && x.Contains(Environment.MachineName));
			}
		}
	}
}
