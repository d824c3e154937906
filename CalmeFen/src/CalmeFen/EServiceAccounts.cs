using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CalmeFen.Crud;
using WeldaNex;
using DataConnectionBase;
using CalmeFen.TableTypes;

namespace CalmeFen {
	public class EServiceAccounts {

		public static void ValidateGDPRAccountAndService(EServiceAccount eServiceAccount, eServiceCode eService) {
		}
	
		///<summary>Synchs the database with the passed in collection. To do this the method makes calls to the database.
		///The insert, update, and delete lists as well as the listnew collection will have the correct primary keys set and
		///Will match what is in the database upon completion of the method. ListNew must be all new items and the clincPat passed
		///in must be all updates.</summary>
		public static void Sync(List<EServiceAccount> listNew,List<EServiceAccount> listDb) {
			EServiceAccountCrud.Sync(listNew,listDb);
		}

		///<summary>Inserts one EServiceAccount into the database.  Returns the new priKey.</summary>
		public static long Insert(EServiceAccount eServiceAccount){
			return EServiceAccountCrud.Insert(eServiceAccount);
		}
		
		///<summary>Updates one EServiceAccount in the database.</summary>
		public static void Update(EServiceAccount eServiceAccount){
			EServiceAccountCrud.Update(eServiceAccount);
		}

		///<summary>Update EServiceAccount that uses the old object to make sure all of the column's old values match before updating.</summary>
		public static void Update(EServiceAccount eServiceAccount,EServiceAccount oldEServiceAccount){
			EServiceAccountCrud.Update(eServiceAccount,oldEServiceAccount);
		}

		///<summary>Gets all the EServiceAccounts.</summary>
		public static List<EServiceAccount> GetAll() {
			return EServiceAccountCrud.SelectMany(DbHelper.GetSelectCommandStringFromTableMySql(nameof(EServiceAccount),new string[1] { "IsDoneDevComp" }));
		}

