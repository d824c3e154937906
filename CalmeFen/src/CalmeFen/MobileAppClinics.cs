using System;
using System.Net.Http;
using System.Reflection;
using CodeBase;
using DataConnectionBase;
using Newtonsoft.Json;
using ODXamBusiness;
using CalmeFen.Crud;
using CalmeFen.TableTypes;
using WeldaNex;
using WeldaNex.Crud;

namespace CalmeFen {
	public class MobileAppClinics {
		#region TwoFactor Auth Methods
		public static readonly int NumberOfAttempts=10;
		public static readonly int NumberOfMinutesLocked=5;
		public static readonly int NumberOfMinutesUntilAuthExpired=30;

		public static MobileAppClinic GetOne(long mobileAppClinicNum) {
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				return Meth.GetObject<MobileAppClinic>(MethodBase.GetCurrentMethod(),mobileAppClinicNum);
			}
			return MobileAppClinicCrud.SelectOne(mobileAppClinicNum);
		}
		/// <summary>
		/// The token filter is only added when a token is given; with an empty token any row for
		/// the key and clinic matches.
		/// </summary>
		public static MobileAppClinic GetOne(long regKeyNum,long clinicNum,string token="") {
			string command=
				"SELECT * FROM mobileappclinic "
				+"WHERE RegistrationKeyNum="+SOut.Long(regKeyNum)+" "
				+"AND ClinicNum="+SOut.Long(clinicNum);
			if(!string.IsNullOrEmpty(token)) {
				command+=" AND ClinicToken="+SOut.String(token)+" ";
			}
			return MobileAppClinicCrud.SelectOne(command);
		}

