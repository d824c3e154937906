using CodeBase;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using WeldaNex;
using System.Web.Http.Filters;
using System.Web.Http;
using Newtonsoft.Json.Linq;
using CalmeFen.TableTypes;
using System.Linq;
using System.Data.Common;

namespace CalmeFen {
	public class PatientPortalPPs {

		public PatientPortalPPs() {

		}

		///<summary>This is a login function for the patient portal web app. It logs in using credentials and if successful, it returns a DataSet of the logged in user information.</summary>
		[DtoIgnoreWebCore(Ignore = DtoIgnoreWebCoreAttribute.IgnoreType.IgnoreBoth)]
		public static DataSet Login(Credentials credentials) {
			//Validate credentials; error or grab pat num on success. This function handles major exceptions, i.e. login mismatch, account locked, etc.
			UserWeb userWeb;
			if (!UserWebs.ValidatePatientCredentials(credentials, out userWeb)) {
				throw new Exception("We did not recognize these Login Details. Please try again.");
			}
			long patNum = userWeb.FKey;
			SecurityLogs.MakeLogEntry(Permissions.PortalLogOn,patNum,"User name: "+userWeb.UserName,LogSources.PatientPortal);
			UserWeb userWebNew = userWeb.Copy();
			userWebNew.DateTimeLastLogin=DateTime.Now;
			WeldaNex.UserWebs.Update(userWebNew,userWeb);
			DataSet retVal = new DataSet();
			List<EServiceFeature> listEserviceFeatures = EServiceFeatures.GetFeaturesForService(eServiceCode.PatientPortal);
			retVal.Tables.Add(CalmeFen.Serializing.EServiceFeature.ListToTable(listEserviceFeatures, "EServiceFeature"));//Even if it's empty, we want to send a blank table.
			//EmailMessages and EmailAttaches
			List<EmailMessage> listEmailMesages = EmailMessages.GetWebMailForPat(credentials,patNum);
			retVal.Tables.Add(CalmeFen.Serializing.EmailMessage.ListToTable(listEmailMesages,"EmailMessage"));
			//EmailAttaches-----------------------------------------------------------------------------
			List<EmailAttach> listEmailAttaches = EmailAttaches.GetForEmails(listEmailMesages.Select(x => x.EmailMessageNum).Distinct().ToList());
			listEmailAttaches=listEmailAttaches.OrderBy(x => x.DisplayedFileName).ToList();
			retVal.Tables.Add(CalmeFen.Serializing.EmailAttach.ListToTable(listEmailAttaches,"EmailAttach"));
			retVal.Tables.Add(aaShared.GetDataTable($"SELECT * FROM displayreport WHERE Category="+ DataConnectionBase.SOut.Long(patNum)+ " ORDER BY InternalName","DisplayReport"));
			//Patients----------------------------------------------------------------------------------
			List<Patient> listPatsFamilyAndWork = WeldaNex.Patients.GetPatientsForPhi(patNum);
			listPatsFamilyAndWork=listPatsFamilyAndWork.OrderBy(x => x.LName).ThenBy(x => x.FName).ToList();
			retVal.Tables.Add(CalmeFen.Serializing.Patient.ListToTable(listPatsFamilyAndWork,"Pats"));
			retVal.Tables.Add(EhrCCDs.GetCcdXslAsDataTable());
			//Statements--------------------------------------------------------------------------------
			List<long> listPatNums=WeldaNex.Patients.GetDependents(patNum);
			//We will be grabbing all family's statements and family's pat's portal docs. Frontend will filter docs by patients and sorting/filtering
			List<Document> listDocumentsStatements = Documents.GetStatementsForPat(credentials,patNum,listPatNums);
			retVal.Tables.Add(CalmeFen.Serializing.Document.ListToTable(listDocumentsStatements,"Document"));
			//PatientPortal docs------------------------------------------------------------------------
			List<Document> listDocumentsPatientPortal = Documents.GetPatientPortalDocsForPat(credentials,patNum,listPatNums);
			retVal.Tables.Add(CalmeFen.Serializing.Document.ListToTable(listDocumentsPatientPortal,"DocumentPatPort"));
			//PaySplits---------------------------------------------------------------------------------
			List<PaySplitPP> listPaySplits = PaySplitPPs.GetPaySplitsForPat(credentials,patNum,listPatNums);
			retVal.Tables.Add(CalmeFen.Serializing.PaySplitPP.ListToTable(listPaySplits,"PaySplitPP"));
			//Payments----------------------------------------------------------------------------------
			List<long> listPayNumsForPaySplits = listPaySplits.Select(x => x.PayNum).Distinct().ToList();
			if(listPayNumsForPaySplits.Count<1) {
				listPayNumsForPaySplits.Add(0);//force WHERE IN to return 0 for now so we always have a schema for the FE.
			}
			List<PaymentPP> listPayments = PaymentPPs.GetPaymentsByPayNums(credentials,listPayNumsForPaySplits);
			retVal.Tables.Add(CalmeFen.Serializing.PaymentPP.ListToTable(listPayments,"PaymentPP"));
			//Referrals---------------------------------------------------------------------------------
			List<ReferralPP> listReferralPP = ReferralPPs.GetReferralsForPatient(credentials,patNum);
			retVal.Tables.Add(CalmeFen.Serializing.ReferralPP.ListToTable(listReferralPP,"ReferralPP"));
			//HeaderInfo--------------------------------------------------------------------------------
			List<HeaderInfoPP> listHeaderInfos = new List<HeaderInfoPP>() { HeaderInfoPPs.GetHeaderInfoForClinic(credentials, WeldaNex.Patients.GetPat(patNum).ClinicNum) };//Get only the clinic where pat is located
			retVal.Tables.Add(CalmeFen.Serializing.HeaderInfoPP.ListToTable(listHeaderInfos,"HeaderInfoPP"));
			//XChargeCreditCards------------------------------------------------------------------------
			List<XChargeCreditCardPP> listCCs = XChargeCreditCardPPs.GetXChargeCCsForPat(credentials,patNum);
			retVal.Tables.Add(CalmeFen.Serializing.XChargeCreditCardPP.ListToTable(listCCs,"XChargeCreditCardPP"));
			//StatementHeader---------------------------------------------------------------------------
			List<StatementHeaderPP> listStmtHeaders = StatementHeaderPPs.GetStatementHeadersForPat(credentials,patNum);
			//Assign PayNum to statement header if user just paid
			foreach(StatementHeaderPP stmtHeader in listStmtHeaders) {
				PaymentPP payment = listPayments.LastOrDefault(x => x.PayDate>=stmtHeader.DateSent);
				if(payment!=null) {
					stmtHeader.PayNum=payment.PayNum;
				}
			}
			retVal.Tables.Add(CalmeFen.Serializing.StatementHeaderPP.ListToTable(listStmtHeaders,"StatementHeaderPP"));
			//DataTables
			DataTable tableLoginDetails = new DataTable("LoginDetails");
			tableLoginDetails.Columns.Add("RequireUserNameChange");
			tableLoginDetails.Columns.Add("RequirePasswordChange");
			tableLoginDetails.Rows.Add(new object[] { DataConnectionBase.SOut.Bool(userWeb.RequireUserNameChange)
				, DataConnectionBase.SOut.Bool(userWeb.RequirePasswordChange) });
			retVal.Tables.Add(tableLoginDetails);
			//Appointment Cache------------------------------------------------------------------------
			AppointmentActPP appointmentActPP = AppointmentActPPs.GetCache(credentials,patNum);
			retVal.Tables.Add(CalmeFen.Serializing.AppointmentActPP.ListToTable(new List<AppointmentActPP>() { appointmentActPP }, "AppointmentActPP"));
			//Providers List----------------------------------------------------------------------------
			List<Provider> listProvidersPP = WeldaNex.Providers.GetDeepCopy(false);
			retVal.Tables.Add(CalmeFen.Serializing.Provider.ListToTable(listProvidersPP,"Provider"));
			//Treatment Plan----------------------------------------------------------------------------
			List<TreatmentPlanPP> listTreatmentPlanPP = TreatmentPlanPPs.GetCache(credentials,patNum);
			retVal.Tables.Add(CalmeFen.Serializing.TreatmentPlanPP.ListToTable(listTreatmentPlanPP,"TreatPlan"));

			return retVal;
		}