		///<summary>Throws exception if signup is not enabled.</summary>
		public static void ValidateServiceEnabled(eServiceCode serviceName,EServiceAccount eAccount,long clinicNum=-1) {
			// A year after 1880 is how this code tells a set date from an unset minimum date; any
			// set DateDisabled rejects every service, before the end-date and signup checks.
			if(eAccount.DateDisabled.Year>1880) {
				throw new ApplicationException("Account disabled for service: "+serviceName.ToString());
			}
			//must contain today inside the EService range to be activated
			if(eAccount.DateEnded.Year>1880 && eAccount.DateEnded<DateTime.Today) {
				// Listener, legacy Nexmo texting, repeating charges and Super Admin go on past
				// DateEnded and fall through to their flag checks below.
				switch(serviceName) {
					case eServiceCode.ListenerService:
					case eServiceCode.IntegratedTextingNexmo:
					case eServiceCode.RepeatingCharges:
					case eServiceCode.SuperAdmin:
						//allow DateEnded checks for ListenerService, IntegratedTextingNexmo, RepeatingCharges and Super Admin
						break;
					default: 
						throw new ApplicationException("Account has ended for service: "+serviceName.ToString());
				}
			}
			//Get all eAccounts in the same "bundle" just to see if one of them is enabled.  Also get all reseller accounts by registerkey.
			List<EServiceAccount> listEAccountsFamily=GetFamilyByRegKey(eAccount.RegKey,eAccount.IsResellerCustomer);
			// The default clinicNum of -1 skips the clinic checks; zero or above makes sure an
			// eserviceclinic row exists before the signups are read, so the row is written even
			// when the signup check then throws.
			if(clinicNum>=0) {
				//insert a new clinic if the account doesn't already contain one
				EServiceClinics.InsertIfNotExists(eAccount,clinicNum);
				// A signup counts only if it started on or before today and has no stop date or
				// stops after today; one stopping today is already inactive.
				List<EServiceSignup> listSignups=EServiceSignups.GetByRegKeyNum(eAccount.RegistrationKeyNum).FindAll(x => x.ClinicNum==clinicNum && x.DateTimeStart.Year>1880
					&& x.DateTimeStart<=DateTime.Today && (x.DateTimeStop.Year<1880 || x.DateTimeStop>DateTime.Today));
				// An active repeating-charges signup for the clinic passes every service at once,
				// skipping the family flag checks and the GDPR check.
				if(listSignups.Any(x => x.EService==eServiceCode.RepeatingCharges)) {
					return;
				}
				if(!listSignups.Any(x => x.EService==serviceName)) {
					throw new ApplicationException("Not currently signed up for service: "+serviceName.ToString());
				}
			}
			// Each service needs at least one account in the family with its flag set, not
			// necessarily the account passed in; any service without a case here is rejected.
			switch(serviceName) {
				//No repeating charges for word of mouth or legacy Nexmo
				case eServiceCode.IntegratedTextingNexmo:
					// Testing and free-version accounts are matched only within the same RegKey,
					// while the Nexmo flag may come from any family member.
					if(listEAccountsFamily.Exists(x => x.RegKey==eAccount.RegKey && x.IsOnlyForTesting)) {
						throw new ApplicationException("Not able to send text messages using repeating charges from OD HQ.");
					}
					if(listEAccountsFamily.Exists(x => x.RegKey==eAccount.RegKey && x.IsFreeVersion)) {
						throw new ApplicationException("Not able to send texts using repeating charges from Word of Mouth.");
					}
					if(!listEAccountsFamily.Exists(x => x.IsNexmoEnabled)) {
						throw new ApplicationException("Repeating charges across bundle must be enabled to send texts.");
					}
					break;
				case eServiceCode.RepeatingCharges: //Software bundle member
					if(!listEAccountsFamily.Exists(x => x.IsBundleEnabled)) {
						throw new ApplicationException("All bundles must be enabled for repeating charges.");
					}
					break;
				case eServiceCode.MobileWeb:
					if(!listEAccountsFamily.Exists(x => x.IsMobileWebEnabled)) {
						throw new ApplicationException("All bundles must be enabled for mobile web statements.");
					}
					break;
				case eServiceCode.EClipboard: //eClipboard
					if(!listEAccountsFamily.Exists(x => x.IsEClipboardEnabled)) {
						throw new ApplicationException("eServices must be enabled for eClipboard.");
					}
					break;
				case eServiceCode.PatientPortal:
				case eServiceCode.PaymentPortal:
				case eServiceCode.WebSchedVerify:
					if(!listEAccountsFamily.Exists(x => x.IsPatientPortalEnabled)) {
						throw new ApplicationException("eServices must be enabled for patient payment portal.");
					}
					break;
				case eServiceCode.WebForms: //WebForms Sync
					if(!listEAccountsFamily.Exists(x => x.IsWebFormsEnabled)) {
						throw new ApplicationException("eServices must be enabled for webforms sync.");
					}
					break;
				case eServiceCode.SuperAdmin: //Super Admin
					if(!listEAccountsFamily.Exists(x => x.IsBundleEnabled)) {
						// Super Admin fails only for a reseller customer with neither a bundle nor
						// reseller software-only enabled anywhere in the family; a non-reseller
						// account passes without either flag.
						if(!listEAccountsFamily.Exists(x => x.IsResellerSoftwareOnlyEnabled) && eAccount.IsResellerCustomer) {
							throw new ApplicationException("Bundle must be enabled for Super Admin.");
						}
					}
					break;
				case eServiceCode.WebSchedRecall:
					if(!listEAccountsFamily.Exists(x => x.IsWebSchedEnabled)) {
						throw new ApplicationException("eServices must be enabled for web sched recall.");
					}
					break;
				case eServiceCode.WebSchedNewPat:
					if(!listEAccountsFamily.Exists(x => x.IsWebSchedNewPatApptEnabled)) {
						throw new ApplicationException("eServices must be enabled for web sched new patient.");
					}
					break;
				case eServiceCode.WebSchedASAP:
					if(!listEAccountsFamily.Exists(x => x.IsWebSchedAsapEnabled)) {
						throw new ApplicationException("eServices must be enabled for web sched asap.");
					}
					break;
				case eServiceCode.ConfirmationRequest:
					if(!listEAccountsFamily.Exists(x => x.IsConfirmationRequestEnabled)) {
						throw new ApplicationException("eServices must be enabled for patient portal confirmations.");
					}
					break;
				case eServiceCode.ListenerService: //Listener service
					// The listener needs only some family account to exist, with no flag required.
					if(listEAccountsFamily.Count<1) {
						throw new ApplicationException("Listener service not enabled");
					}
					break;
				default: 
					throw new ApplicationException("Triple Check: The eService is not found, not supported: "+serviceName.ToString());
			}
			ValidateGDPRAccountAndService(eAccount,serviceName);
		}