		/// <summary>
		/// An empty username returns null before any lookup, so blank usernames never match a
		/// stored row.
		/// </summary>
		public static MobileAppClinic GetOneByUsername(string username) {
			if(string.IsNullOrEmpty(username)) {
				return null;
			}
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				return Meth.GetObject<MobileAppClinic>(MethodBase.GetCurrentMethod(),username);
			}
			return MobileAppClinicCrud.SelectOne(
				"SELECT * FROM mobileappclinic "
				+"WHERE UserName="+SOut.String(username)+" ");
		}

		public static long Insert(MobileAppClinic mobileAppClinic) {
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				mobileAppClinic.MobileAppClinicNum=Meth.GetLong(MethodBase.GetCurrentMethod(),mobileAppClinic);
				return mobileAppClinic.MobileAppClinicNum;
			}
			return MobileAppClinicCrud.Insert(mobileAppClinic);
		}

		public static void Update(MobileAppClinic mobileAppClinic) {
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				Meth.GetVoid(MethodBase.GetCurrentMethod(),mobileAppClinic);
				return;
			}
			MobileAppClinicCrud.Update(mobileAppClinic);
		}

		///<summary>Sends the auth code to the given address through SMS or Email, depending on the auth method.</summary>
		public static void SendCodeToAuthMethod(TwoFactorMethod twoFactorAuthMethod,string authCode,string methodAddress) {
			// The same text is used for both channels; with any other method value nothing is sent
			// and no error is raised.
			string msgText="Access Code:"+authCode+".  Please be cautious and never share this code.";
			if(twoFactorAuthMethod==TwoFactorMethod.Email) {
				//Send the two factor authentication code through email.
				EmailUtils.SendEmail(methodAddress,"Remote Two Factor Authentication Code","Your remote two factor authentication code:\r\n"+msgText+"\r\n",
					"",
					"",
					"",
					"",
					25,
					false,
					false);
			}
			else if(twoFactorAuthMethod==TwoFactorMethod.SMS) {
				// One new GUID serves as both message and batch id, making each code its own
				// single-message batch.
				string guidMessage=Guid.NewGuid().ToString();
				//Send the two factor authentication code through SMS.
				SMSMTUnsents.Insert(new SMSMTUnsent() {
					ClinicNum=0,
					RegistrationKeyNum=15489,
					CustPatNum=50199,
					CustSenderIP="127.0.0.1",
					DateTimeEntry=DateTime.Now,
					GuidMessage=guidMessage,
					GuidBatch=guidMessage,
					IsTimeSensitive=true,
					MsgText=msgText,
					MsgType=SmsMessageSource.TwoStepAuth,
					PhonePat=SmsToMobiles.ConvertPhoneToInternational(methodAddress,"US","US"),
					DebugError="",
				});
			}
		}

		///<summary>Retrieves the MobileAppClinic matching a given email address.</summary>
		public static MobileAppClinic GetOneByEmail(string email) {
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				return Meth.GetObject<MobileAppClinic>(MethodBase.GetCurrentMethod(),email);
			}
			return MobileAppClinicCrud.SelectOne(
				"SELECT * FROM mobileappclinic "
				+"WHERE TwoFactorEmail="+SOut.String(email)+" ");
		}

		///<summary>Masks email in a standard way.  Example: sampleuser@mail.example => sa********@mail.example</summary>
		public static string MaskEmail(string email){
			// Returns an empty string rather than a masked value for null, empty, or a local part
			// shorter than two characters.
			if(string.IsNullOrEmpty(email)) {
				return "";
			}
			string emailUserName="";
			// Any failure while splitting on "@" leaves the user name empty, which then yields an
			// empty result.
			ODException.SwallowAnyException(()=>emailUserName=email.SubstringBefore("@"));
			if(emailUserName.Length<2) {
				return "";
			}
			// The first two characters stay visible and each remaining one becomes "*", so
			// "sampleuser" keeps "sa" plus eight stars.
			string emailReturn=string.Format("{0}{1}",emailUserName[0],emailUserName[1]);
			for(int i=2;i<emailUserName.Length;i++){
				emailReturn+="*";
			}
			emailReturn+="@"+email.SubstringAfter("@");
			return emailReturn;
		}

		///<summary>Masks phone number in North American standard way.  Example: 555-555-0123 => ***-***-0123.  PhoneNumber can be 10 or 11 digits.</summary>
		public static string MaskPhoneNumber(string phoneNumber){
			// Throws on null input. The length check counts characters, not digits, so formatted
			// numbers like "555-555-0123" pass and their last ten characters are used.
			if(phoneNumber.Length<10) {
				return "";
			}
			//Only check last 10 digits of phoneNumber because could be 9075551212, 19075551212, or 19075551212.
			//We are purposefully only getting the last 10 digits so an attacker can't compare their number to a masked number to see if they match.
			string phoneNumberReturn=phoneNumber.Substring(phoneNumber.Length - 10);
			// Only the last four of the ten kept characters are shown, e.g. 19075551212 gives
			// ***-***-1212.
			return string.Format("***-***-{0}{1}{2}{3}",phoneNumberReturn[6],phoneNumberReturn[7],phoneNumberReturn[8],phoneNumberReturn[9]);
		}

		///<summary>Performs basic high level sanity checks on the inputted RegKeyNum, ClinicNum, UserName, Email, and PhoneNumber association with eachother and eServiceSetup.
		///Returns the associated eServiceAccount.  Throws Exception if any checks fail.</summary>
		public static EServiceAccount VerifyUnique(string userName,EClipboard2FactorAuthFP authIn) {
			// A filter passes only when no mobileappclinic row matches it; a null or unreadable
			// count is treated as zero.
			Func<string,bool> funcIsSafeToProceed=(filter)=>{
				return SIn.Int(DataCore.GetScalar("SELECT COUNT(*) FROM mobileappclinic "+filter),true)==0;
			};
			EServiceAccount eServiceAccount=EServiceAccounts.GetByRegKeyNum(authIn.RegKeyNum);
			if(eServiceAccount==null) {
				throw new Exception("The eService is not setup for this software key.");
			}
			// Each registration key and clinic pair may hold one account, so an existing row stops
			// setup before the user-facing checks run.
			if(!funcIsSafeToProceed("WHERE RegistrationKeyNum="+SOut.Long(authIn.RegKeyNum)+" "
					+"AND ClinicNum="+SOut.Long(authIn.ClinicNum)))
			{
				throw new Exception("Setup Error: Please contact Customer Support.");
			}
			// The "!=''" conditions stop blank values from colliding with one another, so an empty
			// username or email never fails uniqueness.
			if(!funcIsSafeToProceed("WHERE Username="+SOut.String(userName)+" "+"AND Username !=''")) {
				throw new Exception("Chosen username already in use.");
			}
			if(!funcIsSafeToProceed("WHERE TwoFactorEmail="+SOut.String(authIn.Email)+" "+"AND TwoFactorEmail !=''")) {
				throw new Exception("This email is already used with a different account.");
			}
			// The phone check is skipped entirely when no number is given, since a phone is
			// optional.
			if(!string.IsNullOrEmpty(authIn.PhoneNumber) && !funcIsSafeToProceed("WHERE TwoFactorPhoneNumber="+SOut.String(authIn.PhoneNumber)+" "+"AND TwoFactorPhoneNumber !=''")) {
				throw new Exception("This phone number is already used with another account.");
			}
			return eServiceAccount;
		}
		#endregion TwoFactor Auth Methods
	};
}