		///<summary>Change the current user's password.</summary>
		[DtoIgnoreWebCore(Ignore = DtoIgnoreWebCoreAttribute.IgnoreType.IgnoreBoth)]
		public static void ChangePassword(Credentials credentials, string newPassword, string newPasswordConfirm) {
			//Check user input issues.
			if(string.Compare(newPassword,newPasswordConfirm)!=0) {
				throw new Exception("The new passwords do not match.");
			}
			string validPass=WeldaNex.Patients.IsPortalPasswordValid(newPassword);
			if(validPass!="Valid") {
				throw new Exception(validPass);
			}
			//Let's revalidate who is here.
			UserWeb userWeb;
			if(!UserWebs.ValidatePatientCredentials(credentials, out userWeb)) {
				throw new Exception("The given Login Details are invalid. Please log out, log in, and try again.");
			}
			if(userWeb is null) {
				throw new Exception("There was no active patient logged in. Please log out and log in to the portal again.");
			}
			//Copy user and modify
			UserWeb userWebCopy = userWeb.Copy();
			userWebCopy.LoginDetails=Authentication.GenerateLoginDetailsSHA512(newPassword);
			userWebCopy.RequirePasswordChange=false;
			//Update, writing our changes to the DB.
			WeldaNex.UserWebs.Update(userWebCopy,userWeb);
		}

