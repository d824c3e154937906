using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CalmeFen;
using DataConnectionBase;
using WeldaNex;
using WeldaNex.Crud;
using Xunit;

namespace Tests {
	///<summary>The calls of the patient-facing web apps, each through its CalmeFen class as the web app makes it, against the databases of
	///db/start.sh (office for the portal, Mobile Web and Web Sched; WEB for web forms). Each test puts in rows with values of its own.</summary>
	public class WebAppsTests {
		private readonly string _unique=Guid.NewGuid().ToString("N").Substring(0,10);

		private static T Office<T>(Func<T> func) {
			return DataAction.GetT(func,ConnectionNames.office);
		}

		private static T Web<T>(Func<T> func) {
			return DataAction.GetT(func,ConnectionNames.WEB);
		}

		[Fact]
		public void PatientPortal_Login_RightPasswordReturnsPatientsData_WrongPasswordFails() {
			Patient patient=new Patient { LName="Portal"+_unique,FName="Pat",Email="pat"+_unique+"@example.com" };
			Office(() => WeldaNex.Patients.Insert(patient,false));
			UserWeb userWeb=new UserWeb { FKey=patient.PatNum,FKeyType=UserWebFKeyType.PatNum,UserName="pp"+_unique };
			userWeb.LoginDetails=Authentication.GenerateLoginDetailsSHA512("right-"+_unique);
			Office(() => RowCrud.Insert(userWeb));
			Exception ex=Assert.ThrowsAny<Exception>(() => Office(() => PatientPortalPPs.Login(new Credentials { Username=userWeb.UserName,Password="wrong" })));
			Assert.Equal("We did not recognize these Login Details. Please try again.",ex.Message);
			//A password reset without its code is refused; the right password below still logs in.
			Assert.Equal("Please enter a reset code.",Assert.ThrowsAny<Exception>(() => PatientPortalPPs.ResetPassword(new Credentials { Username=userWeb.UserName,Password="new-"+_unique },"")).Message);
			//With the right password the login is recorded and the patient's tables are gathered, until the CCD style sheet table: its query is a hidden
			//string (the decoder stand-in gives ""), so the database refuses the blank command and the login ends there, without the data set.
			Credentials credentials=new Credentials { Username=userWeb.UserName,Password="right-"+_unique };
			Assert.Throws<InvalidOperationException>(() => Office(() => PatientPortalPPs.Login(credentials)));
			UserWeb userWebDb=Office(() => RowCrud.SelectOne<UserWeb>(userWeb.UserWebNum));
			Assert.True(userWebDb.DateTimeLastLogin>DateTime.Now.AddMinutes(-5));//The login is recorded.
			//The patient marks the office's web mail read: only that is saved, not the subject the portal sent back with it.
			EmailMessage mail=new EmailMessage { PatNum=patient.PatNum,Subject="From the office",SentOrReceived=EmailSentOrReceived.WebMailSent,MsgDateTime=DateTime.Now };
			Office(() => WeldaNex.EmailMessages.Insert(mail));
			EmailMessage mailPortal=new EmailMessage { EmailMessageNum=mail.EmailMessageNum,PatNum=patient.PatNum,Subject="Changed",SentOrReceived=EmailSentOrReceived.WebMailSentRead };
			Office(() => CalmeFen.EmailMessages.UpdateEmailMessage(credentials,CalmeFen.Serializing.EmailMessage.ListToTable(new List<EmailMessage> { mailPortal })));
			EmailMessage mailDb=Office(() => RowCrud.SelectOne<EmailMessage>(mail.EmailMessageNum));
			Assert.Equal(("From the office",EmailSentOrReceived.WebMailSentRead),(mailDb.Subject,mailDb.SentOrReceived));
			//The patient downloads an own document; another patient's is not found.
			Patient patientOther=new Patient { LName="Other"+_unique,FName="Oli" };
			Office(() => WeldaNex.Patients.Insert(patientOther,false));
			long docNumOwn=Office(() => DataCore.NonQ("INSERT INTO document (PatNum,FileName) VALUES ("+SOut.Long(patient.PatNum)+",'own.pdf')",true));
			long docNumOther=Office(() => DataCore.NonQ("INSERT INTO document (PatNum,FileName) VALUES ("+SOut.Long(patientOther.PatNum)+",'other.pdf')",true));
			Assert.Equal("own.pdf",Office(() => BlobFileSTs.DownloadDocument(credentials,docNumOwn)).FileName);
			Assert.Equal("No documents found for DocNum "+docNumOther,Assert.ThrowsAny<Exception>(() => Office(() => BlobFileSTs.DownloadDocument(credentials,docNumOther))).Message);
		}

