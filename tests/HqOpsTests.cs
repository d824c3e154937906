using System;
using System.Collections.Generic;
using System.Linq;
using CalmeFen;
using CalmeFen.Crud;
using CalmeFen.TableTypes;
using WeldaNex;
using Xunit;

namespace Tests {
	[CollectionDefinition("HqOpsHeadmaster",DisableParallelization=true)]
	public class HqOpsHeadmasterCollection {
	}

	///<summary>CalmeFen's HQ operations through their CalmeFen classes, on the databases of db/start.sh (run it first).</summary>
	[Collection("HqOpsHeadmaster")]
	public class HqOpsTests {
		///<summary>eService signups live in the RegKey database (db/RegKey.sql).</summary>
		private static T RegKey<T>(Func<T> func) {
			return DataAction.GetT(func,ConnectionNames.RegKey);
		}

		[Fact]
		public void EServiceSignups_AccountSignupsReadAndOneChanged() {
			long regKeyNum=DateTime.Now.Ticks%1000000000;
			EServiceSignup text=new EServiceSignup { RegistrationKeyNum=regKeyNum,ClinicNum=0,EService=eServiceCode.IntegratedTexting,
				DateTimeStart=DateTime.Today,DateTimeEntry=DateTime.Now,Notes="" };
			EServiceSignup clinic=new EServiceSignup { RegistrationKeyNum=regKeyNum,ClinicNum=3,EService=eServiceCode.WebSched,
				DateTimeStart=DateTime.Today,DateTimeEntry=DateTime.Now,Notes="" };
			RegKey(() => EServiceSignups.Insert(text));
			RegKey(() => EServiceSignups.Insert(clinic));
			List<EServiceSignup> listSignups=RegKey(() => EServiceSignups.GetByRegKeyNum(regKeyNum));
			Assert.Equal(2,listSignups.Count);
			Assert.Contains(listSignups,x => x.ClinicNum==3 && x.EService==eServiceCode.WebSched);
			//Stop the clinic's signup, as a change of the feature portal does.
			EServiceSignup signup=listSignups.First(x => x.ClinicNum==3);
			signup.DateTimeStop=DateTime.Today.AddDays(1);
			signup.Notes="Stopped by test";
			RegKey(() => { EServiceSignups.Update(signup);return 0; });
			EServiceSignup signupDb=RegKey(() => EServiceSignups.GetByRegKeyNum(regKeyNum)).Single(x => x.EServiceSignupNum==signup.EServiceSignupNum);
			Assert.Equal(DateTime.Today.AddDays(1),signupDb.DateTimeStop);
			Assert.Equal("Stopped by test",signupDb.Notes);
			Assert.Equal(DateTime.MinValue,RegKey(() => EServiceSignups.GetByRegKeyNum(regKeyNum)).Single(x => x.ClinicNum==0).DateTimeStop);
		}

		[Fact]
		public void ClinicErxs_AccountIdReadFromCustomers_NoneGeneratesOne() {
			long patNum=DateTime.Now.Ticks%1000000000+1;
			string accountId=patNum+"-ACCT";
			DataAction.GetT(() => WeldaNex.ClinicErxs.Insert(new ClinicErx { PatNum=patNum,ClinicDesc="",ClinicId="C"+patNum,ClinicKey="K"+patNum,AccountId=accountId }),
				ConnectionNames.CustomersHQ);
			Assert.Equal(accountId,CalmeFen.ClinicErxs.GetAccountIdForPatNum(patNum));
			//A customer with no clinicerx row gets a new account id from the DoseSpot stand-in (stubs/DoseSpot.cs).
			string accountIdNew=CalmeFen.ClinicErxs.GetAccountIdForPatNum(patNum+1);
			Assert.StartsWith((patNum+1)+"-",accountIdNew);
			Assert.Contains("GenerateAccountId "+(patNum+1),DoseSpot.Sent);
		}