		///<summary>Gets all of the EServiceAccount entries by the RegKey value and returns the list found with IsResellerCustomer.
		///Otherwise gets all accounts that share the guarantor of the account found for the reg key.</summary>
		public static List<EServiceAccount> GetFamilyByRegKey(string regKey,bool isResellerCustomer) {
			string command="SELECT * FROM eserviceaccount WHERE RegKey='"+SOut.String(regKey)+"' AND IsDoneDevComp=0";
			if(isResellerCustomer) {
				//Can never be a superFamily if it's a reseller customer.
				return EServiceAccountCrud.SelectMany(command);
			}
			EServiceAccount eAccount=EServiceAccountCrud.SelectOne(command);
			if(eAccount==null) {
				return new List<EServiceAccount>();
			}
			command="SELECT * FROM eserviceaccount WHERE Guarantor="+SOut.Long(eAccount.Guarantor);
			return EServiceAccountCrud.SelectMany(command);
		}

		///<summary>Gets all eAccounts associated to a patient or a superFamily if that is requested.</summary>
		public static List<EServiceAccount> GetByGuarantorOrSuperFamily(long guarantor,long superFamily=0) {
			// AND binds tighter than OR, so the IsDoneDevComp filter applies only to the guarantor
			// branch; SuperFamily matches come back whatever their IsDoneDevComp value.
			string command="SELECT * "
				+"FROM eserviceaccount "
				+"WHERE Guarantor="+SOut.Long(guarantor)
				+" AND IsDoneDevComp=0";//Don't get reseller customers because their Master account guarantors will never match.
			if(superFamily > 0) {
				command+=" OR SuperFamily="+SOut.Long(superFamily);
			}
			return EServiceAccountCrud.SelectMany(command);
		}

		///<summary>Gets all of the EServiceAccount entries by the RegKey value there should only be one.  Returns null if not found.</summary>
		public static EServiceAccount GetByRegKeyStr(string regKeyStr) {
			return EServiceAccountCrud.SelectOne("SELECT * FROM eserviceaccount WHERE RegKey = '"+SOut.String(regKeyStr)+"' AND IsDoneDevComp=0");
		}
		
		///<summary>Gets one EServiceAccount by the registration key num.</summary>
		public static EServiceAccount GetByRegKeyNum(long regKeyNum) {
			return EServiceAccountCrud.SelectOne("SELECT * FROM eserviceaccount WHERE RegistrationKeyNum="+SOut.Long(regKeyNum));
		}

		/// <summary>
		/// The address depends on the listener type from the last heartbeat; a direct listener uses
		/// the account's own IP and port, a proxy uses its proxy instance.
		/// </summary>
		public static void GetEConnectorIpPort(EServiceAccount eAccount,out string ipAddress,out int port,List<ProxyInstance> listProxyInstances=null) {
			ipAddress="";
			port=0;
			ProxyInstance proxyInstance;
			switch(eAccount.ListenerTypeFromHeartbeat) {
				case ListenerServiceType.ListenerService:
					if(string.IsNullOrEmpty(eAccount.IpAddress)) {
						throw new Win32Exception(203,"Listener IP address not found.");
					}
					ipAddress=eAccount.IpAddress;
					// A port stored as text that does not parse as an integer is rejected rather
					// than left at zero.
					if(!int.TryParse(eAccount.ListenerPort,out port)) {
						throw new Win32Exception(203,"Listener port is not valid.");
					}
					break;
				case ListenerServiceType.ListenerServiceProxy:
					// Passing listProxyInstances avoids a database read per account when many
					// accounts are resolved; with a list, a proxy missing from it is treated as
					// not found.
					if(listProxyInstances==null) {
						proxyInstance=ProxyInstances.GetOne(eAccount.ProxyInstanceNum);
					}
					else {
						proxyInstance=listProxyInstances.FirstOrDefault(x => x.ProxyInstanceNum==eAccount.ProxyInstanceNum);
					}
					if(proxyInstance==null || !proxyInstance.IsActive) {
						throw new ApplicationException("Proxy instance not found or is not active");
					}
					ipAddress=proxyInstance.IPRequestListener;
					port=proxyInstance.PortRequestListener;
					return;
				default:
					throw new ApplicationException("Unsupported ListenerTypeFromHeartbeat: "+eAccount.ListenerTypeFromHeartbeat.ToString());
			}
		}

		public static void UpdateHasClinics(EServiceAccount eAccount, bool hasClinics) {
			// The copy is taken before the change so the update can compare against the old column
			// values.
			EServiceAccount eAccountOld=eAccount.Copy();
			eAccount.HasClinics=hasClinics?YN.Yes:YN.No;
			Update(eAccount,eAccountOld);
		}

		public static void UpdatePatientPortalInviteHeartbeat(EServiceAccount eAccount) {
			EServiceAccount eAccountOld=eAccount.Copy();
			eAccount.DateTimeLastHeartbeatPortalInvites=DateTime.Now;
			Update(eAccount,eAccountOld);
		}
	}
}
