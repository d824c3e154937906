using System;
using System.Collections.Generic;
using System.Linq;
using CodeBase;
using WeldaNex;
using ODCrypt;
using CalmeFen.Nexmo;
using CalmeFen.TableTypes;
using ODXamBusiness;
using CalmeFen.Zipwhip;

namespace CalmeFen {
	public partial class ESignupCacheFPs {
		public static ESignupCacheFP GetSignupsForPortal(Credentials credentials,long registrationKeyNum,SignupPortalPermission permission) {
			return DataAction.GetT<ESignupCacheFP>(() => {
				PreferenceHQs.RefreshCache();
				EServiceAccount eAccount=EServiceAccounts.GetByRegKeyNum(registrationKeyNum);
				if(eAccount==null) {
					throw new Exception("Error, no E-Services account found.");
				}
				Patient pat=DataAction.GetT<Patient>(() => {
					return WeldaNex.Patients.GetPat(eAccount.PatNum);
				},ConnectionNames.customers);
				if(pat==null) {
					throw new Exception("Error, no Customer Patient account found.");
				}
				int daysInMonth=DateTime.DaysInMonth(DateTime.Today.Year,DateTime.Today.Month);
				DateTime dateNextBill=new DateTime(DateTime.Today.Year,DateTime.Today.Month,Math.Min(daysInMonth,pat.BillingCycleDay));
				if(dateNextBill <= DateTime.Today) {
					dateNextBill=dateNextBill.AddMonths(1);
					daysInMonth=DateTime.DaysInMonth(dateNextBill.Year,dateNextBill.Month);
					dateNextBill=new DateTime(dateNextBill.Year,dateNextBill.Month,Math.Min(daysInMonth,pat.BillingCycleDay));
				}
				EServiceClinics.InsertIfNotExists(eAccount,0);//If eAccount has never been ran to completion then adds default hq clinic num row in the database.
				List<EServiceClinic> listEClinics=(EServiceClinics.GetByRegKeyNum(registrationKeyNum)
					.OrderBy(x => x.ItemOrder)
					.ThenBy(x => x.ClinicNum)).ToList();
				List<SMSRate> listSMSRates=SMSRates.GetAll();
				ESignupCacheFP cachePortal=new ESignupCacheFP() {
					HasClinics=(eAccount.HasClinics==YN.Yes),
					IsForeign=eAccount.IsForeign,
					ProgramVersion=eAccount.ProgramVersion,
					LastHeartbeat=eAccount.DateTimeLastHeartbeatAny,
					ListenerType=eAccount.ListenerType,
					Legacy=eAccount.Legacy,
					ListESignupClinics=listEClinics.Select(x => ESignupClinicFPs.GetSignupsForPortal(eAccount,x)).ToList(),
					RegistrationKeyNum=registrationKeyNum,
					IsResellerCustomer=eAccount.IsResellerCustomer,
					PermissionLevel=permission,
					IsOnSupport=(eAccount.DateDisabled.Year<1880 && //If not permanently disabled.
							eAccount.DateStarted.Year>1880 && eAccount.DateStarted<=DateTime.Today && //If started (happens immediately after signup).
							(eAccount.DateEnded.Year<1880 || eAccount.DateEnded>DateTime.Today)), //If not past due.
					//Sometimes listSMSRates will include a country code that cannot be supported at the time of signup, filter them out.
					CountryCodesAllowed=(listSMSRates
						.Select(x => new { Rate = x,CountryCode = NexmoAPI.ConvertStringCountryCode(x.CountryCode,throwException:false) })
						.Where(x => NexmoAPI.IsCountryCodeSupported(x.CountryCode))
						.OrderBy(x => x.CountryCode!=ISO31661.US) //Optically force US to the front of the list.
						.ThenBy(x => x.CountryCode.ToString()) //But order the rest alphabetically.
						.Select(x => new CountryCodeFP() {
							CountryCode=x.CountryCode,
							Desc=GetCountryInfo(x.CountryCode,x.Rate,eAccount),
						}).ToList()),
					DateNextBill=dateNextBill,
				};
				if(cachePortal.HasClinics) {//Mimics logic in Signup Portal.
					cachePortal.HasOrphanedEServices=(cachePortal.ListESignupClinics
						.Where(x => x.ClinicNum==0)
						.SelectMany(x => x.ListESignups)
						.Where(x => x.HasExistingClinicChargeForSelf && !(new SignupStatuses[] { SignupStatuses.Inactive,SignupStatuses.PendingStop }.Contains(x.SignupStatus)))
						.Any());
				}
				if(eAccount.SuperFamily==30523 && permission!=SignupPortalPermission.Accounting) {//Elevate to admin when they need to remove orphaned texting clinic charge accounts that exist.
					if(cachePortal.ListESignupClinics.SelectMany(x => x.ListESignups).Where(x=>x.HasExistingClinicChargeForSelf).Any()) {
						cachePortal.PermissionLevel=SignupPortalPermission.Admin;
					}
				}
				return cachePortal;
			},ConnectionNames.eservices);
		}