		///<summary>An HttpListener on the prefix that hands each request to answer and closes the response, until it is disposed.</summary>
		public static System.Net.HttpListener StartListener(string prefix,Action<System.Net.HttpListenerContext> answer) {
			System.Net.HttpListener listener=new System.Net.HttpListener();
			listener.Prefixes.Add(prefix);
			listener.Start();
			AsyncCallback onRequest=null;
			onRequest=ar => {
				try {
					System.Net.HttpListenerContext context=listener.EndGetContext(ar);
					listener.BeginGetContext(onRequest,null);
					answer(context);
					context.Response.Close();
				}
				catch(Exception) {//the listener was closed at the end of the test
				}
			};
			listener.BeginGetContext(onRequest,null);
			return listener;
		}

		///<summary>The Internal monitored services are checked and their statuses recorded by MonitoredServices.CheckInternalServices, on the HQ database
		///(db/HQ.sql). Its checks run on worker threads, which use the database set for all threads, so this class runs alone (its collection) and the test puts it back.
		///A proxy service is checked at the request listener of each proxyinstance row of the eServices database (office here), here the running page's port.</summary>
		[Fact]
		public void MonitoredServices_CheckInternal_RunningGoodStoppedDown() {
			string dbOld=null;
			try {
				dbOld=DataConnectionBase.DataConnection.GetDatabaseName();
			}
			catch(Exception) {
			}
			using(StartListener("http://127.0.0.1:18131/",context => {
				byte[] arrayBytes=System.Text.Encoding.UTF8.GetBytes("OK");
				context.Response.OutputStream.Write(arrayBytes,0,arrayBytes.Length);
			})) {
				string name="HqOps "+Guid.NewGuid().ToString("N").Substring(0,8);
				MonitoredService running=new MonitoredService { ServiceName=name+" running",ServiceType=ServiceTypeEnum.StaticWebPage,CheckSource=CheckSourceEnum.Internal,
					WebPage="http://127.0.0.1:18131/",TroubleshootingSteps="",StatusUpdate="",MySQLServer="",MySQLDatabase="",MySQLUser="",MySQLPasswordObf="" };
				MonitoredService stopped=new MonitoredService { ServiceName=name+" stopped",ServiceType=ServiceTypeEnum.StaticWebPage,CheckSource=CheckSourceEnum.Internal,
					WebPage="http://127.0.0.1:18132/",TroubleshootingSteps="",StatusUpdate="",MySQLServer="",MySQLDatabase="",MySQLUser="",MySQLPasswordObf="" };
				MonitoredService proxy=new MonitoredService { ServiceName=name+" proxy",ServiceType=ServiceTypeEnum.ProxyService,CheckSource=CheckSourceEnum.Internal,
					WebPage="",TroubleshootingSteps="",StatusUpdate="",MySQLServer="",MySQLDatabase="",MySQLUser="",MySQLPasswordObf="" };
				long proxyInstanceNum=DataAction.GetEServices(() => WeldaNex.DataCore.NonQ("INSERT INTO proxyinstance (MachineName,IsActive,IPImmortalListener,IPResponseListener,"
					+"IPRequestListener,PortImmortalListener,PortResponseListener,PortRequestListener,SocketTimeoutMS,TransmissionTimeoutMS,AckFrequencyMS,KeepAliveFrequencyMS,"
					+"InitRequestThrottleMS,ServiceName,ServiceDirectory,MaximumLoad) VALUES (@name,1,'','','127.0.0.1',0,0,18131,0,0,0,0,0,'','',1)",true,
					new WeldaNex.OdSqlParameter("name",WeldaNex.OdDbType.Text,name)));
				DataConnectionBase.CentralConnection threadConnectionOld=DataConnectionBase.DataConnection.ThreadConnection;
				try {
					ConnectionStore.SetDb(ConnectionNames.HQ,false);
					DataConnectionBase.DataConnection.ThreadConnection=null;//This thread too goes to HQ, whatever an earlier test left on it.
					MonitoredServices.AddService(running);
					MonitoredServices.AddService(stopped);
					MonitoredServices.AddService(proxy);
					MonitoredServices.CheckInternalServices();
					MonitoredStatus statusRunning=MonitoredStatusCrud.SelectMany("SELECT * FROM monitoredstatus WHERE FKey="+running.MonitoredServiceNum).Single();
					MonitoredStatus statusStopped=MonitoredStatusCrud.SelectMany("SELECT * FROM monitoredstatus WHERE FKey="+stopped.MonitoredServiceNum).Single();
					Assert.Equal(MonitoredStatusEnum.Good,statusRunning.Status);
					Assert.Equal(MonitoredStatusEnum.Down,statusStopped.Status);
					Assert.NotEqual("",statusStopped.ErrorDesc);
					Assert.NotEqual(DateTime.MinValue,MonitoredServiceCrud.SelectOne(running.MonitoredServiceNum).LastGoodCheck);
					Assert.Equal(DateTime.MinValue,MonitoredServiceCrud.SelectOne(stopped.MonitoredServiceNum).LastGoodCheck);
					MonitoredStatus statusProxy=MonitoredStatusCrud.SelectMany("SELECT * FROM monitoredstatus WHERE FKey="+proxy.MonitoredServiceNum).Single();
					Assert.True(statusProxy.Status==MonitoredStatusEnum.Good,statusProxy.Status+": "+statusProxy.ErrorDesc);
				}
				finally {
					MonitoredServices.DeleteService(running.MonitoredServiceNum);
					MonitoredServices.DeleteService(stopped.MonitoredServiceNum);
					MonitoredServices.DeleteService(proxy.MonitoredServiceNum);
					DataAction.GetEServices(() => WeldaNex.DataCore.NonQ("DELETE FROM proxyinstance WHERE ProxyInstanceNum="+proxyInstanceNum));
					DataConnectionBase.DataConnection.ThreadConnection=threadConnectionOld;
					if(dbOld!=null) {
						new DataConnectionBase.DataConnection().SetDb("127.0.0.1",dbOld,"root","","","",DataConnectionBase.DatabaseType.MySql,true);
					}
				}
			}
		}

