using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using CalmeFen;
using DataConnectionBase;
using WeldaNex;
using Xunit;

namespace Tests {
	///<summary>ListenerManagerThread's own methods for the worker threads (private, so called by name), against the office database (db/start.sh first).</summary>
	[Collection("AutoComm")]
	public class ListenerManagerThreadTests {
		private readonly ListenerManagerThread _manager=new ListenerManagerThread((o,e) => { });

		private object Call(string method,params object[] args) {
			return typeof(ListenerManagerThread).GetMethod(method,BindingFlags.Instance|BindingFlags.NonPublic).Invoke(_manager,args);
		}

		private static T Office<T>(Func<T> func) {
			return DataAction.GetT(func,ConnectionNames.office);
		}

		private static void SetPref(PrefName prefName,string value) {
			PrefsTests.SetPref(prefName.ToString(),value);
			Office(() => { WeldaNex.Prefs.RefreshCache(); return true; });
		}

		///<summary>Runs a test whose FhirSubscriptions worker may run ProcessSubscriptions in a domain of its own (see ProcessSubscriptionsInADomainOfItsOwn).</summary>
		private static void InADomainOfItsOwn(CrossAppDomainDelegate test) {
			AppDomain domain=AppDomain.CreateDomain("ListenerManagerThreadTests",null,AppDomain.CurrentDomain.SetupInformation);
			try {
				domain.DoCallBack(test);
			}
			finally {
				AppDomain.Unload(domain);
			}
		}

		[Fact]
		public void HandleWorkerThreadsAndMonitoring_StartsEachWorkerOnceUnderItsName() {
			InADomainOfItsOwn(() => new ListenerManagerThreadTests().HandleWorkerThreadsAndMonitoring());
		}

		private void HandleWorkerThreadsAndMonitoring() {
			SetPref(PrefName.WebSchedRecallRequestPeriod,"3600");
			SetPref(PrefName.ConfirmationEmailCheckFrequencySeconds,"3600");
			SetPref(PrefName.IsODHQ,"1");
			IList listWorkers=(IList)typeof(ListenerManagerThread).GetField("_workerThreads",BindingFlags.Instance|BindingFlags.NonPublic).GetValue(_manager);
			try {
				Office(() => { Call("_handleWorkerThreadsAndMonitoring"); Call("_handleWorkerThreadsAndMonitoring"); return true; });
				List<string> listNames=listWorkers.Cast<object>().Select(x => ((CodeBase.ODThread)x.GetType().GetField("Thread").GetValue(x)).Name).ToList();
				Assert.Equal(new[] { "ChangeSignalProcessing","RunReminders","PrepAutomaticWebSchedNotifications","WebSchedRecallReminders","XWebMain","PayConnectMain",
					"RunConfirmations","FhirSubscriptions","B4688_SendWebSchedsAsap","B5289_SignalProcessing","B11013_ConfirmationRequests","EServiceAlertCheck","SendEmailAlerts" },listNames);
				object recall=listWorkers[3];
				Assert.Equal(TimeSpan.FromHours(1),(TimeSpan)recall.GetType().GetField("ThreadRunFrequency").GetValue(recall));
			}
			finally {
				Call("_shutDownWorkerThreads");
				SetPref(PrefName.IsODHQ,"0");
				foreach(object worker in listWorkers) {
					((CodeBase.ODThread)worker.GetType().GetField("Thread").GetValue(worker)).Join(30000);
				}
			}
		}

		///<summary>A worker thread of the manager whose own run is never due, to hand to a worker method.</summary>
		private static object NewWorkerThread(string name) {
			Type type=typeof(ListenerManagerThread).GetNestedType("WorkerThread",BindingFlags.NonPublic);
			return type.GetConstructors()[0].Invoke(new object[] { null,name,TimeSpan.FromDays(1),DateTime.Now });
		}

		[Fact]
		public void RunFhirSubscriptions_RunsAtThePropertyFrequencyAndStampsTheCheck() {
			InADomainOfItsOwn(() => new ListenerManagerThreadTests().RunFhirSubscriptions());
		}

