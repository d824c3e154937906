/*
 * Backs a mobile web login and a DoseSpot launch for users who sign in with a username and
 * password. ValidateUserCredentials runs first in both Login and GetDoseSpotUrl. It checks an
 * enterprise preference, then the user's webhostsynch row, then the password. Login packs the
 * user, service features, permitted clinics, a preferred clinic and cached lists into named
 * DataSet tables. GetDoseSpotUrl resolves DoseSpot ids, requires the provider and clinic to be
 * enabled, registers the patient with DoseSpot if needed and returns a single-sign-on URL, turning
 * unexpected failures into ODException with code 500.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using CodeBase;
using DataConnectionBase;
using WeldaNex;
using CalmeFen.TableTypes;


namespace CalmeFen {
	public class MobileWebMWs {
		public MobileWebMWs() {
		}

		[DtoIgnoreWebCore(Ignore = DtoIgnoreWebCoreAttribute.IgnoreType.IgnoreBoth)]
		public static Userod ValidateUserCredentials(Credentials credentials, bool makeAuditEntry=false) {

			// The preference string is read as a bool, and anything not true stops here before any
			// user lookup.
			if(!SIn.Bool(DataCore.GetScalar("SELECT ValueString FROM preference WHERE PrefName = 'EnterpriseIsRestricted'"))) {
				throw new Exception("QuareVia only works with enterprise dentists who have 'dedicated web server' checkbox marked.");
			}
			// The username match ignores case because both sides are lowered, and only synch rows
			// whose FKeyType is Userod count.
			DataTable tableUserAndWebHostSynch=DataCore.GetTable("SELECT userod.UserNum, userod.IsHidden, webhostsynch.WebHostSynchNum, webhostsynch.IsAssociated "
				+"FROM userod "
				+"INNER JOIN webhostsynch ON userod.UserNum = webhostsynch.FKey "
				+"WHERE webhostsynch.FKeyType = "+SOut.Int((int)WebServer_WebHostSynchs.WebHostSynchType.Userod)+" "
				+"AND LOWER(userod.UserName) = '"+SOut.String(credentials.Username.ToLower())+"'");
			// A missing user gets the same message as a wrong password.
			if(tableUserAndWebHostSynch.Rows.Count < 1) {
				throw new Exception("Invalid username/password.");
			}
			// This check and the next one read only the first matching row.
			if(!SIn.Bool(tableUserAndWebHostSynch.Rows[0]["IsHidden"].ToString())) {
				throw new Exception("User not set to hidden inside program properties.");
			}
			//Make sure the synch did something.
			if(!SIn.Bool(tableUserAndWebHostSynch.Rows[0]["IsAssociated"].ToString())) {
				throw new Exception("There is a synchronization problem.");
			}
			// The password is checked only after the hidden and associated checks pass.
			Userod user=Userods.CheckUserAndPassword(credentials.Username,credentials.Password,false);
			if(makeAuditEntry) {
				// The log entry is attributed to the row's UserNum, while its text carries the
				// WebHostSynchNum value.
				long futureUserNum=SIn.Long(tableUserAndWebHostSynch.Rows[0]["UserNum"].ToString(),true);
				string userName=SIn.String(tableUserAndWebHostSynch.Rows[0]["WebHostSynchNum"].ToString());
				SecurityLogs.MakeLogEntryNoCache(Permissions.ConnectionCheck,0,"QuareVia (UserName: "+userName+")",futureUserNum,LogSources.QuareVia);
			}
			return user;
		}

		[DtoIgnoreWebCore(Ignore = DtoIgnoreWebCoreAttribute.IgnoreType.IgnoreBoth)]
		public static DataSet Login(Credentials credentials) {
			// Passing true means every login attempt that gets past validation writes a security
			// log entry.
			Userod user=ValidateUserCredentials(credentials,true);
			DataSet ds=new DataSet();
			ds.Tables.Add(CalmeFen.Serializing.EServiceFeature.ListToTable(EServiceFeatures.GetFeaturesForService(eServiceCode.MobileWeb),"EServiceFeature"));
			// This flag, set when clinics are enabled, decides whether the user's clinics are
			// filtered below.
			bool doSecurityLog=PrefC.HasClinicsEnabled;
			ds.Tables.Add(CalmeFen.Serializing.Userod.ListToTable(new List<Userod>{user},"Userod"));
			List<Clinic> listUserClinics=WeldaNex.Clinics.GetForUserod(user,true,null);
			List<long> listClinicNumsAllowed=WebServiceMainHQProxy.GetEServiceClinicsAllowed(listUserClinics.Select(x => x.ClinicNum).ToList(),eServiceCode.MobileWeb);
			if(doSecurityLog) {
				if(listUserClinics.Count(x => listClinicNumsAllowed.Contains(x.ClinicNum))<1) {
					throw new ApplicationException("No clinics records found with dental office to cloud communication enabled.");
				}
				// Clinic 0 is added only after the check above, so it cannot satisfy that check by
				// itself.
				listClinicNumsAllowed.Add(0);//HQ
				// For example, user clinics {1,2,3} with allowed {2} become allowed {2,0}, and
				// only clinic 2, plus clinic 0 if listed, is kept.
				listUserClinics.RemoveAll(x => !listClinicNumsAllowed.Contains(x.ClinicNum));
			}
			// When clinics are off, this is the only check, and listUserClinics is sent
			// unfiltered.
			if(listClinicNumsAllowed.Count<1) {
				throw new ApplicationException("No clinics records found with dental office to cloud communication enabled.");
			}
			ds.Tables.Add(CalmeFen.Serializing.Clinic.ListToTable(listUserClinics,"Clinic"));
			Clinic selectedClinic=null;
			if(user.ClinicNum>0) {
				selectedClinic=listUserClinics.FirstOrDefault(x => x.ClinicNum==user.ClinicNum);
			}
			List<UserOdPref> listUserOdPrefs=UserOdPrefs.GetByUserAndFkeyType(user.UserNum,UserOdFkeyType.Clinic);
			// A saved clinic preference overrides user.ClinicNum. If that clinic was filtered out,
			// selectedClinic ends up null even when the default matched.
			if(listUserOdPrefs.Count>0) {
				selectedClinic=listUserClinics.FirstOrDefault(x => x.ClinicNum==listUserOdPrefs[0].Fkey);
			}
			if(selectedClinic!=null) {
				ds.Tables.Add(CalmeFen.Serializing.Clinic.ListToTable(new List<Clinic> { selectedClinic },"ClinicForUserPref"));
			}
			else {
				// The ClinicForUserPref table is always present, empty when no clinic is selected.
				ds.Tables.Add(new DataTable("ClinicForUserPref"));
			}
			// The cached lists travel as a single-row MobileWebMW table.
			MobileWebMW mobileWebMWCur=new MobileWebMW();
			mobileWebMWCur.ListAppointmentTypes=AppointmentTypes.GetDeepCopy(true);
			mobileWebMWCur.ListConfirmationStatuses=WeldaNex.Defs.GetDefsForCategory(DefCat.ApptConfirmed,true);
			mobileWebMWCur.ListOperatories=WeldaNex.Operatories.GetDeepCopy(true);
			mobileWebMWCur.ListPrefs=WeldaNex.Crud.PrefCrud.TableToList(WeldaNex.Prefs.RefreshCache());
			mobileWebMWCur.ListProviders=WeldaNex.Providers.GetDeepCopy(true);
			mobileWebMWCur.ListApptColorDefs=WeldaNex.Defs.GetDefsForCategory(DefCat.AppointmentColors,true);
			mobileWebMWCur.IsEmployee=Erx.IsUserAnEmployee(user);
			ds.Tables.Add(CalmeFen.Serializing.MobileWebMW.ListToTable(new List<MobileWebMW> { mobileWebMWCur },"MobileWebMW"));
			return ds;
		}

		///<summary>Gets a URL that can be used to launch DoseSpot in a webpage.</summary>
		public static string GetDoseSpotUrl(Credentials credentials,long patNum,long clinicNum) {
			string doseSpotUserId="";
			string clinicId="";
			string clinicIdkey="";
			try {
				Program prog=Programs.GetCur(ProgramName.eRx);
				Userod user=ValidateUserCredentials(credentials,false);
				// Only the ClinicID and ClinicKey properties for the requested clinic are passed
				// on.
				List<ProgramProperty> listForProgram=WeldaNex.ProgramProperties.GetForProgram(prog.ProgramNum)
					.FindAll(x => x.ClinicNum==clinicNum && (x.PropertyDesc==Erx.PropertyDescs.ClinicID || x.PropertyDesc==Erx.PropertyDescs.ClinicKey));
				doseSpotUserId=DoseSpot.GetUserID(user,clinicNum);
				DoseSpot.GetClinicIdAndKey(clinicNum,doseSpotUserId,prog,listForProgram,out clinicId,out clinicIdkey);
				ProviderErx providerErx=WeldaNex.Crud.ProviderErxCrud.SelectOne("SELECT * FROM providererx WHERE UserId='"+SOut.String(doseSpotUserId)+"'");
				// The provider row must exist and be Enabled. The clinic row below has the same
				// rule.
				if(providerErx==null || providerErx.IsEnabled!=ErxStatus.Enabled) {
					if(providerErx==null) {
						throw new ODException("Provider does not exist in the providererx table. DoseSpot user: "+doseSpotUserId);
					}
					Provider provider=WeldaNex.Providers.GetProvsByNpiOrMedicaidId(providerErx.NationalProviderID,"").FirstOrDefault();
					throw new ODException("Provider is not enabled: "+provider.Abbr);
				}
				ClinicErx clinicErx=WeldaNex.ClinicErxs.GetByClinicIdAndKey(clinicId,clinicIdkey);
				if(clinicErx==null || clinicErx.EnabledStatus!=ErxStatus.Enabled) {
					throw new ODException("Clinic does not exist in the clinicerx table. ClinicID: "+clinicId);
				}
				string mainUrl ="https://w1.dosespot.com/app/ESCript.aspx";
				string patientIdQueryString="";
				// A patient with no DoseSpot id is added over REST first, and the returned id is
				// stored only if it parses as an int.
				if(DoseSpot.GetDoseSpotPatID(patNum)==null) {
					//Assign the OD patient a DoseSpot patient ID so that we can pass that during single sign on.
					string doseSpotPatId=DoseSpotREST.AddPatient(DoseSpotREST.GetToken(doseSpotUserId,clinicId,clinicIdkey),WeldaNex.Patients.GetPat(patNum));
					int tryParseOut=0;
					if(!string.IsNullOrEmpty(doseSpotPatId) && int.TryParse(doseSpotPatId.Trim(),out tryParseOut)) {
						DoseSpot.CreateOIDForPatient(tryParseOut,patNum);
					}
				}
				//Append single sign on variables to query string.
				string patientId="";
				patientIdQueryString=DoseSpot.GetSingleSignOnQueryString(clinicId,clinicIdkey,doseSpotUserId,patientId,WeldaNex.Patients.GetPat(patNum));
				// If the URL has no query yet, a leading '&' becomes '?'. For example, "&a=1&b=2"
				// becomes "?a=1&b=2".
				if(!mainUrl.Contains("?") && patientIdQueryString[0]=='&') {
					patientIdQueryString="?"+patientIdQueryString.Substring(1);
				}
				string retVal=mainUrl+patientIdQueryString;
				// Prescriptions are synced after the URL is built. A failure here throws instead
				// of returning the URL.
				DoseSpot.SyncPrescriptionsToDoseSpot(clinicId,clinicIdkey,doseSpotUserId,patNum);
				return retVal;
			}
			catch(Exception ex) {
				// ODException passes through unchanged. Any other exception is rethrown as
				// ODException with its message and code 500.
				if(ex is ODException) { //These errors are fine and are caught and handled in the UI methods that call this method.
					throw;
				}
				else {
					throw new ODException(ex.Message,500);
				}
			}
		}
	}
}
