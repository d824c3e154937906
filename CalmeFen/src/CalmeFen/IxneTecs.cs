/*
 * Runs a patient portal's account and document service on top of the EmailCryopreservations table,
 * keyed by the email in Credentials.Username. Registration and password recovery mail a six-digit
 * code from SecurityCodeGenerator, sent with SMTP settings from EmailPasswordGrabber, which reads
 * the static EmailPass field. Login and the reset paths are guarded by per-email counters: the
 * *UpdateMaxCount methods bump a count within a rolling hour, and ValidateResetPassReq and
 * Login(string) refuse once that count passes 5. The data methods first call ValidateLogin, then
 * map the email to a PatNum and a Patient through GetPatient, and return name/value DataTables,
 * document text, stored signatures or a file from the document folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using CodeBase;
using DataConnectionBase;
using ODCrypt;
using WeldaNex;
using System.Text.RegularExpressions;
using WeldaNex.Crud;
using CalmeFen.TableTypes;

namespace CalmeFen {
	/// <summary>
	/// All members are static and share no state besides EmailPass and the database, so each public
	/// method stands alone as long as the caller passes full credentials.
	/// </summary>
	public class IxneTecs {
		/// <summary>
		/// SMTP password handed to EmailPasswordGrabber on each send; nothing in this class assigns
		/// it, so it must be set before ForgotPassword or MemberInsert runs.
		/// </summary>
		public static string EmailPass;

		/// <summary>
		/// Checks a username and password against the stored hash and returns that row's
		/// EmailCryopreservationnum key, which later queries use in place of the email. Only the
		/// first matching row is read. It updates no attempt counters; Login(Credentials) and
		/// ResetPassword count failures themselves.
		/// </summary>
		private static long ValidateLogin(Credentials credentials) {
			//Corruption detection
			if(credentials.Password==null || credentials.Password==""){
				// An empty password is refused up front, which also keeps HashPassword from
				// returning the empty string it maps empty input to.
				throw new Exception("Credentials.password corruption or tampering detected. Shutting down.." );
			}

			DataTable table=DataCore.GetTable(@"
				SELECT EmailCryopreservations.EmailCryopreservationnum,EmailCryopreservations.Pass,
				EmailCryopreservations.IsEmailConfirmed 
				FROM EmailCryopreservations 
				WHERE EmailCryopreservations.Email = '"+SOut.String(credentials.Username)+"' ");
			// A missing row for the email ends here, before any hash is computed.
			if(table.Rows.Count==0) { //No rows returned, don't send an exact error.
				throw new Exception("Could not validate User. Please contact your office.");
			}
			long retVal=SIn.Long(table.Rows[0]["EmailCryopreservationnum"].ToString(),true);
			string pass=SIn.String(table.Rows[0]["Pass"].ToString());
			// The stored Pass must be HashPassword(...,false) output, a Base64 digest of the
			// UTF-16 bytes; a value saved in any other form never matches.
			if(HashPassword(credentials.Password,false)!=pass) {
				throw new Exception("Could not validate password");
			}
			return retVal;
		}
		
		/// <summary>
		/// Starts a password reset: after the cooldown check it mails either a fresh code or a note
		/// that the email is unconfirmed, and only for a confirmed email saves the code with its
		/// issue time. The reset counter is bumped only after a successful send, so a failed send
		/// throws before it and costs no attempt.
		/// </summary>
		public static string ForgotPassword(Credentials credentials) {
			//Make sure there is enough info to check for a confirmed email.
			if(credentials.Username==null || credentials.Username=="") {
				throw new Exception("Credentials.email corruption or tampering detected. Shutting down..");
			}
			//Make sure everything is valid and check for confirmed emails->Login
			ValidateResetPassReq(credentials.Username);
			// Any nonzero value counts as confirmed here, whereas StatusGet shows -1 as Confirmed
			// and positive values as Processing; both let a code be stored.
			int isEmailConfirmed=SIn.Int(DataCore.GetScalar(@"
						SELECT EmailCryopreservations.IsEmailConfirmed
						FROM EmailCryopreservations
						WHERE EmailCryopreservations.Email = '"+SOut.String(credentials.Username)+"'")
						,true);
			//Gen Random 6 digits
			string securityCode=SecurityCodeGenerator();
			//Create email with random code.
			EmailMessage emailMessage=new EmailMessage();
			emailMessage.ToAddress=credentials.Username;
			emailMessage.FromAddress="noreply@portal.example";
			emailMessage.Subject="Oregon Cryos : New Password Code";
			// For an unconfirmed email the generated code goes into no message and no column.
			if(isEmailConfirmed==0) {
				emailMessage.BodyText="You have not confirmed your Email Address yet. "+
					"Please email your Help Desk Contract Manager (Jordan) ASAP and ask" +
					" to have your Email confirmed in order to login and reset your password.";
			}
			else {//email is confirmed allow password reset.
				emailMessage.BodyText="Your new password reset code is: "+securityCode;
			}
			//sending email
			EmailAddress emailAddress=EmailPasswordGrabber();
			try{
				WeldaNex.EmailMessages.SendEmailUnsecure(emailMessage,emailAddress);
			}
			catch(Exception e){//So that the user doesn't know why, only that it failed.
				// The SMTP exception is dropped and replaced by a fixed message, so the caller
				// never sees the transport error.
				e.DoNothing();
				throw new Exception("Your Membership Email has been confirmed.  Please try again when you receive your confirmation email. "+
					"You may cancel the request at any time by navigating to patientportal.example");
			}
			//this person is confirmed so let's add a random 6 char code and a timedate to the db.
			//only if the pass isn't blank( if something goes wrong then the code will just be blank start start over )
			if(isEmailConfirmed!=0) {
				// PassResetCodeExpireDate receives the database NOW() at issue time, not an
				// expiry; ResetPassword adds two hours to it on the application clock, so both
				// clocks must agree on time zone.
				DataCore.NonQ(@"UPDATE EmailCryopreservations 
												SET EmailCryopreservations.PassResetCode = '"+SOut.String(securityCode)+@"',
												EmailCryopreservations.PassResetCodeExpireDate = NOW()
												WHERE EmailCryopreservations.Email = '"+SOut.String(credentials.Username)+"'");
			}
			// Counts every sent request, confirmed or not; the sixth within an hour makes
			// ValidateResetPassReq refuse the next call.
			ResetUpdateResetPassMaxCount(credentials.Username);
			return "Success";
		}

		/// <summary>
		/// Returns a six-digit string from a cryptographic random number: four random bytes become
		/// an unsigned 32-bit value, reduced modulo 1,000,000 and left-padded with zeros.
		/// </summary>
		private static string SecurityCodeGenerator() {
			//Generate 6 random digits.
			byte[] randomBytes=new byte[4];
			using(System.Security.Cryptography.RNGCryptoServiceProvider rng=new System.Security.Cryptography.RNGCryptoServiceProvider()) {
				rng.GetBytes(randomBytes);
			}
			// For example a random value of 4,000,000,042 leaves 42 after the modulo and is
			// returned as "000042".
			return (BitConverter.ToUInt32(randomBytes,0)%1000000).ToString().PadLeft(6,'0');
		}

		/// <summary>
		/// Writes the new password only after a matching, unexpired reset code. Both fields must be
		/// non-empty and the login cooldown must not be active. When no code is given and the
		/// credentials already pass ValidateLogin, it returns at once without writing; every wrong
		/// code is counted through LoginUpdateLoginMaxCount.
		/// </summary>
		public static void ResetPassword(Credentials credentials,string resetPassCode) {
			if(credentials.Username==null || credentials.Username=="") {
				throw new Exception("Credentials.email corruption or tampering detected. Shutting down..");
			}
			if(credentials.Password==null || credentials.Password=="") {
				throw new Exception("Credentials.password corruption or tampering detected. Shutting down..");
			}
			//Verify MaxCounter currently
			Login(credentials.Username);
			//0 = is not registered, -1 = has confirmed email 
			if(resetPassCode==null || resetPassCode=="") {
				try {
					// Success means the supplied password already equals the stored one, so there
					// is nothing to change.
					ValidateLogin(credentials);//Their standard login validation
					return;
				}
				catch {
					//Not logged in, the checks below require a code.
				}
			}
			// Runs when a code was supplied, or when none was supplied and ValidateLogin failed;
			// the latter case then stops at one of the missing-code exceptions below.
			DataTable resetTable=DataCore.GetTable(@"
				SELECT EmailCryopreservations.PassResetCode,EmailCryopreservations.PassResetCodeExpireDate
				FROM EmailCryopreservations
				WHERE EmailCryopreservations.Email = '"+SOut.String(credentials.Username)+@"'");
			// A missing row is counted as a failed attempt, like a wrong code.
			if(resetTable.Rows.Count==0) { //No rows returned, don't send an exact error.
				LoginUpdateLoginMaxCount(credentials.Username);
				throw new Exception("Could not validate User. You may cancel this request at any time by visiting patientportal.example in a browser.");
			}
			DateTime now;
			// Branches on whether a code is stored. With an empty stored code, an empty supplied
			// code gets the expired message, and any other code differs from the stored value, so
			// it is counted and rejected.
			if(resetTable.Rows[0]["PassResetCode"].ToString()=="") {//He isn't registered and has an empty pass code field
				if(resetPassCode==null || resetPassCode=="") {
					throw new Exception("Your password has expired.  Please reset it below to access the Portal.");
				}
				//This user isn't registered
				//see if the code is the same as in the db
				if(resetTable.Rows[0]["PassResetCode"].ToString()!=resetPassCode) {//don't match
					LoginUpdateLoginMaxCount(credentials.Username);//So they can't try a million codes in a row.
					throw new Exception("PasswordResetCode does not match what the server has. Please reset your password.");
				}
				//they match, only allow password resets for the next hour.  
				now=SIn.DateT(resetTable.Rows[0]["PassResetCodeExpireDate"].ToString());//time of reset w/ this code
				// The code is accepted for two hours after issue on the application clock: issued
				// at 10:00, it passes at 11:59 and fails at 12:01.
				if(DateTime.Now>now.AddHours(2)) {//1hr plus 1hr buffer to be safe (console.log(d) on login to get your UTC right)
					throw new Exception("PasswordResetCode has expired.  Please reset it below to access the Portal.");
				}
			}
			else {//user is already registered
				// A stored code with no supplied code means the caller neither knew the current
				// password nor sent the code.
				if(resetPassCode==null || resetPassCode=="") {
					throw new Exception("PasswordResetCode missing");
				}
				//see if the code is the same as in the db
				if(resetTable.Rows[0]["PassResetCode"].ToString()!=resetPassCode) {//don't match
					// Counting the mismatch ties code guessing to the login cooldown, which blocks
					// after more than 5 counted failures within the hour.
					LoginUpdateLoginMaxCount(credentials.Username);//So they can't try a million codes in a row.
					throw new Exception("PasswordResetCode does not match User. You may request a reset from the login page.");
				}
				//they match, only allow password resets for the next hour.  
				now=SIn.DateT(resetTable.Rows[0]["PassResetCodeExpireDate"].ToString());//time of reset w/ this code
				if(DateTime.Now>now.AddHours(2)) {//1hr plus 1hr buffer to be safe (console.log(d) on login to get your UTC right)
					throw new Exception("PasswordResetCode has expired. Please request a new code and try again.");
				}
			}
			//if all these checks passed 
			string hashPass=HashPassword(credentials.Password,false);//encrypt the new password
			DataCore.NonQ(@"UPDATE EmailCryopreservations 
												SET EmailCryopreservations.Pass = '"+SOut.String(hashPass)+@"'
												WHERE EmailCryopreservations.Email = '"+SOut.String(credentials.Username)+"'");
		}

		/// <summary>
		/// Refuses a reset request when PassResetCount is above 5 and DateTimePassReset falls
		/// within the last hour. A refused call throws before ForgotPassword bumps the counter, so
		/// the block lifts one hour after the last counted request: six requests ending at 9:30
		/// block until 10:30.
		/// </summary>
		private static void ValidateResetPassReq(string email) {	//client initiated the lost password request
			//Checking cooldown timer
			DateTime dateTime=DateTime.Now.AddHours(-1);
			if(SIn.Int(DataCore.GetScalar(@"SELECT EmailCryopreservations.PassResetCount 
					FROM EmailCryopreservations	
					WHERE EmailCryopreservations.Email = '"+SOut.String(email)+"' "
					+"AND EmailCryopreservations.DateTimePassReset > "+SOut.DateT(dateTime)),true)>5)//they tried more than 5 times already... cool down time ASAP
				{//10 minutes of cooldown timer time-til-expire
				throw new Exception("Cool down timer activated, please try again in 10 minuntes");
			}
		}

		/// <summary>
		/// Same cooldown as ValidateResetPassReq, applied to LoginAttemptCount and
		/// DateTimeLoginAttempt; it only checks the limit and never looks at a password.
		/// </summary>
		private static void Login(string email) {
			//Checking cooldown timer
			DateTime dateTime=DateTime.Now.AddHours(-1);
			if(SIn.Int(DataCore.GetScalar(@"SELECT EmailCryopreservations.LoginAttemptCount 
					FROM EmailCryopreservations	
					WHERE EmailCryopreservations.Email = '"+SOut.String(email)+"' "
					+"AND EmailCryopreservations.DateTimeLoginAttempt > "+SOut.DateT(dateTime)),true)>5)//they tried more than 5 times already... cool down time ASAP
				{//10 minutes of cooldown timer time-til-expire
				throw new Exception("Cool down timer activated, please try again in 10 minuntes");
			}
		}

		/// <summary>
		/// Adds one to PassResetCount if the last counted request was within an hour, otherwise
		/// restarts at 1, then stamps the time. With a count of 3 stamped at 9:10, a call at 9:50
		/// gives 4 and a call at 11:00 gives 1. MySQL applies single-table assignments left to
		/// right, so the IF must come before the timestamp assignment to see the old time.
		/// </summary>
		private static void ResetUpdateResetPassMaxCount(string email) {
			DataCore.NonQ(@"UPDATE EmailCryopreservations 
										SET EmailCryopreservations.PassResetCount = IF(EmailCryopreservations.DateTimePassReset > NOW() - INTERVAL 1 HOUR,EmailCryopreservations.PassResetCount+1,1),
										EmailCryopreservations.DateTimePassReset = NOW()
										WHERE EmailCryopreservations.Email = '"+SOut.String(email)+"'");
		}

		/// <summary>
		/// Same rolling-hour counter for login failures, feeding the check in Login(string).
		/// </summary>
		private static void LoginUpdateLoginMaxCount(string email) {
			DataCore.NonQ(@"UPDATE EmailCryopreservations 
										SET EmailCryopreservations.LoginAttemptCount = IF(EmailCryopreservations.DateTimeLoginAttempt > NOW() - INTERVAL 1 HOUR,EmailCryopreservations.LoginAttemptCount+1,1),
										EmailCryopreservations.DateTimeLoginAttempt = NOW()
										WHERE EmailCryopreservations.Email = '"+SOut.String(email)+"'");
		}

		/// <summary>
		/// Used by MemberInsert so each registration mail also spends one attempt from both the
		/// reset and login budgets.
		/// </summary>
		private static void MemberUpdateMaxCount(string email) {
			ResetUpdateResetPassMaxCount(email);
			LoginUpdateLoginMaxCount(email);
		}

		/// <summary>
		/// Checks the cooldown, then the password; a failed validation bumps the login counter and
		/// rethrows the caught exception, while a success leaves the counter as it is.
		/// </summary>
		[DtoIgnoreWebCore(Ignore=DtoIgnoreWebCoreAttribute.IgnoreType.IgnoreBoth)]
		public static void Login(Credentials credentials) {
			//Corruption detection
			if(credentials.Username==null || credentials.Username=="") {
				throw new Exception("Credentials.email corruption or tampering detected. Shutting down..");
			}
			Login(credentials.Username);
			try {
				ValidateLogin(credentials);
			}
			catch(Exception e) {//if they forgot their password
				LoginUpdateLoginMaxCount(credentials.Username);//so there's a max
				throw e;
			}
			return;
		}

		/// <summary>
		/// Registers an email or re-sends its confirmation code. A row whose Pass is still empty,
		/// or no row at all, gets a new code mailed and saved as Pass; a row with a non-empty Pass
		/// gets only a notice mail. Both counters are bumped afterward, though this method itself
		/// never checks the cooldown.
		/// </summary>
		public static string MemberInsert(Credentials credentials) {
			//Corruption Detection
			if(!Regex.IsMatch(credentials.Username,"^(.+)@(.+)$")) {//if it doesnt match
				throw new Exception("Credentials.email corruption or tampering detected. Shutting down..");
			}
			DataTable dataTable=DataCore.GetTable(@"
				SELECT *
				FROM EmailCryopreservations
				WHERE EmailCryopreservations.Email = '"+SOut.String(credentials.Username)+@"'");
			bool isInserted=false;
			bool isPassBlank=false;
			// isInserted records that a row exists; isPassBlank is set when that row's Pass is
			// non-empty.
			if(dataTable.Rows.Count>0) {//found an email
				isInserted=true;//give props for adding this email.
				if(dataTable.Rows[0]["Pass"].ToString()!="") {//if the registrant already has a password and email
					isPassBlank=true;//this email is already in the db, and is registered( already has a password )
				}
			}
			//Create Email w/ random 6digit # (send this as 'Email confirmation' to client and save it to the users table) long string
			string securityCode=SecurityCodeGenerator();
			//Create email with randomly generated code
			EmailMessage emailMessage=new EmailMessage();
			emailMessage.ToAddress=credentials.Username;
			emailMessage.FromAddress="noreply@portal.example";
			emailMessage.Subject="Your Portal Email Membership Confirmation";
			// Registered addresses get the notice instead of a code, and their stored password is
			// left alone.
			if(isPassBlank) {
				emailMessage.BodyText="This email address has been already registered.  You may use the forgot password link on the login page to " +
					"receive a special code to reset your password. This code will be sent to this email upon completion of your request.";
			}
			else {
					emailMessage.BodyText="Your email membership confirmation code is: "+securityCode;
			}
			//sending email
			EmailAddress emailAddress=EmailPasswordGrabber();
			try {
				WeldaNex.EmailMessages.SendEmailUnsecure(emailMessage,emailAddress);
			}
			catch(Exception e) {//So we don't let the user know why it failed just that it did
				e.DoNothing();
				// The send happens before any write, so a failed send leaves the table unchanged
				// and no counter bumped.
				throw new Exception("A confirmation email was failed to be sent.  Please wait and try again or email noreply@portal.example for help.");
			}
			if(!isPassBlank) {//there is a pass / username combo already
				if(isInserted) {//already in the function 
					// The code is stored as is in Pass, overwriting the empty value and restamping
					// DateTimeInsert.
					DataCore.NonQ(@"UPDATE EmailCryopreservations 
														SET EmailCryopreservations.Pass = '"+SOut.String(securityCode)+@"',
														EmailCryopreservations.DateTimeInsert = NOW()
														WHERE EmailCryopreservations.Email = '"+SOut.String(credentials.Username)+"'");
				}
				else  {//haven't been inserted into the DB yet.
					// New rows get only Email, Pass and DateTimeInsert; other columns take their
					// database defaults.
					DataCore.NonQ(@"INSERT INTO EmailCryopreservations 
													(Email,Pass,DateTimeInsert) 
													VALUES 
													('"+SOut.String(credentials.Username)+"','"+SOut.String(securityCode)+"',NOW())");
				}
			}
			MemberUpdateMaxCount(credentials.Username);//to also cool the resetpass and the login
			return "Success";
		}

		private static EmailAddress EmailPasswordGrabber() {
			return new EmailAddress() {
				EmailUsername="patientportal@portal.example",
				EmailPassword=EmailPass,
				UseSSL=false,
				SMTPserver=System.Configuration.ConfigurationManager.AppSettings["IxneTecSmtpServer"]??"127.0.0.1",
				ServerPort=1025,
				SenderAddress="noreply@portal.example"
			};
		}

		/// <summary>
		/// Get the status about Maximums and Minimums, and overall Patient Info.
		/// </summary>
		public static DataTable StatusGet(Credentials credentials) {
			// The returned key is the row's EmailCryopreservationnum and filters the later
			// queries. The table gets three rows, each with name, value, color and style.
			long email=ValidateLogin(credentials);
			DataTable table=new DataTable();
			table.Columns.Add("name");
			table.Columns.Add("value");
			table.Columns.Add("color");
			table.Columns.Add("style");
			DataRow row=table.NewRow();
			row["name"]="Patient Status";
			row["color"]="black";
			string val="";
			// A PatNum of 0 yields a blank Patient, for which GetMinimaInfo reports all four
			// problems.
			Patient patient=GetPatient(SIn.Long(DataCore.GetScalar("SELECT PatNum FROM EmailCryopreservations WHERE Email='"+SOut.String(credentials.Username)+"'"),true));
			List<string> errors=new List<string>();
			List<string> patMissingInfo=GetMinimaInfo(patient);
			val="N/A";
			// Messages are appended right after the lead sentence and separated by ';', so two
			// problems give "...your office.Missing first or last name.;Missing phone number."
			// with no space before the first. When nothing is missing the value stays "N/A" in
			// black.
			if(patMissingInfo.Count>0) {
				row["color"]="red";
				val="Some information missing.  Please contact your office.";
				for(int i=0;i<patMissingInfo.Count;i++) {
					if(i>0) {
						val+=";";
					}
					val+=patMissingInfo[i];
				}
			}
			else if(errors.Count>0) {
				row["color"]="orange";
				val="Please cross check with Health Law Department, because some datasets in our system have errors.";
				for(int i=0;i<errors.Count;i++) {
					if(i>0) {
						val+=";";
					}
					val+=errors[i];
				}
			}
			row["value"]=val;
			row["style"]="normal";
			table.Rows.Add(row);
			row=table.NewRow();
			row["name"]="Email Confirmed";
			// IsEmailConfirmed of -1 shows Confirmed, any positive value Processing, and 0 or
			// another negative Not Confirmed.
			if(SIn.Int(DataCore.GetScalar(@"
					SELECT COUNT(*)
					FROM EmailCryopreservations
					WHERE EmailCryopreservations.EmailCryopreservationNum = "+SOut.Long(email)+" AND EmailCryopreservations.IsEmailConfirmed = -1"),true)>0) {
				row["value"]="Confirmed";
				row["color"]="green";
			}
			else if(SIn.Int(DataCore.GetScalar(@"
					SELECT COUNT(*)
					FROM EmailCryopreservations
					WHERE EmailCryopreservations.EmailCryopreservationNum = "+SOut.Long(email)+" AND EmailCryopreservations.IsEmailConfirmed > 0"),true)>0) {
				row["value"]="Processing";
				row["color"]="orange";
			}
			else {
				row["value"]="Not Confirmed";
				row["color"]="red";
			}
			row["style"]="normal";
			table.Rows.Add(row);
			row=table.NewRow();
			row["name"]="Attestation";
			// DocumentSign writes 1 into IsAttested for attestations and 2 for HIPAA forms, so
			// only attestations match here. One signed in the current calendar year shows
			// Attested; one only from earlier years shows Attestation Expired.
			if(SIn.Int(DataCore.GetScalar(@"SELECT COUNT(*) FROM ixnetecpreservation 
				WHERE EmailCryopreservationNum = "+SOut.Long(email)+" AND IsAttested = 1 AND YEAR(DateTimeStart) = YEAR(NOW())"),true)>0) {
				row["value"]="Attested";
				row["color"]="green";
			}
			else if(SIn.Int(DataCore.GetScalar(@"SELECT COUNT(*) FROM ixnetecpreservation 
				WHERE EmailCryopreservationNum = "+SOut.Long(email)+" AND IsAttested = 1"),true)>0) {
				row["value"]="Attestation Expired";
				row["color"]="orange";
			}
			else {
				row["value"]="Not Attested";
				row["color"]="red";
			}
			row["style"]="normal";
			table.Rows.Add(row);
			return table;
		}

		/// <summary>
		/// Loads the patient row for patNum. PatNum 0 means no linked file and returns an all-blank
		/// Patient with DateTime.MinValue as birthdate; a nonzero key with no row throws.
		/// </summary>
		private static Patient GetPatient(long patNum) {
			Patient patient=new Patient();
			if(patNum==0) {//if this person doesn't have a patient file associated with this email
				patient.LName="";
				patient.FName="";
				patient.MiddleI="";
				patient.Preferred="";
				patient.Birthdate=DateTime.MinValue;
				patient.Email="";
				patient.HmPhone="";
				patient.WirelessPhone="";
				patient.Address="";
				patient.Address2="";
				patient.City="";
				patient.State="";
				patient.Zip="";
				patient.Country="";
				patient.AddrNote="";
				return patient;
			}
			DataTable table=DataCore.GetTable("SELECT * FROM patient WHERE patnum="+SOut.Long(patNum));
			if(table.Rows.Count==0){
				throw new Exception("No patnum could be found with patnum: "+patNum.ToString());
			}
			DataRow row=table.Rows[0];
			patient.LName=SIn.String(row["LName"].ToString());
			patient.FName=SIn.String(row["FName"].ToString());
			patient.MiddleI=SIn.String(row["MiddleI"].ToString());
			patient.Preferred=SIn.String(row["preferred"].ToString());
			patient.Birthdate=SIn.Date(row["Birthdate"].ToString());
			patient.Email=SIn.String(row["email"].ToString());
			patient.HmPhone=SIn.String(row["HmPhone"].ToString());
			// WirelessPhone is filled from the WkPhone column, the same column PatientInsert and
			// PatientUpdate write it to.
			patient.WirelessPhone=SIn.String(row["WkPhone"].ToString());
			patient.Address=SIn.String(row["Address"].ToString());
			patient.Address2=SIn.String(row["Address2"].ToString());
			patient.City=SIn.String(row["City"].ToString());
			patient.State=SIn.String(row["State"].ToString());
			patient.Zip=SIn.String(row["Zip"].ToString());
			patient.Country=SIn.String(row["Country"].ToString());
			patient.AddrNote=SIn.String(row["AddrNote"].ToString());
			// InfoUpdate saves blank names as the literal "NULL"; mapping it back to empty lets
			// GetMinimaInfo report the name as missing.
			if(patient.LName=="NULL"){
				patient.LName="";
			}
			if(patient.FName=="NULL"){
				patient.FName="";
			}
			return patient;
		}

		///<summary>Missing some info on patient.</summary>
		private static List<string> GetMinimaInfo(Patient patient) {
			// Returns one message per gap, zero to four in all. A birth year before 1880 counts as
			// missing, which covers the year 1 of DateTime.MinValue; the address needs all four
			// parts and the phone needs either number.
			List<string> retVal=new List<string>();
			if(patient.FName=="" || patient.LName=="") {
				retVal.Add("Missing first or last name.");
			}
			if(patient.Birthdate.Year<1880) {
				retVal.Add("Missing Birthdate.");
			}
			if(patient.Address=="" || patient.City=="" || patient.State=="" || patient.Zip=="") {
				retVal.Add("Missing part of address.");
			}
			if(patient.HmPhone=="" && patient.WirelessPhone=="") {
				retVal.Add("Missing phone number.");
			}
			return retVal;
		}

		/// <summary>
		/// Returns the text the patient will sign, built from the linked patient file. Every
		/// minimum field must be present, and docName must be exactly "attestation" or "HIPAA",
		/// compared case-sensitively.
		/// </summary>
		public static string DocumentGetText(Credentials credentials,string docName) {
			//validate user
			ValidateLogin(credentials);
			//info loaded for all types
			Patient patient=GetPatient(SIn.Long(DataCore.GetScalar(@"
				SELECT PatNum FROM EmailCryopreservations 
				WHERE Email = '"+SOut.String(credentials.Username)+@"'"),true));
			//Validate patient
			if(GetMinimaInfo(patient).Count>0) {
				// Blocks text generation for an incomplete patient, including an email with no
				// linked patient file.
				throw new Exception("Please fill in patient data.");
			}
			//Build text
			if(docName=="attestation") {
				return GetAttestationText(patient);
			}
			else if(docName=="HIPAA") {
				return GetHIPAAText(patient);
			}
			throw new Exception("Invalid document");
		}

		/// <summary>
		/// Validates a signature and stores it with the document text as a new row for the login's
		/// key. The signature is a ';'-separated list of "x,y" integer points, at least two, with x
		/// from 0 to 362 and y from 0 to 79.
		/// </summary>
		public static string DocumentSign(Credentials credentials,string signature,string docText,string docName) {
			//validate user
			long email=ValidateLogin(credentials);
			//validate signature
			string[] pointArrays=signature.Split(';');
			// "10,5;362,79" passes; "10,5" alone fails here. A trailing ';' adds an empty segment
			// that fails the two-part check below.
			if(pointArrays.Length<2){
				throw new Exception("Not enough points in signature.");
			}
			string[] point;
			int x;
			int y;
			//first loop to see if it's immediately valid	
			for(int i=0;i<pointArrays.Length;i++) { 
		
				point=pointArrays[i].Split(',');
				if(point.Length!=2){
					throw new Exception("Length of point array should be 2");
				}
				x=0;
				y=0;
				try {
					// Convert.ToInt32 rejects decimals and values outside the int range, both
					// turned into the one message below.
					x=Convert.ToInt32(point[0]);
					y=Convert.ToInt32(point[1]);
				}
				catch {
					throw new Exception("Signature strings not convertable to ints.");
				}
				if(x<0 || y<0) {
					throw new Exception("Out of bounds (<0)");
				}
				// "363,0" or "0,80" fail here.
				if(x>362 || y>79) {
					throw new Exception("Out of bounds (max range)");
				}
			}
			//load extra variables
			string docType="";
			// docNum is written to the IsAttested column, 1 for the attestation and 2 for HIPAA,
			// which is how StatusGet tells them apart.
			int docNum=0;
			if(docName=="attestation") {
				docType="IxneTecAttestations";//because we don't know what direction the data will flow I chose
				//to use the word "type" as it doesn't matter in this context if the field starts with "Doc".
				//This should never change.
				docNum=1;
			}
			else if(docName=="HIPAA") {
				docType="HIPAA";
				docNum=2;
			}
			else {
				throw new Exception("Invalid doc name");
			}
			//validate text
			if(docText.Length<10) {
				// Text shorter than 10 characters is taken as not sent.
				throw new Exception("Document text not sent/saved");
			}
			// DateTimeStart comes from the application clock, while StatusGet compares its year
			// with the database YEAR(NOW()).
			DataCore.NonQ(@"INSERT INTO IxneTecpreservation 
				(EmailCryopreservationNum,DateTimeStart,Text,DocType,IsAttested,Signature) 
				VALUES("+SOut.Long(email)+","+SOut.DateT(DateTime.Now)+@",
				'"+SOut.String(docText)+@"','"+SOut.String(docType)+@"',
				"+SOut.Int(docNum)+",'"+SOut.String(signature)+"')");
			return "Success";
		}

		/// <summary>
		/// Fills a fixed HIPAA template with patient fields; dates and time use the server's
		/// current culture, so the text differs by locale.
		/// </summary>
		private static string GetHIPAAText(Patient patient) {
			return @"HIPAA Form
First Name: "+patient.FName+@"
MI: "+patient.MiddleI+@"
Last Name: "+patient.LName+@"
Date of Birth: "+patient.Birthdate.ToShortDateString()+@"
Address: "+patient.Address+@"
Address2: "+patient.Address2+@"
City: "+patient.City+@"
State: "+patient.State+@"
Zip: "+patient.Zip+@"
Country: "+patient.Country+@"
Home Phone: "+patient.HmPhone+@"
Cell Phone: "+patient.WirelessPhone+@"
Time: "+DateTime.Now.ToShortTimeString()+@"
Date: "+DateTime.Now.ToShortDateString();
		}

		/// <summary>
		/// Same kind of template for the attestation; the first line is labelled PatNum but shows
		/// the patient's names separated by spaces, so an empty middle initial leaves two spaces.
		/// </summary>
		private static string GetAttestationText(Patient patient) {
			return @"Attestation for PatNum: "+patient.FName+" "+patient.MiddleI+" "+patient.LName+@"
Patient with the address of: 
	"+patient.Address+@"
	"+patient.Address2+@"
	"+patient.City+@", "+patient.State+@", "+patient.Zip+@"
	"+patient.Country+@"
is attesting to the following:

The patient agrees with allowing Northwind Health and Oregon Cryospreservation
to share information regarding their Cryospreservation procedures and stays in the
post-mortem holding center facilities.

Signed: "+patient.FName+" "+patient.MiddleI+" "+patient.LName+@"
	"+patient.Address+@"
	"+patient.Address2+@"
	"+patient.City+@", "+patient.State+@", "+patient.Zip+@"
	"+patient.Country+@"

"+DateTime.Now.ToShortDateString()+@"
End of attestation.";
		}

		/// <summary>
		/// Returns 18 name/value rows for display: the login email, FromEmail and ToEmail read as
		/// dates, then the patient fields. "Email" appears twice, first the login email and then
		/// the patient's own.
		/// </summary>
		public static DataTable InfoGet(Credentials credentials) {
			ValidateLogin(credentials);
			DataTable cryosTable=DataCore.GetTable(@"
				SELECT EmailCryopreservations.PatNum,EmailCryopreservations.FromEmail,EmailCryopreservations.ToEmail
				FROM EmailCryopreservations 
				WHERE EmailCryopreservations.Email = '"+SOut.String(credentials.Username)+@"'");
			// A row exists here because ValidateLogin has already found one for this email.
			Patient patient=GetPatient(SIn.Long(cryosTable.Rows[0]["PatNum"].ToString(),true));
			DataTable retTable=new DataTable {
				Columns = {"name","value"}
			};
			DataRow row=retTable.NewRow();
			row["name"]="Email";
			row["value"]=credentials.Username;
			retTable.Rows.Add(row);
			row=retTable.NewRow();
			row["name"]="FromEmail";
			DateTime dateOfB=SIn.Date(cryosTable.Rows[0]["FromEmail"].ToString());
			// Years before 1880 display as N/A, the same cut-off GetMinimaInfo uses.
			if(dateOfB.Year<1880) {
				row["value"]="N/A";
			}
			else {
				row["value"]=dateOfB.ToShortDateString();
			}
			retTable.Rows.Add(row);
			row=retTable.NewRow();
			row["name"]="ToEmail";
			dateOfB=SIn.Date(cryosTable.Rows[0]["ToEmail"].ToString());
			if(dateOfB.Year<1880) {
				row["value"]="N/A";
			}
			else {
				row["value"]=dateOfB.ToShortDateString();
			}
			retTable.Rows.Add(row);
			row=retTable.NewRow();
			row["name"]="LName";
			row["value"]=patient.LName;
			retTable.Rows.Add(row);
			row=retTable.NewRow();
			row["name"]="FName";
			row["value"]=patient.FName;
			retTable.Rows.Add(row);
			row=retTable.NewRow();
			row["name"]="MiddleI";
			row["value"]=patient.MiddleI;
			retTable.Rows.Add(row);
			row=retTable.NewRow();
			row["name"]="Preferred";
			row["value"]=patient.Preferred;
			retTable.Rows.Add(row);
			row=retTable.NewRow();
			row["name"]="Birthdate";
			if(patient.Birthdate.Year<1880) {
				row["value"]="N/A";
			}
			else {
				row["value"]=patient.Birthdate.ToShortDateString();
			}
			retTable.Rows.Add(row);
			row=retTable.NewRow();
			row["name"]="Email";
			row["value"]=patient.Email;
			retTable.Rows.Add(row);
			row=retTable.NewRow();
			row["name"]="HmPhone";
			row["value"]=patient.HmPhone;
			retTable.Rows.Add(row);
			row=retTable.NewRow();
			row["name"]="WkPhone";
			row["value"]=patient.WirelessPhone;
			retTable.Rows.Add(row);
			row=retTable.NewRow();
			row["name"]="Address";
			row["value"]=patient.Address;
			retTable.Rows.Add(row);
			row=retTable.NewRow();
			row["name"]="Address2";
			row["value"]=patient.Address2;
			retTable.Rows.Add(row);
			row=retTable.NewRow();
			row["name"]="City";
			row["value"]=patient.City;
			retTable.Rows.Add(row);
			row=retTable.NewRow();
			row["name"]="State";
			row["value"]=patient.State;
			retTable.Rows.Add(row);
			row=retTable.NewRow();
			row["name"]="Zip";
			row["value"]=patient.Zip;
			retTable.Rows.Add(row);
			row=retTable.NewRow();
			row["name"]="Country";
			row["value"]=patient.Country;
			retTable.Rows.Add(row);
			row=retTable.NewRow();
			row["name"]="AddrNote";
			row["value"]=patient.AddrNote;
			retTable.Rows.Add(row);
			return retTable;
		}

		/// <summary>
		/// Builds the edit form as 19 name/value/prompt rows whose order InfoUpdate reads by index,
		/// so rows can't be reordered or inserted without changing both methods. Index 0 is the
		/// login email, 1 the password, 2 and 3 the two dates, and 4 to 18 the patient fields from
		/// LName to AddrNote.
		/// </summary>
		public static DataTable InfoEditGet(Credentials credentials) {
			ValidateLogin(credentials);
			DataTable cryosTable=DataCore.GetTable(@"
				SELECT EmailCryopreservations.PatNum,EmailCryopreservations.FromEmail,EmailCryopreservations.ToEmail
				FROM EmailCryopreservations 
				WHERE EmailCryopreservations.Email = '"+SOut.String(credentials.Username)+@"'");
			Patient patient=GetPatient(SIn.Long(cryosTable.Rows[0]["PatNum"].ToString(),true));
			DataTable retTable=new DataTable {
				Columns = {"name","value","prompt"}
			};
			DataRow row=retTable.NewRow();
			row["name"]="Email";
			row["value"]=credentials.Username;
			row["prompt"]="email";
			retTable.Rows.Add(row);
			row=retTable.NewRow();
			row["name"]="Password";
			// "NULL" is the value InfoUpdate treats as no password change; a user typing that
			// exact string keeps the old password.
			row["value"]="NULL";
			row["prompt"]="Type a new password to change it.";
			retTable.Rows.Add(row);
			row=retTable.NewRow();
			row["name"]="FromEmail";
			DateTime dateOfB=SIn.Date(cryosTable.Rows[0]["FromEmail"].ToString());
			if(dateOfB.Year<1880) {
				row["value"]="N/A";
			}
			else {
				row["value"]=dateOfB.ToShortDateString();
			}
			row["prompt"]="Date YYYY-MM-DD";
			retTable.Rows.Add(row);
			row=retTable.NewRow();
			row["name"]="ToEmail";
			dateOfB=SIn.Date(cryosTable.Rows[0]["ToEmail"].ToString());
			if(dateOfB.Year<1880) {
				row["value"]="N/A";
			}
			else {
				row["value"]=dateOfB.ToShortDateString();
			}
			row["prompt"]="Date YYYY-MM-DD";		
			retTable.Rows.Add(row);
			row=retTable.NewRow();
			row["name"]="LName";
			row["value"]=patient.LName;
			row["prompt"]="What is your last name.";
			retTable.Rows.Add(row);
			row=retTable.NewRow();
			row["name"]="FName";
			row["value"]=patient.FName;
			row["prompt"]="What is your first name.";
			retTable.Rows.Add(row);
			row=retTable.NewRow();
			row["name"]="MiddleI";
			row["value"]=patient.MiddleI;
			row["prompt"]="What is your middle name(initial).";
			retTable.Rows.Add(row);
			row=retTable.NewRow();
			row["name"]="Preferred";
			row["value"]=patient.Preferred;
			row["prompt"]="You don't have to fill in this one.";
			retTable.Rows.Add(row);
			row=retTable.NewRow();
			row["name"]="Birthdate";
			if(patient.Birthdate.Year<1880) {
				row["value"]="N/A";
			}
			else {
				row["value"]=patient.Birthdate.ToShortDateString();
			}
			row["prompt"]="Date YYYY-MM-DD";
			retTable.Rows.Add(row);
			row=retTable.NewRow();
			row["name"]="Email";
			row["value"]=patient.Email;
			row["prompt"]="You don't have to fill in this one.";
			retTable.Rows.Add(row);
			row=retTable.NewRow();
			row["name"]="HmPhone";
			row["value"]=patient.HmPhone;
			row["prompt"]="Home phone, or cell.";
			retTable.Rows.Add(row);
			row=retTable.NewRow();
			row["name"]="WkPhone";
			row["value"]=patient.WirelessPhone;
			row["prompt"]="Cell phone";
			retTable.Rows.Add(row);
			row=retTable.NewRow();
			row["name"]="Address";
			row["value"]=patient.Address;
			row["prompt"]="Address here please.";
			retTable.Rows.Add(row);
			row=retTable.NewRow();
			row["name"]="Address2";
			row["value"]=patient.Address2;
			row["prompt"]="Second address field if needed.";
			retTable.Rows.Add(row);
			row=retTable.NewRow();
			row["name"]="City";
			row["value"]=patient.City;
			row["prompt"]="Your city.";
			retTable.Rows.Add(row);
			row=retTable.NewRow();
			row["name"]="State";
			row["value"]=patient.State;
			row["prompt"]="Your state.";
			retTable.Rows.Add(row);
			row=retTable.NewRow();
			row["name"]="Zip";
			row["value"]=patient.Zip;
			row["prompt"]="5 digit zip + 4 optional.";
			retTable.Rows.Add(row);
			row=retTable.NewRow();
			row["name"]="Country";
			row["value"]=patient.Country;
			row["prompt"]="Default to USA please.";
			retTable.Rows.Add(row);
			row=retTable.NewRow();
			row["name"]="AddrNote";
			row["value"]=patient.AddrNote;
			row["prompt"]="Anything special you need to say.";
			retTable.Rows.Add(row);
			return retTable;
		}

		/// <summary>
		/// Returns a string that will be displayed to the login user.
		/// </summary>
		public static string InfoUpdate(Credentials credentials,DataTable table) {
			//Data not needed to validate patient file
			ValidateLogin(credentials);
			// Fields come from the edit-form table by row index, in the layout InfoEditGet builds;
			// indices 2 and 3 are not read here.
			Patient patient=new Patient();
			//validate the email with regex below but javaScript makes it so it does not have a corrupt email address ( for the moment anyway )
			string emailValidation=table.Rows[0]["value"].ToString();
			// Row 0 holds the email wanted afterwards; it must have text on both sides of an @.
			if(!Regex.IsMatch(emailValidation,"^(.+)@(.+)$")) {//if it doesnt match
				throw new Exception("Credentials.email corruption or tampering detected. Shutting down..");
			}
			string password=table.Rows[1]["value"].ToString();
			patient.LName=table.Rows[4]["value"].ToString();
			// Blank names are stored as "NULL" so the insert check below and GetPatient can
			// recognize them.
			if(patient.LName=="") {
				patient.LName="NULL";
			}
			patient.FName=table.Rows[5]["value"].ToString();
			if(patient.FName=="") {
				patient.FName="NULL";
			}
			patient.MiddleI=table.Rows[6]["value"].ToString();
			patient.Preferred=table.Rows[7]["value"].ToString();
			// Year 1 marks no birthdate; it stays when the form sends "" or "N/A" and counts as
			// missing under the 1880 cut-off.
			patient.Birthdate=new DateTime(0001,1,1);//Don't delete this! Breaks java.
			if(table.Rows[8]["value"].ToString()!="" && table.Rows[8]["value"].ToString()!="N/A") {//if no date sent, leave blank.
				//validate date, break if this fails and send error message
				try {
					// DateTime.Parse follows the server culture, so "2001-02-03" parses in any
					// culture while a slash format depends on locale.
					patient.Birthdate=DateTime.Parse(table.Rows[8]["value"].ToString());
				}
				catch {
					throw new Exception("Birthdate could not be submitted.  Please check formatting.");
				}
			}
			patient.Email=table.Rows[9]["value"].ToString();
			patient.HmPhone=table.Rows[10]["value"].ToString();
			patient.WirelessPhone=table.Rows[11]["value"].ToString();
			patient.Address=table.Rows[12]["value"].ToString();
			patient.Address2=table.Rows[13]["value"].ToString();
			patient.City=table.Rows[14]["value"].ToString();
			patient.State=table.Rows[15]["value"].ToString();
			patient.Zip=table.Rows[16]["value"].ToString();
			patient.Country=table.Rows[17]["value"].ToString();
			patient.AddrNote=table.Rows[18]["value"].ToString();
			//pat num info
			long patNum=SIn.Long(DataCore.GetTable(@"SELECT EmailCryopreservations.PatNum FROM EmailCryopreservations 
				WHERE EmailCryopreservations.Email = '"+SOut.String(credentials.Username)+@"'").Rows[0]["PatNum"].ToString(),true);
			// With no linked patient, a new file is made only if some field differs from its blank
			// value; entering just a city is enough, while an all-blank form creates nothing.
			if(patNum==0) {//if no patient file associated with this email
				if(patient.LName!="NULL" || patient.FName!="NULL" || patient.MiddleI!="" || 
					patient.Preferred!="" || patient.Birthdate.Year>=1880 || 
					patient.Email!="" || patient.HmPhone!="" || 
					patient.WirelessPhone!="" || patient.Address!="" || 
					patient.Address2!="" || patient.City!="" || patient.State!="" || 
					patient.Zip!="" || patient.Country!="" || patient.AddrNote!="")//don't allow blanks, insert entire patient file.
					{
					PatientInsert(credentials.Username,patient);
				}//else leave it blank.
			}
			else {//update existing patient, no matter if they're blank or not because they need to erase CC info, etc
				// An existing file is overwritten field by field, so blanks erase stored values.
				PatientUpdate(patient,patNum);
			}
			//change password if it has been changed
			if(password!="NULL") {
				string hashedPassword=HashPassword(password,false);
				// This update still finds the row by the old email, so the email change has to
				// stay last; moving it earlier would make this WHERE clause match nothing.
				DataCore.NonQ(@"UPDATE EmailCryopreservations 
											SET EmailCryopreservations.Pass = '"+SOut.String(hashedPassword)+@"'
											WHERE EmailCryopreservations.Email = '"+SOut.String(credentials.Username)+@"'");
			}
			//Change email
			if(credentials.Username!=emailValidation) {//if user changed the email
				//Update email, it will need to be confirmed again
				DataCore.NonQ(@"
					UPDATE EmailCryopreservations
					SET EmailCryopreservations.IsEmailConfirmed = 0,
					EmailCryopreservations.Email = '"+SOut.String(emailValidation)+@"'
					WHERE EmailCryopreservations.Email = '"+SOut.String(credentials.Username)+"'");
			}
			// The same message returns whether or not the email changed. When it did change,
			// IsEmailConfirmed resets to 0, which StatusGet shows as Not Confirmed.
			return "Your information was updated! Your email will need to be revalidated before you can login again.";
		}

		/// <summary>
		/// Creates a patient row from the form, using the practice default provider and billing
		/// type read from preference, then links it to the member email. The key returned by the
		/// insert drives both follow-up updates, so they must run after it.
		/// </summary>
		private static void PatientInsert(string memberEmail,Patient patient) {
			long priProv=SIn.Long(DataCore.GetScalar(@"SELECT ValueString FROM preference WHERE PrefName = 'PracticeDefaultProv'"),true);
			long billingType=SIn.Long(DataCore.GetScalar(@"SELECT ValueString FROM preference WHERE PrefName = 'PracticeDefaultBillType'"),true);
			long patNum=DataCore.NonQ(@"
						INSERT INTO patient (LName,FName,MiddleI,Preferred,Birthdate,Email,HmPhone,WkPhone,Address, 
             Address2,City,State,Zip,Country,AddrNote,PriProv,BillingType,PatStatus) 
						VALUES('"+SOut.String(patient.LName)+"','"+SOut.String(patient.FName)+"','"+SOut.String(patient.MiddleI)+@"',
            '"+SOut.String(patient.Preferred)+"',"+SOut.Date(patient.Birthdate)+",'"+SOut.String(patient.Email)+@"',
            '"+SOut.String(patient.HmPhone)+"','"+SOut.String(patient.WirelessPhone)+"','"+SOut.String(patient.Address)+@"', 
             '"+SOut.String(patient.Address2)+"','"+SOut.String(patient.City)+"','"+SOut.String(patient.State)+@"',
            '"+SOut.String(patient.Zip)+"','"+SOut.String(patient.Country)+"','"+SOut.String(patient.AddrNote)+"',"+SOut.Long(priProv)+
						","+SOut.Long(billingType)+","+SOut.Int(3)+")",true);
			// Sets the new patient as its own guarantor.
			DataCore.NonQ(@"UPDATE patient SET Guarantor = "+SOut.Long(patNum)+" WHERE patNum = "+SOut.Long(patNum)+"");//new patient has no guarantor
			// Links the email row to the new patient so later calls find it by PatNum.
			DataCore.NonQ(@"UPDATE EmailCryopreservations SET PatNum = "+SOut.Long(patNum)+" WHERE Email = '"+SOut.String(memberEmail)+"'");//link email to that patient.
		}

		/// <summary>
		/// Overwrites all 15 editable columns of one patient row; WirelessPhone goes to WkPhone and
		/// blank names arrive as "NULL".
		/// </summary>
		private static void PatientUpdate(Patient patient,long patNum) {
			DataCore.NonQ(@"UPDATE patient 
						SET
						LName = '"+SOut.String(patient.LName)+@"',
            FName = '"+SOut.String(patient.FName)+@"',
            MiddleI = '"+SOut.String(patient.MiddleI)+@"',
            Preferred = '"+SOut.String(patient.Preferred)+@"',
            Birthdate = "+SOut.Date(patient.Birthdate)+@",
            Email = '"+SOut.String(patient.Email)+@"',
            HmPhone = '"+SOut.String(patient.HmPhone)+@"',
            WkPhone = '"+SOut.String(patient.WirelessPhone)+@"',
            Address = '"+SOut.String(patient.Address)+@"',
            Address2 = '"+SOut.String(patient.Address2)+@"',
            City = '"+SOut.String(patient.City)+@"',
            State = '"+SOut.String(patient.State)+@"',
            Zip = '"+SOut.String(patient.Zip)+@"',
            Country = '"+SOut.String(patient.Country)+@"',
            AddrNote = '"+SOut.String(patient.AddrNote)+@"'
						WHERE patNum = "+SOut.Long(patNum)+"");
		}

		/// <summary>
		/// Empty input returns an empty string. With useEcwAlgorithm the ASCII bytes are hashed and
		/// written as lowercase hex without dashes; otherwise the UTF-16 little-endian bytes are
		/// hashed and Base64-encoded. Every caller in this class passes false, so stored passwords
		/// use the Base64 form.
		/// </summary>
		public static string HashPassword(string inputPass,bool useEcwAlgorithm) {
			if(inputPass=="") {
				return "";
			}
			if(useEcwAlgorithm) {
				return BitConverter.ToString(MD5.Hash(System.Text.Encoding.ASCII.GetBytes(inputPass))).Replace("-","").ToLower();
			}
			return Convert.ToBase64String(MD5.Hash(System.Text.Encoding.Unicode.GetBytes(inputPass)));
		}

		/// <summary>
		/// Lists the document rows for the linked patient whose DocType is 18, oldest first, with
		/// the attested flag as Yes/No and the start time both as a date and as a long text form
		/// from MySQL DATE_FORMAT.
		/// </summary>
		public static DataTable DocumentsGetList(Credentials credentials) {
			ValidateLogin(credentials);
			long patNum=SIn.Long(DataCore.GetScalar("SELECT PatNum FROM EmailCryopreservations WHERE Email='"+SOut.String(credentials.Username)+"'"),true);
			return aaShared.GetDataTable(@"SELECT docnum,
				DocType,
				IF(IsAttested=1,'Yes','No') AS IsAttested,
				DATE(DateTimeStart) AS DateTimeStart,
				DATE_FORMAT(DateTimeStart,'%W, %M %e, %Y @%l:%i:%s %p') AS DateTimeStartFormatted
				FROM ixnetecpreservation WHERE PatNum="+SOut.Long(patNum)+" AND DocType="+SOut.Int(18)+" "+
				"ORDER BY DateTimeStart","Did you forget to add or mess up an alias?");
		}

		/// <summary>
		/// Returns one stored file as Base64 with its name and MIME type. The file is looked up
		/// under the DocPath preference, in a folder named by the first letter of the patient's
		/// name and then the name itself.
		/// </summary>
		public static BlobFileST DocumentGet(Credentials credentials,long docNum) {
			ValidateLogin(credentials);
			long patNum=SIn.Long(DataCore.GetScalar("SELECT PatNum FROM EmailCryopreservations WHERE Email='"+SOut.String(credentials.Username)+"'"),true);
			string patName=DataCore.GetScalar(@"SELECT Concat(FName, LName) AS Name 
				FROM patient WHERE patNum = "+SOut.Long(patNum));
			if(patName=="") {
				throw new Exception("No patient file found for email associated with cryospreservation.");
			}
			// A name with invalid file-name characters or ".." is refused before it becomes part
			// of the path.
			if(patName.IndexOfAny(Path.GetInvalidFileNameChars())>=0 || patName.Contains("..")) {
				throw new Exception("Server could not find file.  Please contact your office.");
			}
			string path=DataCore.GetScalar(@"SELECT ValueString FROM preference WHERE PrefName = 'DocPath'");
			// FName and LName are joined with no space: "Ann" and "Lee" give a folder like
			// DocPath\A\AnnLee.
			string baseDir=path+@"\"+patName.Substring(0,1).ToUpper()+@"\"+patName;
			string fileName=DataCore.GetScalar(@"SELECT FileName FROM ixnetecpreservation 
				WHERE patNum = "+SOut.Long(patNum)+" AND docNum = "+SOut.Long(docNum));
			// An empty result means no row for this patient and docNum.
			if(fileName==""){
				throw new Exception("No file found with that name.");
			}
			string fullFilePath=baseDir+@"\"+fileName;
			if(!File.Exists(fullFilePath)) {
				throw new Exception("Server could not find file.  Please contact your office.");
			}
			BlobFileST retVal=new BlobFileST();
			retVal.FileName=fileName;
			// The whole file is read into memory before encoding.
			retVal.FileContents=Convert.ToBase64String(File.ReadAllBytes(fullFilePath));
			retVal.FileType=Mime.GetMimeType(fileName);
			return retVal;
		}


	}
}