		private void RunFhirSubscriptions() {
			Program ehr=Office(() => Programs.GetCur(ProgramName.EHR));
			if(ehr.ProgramNum==0) {
				ehr.Enabled=true;
				Office(() => WeldaNex.Crud.RowCrud.Insert(ehr));
			}
			ProgramProperty propFrequency=new ProgramProperty { ProgramNum=ehr.ProgramNum,PropertyDesc="FhirSubscriptionFrequency",PropertyValue="0" };
			ProgramProperty propLastCheck=new ProgramProperty { ProgramNum=ehr.ProgramNum,PropertyDesc="LastFhirSubscriptionCheck",PropertyValue="" };
			object worker=NewWorkerThread("FhirSubscriptionsTest");
			worker.GetType().GetField("PreviousDateLastRan").SetValue(worker,DateTime.Now.AddMinutes(-1));//As after a first run.
			try {
				Office(() => {
					DataCore.NonQ("DELETE FROM programproperty WHERE ProgramNum="+ehr.ProgramNum+" AND PropertyDesc IN('FhirSubscriptionFrequency','LastFhirSubscriptionCheck')");
					WeldaNex.Crud.RowCrud.Insert(propFrequency);
					WeldaNex.Crud.RowCrud.Insert(propLastCheck);
					Call("_runFhirSubscriptions",worker);//Off: checks again in ten minutes, stamps nothing.
					Assert.Equal(TimeSpan.FromMinutes(10),(TimeSpan)worker.GetType().GetField("ThreadRunFrequency").GetValue(worker));
					Assert.Equal("",WeldaNex.ProgramProperties.GetPropVal(ehr.ProgramNum,"LastFhirSubscriptionCheck"));
					DataCore.NonQ("UPDATE programproperty SET PropertyValue='2.5' WHERE ProgramPropertyNum="+propFrequency.ProgramPropertyNum);
					Call("_runFhirSubscriptions",worker);
					Assert.Equal(TimeSpan.FromSeconds(150),(TimeSpan)worker.GetType().GetField("ThreadRunFrequency").GetValue(worker));
					Assert.True(SIn.DateT(WeldaNex.ProgramProperties.GetPropVal(ehr.ProgramNum,"LastFhirSubscriptionCheck"))>DateTime.Now.AddMinutes(-1));
					return true;
				});
			}
			finally {
				((CodeBase.ODThread)worker.GetType().GetField("Thread").GetValue(worker)).QuitAsync();
			}
		}

		///<summary>The FhirSubscriptions worker's run: of the active subscriptions, one whose criteria match a patient changed since the last check
		///posts to its endpoint (an HttpListener here), one whose patient was last changed before it does not, one whose endpoint refuses gets its ErrorNote.
		///Appointment criteria post for a changed appointment and not for one unchanged since, also when they ask for its status (booked), reference criteria (organization, patient) give valid SQL,
		///and an ended subscription is deleted while subscription number 3 is kept and posted to.</summary>
		[Fact]
		public void ProcessSubscriptions_PostsForChangedMatchesAndNotesARefusingEndpoint() {
			string family="FhirSub"+Guid.NewGuid().ToString("N").Substring(0,8);
			List<string> listPaths=new List<string>();
			DateTime lastProcessed=DateTime.MinValue;
			using(HqOpsTests.StartListener("http://127.0.0.1:18141/",context => listPaths.Add(context.Request.HttpMethod+" "+context.Request.Url.AbsolutePath))) {
				List<FHIRSubscription> listSubs=null;
				try {
					Office(() => {
						FHIRSubscriptions.Delete(3);
						long patNumOld=DataCore.NonQ("INSERT INTO patient (LName,FName,DateTStamp) VALUES ('"+family+"Old','Ann','2020-01-01')",true);
						DataCore.NonQ("INSERT INTO appointment (PatNum,AptStatus,AptDateTime,DateTStamp) VALUES ("+patNumOld+",1,NOW(),'2020-01-01')");
						listSubs=new[] { ("Patient?age&family="+family+"New","18141/Three"),("Patient?age&family="+family+"New","18141/New"),
							("Patient?age&family="+family+"Old","18141/Old"),("Patient?age&family="+family+"New","18142/New"),("Appointment?active","18141/Apt"),
							("Appointment?active&patient=Patient/"+patNumOld,"18141/AptOld"),("Patient?age&organization=Organization/0&family="+family+"New","18141/Org"),
							("Patient?age&family="+family+"New","18141/Ended"),("Appointment?active&status=booked","18141/Booked") }
							.Select(x => new FHIRSubscription { Criteria=x.Item1,ChannelEndpoint="http://127.0.0.1:"+x.Item2,APIKeyHash="none" }).ToList();
						listSubs[0].FHIRSubscriptionNum=3;//Inserted first, so that no other takes the number.
						listSubs[7].DateEnd=DateTime.Now.AddDays(-5);
						listSubs.ForEach(x => FHIRSubscriptions.Insert(x));
						lastProcessed=DateTime.Now.AddSeconds(-5);//As the worker passes the start of its previous run.
						long patNumNew=DataCore.NonQ("INSERT INTO patient (LName,FName) VALUES ('"+family+"New','Ann')",true);
						DataCore.NonQ("INSERT INTO appointment (PatNum,AptStatus,AptDateTime) VALUES ("+patNumNew+",1,NOW())");
						return true;
					});
					List<string> listLines=ProcessSubscriptionsInADomainOfItsOwn(lastProcessed);
					Assert.Equal(new[] { "POST /Apt","POST /Booked","POST /New","POST /Org","POST /Three" },listPaths.OrderBy(x => x));
					Assert.Contains("5 subscriptions were published.",listLines);
					List<FHIRSubscription> listAfter=listSubs.Select(x => Office(() => FHIRSubscriptions.GetOne(x.FHIRSubscriptionNum))).ToList();
					Assert.Null(listAfter[7]);
					Assert.Equal(new[] { "","","","","","","" },listAfter.Where((x,i) => i!=3 && i!=7).Select(x => x.ErrorNote));
					Assert.StartsWith("FHIR Subscription Processing Error on ",listAfter[3].ErrorNote);
				}
				finally {
					Office(() => {
						listSubs?.ForEach(x => FHIRSubscriptions.Delete(x.FHIRSubscriptionNum));
						DataCore.NonQ("DELETE FROM appointment WHERE PatNum IN (SELECT PatNum FROM patient WHERE LName LIKE '"+family+"%')");
						DataCore.NonQ("DELETE FROM patient WHERE LName LIKE '"+family+"%'");
						return true;
					});
				}
			}
		}