		///<summary>HeadmasterHMs.CheckAll asks Headmaster (stubs/HeadmasterServer.cs, at the setting HeadmasterApiRoot) for the services, checks the External ones
		///and puts each status to Headmaster, which records it in the HQ database. The saved-status file's name is a hidden string (""), so CheckAll then
		///stops where TextingHMs reads that file (the folder). It runs in a domain of its own, as TextingHMs does in SmsTests.</summary>
		[Fact]
		public void HeadmasterCheckAll_ExternalRunningGoodStoppedDown_StopsAtSavedStatusFile() {
			string dir=System.IO.Path.Combine(System.IO.Path.GetTempPath(),"HqOps_"+Guid.NewGuid().ToString("N"));
			string appPath=System.IO.Path.Combine(dir,"app");//the devices' files go one folder above
			System.IO.Directory.CreateDirectory(appPath);
			string name="HqOps "+Guid.NewGuid().ToString("N").Substring(0,8);
			MonitoredService running=new MonitoredService { ServiceName=name+" running",ServiceType=ServiceTypeEnum.StaticWebPage,CheckSource=CheckSourceEnum.External,
				WebPage="http://127.0.0.1:18133/HeadmasterService/",TroubleshootingSteps="",StatusUpdate="",MySQLServer="",MySQLDatabase="",MySQLUser="",MySQLPasswordObf="" };
			MonitoredService stopped=new MonitoredService { ServiceName=name+" stopped",ServiceType=ServiceTypeEnum.StaticWebPage,CheckSource=CheckSourceEnum.External,
				WebPage="http://127.0.0.1:18134/",TroubleshootingSteps="",StatusUpdate="",MySQLServer="",MySQLDatabase="",MySQLUser="",MySQLPasswordObf="" };
			T HQ<T>(Func<T> func) {
				return DataAction.GetT(func,ConnectionNames.HQ);
			}
			AppDomain domain=AppDomain.CreateDomain("HeadmasterHMs",null,AppDomain.CurrentDomain.SetupInformation);
			using(Stubs.HeadmasterServer headmaster=new Stubs.HeadmasterServer(18133)) {
				try {
					HQ(() => MonitoredServices.AddService(running));
					HQ(() => MonitoredServices.AddService(stopped));
					domain.SetData(".appPath",appPath);
					UnauthorizedAccessException ex=Assert.Throws<UnauthorizedAccessException>(() => domain.DoCallBack(CheckAll));
					Assert.True(ex.StackTrace.Contains("TextingHMs.SendTextsForDown"),ex.StackTrace+string.Join("\n",headmaster.Sent));
					MonitoredStatus statusRunning=HQ(() => MonitoredStatusCrud.SelectMany("SELECT * FROM monitoredstatus WHERE FKey="+running.MonitoredServiceNum)).Single();
					MonitoredStatus statusStopped=HQ(() => MonitoredStatusCrud.SelectMany("SELECT * FROM monitoredstatus WHERE FKey="+stopped.MonitoredServiceNum)).Single();
					Assert.Equal(MonitoredStatusEnum.Good,statusRunning.Status);
					Assert.Equal(MonitoredStatusEnum.Down,statusStopped.Status);
					Assert.NotEqual(DateTime.MinValue,HQ(() => MonitoredServiceCrud.SelectOne(running.MonitoredServiceNum)).LastGoodCheck);
					Assert.Equal(DateTime.MinValue,HQ(() => MonitoredServiceCrud.SelectOne(stopped.MonitoredServiceNum)).LastGoodCheck);
				}
				finally {
					AppDomain.Unload(domain);
					System.IO.Directory.Delete(dir,true);
					HQ(() => { MonitoredServices.DeleteService(running.MonitoredServiceNum);MonitoredServices.DeleteService(stopped.MonitoredServiceNum);return 0; });
				}
			}
		}