		///<summary>Change the current user's username.</summary>
		public static string ChangeUserName(Credentials credentials, string userNameNew) {
			//Validate current user is here.
			UserWeb userWeb;
			if(!UserWebs.ValidatePatientUserName(credentials,out userWeb)) {
				throw new Exception("The Login Details have changed. Please log out, log in, and try again.");
			}
			//Check for conflict
			if(userWeb.UserName!=userNameNew && WeldaNex.UserWebs.UserNameExists(userNameNew,UserWebFKeyType.PatientPortal)) {
				throw new Exception("The Username is not available. Please try another Username.");
			}
			//Save the changes handling is in FrontEnd.
			userWeb.UserName=userNameNew;
			userWeb.RequireUserNameChange=false;
			WeldaNex.UserWebs.Update(userWeb);
			return "Your Username has been successfully updated.";
		}

		///<summary>Simultaneously change username and password. New password requires passing in the confirm password and the current username, and performs all of the same tests from the functions changePassword and changeUsername.</summary>
		public static void ChangeUserNameAndPassword(Credentials credentials, string userNameNew, string newPassword, string newPasswordConfirm) {
			//Check user input issues.
			if(string.Compare(newPassword,newPasswordConfirm)!=0) {
				throw new Exception("The new passwords do not match.");
			}
			string validPass=WeldaNex.Patients.IsPortalPasswordValid(newPassword);
			if(validPass!="Valid") {
				throw new Exception(validPass);
			}
			//Let's revalidate who is here.
			UserWeb userWeb;
			if(!UserWebs.ValidatePatientCredentials(credentials, out userWeb)) {
				throw new Exception("The given Login Details are invalid. Please log out, log in, and try again.");
			}
			if(userWeb is null) {
				throw new Exception("There was no active patient logged in. Please log out and log in to the portal again.");
			}
			//Check for conflict
			if(userWeb.UserName!=userNameNew && WeldaNex.UserWebs.UserNameExists(userNameNew,UserWebFKeyType.PatientPortal)) {
				throw new Exception("The Username is not available. Please try another Username.");
			}
			//Copy user and modify
			UserWeb userWebCopy = userWeb.Copy();
			userWebCopy.UserName=userNameNew;
			userWebCopy.RequireUserNameChange=false;
			userWebCopy.LoginDetails=Authentication.GenerateLoginDetailsSHA512(newPassword);
			userWebCopy.RequirePasswordChange=false;
			//Update, writing our changes to the DB.
			WeldaNex.UserWebs.Update(userWebCopy,userWeb);
		}