		private static string GetCountryInfo(ISO31661 countryCode,SMSRate rate,EServiceAccount eAccount) {
			float charge=rate.MsgChargeUSD+rate.MsgSurchargeUSD;
			if(countryCode==ISO31661.US && (!eAccount.MsgChargeUSDOverride.IsEqual(-1))) {
				charge=eAccount.MsgChargeUSDOverride;
			}
			return countryCode.GetDescription(true) +
				"  $" + charge.ToString((charge.HasPartialCent() ? eServiceDecimalFormat : eServiceCentFormat)) + " per msg";
		}

		public static ESignupCacheFP UpsertSignupsFromPortal(Credentials credentials,ESignupCacheFP cachePortal,SignupSources signupSource) {
			return DataAction.GetT<ESignupCacheFP>(() => {
				ESignupCacheFP cTXP=ESignupCacheFPs.GetSignupsForPortal(credentials,cachePortal.RegistrationKeyNum,cachePortal.PermissionLevel);
				PreferenceHQs.RefreshCache();
				EServiceAccount eAccount=GetEAccount(cachePortal);
				//Assign phone numbers first that need to be assigned.
				string commStr="";
				ESignupClinicFPs.AssignNewPhones(cachePortal.ListESignupClinics,eAccount,out commStr);
				foreach(ESignupClinicFP clinic in cachePortal.ListESignupClinics) {
					SMSVendor vendor=SMSVendor.Zipwhip;//A valid eServices clinic will have a phone number by now, which means texting vendor will be set by AssignNewPhones above.
					ESignupClinicFP clinicGot = cTXP.ListESignupClinics.FirstOrDefault(x => x.ClinicNum==clinic.ClinicNum);
					if(clinicGot != null) {
						vendor=clinicGot.TextingVendor;
					}
					ESignupClinicFPs.UpsertSignupsFromPortal(eAccount,clinic,signupSource,vendor);
				}
				EServiceAccount eAccountNew=eAccount.Copy();
				eAccountNew.Legacy=(eAccount.ODVersion<new Version(17,1)) ? EServiceLegacy.IsLegacyCustomer : EServiceLegacy.NotLegacyCustomer;
				EServiceAccounts.Update(eAccountNew,eAccount);
				ESignupCacheFP cPortalAfter=ESignupCacheFPs.GetSignupsForPortal(credentials,cachePortal.RegistrationKeyNum,cachePortal.PermissionLevel);
				foreach(ESignupClinicFP clinicBefore in cTXP.ListESignupClinics) {
					ESignupClinicFP clinicAfter=cPortalAfter.ListESignupClinics.FirstOrDefault(x => x.ClinicNum==clinicBefore.ClinicNum);
					foreach(ESignupFP signupBefore in clinicBefore.ListESignups) {
						ESignupFP signupAfter=clinicAfter.ListESignups.FirstOrDefault(x => x.EService==signupBefore.EService);
						if(signupBefore.SignupStatus==signupAfter.SignupStatus) {
							continue;
						}
						if(signupBefore.SignupStatus==SignupStatuses.Active && 
							(signupAfter.SignupStatus==SignupStatuses.PendingStop || signupAfter.SignupStatus==SignupStatuses.Inactive)) {
							commStr+="Disabled "+signupBefore.EService.ToString()+" for location: "+clinicBefore.Abbr+Environment.NewLine;
						}
						else if((signupBefore.SignupStatus==SignupStatuses.Inactive || signupBefore.SignupStatus==SignupStatuses.PendingStop) && signupAfter.SignupStatus==SignupStatuses.Active) {
							commStr+="Enabled "+signupBefore.EService.ToString()+" for location: "+clinicBefore.Abbr+Environment.NewLine;
						}
					}
				}
				if(!String.IsNullOrWhiteSpace(commStr)) {//the commStr is always blank if not using clinics, or if no changes were made.
					commStr="Signup Portal Changes, Signup Source: "+signupSource.ToString()+Environment.NewLine+commStr;
					DataAction.RunCustomers(() => {
						Commlogs.Insert(
							new Commlog {
								PatNum=eAccount.PatNum,
								SentOrReceived=CommSentOrReceived.Neither,
								CommDateTime=DateTime.Now,
								CommType=Commlogs.GetTypeAuto(CommItemTypeAuto.MISC),
								Mode_=CommItemMode.None,
								Note=commStr,
								UserNum=Security.CurUser.UserNum,
							}
						);
					});
				}
				return cPortalAfter;
			},ConnectionNames.eservices);
		}