		///<summary>HeadmasterAPI reads its setting before HeadmasterHMs starts System.Web, which puts its own settings in place of App.config's.</summary>
		private static void CheckAll() {
			Assert.False(CalmeFen.Headmaster.HeadmasterAPI.IsApiSecretSet);
			HeadmasterHMs.CheckAll();
		}

		///<summary>The reseller portal runs on HQ's own practice database (office here), where the customers are patients with registration keys; its listing
		///reads them from "eServices" and their eService accounts from "OpenDentRoot" (tests/ConnectionStore.xml: office and RegKey).</summary>
		[Fact]
		public void ResellerCustomers_AddedUnderResellerAndListed_KeyInUseRefused() {
			T Office<T>(Func<T> func) {
				return DataAction.GetT(func,ConnectionNames.office);
			}
			string unique=(DateTime.Now.Ticks%10000000000).ToString("D10");
			Patient reseller=new Patient { LName="Reseller"+unique,FName="Rita" };
			reseller.PatNum=Office(() => WeldaNex.Patients.Insert(reseller,false));
			Patient resellerOld=reseller.Copy();
			reseller.Guarantor=reseller.PatNum;
			Office(() => { WeldaNex.Patients.Update(reseller,resellerOld);return 0; });
			string regKey="AB"+unique+"CDEF";
			Office(() => { ResellerCustomerRPs.AddNewCustomerForReseller(new Credentials(),1,reseller.PatNum,"Customer"+unique,"Carl",regKey.ToLower());return 0; });
			ResellerCustomerRP customer=ResellerCustomerRPs.GetCustomersForReseller(new Credentials(),reseller.PatNum).Single();
			Assert.Equal(regKey,customer.RegKey);
			Patient patCustomer=Office(() => WeldaNex.Patients.GetPat(customer.PatNum));
			Assert.Equal("Customer"+unique,patCustomer.LName);
			Assert.Equal(reseller.PatNum,patCustomer.Guarantor);
			RegistrationKey key=Office(() => RegistrationKeys.GetForPatient(customer.PatNum)).Single();
			Assert.True(key.IsResellerCustomer);
			//Once the key has a signup, another customer can't take it.
			Office(() => WeldaNex.DataCore.NonQ("INSERT INTO eservicesignup (RegistrationKeyNum,Notes) VALUES ("+key.RegistrationKeyNum+",'')"));
			Exception ex=Assert.ThrowsAny<Exception>(() => Office(() => {
				ResellerCustomerRPs.AddNewCustomerForReseller(new Credentials(),1,reseller.PatNum,"Other"+unique,"Olga",regKey);return 0; }));
			Assert.Equal("Registration key "+regKey+" is already in use by another customer.",ex.Message);
		}