		///<summary>Runs ProcessSubscriptions in a domain of its own and returns what it logs: under Mono, the HttpUtility it parses the criteria with starts
		///System.Web, which puts its own settings in place of App.config's for the whole domain, where the tests that run after it read theirs.</summary>
		private static List<string> ProcessSubscriptionsInADomainOfItsOwn(DateTime lastProcessed) {
			AppDomain domain=AppDomain.CreateDomain("FhirSubscriptions",null,AppDomain.CurrentDomain.SetupInformation);
			try {
				domain.SetData("lastProcessed",lastProcessed);
				domain.DoCallBack(ProcessSubscriptions);
				return (List<string>)domain.GetData("lines");
			}
			finally {
				AppDomain.Unload(domain);
			}
		}

		private static void ProcessSubscriptions() {
			List<string> listLines=new List<string>();
			Office(() => { BrideZo.DataInterface.Subscriptions.ProcessSubscriptions((DateTime)AppDomain.CurrentDomain.GetData("lastProcessed"),
				new CodeBase.LogDelegate((data,level) => listLines.Add(data)));return true; });
			AppDomain.CurrentDomain.SetData("lines",listLines);
		}

		[Fact]
		public void CheckAlertNewClinicsFeatureEnabled_ReplacesTheTriggerWithAnOverview() {
			Office(() => {
				AlertItems.RefreshForType(AlertType.ClinicsChanged).ForEach(x => AlertItems.Delete(x.AlertItemNum));
				AlertItems.Insert(new AlertItem { Type=AlertType.ClinicsChangedInternal,Description="",ItemValue="" });
				Call("_mainLoop_checkAlertNewClinicsFeatureEnabled",new object[] { null });
				Assert.Empty(AlertItems.RefreshForType(AlertType.ClinicsChangedInternal));
				AlertItem alert=Assert.Single(AlertItems.RefreshForType(AlertType.ClinicsChanged));
				Assert.Contains("eServices setup overview:",alert.Description);
				Assert.Equal(FormType.FormEServicesSetup,alert.FormToOpen);
				//No trigger: nothing more.
				Call("_mainLoop_checkAlertNewClinicsFeatureEnabled",new object[] { null });
				Assert.Single(AlertItems.RefreshForType(AlertType.ClinicsChanged));
				return true;
			});
		}

		[Fact]
		public void LookForEmailKill_RestartsTheEmailProcessAfterAnHour() {
			string pipeName="ListenerManagerThreadTests_"+Guid.NewGuid().ToString("N");
			Environment.CurrentDirectory=AppDomain.CurrentDomain.BaseDirectory;
			EmailManager manager=new EmailManager(true,pipeName);
			EmailManager managerOld=EmailManager.Manager;
			try {
				EmailManager.Manager=manager;
				SetPref(PrefName.AllowRestartListenerProcess,"1");
				int[] arrPidsBefore=EmailFixture.HandlerPids(pipeName);
				Assert.Single(arrPidsBefore);
				Call("_lookForEmailKill");//Started less than an hour ago: left alone.
				Thread.Sleep(500);
				Assert.Equal(arrPidsBefore,EmailFixture.HandlerPids(pipeName));
				typeof(EmailManager).GetField("_timeLastRestart",BindingFlags.Instance|BindingFlags.NonPublic).SetValue(manager,DateTime.Now.AddHours(-2));
				Call("_lookForEmailKill");
				//The old process is ended and a new one started (on a pipe of its own).
				for(int i=0;i<300 && (EmailFixture.HandlerPids(pipeName).Length>0 || manager.TimeLastRestarted<DateTime.Now.AddMinutes(-1));i++) {
					Thread.Sleep(100);
				}
				Assert.Empty(EmailFixture.HandlerPids(pipeName));
				Assert.True(manager.TimeLastRestarted>DateTime.Now.AddMinutes(-1));
			}
			finally {
				SetPref(PrefName.AllowRestartListenerProcess,"0");
				manager.KillAndRestartProcess(false);
				EmailManager.Manager=managerOld;
			}
		}
	}
}