		///<summary>This is a forgot password function for the patient portal web app. It uses a username to verify the request and sends an email with a validation code that can be used to reset the password from the login screen.</summary>
		public static string ForgotPassword(Credentials credentials) {
			if(string.IsNullOrEmpty(credentials.Username)) {
				throw new Exception("Please enter a Username.");
			}
			UserWeb userWeb = WeldaNex.UserWebs.GetByUserName(credentials.Username,UserWebFKeyType.PatientPortal);
			if(userWeb is null) {
				throw new Exception("The Username was not found.");
			}
			//We need an e-mail to send to
			string email = "Unknown";
			Patient patUser = WeldaNex.Patients.GetPat(userWeb.FKey);
			Patient patGuarantor = null;
			if(patUser!=null) {
				if(string.IsNullOrEmpty(patUser.Email)) {
					patGuarantor = WeldaNex.Patients.GetPat(patUser.Guarantor);
					if(patGuarantor!=null && !string.IsNullOrEmpty(patGuarantor.Email)) {
						email = patGuarantor.Email;
					}
				}
				else {
					email = patUser.Email;
				}
			}
			if(string.IsNullOrEmpty(email)) {
				throw new Exception("There is no Email address on file. The office will need to reset the password.");
			}
			EmailAddress emailAddress = EmailAddresses.GetByClinic(0);
			if(emailAddress.EmailUsername=="Unknown") {
				throw new Exception("A default email has not been specified. Please have the office use the Email Setup window.");
			}
			string verificationCode = ShortGuidHQ.GenerateVerificationCode();
			EmailMessage emailMessage = new EmailMessage();
			emailMessage.ToAddress=email;
			emailMessage.FromAddress=emailAddress.SenderAddress;
			emailMessage.Subject="Reset Password";
			emailMessage.BodyText="Enter the following code at the Forgot Login screen in order to reset your password. This code will expire in 24 hours and can be used once. Code: "+verificationCode;
			try {
				EmailManager.Manager.SendEmail(emailMessage,emailAddress,0);
			}
			catch(Exception) {
				throw new Exception("Error sending email. The office will need to reset the password.");
			}
			//Save the code in the DB so during password reset we have something to verify against.
			userWeb.PasswordResetCode=verificationCode;
			WeldaNex.UserWebs.Update(userWeb);
			return "Please check email for the verification code.";
		}

		///<summary>This is a reset password function for the patient portal web app. Uses the credentials argument for its new password.</summary>
		public static void ResetPassword(Credentials credentials, string resetPassCode) {
			if(string.IsNullOrEmpty(credentials.Username)) {
				throw new Exception("Please enter a Username.");
			}
			if(string.IsNullOrEmpty(credentials.Password)) {
				throw new Exception("Please enter a new Password.");
			}
			string validPass = WeldaNex.Patients.IsPortalPasswordValid(credentials.Password);
			if(validPass!="Valid") {
				throw new Exception(validPass);
			}
			if(string.IsNullOrEmpty(resetPassCode)) {
				throw new Exception("Please enter a reset code.");
			}
			UserWeb userWeb = WeldaNex.UserWebs.GetByUserNameAndResetCode(credentials.Username,resetPassCode,UserWebFKeyType.PatientPortal);
			if(userWeb is null) {
				throw new Exception("The username and/or reset code are not valid.");
			}
			userWeb.LoginDetails=Authentication.GenerateLoginDetailsSHA512(credentials.Password);
			userWeb.PasswordResetCode="Unknown";
			WeldaNex.UserWebs.Update(userWeb);
		}

		///<summary>This is a verify user info function during an account recovery process. It uses a lastname, firstname, birthday to look for a patient. If there is only one record match, we return the patient.</summary>
		[DtoIgnoreWebCore(Ignore = DtoIgnoreWebCoreAttribute.IgnoreType.IgnoreBoth)]
		public static Patient VerifyUser(Credentials credentials, string fName, string lName, DateTime birthDate) {
			List<long> listPatNums = WeldaNex.Patients.GetListPatNumsByNameAndBirthday(lName,fName,birthDate);
			if(listPatNums.Count==0) {
				throw new ODException("There are no patients that match the criteria given. Please contact the office for assistance.",ODException.ErrorCodes.MobileUserNotFound);//error to show in js as is
			}
			//This protects against the case where two people have the same information. For Example, a large family where the parents have the same name and a 'Jr' is given.
			if(listPatNums.Count>1) {
				throw new ODException("There is more than one patient that matches the criteria given. Please contact the office for assistance.",ODException.ErrorCodes.VerifyUserCount);
			}
			return WeldaNex.Patients.GetPat(listPatNums[0]);
		}

		/// <summary>Checks PayConnect credentials and to see if payments are allowed from the PatientPortal.</summary>
		public static bool IsPaymentsAllowedFromPortal(Credentials credentials,long clinicNum) {
			return ProgramProperties.IsPaymentsAllowedFromPortal(clinicNum);
		}

