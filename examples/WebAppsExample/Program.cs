using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CalmeFen;
using DataConnectionBase;
using WeldaNex;
using WeldaNex.Crud;
using WeldaNex.WebTypes.WebSched.TimeSlot;

namespace WebAppsExample {
	///<summary>The calls of the patient-facing web apps, each through its CalmeFen class, on the databases of db/start.sh (office; WEB for web forms):
	///Web Sched lists a provider's open slots and books one for a patient's recall, the Patient Portal logs that patient in with a wrong and the
	///right password and lists the appointment, Mobile Web checks a user and lists the day's appointments, and a web form is saved and read back.</summary>
	class Program {
		static T Office<T>(Func<T> func) {
			return DataAction.GetT(func,ConnectionNames.office);
		}

		static T Web<T>(Func<T> func) {
			return DataAction.GetT(func,ConnectionNames.WEB);
		}

		///<summary>Inserts a row of columns and values (in pairs), each value a parameter; returns the new key.</summary>
		static long Insert(ConnectionNames db,string table,params object[] arrayColsAndValues) {
			List<string> listCols=Enumerable.Range(0,arrayColsAndValues.Length/2).Select(x => (string)arrayColsAndValues[2*x]).ToList();
			string command="INSERT INTO "+table+" ("+string.Join(",",listCols)+") VALUES ("+string.Join(",",listCols.Select(x => DbHelper.ParamChar+x))+")";
			OdSqlParameter[] arrayParams=listCols.Select((x,i) => new OdSqlParameter(x,OdDbType.Text,arrayColsAndValues[2*i+1])).ToArray();
			return DataAction.GetT(() => DataCore.NonQ(command,true,arrayParams),db);
		}

