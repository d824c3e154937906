/*
 * Answers an eService setup request by dispatching on the requested method to one of three
 * builders, then stamping the result with a signup portal URL and fields echoed from the request
 * and account. The setup builder saves the client's clinic list and can fold signups, SMS clinics
 * and phones onto clinic 0 when the clinic preference switches. It then returns eService rows and
 * phone rows. The signup builder maps every cached portal signup to an output row with no phones.
 * The portal-signup builder reuses the signup builder and narrows its rows to one eService,
 * according to the account's HasClinics value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using CalmeFen.TableTypes;
using WeldaNex;
using CodeBase;

namespace CalmeFen {
	public class EServiceSetups {
		/// <summary>
		/// An unknown MethodName throws before any output exists. Otherwise each builder returns a
		/// newly built object, so the stamping after the switch always has a target.
		/// </summary>
		public static WebServiceMainHQProxy.EServiceSetup.SignupOut ProcessSignupIn(EServiceAccount account,WebServiceMainHQProxy.EServiceSetup.SignupIn signupIn,eServiceCode eService) {
			WebServiceMainHQProxy.EServiceSetup.SignupOut retVal=null;
			switch(signupIn.MethodName) {
				case WebServiceMainHQProxy.EServiceSetup.SetupMethod.GetDataFromSetup:
					retVal=GetDataFromSetup(account,signupIn);
					break;
				case WebServiceMainHQProxy.EServiceSetup.SetupMethod.GetDataFromSignup:
					retVal=GetDataFromSignup(account,signupIn);
					break;
				case WebServiceMainHQProxy.EServiceSetup.SetupMethod.GetDataFromSetupPortalSignup:
					retVal=GetDataFromSetupPortalSignup(account,signupIn,eService);
					break;
				default:
					throw new ApplicationException("Invalid type: "+signupIn.MethodName);
			}
			// The request's program version wins; when it is null or empty, the account's stored
			// version is used instead.
			retVal.SignupPortalUrl=WebServiceLanderProxy.BuildSignupPortalUrl(account.RegistrationKeyNum,signupIn.PortalPermission,signupIn.ClinicNum
				,string.IsNullOrEmpty(signupIn.ProgramVersionStr)?account.ProgramVersion:signupIn.ProgramVersionStr);
			retVal.MethodNameInt=signupIn.MethodNameInt;
			retVal.SignupPortalPermissionInt=signupIn.SignupPortalPermissionInt;
			// ListenerType always comes from the account, never from the request.
			retVal.ListenerTypeInt=(int)account.ListenerType;
			return retVal;
		}

		private static WebServiceMainHQProxy.EServiceSetup.SignupOut GetDataFromSetup(EServiceAccount account,WebServiceMainHQProxy.EServiceSetup.SignupIn signupIn) {
			// Clinics are numbered in request order starting at 1, so the third clinic in the list
			// is saved with ItemOrder 3.
			int itemOrder=1;
			//Handle the incoming list of clinics from the client, handling inserts and updates.
			signupIn.Clinics.ForEach(x => {
				EServiceClinic eServiceClinic=new EServiceClinic() {
					RegistrationKeyNum=account.RegistrationKeyNum,
					CustPatNum=account.PatNum,
					ClinicNum=x.ClinicNum,
					ClinicTitle=x.ClinicTitle,
					IsHidden=x.IsHidden,
					ItemOrder=itemOrder++
				};
				EServiceClinics.Upsert(eServiceClinic);
			});
			// The account's clinic flag is saved before any signups are read, so the cache queries
			// below see the new value.
			EServiceAccounts.UpdateHasClinics(account,signupIn.HasClinics);
			#region Signups
			//First get all of the existing signups for each clinic.  No sms phones because we get those from the subs table and phones history table
			ESignupCacheFP listSignupsFP=ESignupCacheFPs.GetSignupsForPortal(new Credentials(),account.RegistrationKeyNum,signupIn.PortalPermission);
			// This list is loaded before the merge and is changed in place by it, so the contract
			// dates and phone rows at the end reflect moved phones.
			List<SMSPhone> listPhonesActive=SMSPhones.GetAllByRegKeyNum(account.RegistrationKeyNum);
			List<SMSPhoneHistory> listPhonesInactive=SMSPhoneHistories.GetAllByRegKeyNum(account.RegistrationKeyNum);
			if(signupIn.IsSwitchClinicPref) {
				//If we're switching from multi to single, the main clinic has no clinic number.
				List<EServiceSignup> listSignups=EServiceSignups.GetByRegKeyNum(account.RegistrationKeyNum);
				// Only signups that already carry a clinic charge for themselves take part in the
				// merge.
				IEnumerable<ESignupFP> listFPSignups=listSignupsFP.ListESignupClinics.SelectMany(x => x.ListESignups.Where(y => y.HasExistingClinicChargeForSelf));
				if(!signupIn.HasClinics) {
					// Groups are sorted by ascending ClinicNum, and the first group becomes the
					// main clinic. For clinics 3 and 5, clinic 3's signups move to ClinicNum 0 and
					// clinic 5's are stopped today. isMainClinic turns true after the first group
					// even if all its signups were skipped.
					IOrderedEnumerable<IGrouping<long,ESignupFP>> groupedClicnimNums=listFPSignups.GroupBy(x => x.ClinicNum).OrderBy(x => x.Key);
					bool isMainClinic=false;
					foreach(IGrouping<long,ESignupFP> clinicNum in groupedClicnimNums) {
						foreach(ESignupFP eSignupFP in clinicNum) {
							// Cache entries without a matching stored signup are skipped.
							EServiceSignup eSignup=listSignups.FirstOrDefault(x => x.EServiceSignupNum==eSignupFP.EServiceSignupNum);
							if(eSignup==null) {
								continue;
							}
							// The same note is appended to both moved and stopped signups.
							string signupNote="Signup merged due to Switch to Multiple Clinic patient portals and existing main clinic. Automatically Generated";
							if(isMainClinic) {
								eSignup.DateTimeStop=DateTime.Today;
							}
							else {
								//Move over the SMSClinics and SMSPhones to the main (ClinicNum=0) clinic before merging the rest.
								if(listPhonesActive.Count > 0) {
									// This block runs once per signup of the first group. On later
									// passes a clinic 0 row already exists, so no second one is
									// inserted, but the phone updates and inactivations run again.
									List<SMSClinic> listClinicsForReg=SMSClinics.GetAllByRegKeyNum(new List<long>() { account.RegistrationKeyNum });
									//If we don't already have a main clinic then we need t make one.
									if(listClinicsForReg.FirstOrDefault(x => x.ClinicNum==0)==null) {
										//Prefer one already attached to the now-main clinic.
										SMSClinic clinicToCopy=listClinicsForReg.FirstOrDefault(x => x.ClinicNum==eSignup.ClinicNum);
										//If that doesn't exist then copy the first SMSClinic for this reg key.
										if(clinicToCopy==null) {
											// Falls back to any SMS clinic that is not the main
											// one.
											clinicToCopy=listClinicsForReg.FirstOrDefault(x => x.ClinicNum!=0);
										}
										//In case we don't have a SMSClinic for a sub, make a main one so we still have activation bool, limits, references to SMS datetimes, etc.
										if(clinicToCopy!=null) {
											// The clone keeps the copied clinic's settings and
											// only takes ClinicNum 0.
											SMSClinic sMSClinic=clinicToCopy.Clone();
											sMSClinic.ClinicNum=0;
											SMSClinics.Insert(sMSClinic);
										}
									}
									// Every active phone is reassigned to the main clinic and
									// saved.
									listPhonesActive.ForEach(x => {
										x.ClinicNum=0;
										SMSPhones.Update(x);
									});
									// Re-read so the newly inserted clinic 0 row is known. Every
									// non-main SMS clinic is then inactivated with the merge note.
									List<SMSClinic> listClinicsForRegMain=SMSClinics.GetAllByRegKeyNum(new List<long>() { account.RegistrationKeyNum });
									listClinicsForRegMain.Where(x => x.ClinicNum!=0).ForEach(x => SMSClinics.InactivateClinic(account.RegistrationKeyNum,x.ClinicNum,signupNote,DateTime.Now));
								}
								eSignup.ClinicNum=0;
							}
							eSignup.Notes+=signupNote;
							eSignup.SignupSource=SignupSources.HqWebService;
							EServiceSignups.Update(eSignup);
						}
						isMainClinic=true;
					}
				}
				// A commlog is written on every preference switch, in either direction. "Not " is
				// added when the account no longer has clinics.
				DataAction.RunCustomers(() => {
					Commlog commlogMsg=new Commlog() {
						PatNum=account.PatNum,
						SentOrReceived=CommSentOrReceived.Neither,
						CommDateTime=DateTime.Now,
						CommType=Commlogs.GetTypeAuto(CommItemTypeAuto.WEB),
						Mode_=CommItemMode.None,
						Note="Merged Mobile/Text and Web Apps due to Switch to "+(signupIn.HasClinics ? "" : "Not ")+"Multiple Clinic",
						UserNum=Security.CurUser.UserNum
					};
					Commlogs.Insert(commlogMsg);
				});
				//Update ListFPSignups to reflect the new ClinicNums of the signups.
				listSignupsFP=ESignupCacheFPs.GetSignupsForPortal(new Credentials(),account.RegistrationKeyNum,signupIn.PortalPermission);
			}
			#endregion Signups
			// Maps each clinic to its earliest activation time across active and historical
			// phones. If a clinic has an active phone and an older inactive one, the older
			// activation is used. Union drops pairs whose clinic and time are equal.
			Dictionary<long,DateTime> dictSmsContractDateByClinicNum=listPhonesActive
				.Select(x => new { x.ClinicNum,x.DateTimeActivated })
				.Union(listPhonesInactive
					.Select(x => new { x.ClinicNum,x.DateTimeActivated }))
				.OrderBy(x => x.ClinicNum)
				.ThenBy(x => x.DateTimeActivated)
				.GroupBy(x => x.ClinicNum)
				//.First() in each group.
				.ToDictionary(x => x.Key, x => x.First().DateTimeActivated);
			// SMS signups become SMS rows carrying the clinic's monthly limit, country code and
			// contract date, or DateTime.MinValue when the clinic has no phone. Other signups also
			// count as enabled through the account's portal or web forms flags. Active phones are
			// reported as activated, with an empty reason and a computed primary flag. Historical
			// phones are never primary.
			return new WebServiceMainHQProxy.EServiceSetup.SignupOut() {
				HasClinics=listSignupsFP.HasClinics,
				EServices=listSignupsFP.ListESignupClinics.SelectMany(x => x.ListESignups.Where(y => y.EService==eServiceCode.SmsText),
					(clinic,signup) => new WebServiceMainHQProxy.EServiceSetup.SignupOut.SignupOutSms() {
						ClinicNum=clinic.ClinicNum,
						IsEnabled=signup.HasValidChargeForSelf,
						EServiceCodeInt=(int)signup.EService,
						HostedUrl=signup.HostedUrl,
						MonthlySmsLimit=clinic.SmsMonthlyLimit,
						CountryCode=clinic.CountryCode.ToString(),
						SmsContractDate=dictSmsContractDateByClinicNum.ContainsKey(clinic.ClinicNum) ? dictSmsContractDateByClinicNum[clinic.ClinicNum] : DateTime.MinValue
					})
					.Cast<WebServiceMainHQProxy.EServiceSetup.SignupOut.SignupOutEService>().Union(
					listSignupsFP.ListESignupClinics.SelectMany(x => x.ListESignups.Where(y => y.EService!=eServiceCode.SmsText)
					.Select(y => new WebServiceMainHQProxy.EServiceSetup.SignupOut.SignupOutEService() {
						ClinicNum=x.ClinicNum,
						IsEnabled=y.HasValidChargeForSelf || (y.EService==eServiceCode.PatientPortal && account.IsPatientPortalEnabled) || (y.EService==eServiceCode.WebForms && account.IsWebFormsEnabled),
						EServiceCodeInt=(int)y.EService,
						HostedUrl=y.HostedUrl,
						HostedUrlPayment=y.HostedUrlPayment
					}))).ToList(),
				Phones=listPhonesActive.Select(x => new WebServiceMainHQProxy.EServiceSetup.SignupOut.SignupOutPhone() { 
					ClinicNum=x.ClinicNum,
					CountryCode=x.CountryCode,
					DateTimeActive=x.DateTimeActivated,
					DateTimeInactive=DateTime.MinValue,
					InactiveCode="",
					PhoneNumber=x.VLN,
					IsActivated=true,
					IsPrimary=SMSPhones.IsPrimaryPhone(x,listPhonesActive)
				})
				.Union(listPhonesInactive.Select(x => new WebServiceMainHQProxy.EServiceSetup.SignupOut.SignupOutPhone() {
					ClinicNum=x.ClinicNum,
					CountryCode=x.CountryCode,
					DateTimeActive=x.DateTimeActivated,
					DateTimeInactive=x.DateTimeDisabled,
					InactiveCode=x.Reason,
					PhoneNumber=x.VLN,
					IsActivated=false,
					IsPrimary=false
				})).ToList()
			};
		}

		private static WebServiceMainHQProxy.EServiceSetup.SignupOut GetDataFromSetupPortalSignup(EServiceAccount account,WebServiceMainHQProxy.EServiceSetup.SignupIn signupIn,eServiceCode eService) {
			// This changes the request's own clinic list, which the filtering below then relies
			// on.
			if(!signupIn.HasClinics) {
				//Add a main clinic if we come down this path and don't already have one.
				if(!signupIn.Clinics.Any(x => x.ClinicNum==0)) {
					signupIn.Clinics.Add(new WebServiceMainHQProxy.EServiceSetup.SignupIn.ClinicLiteIn() {
						ClinicNum=0
					});
				}
			}
			// The signup builder returns no phones, so this path never reports any.
			WebServiceMainHQProxy.EServiceSetup.SignupOut retVal=GetDataFromSignup(account,signupIn);
			//Since we know the EServiceCode, remove everything else and send back what was changed
			retVal.EServices=retVal.EServices.FindAll(x => x.EService==eService).FindAll(x => x.IsEnabled);
			// The decision uses the account's stored clinic flag, not the request's.
			switch(account.HasClinics) {
				case YN.Unknown:
					// Unknown: with no enabled clinic 0 row, nothing is returned. Otherwise every
					// requested clinic gets an enabled row with a freshly built lander URL.
					if(retVal.EServices.FirstOrDefault(x => x.ClinicNum==0)==null) {
						retVal.EServices.Clear();
						break;
					}
					retVal.EServices=signupIn.Clinics.Select(x => new WebServiceMainHQProxy.EServiceSetup.SignupOut.SignupOutEService() { 
						ClinicNum=x.ClinicNum, 
						IsEnabled=true, 
						EServiceCodeInt=(int)eService, 
						HostedUrl=WebServiceLanderProxy.BuildWebLanderUrl(account.RegistrationKeyNum,eService,false,x.ClinicNum,-1,"Signup")
					}).ToList();
					break;
				case YN.Yes:
					// Yes: keeps rows for non-main clinics that the request listed.
					retVal.EServices=retVal.EServices.FindAll(x => x.ClinicNum!=0).FindAll(x => signupIn.Clinics.Any(y => y.ClinicNum==x.ClinicNum));
					break;
				case YN.No:
					// No: keeps only the clinic 0 row, which survives when the request had no
					// clinics because clinic 0 was added to its list above.
					retVal.EServices=retVal.EServices.FindAll(x => x.ClinicNum==0).FindAll(x => signupIn.Clinics.Any(y => y.ClinicNum==x.ClinicNum));
					break;
				default:
					// Any other stored value is rejected.
					throw new ApplicationException("Invalid YN type: "+account.HasClinics.ToString());
			}
			return retVal;
		}

		/// <summary>
		/// Produces one row per signup per clinic. Unlike the setup builder, it leaves
		/// HostedUrlPayment unset and does not give SMS signups their own row type.
		/// </summary>
		private static WebServiceMainHQProxy.EServiceSetup.SignupOut GetDataFromSignup(EServiceAccount account,WebServiceMainHQProxy.EServiceSetup.SignupIn signupIn) {
			//First get all of the existing signups for each clinic.  No sms phones because we get those from the subs table and phones history table
			ESignupCacheFP listSignupsFP=ESignupCacheFPs.GetSignupsForPortal(new Credentials(),account.RegistrationKeyNum,signupIn.PortalPermission);
			return new WebServiceMainHQProxy.EServiceSetup.SignupOut() {
				HasClinics=listSignupsFP.HasClinics,
				EServices=listSignupsFP.ListESignupClinics.SelectMany(x => x.ListESignups,(x,y) => new WebServiceMainHQProxy.EServiceSetup.SignupOut.SignupOutEService() {
					ClinicNum=x.ClinicNum,
					IsEnabled=y.HasValidChargeForSelf || (y.EService==eServiceCode.PatientPortal && account.IsPatientPortalEnabled) || (y.EService==eServiceCode.WebForms && account.IsWebFormsEnabled),
					EServiceCodeInt=(int)y.EService,
					HostedUrl=y.HostedUrl
				}).ToList(),
				Phones=new List<WebServiceMainHQProxy.EServiceSetup.SignupOut.SignupOutPhone>()
			};
		}
	}
}