		private static EServiceAccount GetEAccount(ESignupCacheFP cachePortal) {
			EServiceAccount eAccount=EServiceAccounts.GetByRegKeyNum(cachePortal.RegistrationKeyNum);
			if(eAccount==null) {
				throw new Exception("Error, no E-Services account found.");
			}
			if(!cachePortal.IsOnSupport) {
				//Make sure a user doesn't sneak in a signup that we haven't validated and verified they're allowed to do.
				bool anyModifiedSignups=cachePortal.ListESignupClinics
					.SelectMany(x => x.ListESignups)
					.Where(x => x.IsModified && x.IsSignupDesired)
					.Any();
				if(anyModifiedSignups) {
					throw new Exception("Error, you account is disabled so you are not allowed to add any E-Services signups until your account is enabled.");
				}
			}
			if(eAccount.ODVersion.Major==0) {
				throw new Exception("Error, corrupt version number.");
			}
			if(eAccount.DateTimeLastHeartbeatAny.Year<1880) {
				//This will remind developers that they need to update the Date previously stored by the EServiceListener.
				//If you are a developer then you can change this registration key's DateTimeLastHeartbeatAny to trick this check into not blocking you.
				throw new Exception("Error, a date is corrupt, please contact support.");
			}
			return eAccount;
		}

		public static ProvisionEligibilityResponse IsEligibleForProvision(Credentials credentials,string phoneNumber,string clinicCountryCode) {
			SMSRate rate=SMSRates.GetByCountryCode(clinicCountryCode);
			if(rate==null || rate.ZipwhipMonthlyChargeUSD.IsZero()) {//Provisioning numbers are free and do not require an entry in the SMSRate table.
				return new ProvisionEligibilityResponse {
					IsEligible=false,
					StatusCode=0,
					Description="There are no rates entered for the country code on this clinic. Please enter a valid texting rate for the clinic.",
				};
			}
			try {
				return ZipwhipWrapper.APIInstance.IsEligibleForProvision(phoneNumber);
			}
			catch(Exception ex) {
				Logger.WriteException(ex,"Error attempting to create Zipwhip user.");
				return new ProvisionEligibilityResponse {
					IsEligible=false,
					StatusCode=0,
					Description="Error communicating with eligibility server. Cannot confirm eligibility for the provision.",
				};
			}
		}