		static void Main(string[] args) {
			string unique=Guid.NewGuid().ToString("N").Substring(0,8);
			//Web Sched: a provider with a Web Sched operatory and one hour on a day a month ahead, and a patient due for recall.
			long provNum=Insert(ConnectionNames.office,"provider","LName","Example"+unique,"FName","Ann","Abbr","EX"+unique);
			long opNum=Insert(ConnectionNames.office,"operatory","OpName","Op"+unique,"ProvDentist",provNum.ToString(),"IsWebSched","1");
			DateTime date=DateTime.Today.AddDays(30);
			Insert(ConnectionNames.office,"schedule","SchedDate",date,"StartTime","09:00:00","StopTime","10:00:00","ProvNum",provNum.ToString());
			Patient patient=new Patient { LName="Example"+unique,FName="Pat" };
			Office(() => WeldaNex.Patients.Insert(patient,false));
			long recallNum=Insert(ConnectionNames.office,"recall","PatNum",patient.PatNum.ToString());
			Console.WriteLine("Web Sched: provider "+provNum+", operatory "+opNum+", patient "+patient.PatNum+", recall "+recallNum);
			List<TimeSlot> listSlots=Office(() => CalmeFen.TimeSlots.GetAvailableWebSchedTimeSlots(new Credentials(),recallNum,date,date,provNum,false));
			listSlots.ForEach(x => Console.WriteLine("  open slot: "+x.DateTimeStart.ToString("yyyy-MM-dd HH:mm")+"-"+x.DateTimeStop.ToString("HH:mm")+" operatory "+x.OperatoryNum));
			Office(() => { CalmeFen.TimeSlots.ChooseTimeSlot(new Credentials(),recallNum,listSlots[0].DateTimeStart,listSlots[0].DateTimeStop,false,provNum,false);return 0; });
			Appointment appt=Office(() => RowCrud.SelectMany<Appointment>("RecallNum="+DbHelper.ParamChar+"recallNum",new OdSqlParameter("recallNum",OdDbType.Text,recallNum.ToString()))).Single();
			Console.WriteLine("  booked: appointment "+appt.AptNum+" at "+appt.AptDateTime.ToString("yyyy-MM-dd HH:mm")+" in operatory "+appt.Op+", status "+appt.AptStatus);
			Console.WriteLine("  open slots now: "+Office(() => CalmeFen.TimeSlots.GetAvailableWebSchedTimeSlots(new Credentials(),recallNum,date,date,provNum,false)).Count);
			//Patient Portal: the patient's login.
			UserWeb userWeb=new UserWeb { FKey=patient.PatNum,FKeyType=UserWebFKeyType.PatNum,UserName="pp"+unique };
			userWeb.LoginDetails=Authentication.GenerateLoginDetailsSHA512("right-"+unique);
			Office(() => RowCrud.Insert(userWeb));
			Console.WriteLine("Patient Portal: user "+userWeb.UserName);
			foreach(string password in new[] { "wrong","right-"+unique }) {
				try {
					DataSet ds=Office(() => PatientPortalPPs.Login(new Credentials { Username=userWeb.UserName,Password=password }));
					Console.WriteLine("  login with "+password+": tables "+string.Join(", ",ds.Tables.Cast<DataTable>().Select(x => x.TableName)));
				}
				catch(Exception ex) {
					Console.WriteLine("  login with "+password+": "+ex.GetType().Name+": "+ex.Message);
				}
			}
			Console.WriteLine("  last login recorded: "+Office(() => RowCrud.SelectOne<UserWeb>(userWeb.UserWebNum)).DateTimeLastLogin.ToString("yyyy-MM-dd HH:mm"));
			Office(() => AppointmentPPs.GetAppointmentsForPat(new Credentials { Username=userWeb.UserName },patient.PatNum))
				.ForEach(x => Console.WriteLine("  appointment: "+x.AptDateTime.ToString("yyyy-MM-dd HH:mm")+" "+x.PatientName+" with "+x.ProviderName+", "+x.Status));
			//Mobile Web: a hidden user synched to the web host, in an office whose enterprise setting allows it.
			Office(() => DataCore.NonQ("INSERT INTO preference (PrefName,ValueString) VALUES ('EnterpriseIsRestricted','1') ON DUPLICATE KEY UPDATE ValueString='1'"));
			string userName="mw"+unique;
			long userNum=Insert(ConnectionNames.office,"userod","UserName",userName,"Password",Authentication.EncodePass(Authentication.GenerateLoginDetailsSHA512("pw-"+unique)),"IsHidden","1");
			Insert(ConnectionNames.office,"webhostsynch","FKey",userNum.ToString(),"FKeyType",((int)WebServer_WebHostSynchs.WebHostSynchType.Userod).ToString(),"IsAssociated","1");
			Credentials credentials=new Credentials { Username=userName,Password="pw-"+unique };
			Console.WriteLine("Mobile Web: user "+userName);
			foreach(Credentials cred in new[] { new Credentials { Username=userName,Password="wrong" },credentials }) {
				try {
					Console.WriteLine("  ValidateUserCredentials with "+cred.Password+": user "+Office(() => MobileWebMWs.ValidateUserCredentials(cred)).UserNum);
				}
				catch(Exception ex) {
					Console.WriteLine("  ValidateUserCredentials with "+cred.Password+": "+ex.Message);
				}
			}
			CalmeFen.TableTypes.AppointmentSelectActMW apptSelect=Office(() => AppointmentSelectActMWs.GetForDate(credentials,date,provNum,0));
			Console.WriteLine("  appointments of "+date.ToString("yyyy-MM-dd")+" for provider "+provNum+": "+string.Join(", ",apptSelect.ListAppointments.Select(x => x.AptNum+" at "
				+x.AptDateTime.ToString("HH:mm")+" for "+apptSelect.ListPatients.First(y => y.PatNum==x.PatNum).GetNameLF())));
			try {
				DataSet ds=Office(() => MobileWebMWs.Login(credentials));
				Console.WriteLine("  login: tables "+string.Join(", ",ds.Tables.Cast<DataTable>().Select(x => x.TableName)));
			}
			catch(Exception ex) {
				Console.WriteLine("  login: "+ex.GetType().Name+": "+ex.Message);
			}
			//Web forms: an office's form in the WEB database, as the web app reads it, then the patient's filled-in form saved and read back.
			long dentalOfficeID=DateTime.Now.Ticks%1000000000;
			long sheetDefNum=Insert(ConnectionNames.WEB,"sheetdef","DentalOfficeID",dentalOfficeID.ToString(),"Description","Form "+unique,"IsWebForm","1","PatientForm","1");
			Insert(ConnectionNames.WEB,"sheetfielddef","SheetDefNum",sheetDefNum.ToString(),"FieldName","FName","FieldValue","","ImageField","");
			DataSet dsForm=Web(() => WebForms.GetOfficeWebFormsBySheetDefs(new Credentials(),dentalOfficeID,new List<long> { sheetDefNum }));
			Console.WriteLine("Web forms: office "+dentalOfficeID+", form \""+dsForm.Tables["sheetdefs"].Rows[0]["Description"]+"\" with fields "
				+string.Join(", ",dsForm.Tables["sheetfielddefs"].Rows.Cast<DataRow>().Select(x => x["FieldName"])));
			DataSet dsSheet=PatientForm.Filled(sheetDefNum,dentalOfficeID,"Ann"+unique);
			Console.WriteLine("  SaveSheetModelsForWebForms: "+Web(() => WebForms.SaveSheetModelsForWebForms(new Credentials(),dsSheet)));
			//The saved sheet keeps no sheet def or office: it is found by the patient's value, then read with all its fields.
			string sheetNum=Web(() => DataCore.GetScalar("SELECT SheetNum FROM sheetfield WHERE FieldValue="+DbHelper.ParamChar+"value",
				new OdSqlParameter("value",OdDbType.Text,"Ann"+unique)));
			DataTable tableSaved=Web(() => DataCore.GetTable("SELECT sheet.SheetType,sheet.DateTimeSheet,sheetfield.FieldName,sheetfield.FieldValue FROM sheet "
				+"INNER JOIN sheetfield ON sheetfield.SheetNum=sheet.SheetNum WHERE sheet.SheetNum="+DbHelper.ParamChar+"sheetNum ORDER BY sheetfield.SheetFieldNum",
				new OdSqlParameter("sheetNum",OdDbType.Text,sheetNum)));
			Console.WriteLine("  read back: sheet "+sheetNum+" ("+tableSaved.Rows[0]["SheetType"]+", "+((DateTime)tableSaved.Rows[0]["DateTimeSheet"]).ToString("yyyy-MM-dd HH:mm")+") with fields "
				+string.Join(", ",tableSaved.Rows.Cast<DataRow>().Select(x => x["FieldName"]+"=\""+x["FieldValue"]+"\"")));
		}
	}
}