		///<summary>Validates the given version from the HTML passed in matches what is required.</summary>
		[DtoIgnoreWebCore(Ignore = DtoIgnoreWebCoreAttribute.IgnoreType.IgnoreBoth)]
		public static string ValidateVersion(Credentials credentials, string versionFromURL, string applicationName) {
			return aaShared.ValidateVersion(versionFromURL,applicationName);
		}

		///<summary>Creates and returns a URL that can be used to get Hosted Payment Fields for x-charge for use in a credit card alias.</summary>
		public static string GetHpfUrlForCreditCardAlias(Credentials credentials,long patNum, bool isMobile) {
			Patient patCur = WeldaNex.Patients.GetPat(patNum);
			if(patCur is null) {
				throw new ODException("Patient not found:"+" "+patNum.ToString(),ODException.ErrorCodes.MobileUserNotFound);
			}
			//Check the clinic's setting for PayConnect
			PayConnect.WebPaymentProperties webPaymentProperties = new PayConnect.WebPaymentProperties();
			long clinicNum = (PrefC.HasClinicsEnabled ? patCur.ClinicNum : 0);
			if(!ProgramProperties.IsWebPayEnabledForClinic(clinicNum)) {
				throw new ODException("This office has chosen to not allow payments from the portal. Please contact the office for assistance with handling your payments.",ODException.ErrorCodes.PayConnectNotSetup);
			}
			try {
				WeldaNex.ProgramProperties.GetPayConnectPatPortalCreds(clinicNum,out webPaymentProperties);//Errors out if clinic number has no enabled PayConnect portal programs, or PayConnect credentials aren't set up
			}
			catch(Exception ex) { //Errored out because the PayConnect credentials are not correct for the clinic chosen.
				ex.DoNothing();
			}
			if(webPaymentProperties.IsPaymentsAllowed) {
				return PayConnect.GetHpfUrlForCreditCardAlias(patCur,isMobile);
			}
			else {
				return XWebs.GetHpfUrlForCreditCardAlias(credentials,patNum,isMobile).HpfUrl;
			}
		}

		///<summary>Makes a payment using an alias transaction, NEVER stores the credit card as a card on file. Sets the paynote as the note on a payment that will be created.</summary>
		public static void MakePaymentWithAlias(Credentials credentials,long patNum,string payNote,double amount,long creditCardNum) {
			if(amount <= 0 || amount > 99999.99) {
				throw new ODException("Payment amount is invalid.",ODException.ErrorCodes.MobileError);
			}
			//Get CC and set token if not already set
			CreditCard cc = CreditCards.GetOne(creditCardNum);
			if(cc is null) {
				throw new ODException("No credit card exists for CreditCardNum:"+" "+creditCardNum.ToString(),ODException.ErrorCodes.MobileError);
			}
			if(cc.PatNum != patNum) {
				throw new ODException("Credit card:"+" "+creditCardNum.ToString()+" "+"belongs to another patient."+"\r\n"
					+"Familymember:"+" "+patNum.ToString()+" "+"is attempting to use it.",ODException.ErrorCodes.MobileError);
			}
			if(string.IsNullOrEmpty(cc.XChargeToken) && string.IsNullOrEmpty(cc.PayConnectToken)) {
				throw new ODException("Credit card not found.",ODException.ErrorCodes.MobileError);
			}
			Patient patCur = WeldaNex.Patients.GetPat(patNum);
			if(patCur is null) {
				throw new ODException("Patient not found:"+" "+patNum.ToString(),ODException.ErrorCodes.MobileUserNotFound);
			}
			//Check the clinic's setting for PayConnect
			PayConnect.WebPaymentProperties webPaymentProperties = new PayConnect.WebPaymentProperties();
			long clinicNum = (PrefC.HasClinicsEnabled ? patCur.ClinicNum : 0);
			if(!ProgramProperties.IsWebPayEnabledForClinic(clinicNum)) {
				throw new ODException("This office has chosen to not allow payments from the portal. Please contact the office for assistance with handling your payments.",ODException.ErrorCodes.PayConnectNotSetup);
			}
			try {
				WeldaNex.ProgramProperties.GetPayConnectPatPortalCreds(clinicNum,out webPaymentProperties);//Errors out if clinic number has no enabled PayConnect portal programs, or PayConnect credentials aren't set up
			}
			catch(Exception ex) { //Errored out because the PayConnect credentials are not correct for the clinic chosen.
				ex.DoNothing();
			}
			if(webPaymentProperties.IsPaymentsAllowed) {
				PayConnect.MakePaymentWithAlias(patCur,payNote,amount,cc);
			}
			else {
				XWebs.MakePaymentWithAlias(credentials,patNum,payNote,amount,creditCardNum);//Handles finding the correct x-charge token of the credit card.
			}
		}