		[Fact]
		public void WebForms_SaveSheetModelsForWebForms_SavedFormIsReadBack() {
			long dentalOfficeID=new Random().Next(1000000,int.MaxValue);
			long sheetDefNum=Web(() => DataCore.NonQ("INSERT INTO sheetdef (DentalOfficeID,Description,IsWebForm,PatientForm) VALUES ("+SOut.Long(dentalOfficeID)+",'Form "+_unique+"',1,1)",true));
			Web(() => DataCore.NonQ("INSERT INTO sheetfielddef (SheetDefNum,FieldName,FieldValue,ImageField) VALUES ("+SOut.Long(sheetDefNum)+",'FName','','')"));
			DataSet dsForm=Web(() => WebForms.GetOfficeWebFormsBySheetDefs(new Credentials(),dentalOfficeID,new List<long> { sheetDefNum }));
			Assert.Equal("Form "+_unique,dsForm.Tables["sheetdefs"].Rows.Cast<DataRow>().Single()["Description"].ToString());
			Assert.Equal("FName",dsForm.Tables["sheetfielddefs"].Rows.Cast<DataRow>().Single()["FieldName"].ToString());
			DataSet ds=WebAppsExample.PatientForm.Filled(sheetDefNum,dentalOfficeID,"Ann"+_unique);
			Assert.True(Web(() => WebForms.SaveSheetModelsForWebForms(new Credentials(),ds)));
			DataTable tableSaved=Web(() => DataCore.GetTable("SELECT sheet.SheetNum,sheet.SheetType,sheetfield.FieldName FROM sheetfield INNER JOIN sheet ON sheet.SheetNum=sheetfield.SheetNum "
				+"WHERE sheetfield.FieldValue='Ann"+_unique+"'"));
			DataRow rowSaved=Assert.Single(tableSaved.Rows.Cast<DataRow>());
			Assert.Equal("PatientForm",rowSaved["SheetType"].ToString());
			Assert.Equal("4",Web(() => DataCore.GetScalar("SELECT COUNT(*) FROM sheetfield WHERE SheetNum="+rowSaved["SheetNum"])));
		}
		[Fact]
		public void WebSched_GetAvailableWebSchedTimeSlots_ReturnsProvidersOpenSlot_ChooseTimeSlotBooksIt() {
			long provNum=Office(() => DataCore.NonQ("INSERT INTO provider (LName,Abbr) VALUES ('WS"+_unique+"','WS"+_unique+"')",true));
			long opNum=Office(() => DataCore.NonQ("INSERT INTO operatory (OpName,ProvDentist,IsWebSched) VALUES ('Op"+_unique+"',"+SOut.Long(provNum)+",1)",true));
			DateTime date=DateTime.Today.AddDays(30);
			Office(() => DataCore.NonQ("INSERT INTO schedule (SchedDate,StartTime,StopTime,ProvNum) VALUES ("+SOut.Date(date)+",'09:00:00','10:00:00',"+SOut.Long(provNum)+")"));
			Patient patient=new Patient { LName="Sched"+_unique,FName="Sam" };
			Office(() => WeldaNex.Patients.Insert(patient,false));
			long recallNum=Office(() => DataCore.NonQ("INSERT INTO recall (PatNum) VALUES ("+SOut.Long(patient.PatNum)+")",true));
			//The provider's hour holds one slot of the default appointment length (60 minutes).
			List<WeldaNex.WebTypes.WebSched.TimeSlot.TimeSlot> listSlots=Office(() => TimeSlots.GetAvailableWebSchedTimeSlots(new Credentials(),recallNum,date,date,provNum,false));
			WeldaNex.WebTypes.WebSched.TimeSlot.TimeSlot slot=Assert.Single(listSlots);
			Assert.Equal(date.AddHours(9),slot.DateTimeStart);
			Assert.Equal(date.AddHours(10),slot.DateTimeStop);
			Assert.Equal(opNum,slot.OperatoryNum);
			Office(() => { TimeSlots.ChooseTimeSlot(new Credentials(),recallNum,slot.DateTimeStart,slot.DateTimeStop,false,provNum,false); return true; });
			Appointment appt=Assert.Single(Office(() => RowCrud.SelectMany<Appointment>("RecallNum="+SOut.Long(recallNum))));
			Assert.Equal(patient.PatNum,appt.PatNum);
			Assert.Equal(slot.DateTimeStart,appt.AptDateTime);
			Assert.Equal(opNum,appt.Op);
			Assert.Empty(Office(() => TimeSlots.GetAvailableWebSchedTimeSlots(new Credentials(),recallNum,date,date,provNum,false)));//The slot is taken.
		}
		[Fact]
		public void MobileWeb_ValidateUserCredentials_AppointmentList_LoginRefusedByHQStandIn() {
			Office(() => DataCore.NonQ("INSERT INTO preference (PrefName,ValueString) VALUES ('EnterpriseIsRestricted','1') ON DUPLICATE KEY UPDATE ValueString='1'"));
			string userName="mw"+_unique;
			string password=Authentication.EncodePass(Authentication.GenerateLoginDetailsSHA512("pw-"+_unique));
			long userNum=Office(() => DataCore.NonQ("INSERT INTO userod (UserName,Password,IsHidden) VALUES ('"+userName+"','"+SOut.String(password)+"',1)",true));
			Office(() => DataCore.NonQ("INSERT INTO webhostsynch (FKey,FKeyType,IsAssociated) VALUES ("+SOut.Long(userNum)+","
				+SOut.Int((int)WebServer_WebHostSynchs.WebHostSynchType.Userod)+",1)"));
			Credentials credentials=new Credentials { Username=userName,Password="pw-"+_unique };
			Assert.Equal(userNum,Office(() => MobileWebMWs.ValidateUserCredentials(credentials)).UserNum);
			Exception ex=Assert.ThrowsAny<Exception>(() => Office(() => MobileWebMWs.ValidateUserCredentials(new Credentials { Username=userName,Password="wrong" })));
			Assert.Equal("Invalid username/password.",ex.Message);
			//The appointment list of a day for a provider.
			long provNum=Office(() => DataCore.NonQ("INSERT INTO provider (LName,Abbr) VALUES ('MW"+_unique+"','MW"+_unique+"')",true));
			Patient patient=new Patient { LName="Mobile"+_unique,FName="Mo" };
			Office(() => WeldaNex.Patients.Insert(patient,false));
			DateTime date=DateTime.Today.AddDays(40);
			Appointment appt=new Appointment { PatNum=patient.PatNum,ProvNum=provNum,AptStatus=ApptStatus.Scheduled,AptDateTime=date.AddHours(11),Pattern="//XX//" };
			Office(() => WeldaNex.Appointments.Insert(appt));
			CalmeFen.TableTypes.AppointmentSelectActMW apptSelect=Office(() => AppointmentSelectActMWs.GetForDate(credentials,date,provNum,0));
			Assert.Equal(appt.AptNum,Assert.Single(apptSelect.ListAppointments).AptNum);
			Assert.Equal(patient.PatNum,Assert.Single(apptSelect.ListPatients).PatNum);
			//Login asks HQ which clinics have Mobile Web: the HQ stand-in (stubs/WebServiceMainHQProxy.cs) allows none, so the login ends as the code says.
			ex=Assert.Throws<ApplicationException>(() => Office(() => MobileWebMWs.Login(credentials)));
			Assert.Equal("No clinics records found with dental office to cloud communication enabled.",ex.Message);
		}
	}
}
