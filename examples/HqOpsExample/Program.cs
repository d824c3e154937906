/*
 * Runs one call of each HQ operation against several named databases, in a fixed order with its
 * own setup and cleanup. Db sends a lambda to the database of a named connection. Run wraps the
 * steps that can throw, so that a failure is printed and the later sections still run. Signups are
 * written, then read back and changed. The Headmaster services are added before the check runs in
 * a separate AppDomain, and deleted after their status rows are read. The mail server is started
 * and polled before the member signup, and stopped before its mailbox is read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using CalmeFen;
using CalmeFen.Crud;
using CalmeFen.TableTypes;
using WeldaNex;

namespace HqOpsExample {
	///<summary>One call of each of CalmeFen's HQ operations on the databases of db/start.sh: an account's eService signups (RegKey), Headmaster's check of
	///the monitored services (HQ, through stubs/HeadmasterServer.cs on 127.0.0.1:18135), the reseller portal (office and RegKey, see ConnectionStore.xml),
	///IxneTec's member signup (office, mail to aiosmtpd on 127.0.0.1:1025), HQ's manager and staff (HQ), eRx (Customer) and a CCD (office).</summary>
	class Program {
		/// <summary>
		/// Returns func's result as run on the named connection; callers whose work has no result
		/// return 0 so their lambda still fits Func&lt;T&gt;.
		/// </summary>
		static T Db<T>(ConnectionNames name,Func<T> func) {
			return DataAction.GetT(func,name);
		}

		/// <summary>
		/// Prints the exception's type and message under the step's name instead of letting it end
		/// Main.
		/// </summary>
		static void Run(string name,Action action) {
			try {
				action();
			}
			catch(Exception ex) {
				Console.WriteLine("  "+name+" stops: "+ex.GetType().Name+": "+ex.Message);
			}
		}

		///<summary>HeadmasterAPI reads its setting before HeadmasterHMs starts System.Web, which puts its own settings in place of App.config's.</summary>
		static void CheckAll() {
			Console.WriteLine("  API secret set: "+CalmeFen.Headmaster.HeadmasterAPI.IsApiSecretSet);
			HeadmasterHMs.CheckAll();
		}

		static void Main(string[] args) {
			// Clock ticks modulo 10^10, padded to ten digits (ticks ending in 0000001234 give
			// "0000001234"), so runs at different times get different names, folders and email
			// addresses.
			string unique=(DateTime.Now.Ticks%10000000000).ToString("D10");
			Console.WriteLine("eService signups (RegKey):");
			// Ticks modulo 10^9, so at most nine digits; both signups share it so GetByRegKeyNum
			// reads them together.
			long regKeyNum=DateTime.Now.Ticks%1000000000;
			Db(ConnectionNames.RegKey,() => EServiceSignups.Insert(new EServiceSignup { RegistrationKeyNum=regKeyNum,ClinicNum=0,EService=eServiceCode.IntegratedTexting,
				DateTimeStart=DateTime.Today,DateTimeEntry=DateTime.Now,Notes="" }));
			Db(ConnectionNames.RegKey,() => EServiceSignups.Insert(new EServiceSignup { RegistrationKeyNum=regKeyNum,ClinicNum=3,EService=eServiceCode.WebSched,
				DateTimeStart=DateTime.Today,DateTimeEntry=DateTime.Now,Notes="" }));
			List<EServiceSignup> listSignups=Db(ConnectionNames.RegKey,() => EServiceSignups.GetByRegKeyNum(regKeyNum));
			listSignups.ForEach(x => Console.WriteLine("  read: clinic "+x.ClinicNum+" "+x.EService+" from "+x.DateTimeStart.ToShortDateString()));
			// First throws if the read-back has no clinic 3 row.
			EServiceSignup signup=listSignups.First(x => x.ClinicNum==3);
			signup.DateTimeStop=DateTime.Today.AddDays(1);
			signup.Notes="Stopped by the example";
			Db(ConnectionNames.RegKey,() => { EServiceSignups.Update(signup);return 0; });
			// Reads the row again to show what was stored; Single throws on zero or several clinic
			// 3 rows for the key.
			signup=Db(ConnectionNames.RegKey,() => EServiceSignups.GetByRegKeyNum(regKeyNum)).Single(x => x.ClinicNum==3);
			Console.WriteLine("  changed: clinic 3 "+signup.EService+" stops "+signup.DateTimeStop.ToShortDateString()+" ("+signup.Notes+")");

			Console.WriteLine("Headmaster (HQ):");
			// The "app" folder becomes the Headmaster domain's .appPath; the whole folder is
			// deleted once the stub server is disposed.
			string appDir=Path.Combine(Path.GetTempPath(),"HqOpsExample_"+unique);
			Directory.CreateDirectory(Path.Combine(appDir,"app"));
			using(Stubs.HeadmasterServer headmaster=new Stubs.HeadmasterServer(18135)) {
				// This service points at the stub's own Url; the other points at port 18136, which
				// this program does not open.
				MonitoredService running=new MonitoredService { ServiceName="Example "+unique+" running",ServiceType=ServiceTypeEnum.StaticWebPage,CheckSource=CheckSourceEnum.External,
					WebPage=headmaster.Url,TroubleshootingSteps="",StatusUpdate="",MySQLServer="",MySQLDatabase="",MySQLUser="",MySQLPasswordObf="" };
				MonitoredService stopped=new MonitoredService { ServiceName="Example "+unique+" stopped",ServiceType=ServiceTypeEnum.StaticWebPage,CheckSource=CheckSourceEnum.External,
					WebPage="http://127.0.0.1:18136/",TroubleshootingSteps="",StatusUpdate="",MySQLServer="",MySQLDatabase="",MySQLUser="",MySQLPasswordObf="" };
				Db(ConnectionNames.HQ,() => MonitoredServices.AddService(running));
				Db(ConnectionNames.HQ,() => MonitoredServices.AddService(stopped));
				// The new domain copies this one's setup, and .appPath is set before any callback
				// runs in it.
				AppDomain domain=AppDomain.CreateDomain("Headmaster",null,AppDomain.CurrentDomain.SetupInformation);
				domain.SetData(".appPath",Path.Combine(appDir,"app"));
				Run("HeadmasterHMs.CheckAll",() => domain.DoCallBack(CheckAll));
				Run("HeadmasterHMs.Login",() => domain.DoCallBack(() => Console.WriteLine("  Login: "+HeadmasterHMs.Login(new Credentials { Username="hq",Password="secret" }))));
				// Unloaded only after both callbacks have returned or thrown.
				AppDomain.Unload(domain);
				foreach(MonitoredService service in new[] { running,stopped }) {
					// Each service is expected to have exactly one monitoredstatus row, found by
					// FKey equal to its MonitoredServiceNum.
					MonitoredStatus status=Db(ConnectionNames.HQ,() => MonitoredStatusCrud.SelectMany("SELECT * FROM monitoredstatus WHERE FKey="+service.MonitoredServiceNum)).Single();
					Console.WriteLine("  monitoredstatus of "+service.ServiceName+": "+status.Status+(status.Status==MonitoredStatusEnum.Good ? "" : " ("+status.ErrorDesc.Split('\n')[0].Trim()+")"));
				}
				// Each Sent entry is split on spaces; entries whose second word is empty are
				// dropped, and the first two words of the rest are printed.
				Console.WriteLine("  Headmaster was sent: "+string.Join(", ",headmaster.Sent.Select(x => x.Split(' ')).Where(x => x[1]!="").Select(x => x[0]+" "+x[1])));
				// Both services are removed so repeated runs do not pile up rows.
				Db(ConnectionNames.HQ,() => { MonitoredServices.DeleteService(running.MonitoredServiceNum);MonitoredServices.DeleteService(stopped.MonitoredServiceNum);return 0; });
			}
			Directory.Delete(appDir,true);

			Console.WriteLine("Reseller portal (office):");
			Patient reseller=new Patient { LName="Reseller"+unique,FName="Rita" };
			reseller.PatNum=Db(ConnectionNames.office,() => WeldaNex.Patients.Insert(reseller,false));
			// The copy is taken after Insert so Update compares against the stored row; setting
			// Guarantor to its own PatNum makes the patient its own guarantor.
			Patient resellerOld=reseller.Copy();
			reseller.Guarantor=reseller.PatNum;
			Db(ConnectionNames.office,() => { WeldaNex.Patients.Update(reseller,resellerOld);return 0; });
			Db(ConnectionNames.office,() => { ResellerCustomerRPs.AddNewCustomerForReseller(new Credentials(),1,reseller.PatNum,"Customer"+unique,"Carl","ab"+unique+"cdef");return 0; });
			foreach(ResellerCustomerRP customer in ResellerCustomerRPs.GetCustomersForReseller(new Credentials(),reseller.PatNum)) {
				Console.WriteLine("  listed: "+customer.FName+" "+customer.LName+", key "+customer.RegKey+", services "+customer.ListServices.Count+", fee "+customer.TotalFee);
			}

			Console.WriteLine("IxneTec (office):");
			string mailDir=Path.Combine(Path.GetTempPath(),"HqOpsExample_mail_"+unique);
			Process smtp=Process.Start(new ProcessStartInfo("/usr/bin/python3","-m aiosmtpd -n -l 127.0.0.1:1025 -c aiosmtpd.handlers.Mailbox "+mailDir) { UseShellExecute=false });
			for(int i=0;i<100;i++) {//Until the server listens.
				try {
					// A connect that succeeds ends the wait; after 100 failed tries, about ten
					// seconds, the program goes on anyway.
					new TcpClient("127.0.0.1",1025).Close();
					break;
				}
				catch(SocketException) {
					Thread.Sleep(100);
				}
			}
			string email="member"+unique+"@ixnetec.example";
			Run("IxneTecs.MemberInsert",() => Console.WriteLine("  MemberInsert: "+Db(ConnectionNames.office,() => IxneTecs.MemberInsert(new Credentials { Username=email }))));
			// The server is killed and waited for before its Mailbox folder, whose "new" subfolder
			// holds the delivered mail, is read and deleted.
			smtp.Kill();
			smtp.WaitForExit();
			foreach(string file in Directory.GetFiles(Path.Combine(mailDir,"new"))) {
				// Prints the last non-empty line of each mail.
				Console.WriteLine("  mailed: "+File.ReadAllLines(file).Last(x => x!=""));
			}
			Directory.Delete(mailDir,true);
			// Uses the member's email with a fixed password; a refusal is printed by Run.
			Run("IxneTecs.Login",() => { Db(ConnectionNames.office,() => { IxneTecs.Login(new Credentials { Username=email,Password="000000" });return 0; }); });

			Console.WriteLine("HQ manager and staff (HQ):");
			Run("HQManagerHQMs.GetUrgentCustomerAnnouncements",() => Console.WriteLine(HQManagerHQMs.GetUrgentCustomerAnnouncements(new Credentials())));
			EmployeeContact contact=new EmployeeContact { Name="Staff "+unique,PhoneNumber="5035550120" };
			// Insert's returned key is kept so the row can be found and then deleted.
			contact.EmployeeContactNum=Db(ConnectionNames.HQ,() => EmployeeContacts.Insert(contact));
			Console.WriteLine("  employeecontact: "+Db(ConnectionNames.HQ,() => EmployeeContacts.GetAll()).Single(x => x.EmployeeContactNum==contact.EmployeeContactNum).PhoneNumber);
			Db(ConnectionNames.HQ,() => { EmployeeContacts.Delete(contact.EmployeeContactNum);return 0; });

			Console.WriteLine("eRx (Customer) and CCD (office):");
			long patNum=DateTime.Now.Ticks%1000000000;
			// The ids come from patNum: 123456789 gives ClinicId "C123456789", ClinicKey
			// "K123456789" and AccountId "123456789-ACCT".
			Db(ConnectionNames.CustomersHQ,() => WeldaNex.ClinicErxs.Insert(new ClinicErx { PatNum=patNum,ClinicDesc="",ClinicId="C"+patNum,ClinicKey="K"+patNum,AccountId=patNum+"-ACCT" }));
			Console.WriteLine("  eRx account of customer "+patNum+": "+CalmeFen.ClinicErxs.GetAccountIdForPatNum(patNum));
			Run("EhrCCDs.GetDownloadCCDForPatient",() => Db(ConnectionNames.office,() => EhrCCDs.GetDownloadCCDForPatient(new Credentials { Username="nobody"+unique,Password="secret" },1)));
		}
	}
}