		public static List<string> GetPossibleNumbers(Credentials credentials,string areaCode,List<string> listNumbersToExclude,ISO31661 countryCode) {
			if(!countryCode.In(ISO31661.US,ISO31661.CA)) {//Deny passing through only supported country codes.
				throw new Exception("Unexpected country code passed in.");
			}
			//Nexmo API does not filter out numbers that have already been purchased so we will do that ourselves.
			//We always return 5 at a time if they are available, we will make up to 2 API calls if we get back less than 5 until we have exhausted all options.
			NumberSearchResponse response=NexmoAPI.NumberSearch(countryCode,areaCode,listNumbersToExclude);
			List<string> listPossibleNumbers=response.numbers.Take(5).Select(x => x.msisdn).ToList();
			if(listPossibleNumbers.Count<5) {
				response=NexmoAPI.NumberSearch(countryCode,"",listNumbersToExclude);
				listPossibleNumbers.AddRange(response.numbers.Take(5-listPossibleNumbers.Count).Select(x => x.msisdn));
				//Obviously this last "NexmoAPI.NumberSearch" could still have resulted in less than 5 matches, 
				//in this case the UI needs to inform that no other matches are available.
			}
			return listPossibleNumbers;
		}

		public static EClipboard2FactorAuthFP GetEClipboard2FactorCode(Credentials credentials,EClipboard2FactorAuthFP authIn) {
			MobileAppClinics.VerifyUnique(credentials.Username,authIn);
			EClipboard2FactorAuthFP authFP=authIn.Copy();
			authFP.AuthCodeEmail=ShortGuidHQ.GenerateVerificationCode();
			authFP.AuthMessageEmail="Verification Code: "+authIn.Email;
			MobileAppClinics.SendCodeToAuthMethod(TwoFactorMethod.Email,authFP.AuthCodeEmail,authIn.Email);
			if(!string.IsNullOrEmpty(authIn.PhoneNumber)){
				authFP.AuthCodePhone=ShortGuidHQ.GenerateVerificationCode();
				authFP.AuthMessagePhone = "Verification Code: "+authIn.PhoneNumber;
				MobileAppClinics.SendCodeToAuthMethod(TwoFactorMethod.SMS,authFP.AuthCodePhone,authIn.PhoneNumber);
			}
			return authFP;
		}

		public static void UpdateSmsMonthlyLimitAmt(Credentials credentials,long regKeyNum,float smsLimitAmt) {
			DataAction.RunEServices(() => {
				List<long> listRegKeyNums=new List<long>() { regKeyNum };
				List<SMSClinic> listClinicsUpdated=SMSClinics.GetAllByRegKeyNum(listRegKeyNums);
				foreach(SMSClinic smsClin in listClinicsUpdated) {
					SMSClinic smsClinOld=smsClin.Clone();
					smsClin.SmsMonthlyLimit=smsLimitAmt;
					SMSClinics.Update(smsClin,smsClinOld);
				}
			});
		}

		public static void UpsertEClipboardAccount(Credentials credentials,EClipboard2FactorAuthFP authIn) {
			EServiceAccount eAccount=MobileAppClinics.VerifyUnique(credentials.Username,authIn);
			MobileAppClinic mobileAppClinic=new MobileAppClinic {
				RegistrationKeyNum=authIn.RegKeyNum,
				ClinicNum=authIn.ClinicNum,
				CustPatNum=eAccount.PatNum,
				Username=credentials.Username,
				PasswordHashed=credentials.GetPasswordEncrypted(),
				TwoFactorEmail=authIn.Email,
				TwoFactorPhoneNumber=authIn.PhoneNumber,
			};
			MobileAppClinics.Insert(mobileAppClinic);
		}
	}
}