		///<summary>Attempts to void the transaction matching the XWebResponseNum, creates a voided payment with the payNote attached to it. When XWebResponseNum is 0 we throw an exception (so that they know this wont work for use with web sched). The voided payment shows up on the corresponding statement as a void with the matched amount and payNote. There is no undoing this action, make that clear to the patient and let them cancel. Uses patNum to verify the xWebsResponse was made by the same patient.</summary>
		public static void VoidPayment(Credentials credentials,long patNum,string payNote,long xWebResponseNum) {
			XWebs.VoidPayment(credentials,patNum,payNote,xWebResponseNum);
		}

		///<summary>Attempts to make a return using the corresponding TransCode as per X-Charge's documentation (It could be a Return or a Refund), directly creates a payment using the passed in payNote and a Negative amount. A new payment is created to go with the return. The resulting payment will show up on the statement with a corresponding note and amount. The card used for the return WILL be validated to make sure that the cardPresent value corresponds with the TransAmount and XWebResponse. Uses patNum to verify the xWebsResponse was made by the same patient.</summary>
		public static void ReturnPayment(Credentials credentials,long patNum,string payNote,double amount,long creditCardNum) {
			XWebs.ReturnPayment(credentials,patNum,payNote,amount,creditCardNum);
		}

		///<summary>For PayConnect, deletes all PayConnect tokens for the given CC but leaves the rest of the CC info intact for record purposes.</summary>
		public static void DeleteCreditCard(Credentials credentials,long patNum,long creditCardNum) {
			CreditCard cc = CreditCards.GetOne(creditCardNum);
			if(cc is null) {
				throw new ODException("No credit card exists for CreditCardNum:"+" "+creditCardNum.ToString(),ODException.ErrorCodes.MobileError);
			}
			if(cc.PatNum != patNum) {
				throw new ODException("Credit card:"+" "+creditCardNum.ToString()+" "+"belongs to another patient."+"\r\n"
					+"Familymember:"+" "+patNum.ToString()+" "+"is attempting to use it.",ODException.ErrorCodes.MobileError);
			}
			if(string.IsNullOrEmpty(cc.XChargeToken) && string.IsNullOrEmpty(cc.PayConnectToken)) {
				throw new ODException("Credit card not found.",ODException.ErrorCodes.MobileError);
			}
			Patient patCur = WeldaNex.Patients.GetPat(patNum);
			if(patCur is null) {
				throw new ODException("Patient not found:"+" "+patNum.ToString(),ODException.ErrorCodes.MobileUserNotFound);
			}
			//Check the clinic's setting for PayConnect
			PayConnect.WebPaymentProperties webPaymentProperties = new PayConnect.WebPaymentProperties();
			long clinicNum = (PrefC.HasClinicsEnabled ? patCur.ClinicNum : 0);
			if(!ProgramProperties.IsWebPayEnabledForClinic(clinicNum)) {
				throw new ODException("This office has chosen to not allow payments from the portal. Please contact the office for assistance with handling your payments.",ODException.ErrorCodes.PayConnectNotSetup);
			}
			try {
				WeldaNex.ProgramProperties.GetPayConnectPatPortalCreds(clinicNum,out webPaymentProperties);//Errors out if clinic number has no enabled PayConnect portal programs, or PayConnect credentials aren't set up
			}
			catch(Exception ex) { //Errored out because the PayConnect credentials are not correct for the clinic chosen.
				ex.DoNothing();
			}
			if(webPaymentProperties.IsPaymentsAllowed) {
				PayConnect.DeleteCreditCard(patCur,cc);
			}
			else {
				XWebs.DeleteCreditCard(credentials,patNum,creditCardNum);
			}
		}
	}
}