		///<summary>An IxneTec member signs up with an email: the code is kept as the member's password and mailed through the SMTP server at the setting
		///IxneTecSmtpServer (tests/App.config: 127.0.0.1) on the code's port 1025, where aiosmtpd runs for the test. Office database.</summary>
		[Fact]
		public void IxneTecs_MemberInsert_CodeSavedAndMailed() {
			string mailDir=System.IO.Path.Combine(System.IO.Path.GetTempPath(),"IxneTecs_"+Guid.NewGuid().ToString("N"));
			System.Diagnostics.Process smtp=EmailFixture.StartSmtpServer(1025,mailDir);
			try {
				string email="member"+Guid.NewGuid().ToString("N").Substring(0,8)+"@ixnetec.example";
				Assert.Equal("Success",DataAction.GetT(() => IxneTecs.MemberInsert(new Credentials { Username=email }),ConnectionNames.office));
				string code=DataAction.GetT(() => WeldaNex.DataCore.GetScalar("SELECT Pass FROM EmailCryopreservations WHERE Email='"+email+"'"),ConnectionNames.office);
				Assert.Matches("^[0-9]{6}$",code);
				string mail=System.IO.File.ReadAllText(System.IO.Directory.GetFiles(System.IO.Path.Combine(mailDir,"new")).Single());
				Assert.Contains("To: "+email,mail);
				Assert.Contains("Your email membership confirmation code is: "+code,mail);
				//Wrong passwords count: after five more in the hour, a login is refused before its password is checked.
				List<string> listMessages=Enumerable.Range(0,6).Select(x => Assert.ThrowsAny<Exception>(() => DataAction.GetT(() => {
					IxneTecs.Login(new Credentials { Username=email,Password="wrong" });return 0; },ConnectionNames.office)).Message).ToList();
				Assert.Equal("Could not validate password",listMessages[4]);
				Assert.Equal("Cool down timer activated, please try again in 10 minuntes",listMessages[5]);
			}
			finally {
				smtp.Kill();
				smtp.WaitForExit();
				System.IO.Directory.Delete(mailDir,true);
			}
		}

		///<summary>HQ's staff phone list, in the HQ database (db/HQ.sql).</summary>
		[Fact]
		public void EmployeeContacts_AddedChangedAndDeleted() {
			T HQ<T>(Func<T> func) {
				return DataAction.GetT(func,ConnectionNames.HQ);
			}
			string name="Staff "+Guid.NewGuid().ToString("N").Substring(0,8);
			EmployeeContact contact=new EmployeeContact { Name=name,PhoneNumber="5035550120" };
			contact.EmployeeContactNum=HQ(() => EmployeeContacts.Insert(contact));
			Assert.Equal("5035550120",HQ(() => EmployeeContacts.GetAll()).Single(x => x.Name==name).PhoneNumber);
			contact.PhoneNumber="5035550121";
			HQ(() => { EmployeeContacts.Update(contact);return 0; });
			Assert.Equal("5035550121",HQ(() => EmployeeContacts.GetAll()).Single(x => x.EmployeeContactNum==contact.EmployeeContactNum).PhoneNumber);
			HQ(() => { EmployeeContacts.Delete(contact.EmployeeContactNum);return 0; });
			Assert.DoesNotContain(HQ(() => EmployeeContacts.GetAll()),x => x.EmployeeContactNum==contact.EmployeeContactNum);
		}

		///<summary>A patient's CCD is given only to a portal user whose credentials check out, in the office database.</summary>
		[Fact]
		public void EhrCCDs_UnknownPortalUserRefused() {
			Credentials credentials=new Credentials { Username="nobody"+Guid.NewGuid().ToString("N"),Password="secret" };
			Exception ex=Assert.ThrowsAny<Exception>(() => DataAction.GetT(() => EhrCCDs.ViewedPatientCCD(credentials,1),ConnectionNames.office));
			Assert.Equal("Invalid credentials.",ex.Message);
			ex=Assert.ThrowsAny<Exception>(() => DataAction.GetT(() => EhrCCDs.GetDownloadCCDForPatient(credentials,1),ConnectionNames.office));
			Assert.Equal("Invalid credentials.",ex.Message);
		}
	}
}
