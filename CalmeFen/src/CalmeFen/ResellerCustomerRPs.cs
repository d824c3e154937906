/*
 * Builds and maintains a reseller's customer list. It reads the registration keys held by patients
 * who share the reseller's guarantor, then adds eService accounts, clinics, signups, repeat
 * charges and reseller services to produce per-customer service lines and totals. It also creates
 * or updates customer patients and their keys. Both public getters load data over the eServices
 * and OpenDentRoot connections and pass it to one private overload, which fills each
 * ResellerCustomerRP in place. Adding, updating and generating keys all run through
 * ValidateRegKey.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using DentalCodes;
using CodeBase;
using DataConnectionBase;
using WeldaNex;
using CalmeFen.TableTypes;
using WeldaNex.Crud;

namespace CalmeFen {
	public class ResellerCustomerRPs {
		public ResellerCustomerRPs() {
		}

		/// <summary>
		/// eService rows are loaded for the reseller's whole guarantor or super family, so they can
		/// cover more keys than the customer list does; the enrichment step pairs them with
		/// customers by RegistrationKeyNum.
		/// </summary>
		public static List<ResellerCustomerRP> GetCustomersForReseller(Credentials credentials,long resellerPatNum) {
			Patient patientReseller=DataAction.GetT(() => WeldaNex.Patients.GetPat(resellerPatNum),ConnectionNames.eServices);
			List<ResellerCustomerRP> ret=DataAction.GetT(() => GetCustomersForReseller(patientReseller.PatNum),ConnectionNames.eServices);
			List<EServiceAccount> eAccounts=DataAction.GetT(() => EServiceAccounts.GetByGuarantorOrSuperFamily(patientReseller.Guarantor,patientReseller.SuperFamily),ConnectionNames.OpenDentRoot);
			List<EServiceClinic> eClinics=DataAction.GetT(() => EServiceClinics.GetByGuarantorOrSuperFamily(patientReseller.Guarantor,patientReseller.SuperFamily),ConnectionNames.OpenDentRoot);
			List<EServiceSignup> eSignups=DataAction.GetT(() => EServiceSignups.GetByGuarantorOrSuperFamily(patientReseller.Guarantor,patientReseller.SuperFamily),ConnectionNames.OpenDentRoot);
			return GetCustomersForReseller(patientReseller,ret,eAccounts,eClinics,eSignups);
		}

		/// <summary>
		/// The same pipeline as the list version, but every query is narrowed to one registration
		/// key, and an ODException is thrown when nothing matches.
		/// </summary>
		public static ResellerCustomerRP GetCustomerForReseller(Credentials credentials,long resellerPatNum,long registrationKeyNum) {
			Patient patientReseller=DataAction.GetT(() => WeldaNex.Patients.GetPat(resellerPatNum),ConnectionNames.eServices);
			List<ResellerCustomerRP> ret=DataAction.GetT(() => GetCustomersForReseller(resellerPatNum,registrationKeyNum),ConnectionNames.eServices);
			// The single account is wrapped in a list so the shared enrichment overload can take
			// it unchanged.
			List<EServiceAccount> eAccount=DataAction.GetT(() => new List<EServiceAccount>() { EServiceAccounts.GetByRegKeyNum(registrationKeyNum) },ConnectionNames.OpenDentRoot);
			List<EServiceClinic> eClinics=DataAction.GetT(() => EServiceClinics.GetByRegKeyNum(registrationKeyNum),ConnectionNames.OpenDentRoot);
			List<EServiceSignup> eSignups=DataAction.GetT(() => EServiceSignups.GetByRegKeyNum(registrationKeyNum),ConnectionNames.OpenDentRoot);
			List<ResellerCustomerRP> resellers=GetCustomersForReseller(patientReseller,ret,eAccount,eClinics,eSignups);
			if(resellers==null || resellers.Count<1) {
				throw new ODException("Unable to find customer for this reseller.");
			}
			return resellers[0];//resellerPatNum & registrationKeyNum will be unique in this query, thus we should have only returned one result.
		}

		/// <summary>
		/// Returns keys for every patient whose Guarantor equals the reseller's Guarantor, which
		/// can include the reseller's own keys. The subselect attaches the reseller's ResellerNum
		/// to each row. A registrationKeyNum of 0 (the default) adds no key filter, while 55
		/// appends "AND fk.RegistrationKeyNum=55".
		/// </summary>
		private static List<ResellerCustomerRP> GetCustomersForReseller(long resellerPatNum,long registrationKeyNum=0) {
			return WeldaNex.DataCore.GetTable($@"SELECT fk.*,pat.LName,pat.FName,(SELECT r.ResellerNum FROM reseller r WHERE r.PatNum=reseller.PatNum) ResellerNum FROM registrationkey fk
								INNER JOIN patient pat ON fk.PatNum=pat.PatNum
								INNER JOIN patient reseller ON reseller.Guarantor=pat.Guarantor
								WHERE reseller.PatNum={SOut.Long(resellerPatNum)} {(registrationKeyNum>0 ? $@"AND fk.RegistrationKeyNum={SOut.Long(registrationKeyNum)}" : "") }")
									.Select().Select(x => new ResellerCustomerRP() {
										PatNum=SIn.Long(x["PatNum"].ToString()),
										ResellerNum=SIn.Long(x["ResellerNum"].ToString()),
										RegistrationKeyNum=SIn.Long(x["RegistrationKeyNum"].ToString()),
										RegKey=SIn.String(Convert.ToString(x["RegKey"]).ToString()),
										LName=SIn.String(Convert.ToString(x["LName"]).ToString()),
										FName=SIn.String(Convert.ToString(x["FName"]).ToString()),
										DateRegKeyEnd=SIn.Date(x["DateEnded"].ToString()),
										DateRegKeyDisbled=SIn.Date(x["DateDisabled"].ToString()),
									})
									.ToList();
		}

		/// <summary>
		/// Mutates and returns the same list it is given. A customer with no matching account keeps
		/// an empty ListServices, a TotalFee of 0 and an unset SignupPortalUrl.
		/// </summary>
		private static List<ResellerCustomerRP> GetCustomersForReseller(Patient patientReseller,List<ResellerCustomerRP> ret,List<EServiceAccount> eAccounts,List<EServiceClinic> eClinics,List<EServiceSignup> eSignups) {
			List<RepeatCharge> repeatCharges=DataAction.GetT(() => RepeatCharges.GetByGuarantorOrSuperFamily(patientReseller.Guarantor,patientReseller.SuperFamily),ConnectionNames.eServices);
			// A patient with no reseller row yields an empty service list, so signup lines are
			// built without reseller services.
			List<ResellerService> resellerServicesCache=DataAction.GetT(() => {
				Reseller reseller=Resellers.GetOneByPatNum(patientReseller.PatNum);
				if(reseller==null) {
					return new List<ResellerService>();
				}
				return ResellerServices.GetServicesForReseller(reseller.ResellerNum);
			},ConnectionNames.eServices);
			DataAction.RunEServices(() => {
				// The preference cache is refreshed once before the loop rather than once per
				// customer.
				PreferenceHQs.RefreshCache();
				ret.ForEach(x => {
					List<ESignupFP> serviceLines=new List<ESignupFP>();
					EServiceAccount eAccount=eAccounts.FirstOrDefault(y => y.RegistrationKeyNum==x.RegistrationKeyNum);
					if(eAccount!=null) {
						x.HasClinics=(eAccount.HasClinics==YN.Yes);
						// For each clinic on the customer's key, signups are narrowed to that key
						// and clinic, and repeat charges to the account's patient. Only lines with
						// HasExistingClinicChargeForSelf are kept.
						foreach(EServiceClinic eClinic in eClinics.FindAll(y => y.RegistrationKeyNum==eAccount.RegistrationKeyNum)) {
							//Get all signup lines for this all subscriptions of this clinic and filter for just the signups for this resellers's self
							serviceLines.AddRange(ESignupFPs.GetSignupsLite(eAccount,eClinic,eSignups.FindAll(y => y.RegistrationKeyNum==eAccount.RegistrationKeyNum && y.ClinicNum==eClinic.ClinicNum),
								repeatCharges.FindAll(y => y.PatNum==eAccount.PatNum),resellerServicesCache).FindAll(y => y.HasExistingClinicChargeForSelf));
						}
						x.SignupPortalUrl=WebServiceLanderProxy.BuildSignupPortalUrl(x.RegistrationKeyNum,SignupPortalPermission.CompleteFormWithPayment,0,eAccount.ProgramVersion);
					}
					// ClinicTitle uses the matching clinic's title, or falls back when the title
					// is empty. ClinicNum 0 gives "Default Clinic" and ClinicNum 5 gives
					// "Clinic:5". Lines are sorted by title and then by description.
					x.ListServices=serviceLines
									.Select(y => new ResellerCustomerServiceRP() {
											ChargeAmt=y.ChargeAmt,
											DateStart=DateTime.MinValue,
											DateStop=DateTime.MinValue,
											Descript=y.EServiceLabel,
											PatNum=y.CustPatNum,
											RepeatChargeNum=y.RepeatChargeNum,
											ResellerNum=x.ResellerNum,
											ClinicNum=y.ClinicNum,
											ClinicTitle=ODMethodsT.ValueIf(ODMethodsT.Coalesce(eClinics.FirstOrDefault(z => z.RegistrationKeyNum==y.RegistrationKeyNum && z.ClinicNum==y.ClinicNum)).ClinicTitle,"",y.ClinicNum==0 ? "Default Clinic" : "Clinic:"+y.ClinicNum.ToString()),
										}).OrderBy(y => y.ClinicTitle).ThenBy(y => y.Descript).ToList();
					// Sums only the kept lines; two lines of 50 and 25 give 75.
					x.TotalFee=serviceLines.Sum(y => y.ChargeAmt);
				});
			});
			return ret;
		}

		/// <summary>
		/// Validating with PatNum 0 means no existing patient is exempt, so any signup-linked key
		/// with this string blocks the insert. The new patient joins the reseller's guarantor
		/// family and super family.
		/// </summary>
		public static void AddNewCustomerForReseller(Credentials credentials,long resellerNum,long resellerPatNum,string lastName,string firstName,string regKey) {
			ValidateRegKey(0,regKey);
			Patient patientReseller=WeldaNex.Patients.GetPat(resellerPatNum);
			Patient etlPatient=new Patient();
			etlPatient.LName=lastName;
			etlPatient.FName=firstName;
			etlPatient.PriProv=7;
			etlPatient.Guarantor=patientReseller.PatNum;
			etlPatient.SuperFamily=patientReseller.SuperFamily;
			etlPatient.HasSuperBilling=true;
			etlPatient.BillingType=42;
			if(etlPatient.SuperFamily==611) {
				etlPatient.BillingCycleDay=1;
			}
			etlPatient.PatNum=WeldaNex.Patients.Insert(etlPatient,false);
			// Self-guarantorship can only be set after the insert returns the new PatNum. The copy
			// serves as the old row for Update's comparison.
			if(etlPatient.SuperFamily>0) {//set guarantor to self to be a superhead in its own family
				Patient etlPatientOld=etlPatient.Copy();
				etlPatient.Guarantor=etlPatient.PatNum;
				WeldaNex.Patients.Update(etlPatient,etlPatientOld);
			}
			// The key is stored upper-cased, starts today and is flagged as a reseller customer.
			RegistrationKeyCrud.Insert(new RegistrationKey() {PatNum=etlPatient.PatNum,RegKey=regKey.ToUpper(),DateStarted=DateTime.Today,Note="Reseller Customer",IsResellerCustomer=true });
		}
		
		/// <summary>
		/// The key is validated excluding this patient's own keys, so keeping the customer's
		/// current key is allowed.
		/// </summary>
		public static void UpdateCustomerInfo(Credentials credentials,long patNum,string lastName,string firstName,string regKey,DateTime dateRegKeyEnd) {
			ValidateRegKey(patNum,regKey);
			// Dates in year 1880 or earlier skip the service cancellation, but they are still
			// written to DateEnded below.
			if(dateRegKeyEnd.Year>1880) {
				if(dateRegKeyEnd.Date<DateTime.Today) {//Do not allow a backdated ending registration key disabling a customer
					throw new ApplicationException("Please enter an end date that is not in the past.");
				}
				DataAction.RunEServices(() => {
					// Cancels every service on the account found by this key string, effective at
					// the end date.
					ESignupClinicFPs.CancelAllServices(SignupSources.ResellerPortal,EServiceAccounts.GetByRegKeyStr(regKey),dateRegKeyEnd);
				});
			}
			// Both statements run in one call. The first renames the patients who hold the
			// upper-cased key, and the second sets DateEnded on every key belonging to patNum.
			DataCore.NonQ($@" UPDATE patient SET LName='{SOut.String(lastName) }', FName='{SOut.String(firstName) }'
				WHERE PatNum IN ( SELECT rk.PatNum FROM registrationkey rk WHERE RegKey='{SOut.String(regKey).ToUpper() }' ) ;
								UPDATE registrationkey SET DateEnded='{SOut.Date(dateRegKeyEnd) }', IsResellerCustomer=1 WHERE PatNum={SOut.Long(patNum) } ;");
		}

		public static string GenerateRegistrationKeyForCustomer(Credentials credentials,long resellerCustomerPatNum) {
			// A PatNum of 0 or less skips the check for existing keys, as when generating a key
			// before a customer exists.
			if(resellerCustomerPatNum>0) {
				RegistrationKey[] regKeyList;
				try {
					regKeyList=RegistrationKeys.GetForPatient(resellerCustomerPatNum);
				}
				catch {
					throw new Exception("Unprocessed Sign-up security issue. Please contact Support!");
				}
				if(regKeyList.Length!=0) {
					// A customer with any enabled key is refused, even if that customer also holds
					// disabled keys.
					if(regKeyList.Any(x => RegistrationKeys.KeyIsEnabled(x))) {
						throw new Exception("Only one enabled registration key is allowed per customer. Please disable the keys before creating a new one.");
					}
				}
			}
			string key;
			// New keys are drawn until one passes ValidateRegKey; "Error" is the generator's
			// failure result.
			do {
				key=SecureDentalCodes.GenerateRandKey();
				if(key=="Error") {
					throw new Exception("The registration key was not generated.  Try again.");
				}
			}while(IsRegKeyInvalid(resellerCustomerPatNum,key));
			return key;
		}
		
		/// <summary>
		/// Turns ValidateRegKey's exception into a boolean so the generation loop can retry.
		/// </summary>
		private static bool IsRegKeyInvalid(long resellerCustomerPatNum,string regKey) {
			try {
				ValidateRegKey(resellerCustomerPatNum,regKey);
			}
			catch(Exception) {
				return true;
			}
			return false;
		}

		private static void ValidateRegKey(long resellerCustomerPatNum,string regKey) {
			// Only 16-character keys are accepted.
			if(regKey.Length!=16) {
				throw new Exception("Registration key "+regKey.ToUpper()+" is not valid. Usually this is due to improper length.");
			}
			// A key counts as in use only if another patient holds it and at least one
			// eservicesignup row references that key.
			if(DataCore.GetTable($@"SELECT RegistrationKeyNum FROM registrationkey rk WHERE PatNum!={SOut.Long(resellerCustomerPatNum)} AND RegKey='{SOut.String(regKey)}'
								AND (SELECT Count(*) FROM eservicesignup s WHERE s.RegistrationKeyNum=rk.RegistrationKeyNum)>0").Rows.Count>0) {
				throw new Exception("Registration key "+regKey.ToUpper()+" is already in use by another customer.");
			}
		}

	} //End Class
} //End Namespace
