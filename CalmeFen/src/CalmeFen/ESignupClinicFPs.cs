using DentalCodes;
using CodeBase;
using WeldaNex;
using CalmeFen;
using CalmeFen.Nexmo;
using CalmeFen.TableTypes;
using CalmeFen.Zipwhip;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace CalmeFen {
	///<summary>eSignupFPs are constructed from and inserted into new eServiceSignup entries.</summary>
	public class ESignupClinicFPs {
		///<summary>Do not allow the SMS Text messages monthly limit to be less than $1.00 USD.</summary>
		private static float CLINIC_MONTHLY_LIMIT_MIN=1.0F;

		#region Get Methods

		///<summary>Builds a list of ESignupFPs from the database for the eClinic passed in.  Also returns the SMS monthly limit and the EClipboard authorization, if any.  Also returns the SMS Text Messaging vendor the eClinic uses (Nexmo unless the eClinic has an active Zipwhip number).</summary>
		public static ESignupClinicFP GetSignupsForPortal(EServiceAccount eAccount,EServiceClinic eClinic) {
			if(eClinic==null) {
				throw new ApplicationException("eClinic is null. There needs to be an eClinic from the database.(ESignupClinicFPs.GetSignupsForPortal)");
			}
			List<EServiceSignup> listSignupsForRegKey=null;
			List<RepeatCharge> listRepeatChargesForPatNum=null;
			ESignupFPs.GetSignupsFromDb(eAccount,out listSignupsForRegKey,out listRepeatChargesForPatNum);
			// Without an SMS clinic row, a blank one supplies the default country code and monthly
			// limit.
			SMSClinic clinic=DataAction.GetT(()=>SMSClinics.GetByRegKeyAndClinic(eAccount.RegistrationKeyNum,eClinic.ClinicNum)??new SMSClinic());
			ESignupClinicFP eSignupClinicFP=DataAction.GetT(()=>new ESignupClinicFP {
				RegistrationKeyNum=eAccount.RegistrationKeyNum,
				Abbr=string.IsNullOrEmpty(eClinic.ClinicTitle) ? "Clinic #"+eClinic.ClinicNum.ToString() : eClinic.ClinicTitle,
				ClinicNum=eClinic.ClinicNum,
				CountryCode=Nexmo.NexmoAPI.ConvertStringCountryCode(clinic.CountryCode,includePlus:false),
				SmsMonthlyLimit=clinic.SmsMonthlyLimit,
				ListESignups=ESignupFPs.GetSignupsLite(eAccount,eClinic,listSignupsForRegKey,listRepeatChargesForPatNum),
				EClipboardAuth=EClipboard2FactorAuthFPs.GetOne(eAccount.RegistrationKeyNum,eClinic.ClinicNum)
			});
			List<SMSPhone> listVlnsForClinic=DataAction.GetEServices(()=>SMSPhones.GetAllByRegKeyClinic(eAccount.RegistrationKeyNum,eClinic.ClinicNum));
			//Default to Nexmo unless this clinic has a Zipwhip number that is not pending deletion.
			eSignupClinicFP.TextingVendor=SMSVendor.Nexmo;
			if(listVlnsForClinic.Count > 0) {
				// A Zipwhip number pending deletion does not switch the vendor, but it can still
				// be shown as the Zipwhip number below.
				if(listVlnsForClinic.Any(x => x.VendorPlatform==SMSVendor.Zipwhip && !x.ProvisionStatus.HasFlag(ProvisionStat.PendingDelete))) {
					//If there is a zipwhip then use zipwhip
					eSignupClinicFP.TextingVendor=SMSVendor.Zipwhip;
				}
			}
			SMSPhone smsPhoneZip=listVlnsForClinic.FirstOrDefault(x => x.VendorPlatform==SMSVendor.Zipwhip);
			eSignupClinicFP.ZipwhipPhoneNumber=smsPhoneZip != null ? smsPhoneZip.VLN : "";
			eSignupClinicFP.ZipwhipNotification="";
			if(smsPhoneZip != null) {
				// Flags are tested in this order, so a number that is both provision pending and
				// verification pending gets the provisioning message.
				if(smsPhoneZip.ProvisionStatus.HasFlag(ProvisionStat.ProvisionPending)) {
					eSignupClinicFP.ZipwhipNotification="On approval Zipwhip will assign a new phone number to this Registration Key and clinic. The Nexmo phone number will be removed in two business days after the new phone number is assigned.";
				}
				else if(smsPhoneZip.ProvisionStatus.HasFlag(ProvisionStat.VerificationPending)) {
					eSignupClinicFP.ZipwhipNotification="If desired, a new direct phone number for text messaging to American numbers can be requested on approval from Zipwhip. There is no charge over and above the Major Texting monthly fee. Going from Major Texting to a direct Zipwhip phone number requires preapproval by Zipwhip, vetting of the Patient contact consents you already have generated compliance exposure, and payment of a contractual fee to Contoso.";
				}
			}
			// The oldest activated Nexmo number is shown, or an empty string when there is none.
			eSignupClinicFP.NexmoPhoneNumber=(listVlnsForClinic.Where(x => x.VendorPlatform==SMSVendor.Nexmo).OrderBy(x => x.DateTimeActivated)?.FirstOrDefault()?.VLN)??"";
			return eSignupClinicFP;
		}

		#endregion

		///<summary>Inserts or updates the EServiceSignup records for this registration key and clinic, upserting the repeat charges needed for those eServices as necessary. Also inserts or updates the SMSAccount, SMSClinic, and/or SMSPhone tables.</summary>
		public static void UpsertSignupsFromPortal(EServiceAccount eAccount,ESignupClinicFP clinicFP,SignupSources signupSource,SMSVendor textingVendorBefore,DateDefaultToday dateStop=default(DateDefaultToday)) {
			ESignupClinicFPs.UpsertArgs argsServices=UpsertArgs.Get(eAccount,clinicFP.ClinicNum,clinicFP,textingVendorBefore);
			
			//Move the Bundle signup to the front when it is being canceled or has no existing charge for this clinic, otherwise to the end.
			Func<List<ESignupFP>,List<ESignupFP>> sortTextingVendorFirst=(signups => {
				int indOfVendor=signups.FindIndex(x => x.EService==eServiceCode.Bundle);
				if(indOfVendor < 0) {//The Bundle is not in the list.
					return signups;
				}
				List<ESignupFP> listFinalSorted=new List<ESignupFP>(signups);
				ESignupFP textingSignup=listFinalSorted[indOfVendor];
				listFinalSorted.RemoveAt(indOfVendor);
				if((textingSignup.IsModified && textingSignup.IsSignupDesired==false) ||
					(!textingSignup.IsModified && !textingSignup.HasExistingClinicChargeForSelf)) 
				{
					listFinalSorted.Insert(0,textingSignup);
				}
				else {
					listFinalSorted.Add(textingSignup);
				}
				return listFinalSorted;
			});
			Action<ESignupFP> checkClinicNumIs0=(eSignupFP => {
				switch(eSignupFP.EService) {
					case eServiceCode.Texting:
					case eServiceCode.ConfirmationRequest:
					case eServiceCode.Bundle:
						if(eSignupFP.ClinicNum < 0) {
							throw new Exception("Signups for EServices Texting, ConfirmationRequest, and/or ProsperbaseBundle must be clinicNum 0.");
						}
						break;
				}
			});

			//Validates the account, activates the SMS clinic and its phone numbers, and returns the monthly VLN charge.
			Func<float> funcSignupSms=new Func<float>(() => {
				if(argsServices.EAccount.IsOnlyForTesting) {//validate that this reg key will actually be able to turn on
					throw new ApplicationException("Sorry, this account is for testing only and is not allowed to sign up for the service you have selected. "+
						"Please perform this action on the customer's actual account.");
				}
				if(argsServices.EAccount.IsFreeVersion) {
					throw new ApplicationException("Sorry, this account is a free version and is not allowed to sign up for the service you have selected. "+
						"Please perform this action on the customer's actual account.");
				}
				if(clinicFP.SmsMonthlyLimit < CLINIC_MONTHLY_LIMIT_MIN) {//validate that we're not allowing a monthly limit of $0.00
					throw new ApplicationException(String.Format("This account's monthly limit for text messages has been automatically set to the "
						+"minimum amount allowed, which is {0} USD. Please email Contoso Billing and have the monthly limit increased."
						,CLINIC_MONTHLY_LIMIT_MIN.ToString("c",new CultureInfo("en-US"))));
				}
				SMSAccount account=SMSAccounts.GetOneByRegKeyNum(argsServices.EAccount.RegistrationKeyNum);
				if(account==null) {
					account=new SMSAccount() { CustPatNum=argsServices.EAccount.PatNum, RegistrationKeyNum=argsServices.EAccount.RegistrationKeyNum };
					account.SMSAccountNum=SMSAccounts.Insert(account);
				}
				// Years after 1880 are treated as a set date. Earlier years stand for an unset
				// date.
				if(account.DateInactive.Year > 1880) {
					throw new ApplicationException("This account is no longer allowed to sign up for text messaging service.");
				}
				List<SMSPhone> listPhonesAll=SMSPhones.GetAllByRegKeyNum(account.RegistrationKeyNum);
				List<SMSPhone> listPhonesForClinic=listPhonesAll
					.FindAll(x => x.ClinicNum==argsServices.EClinic.ClinicNum)
					.OrderBy(x => x.DateTimeActivated).ToList();
				//if we couldn't find anything, then we want to look for the Practice number, 0
				if(listPhonesForClinic.Count==0 && argsServices.EClinic.ClinicNum > 0) {
					listPhonesForClinic=listPhonesAll.FindAll(x => x.ClinicNum==0).OrderBy(x => x.DateTimeActivated).ToList();
				}
				//if we still haven't found anything yet, then we want to look for the phone numbers of the lowest non-negative clinicNum.
				if(listPhonesForClinic.Count == 0 && argsServices.EClinic.ClinicNum == 0) {
					// With no non-negative clinic, FirstOrDefault yields 0, so the search matches
					// clinic 0 again and finds nothing.
					long minClinicNum=listPhonesAll.FindAll(x => x.ClinicNum>-1).Select(x => x.ClinicNum).OrderBy(y => y).FirstOrDefault();
					listPhonesForClinic=listPhonesAll.FindAll(x => x.ClinicNum==minClinicNum).OrderBy(x => x.DateTimeActivated).ToList();
				}
				//finally we want to grab the oldest phone number that hasn't been assigned to a clinic yet.
				if(listPhonesForClinic.Count==0) {
					listPhonesForClinic=listPhonesAll.FindAll(x => x.ClinicNum==-1).OrderBy(x => x.DateTimeActivated).Take(1).ToList();
				}
				ISO31661 countryCode=ISO31661.Invalid;
				// With no phone found, the submitted country code is used. Otherwise the country
				// code of the oldest matching phone is used.
				if(listPhonesForClinic.Count == 0) {
					countryCode=clinicFP.CountryCode;//country code unchanged
				}
				else {
					countryCode=NexmoAPI.ConvertStringCountryCode(listPhonesForClinic.First().CountryCode);
				}
				bool isZipwhip=(clinicFP.TextingVendor==SMSVendor.Zipwhip);
				if(!isZipwhip && !NexmoAPI.IsCountryCodeSupported(countryCode)) {//throw an exception because this country code isn't supported
					throw new ApplicationException("Nexmo SMS Texting does not support the following country code: "+countryCode);
				}
				SMSRate smsRate=SMSRates.GetByCountryCode(countryCode.ToString());
				if(smsRate==null) {
					throw new ApplicationException("Unexpected error: Cannot find SMS monthly texting rate for this country code: "+countryCode.ToString());
				}
				// A zero rate for the active vendor counts as an unset rate.
				if((isZipwhip && smsRate.ZipwhipMonthlyChargeUSD.IsZero())
					|| (!isZipwhip && smsRate.VlnMonthlyChargeUSD.IsZero())) 
				{
					throw new ApplicationException("Samsara rates have not been set for this country code: "+countryCode.ToString());
				}
				SMSClinic clinic=SMSClinics.GetByRegKeyAndClinic(argsServices.EAccount.RegistrationKeyNum,argsServices.EClinic.ClinicNum);
				if(clinic==null) {
					clinic=new SMSClinic() { ClinicNum=argsServices.EClinic.ClinicNum,DateTimeInitial=DateTime.Now, 
						RegistrationKeyNum=argsServices.EAccount.RegistrationKeyNum,MaxActiveVLNs=3 };
					SMSClinics.Insert(clinic);
				}
				// DateTime.MinValue marks the clinic as active again, even if it was inactivated
				// before.
				clinic.DateTimeInactive=DateTime.MinValue; //The clinic is inactive if the DateTimeInactive is not 0001-01-01. Set it to active.
				clinic.SmsMonthlyLimit=clinicFP.SmsMonthlyLimit;
				clinic.CountryCode=countryCode.ToString();
				SMSClinics.Update(clinic);
				// Zipwhip numbers must already exist. Only Nexmo numbers are bought here, and only
				// for a registration key that has not ended.
				if(listPhonesForClinic.Count == 0) {
					//We want there to be a phone number (VLN) of some sort if this clinic is going to be turning on text messaging.
					if(isZipwhip) {
						throw new ApplicationException("The Zipwhip VLN wasn't provided in the list of phone numbers connected to this account.");
					}
					//There are no phone numbers (VLNs) yet, let's get one now and assign it immediately.
					if(eAccount.DateEnded.Year > 1880 && eAccount.DateEnded < System.DateTime.Now) {//validate that the reg key hasn't been discontinued
						throw new ApplicationException("This registration key has been discontinued, so we're unable to add a phone number for text messaging.");
					}
					if(!NexmoAPI.IsCountryAllowedCustomerPurchase(countryCode)) {//validate that this country code is purchasable...
						throw new ApplicationException("The following ISO 3166 alpha-2 country code is not supported by Samsara: "+countryCode.ToString()+".  "+
							"Please contact Contoso support and ask them to change the country code to one that is supported.");
					}
					SMSPhones.MakePhoneAssignment(countryCode,argsServices.EAccount.RegistrationKeyNum,argsServices.EAccount.PatNum,
						argsServices.EClinic.ClinicNum,null,"Nexmo");
				}
				else {
					//Update the phone's clinicnum so we can track that this clinic is the one assigned to this VLN.
					listPhonesForClinic.ForEach(x => {
						x.ClinicNum=argsServices.EClinic.ClinicNum;
						SMSPhones.Update(x);
					});
				}
				// The Nexmo VLN rate is returned even for a Zipwhip clinic.
				return smsRate.VlnMonthlyChargeUSD;
			});

			//Inactivates this clinic for texting and returns true if every SMS clinic for this registration key is now inactive.
			Func<bool> funcCancelSms=new Func<bool>(()=>{
				//Deactivate the Clinic. This will also deactivate the phone number used by this clinic.
				SMSClinics.InactivateClinic(argsServices.EAccount.RegistrationKeyNum,argsServices.EClinic.ClinicNum,"Inactivated by cancellation of text messaging.",DateTime.Now);
				List<SMSClinic> activeClinics=SMSClinics.GetAllByRegKeyNum(new List<long>() { argsServices.EAccount.RegistrationKeyNum });
				// Returns true only when every SMS clinic has an inactive date set that is today
				// or earlier.
				if(activeClinics.All(x => x.DateTimeInactive.Year>1880 && x.DateTimeInactive.Date <= DateTime.Today)) {
					//if all the clinics are inactive, then we want to say it's okay to cancel the service
					return true;
				}
				//there is still at least one other clinic active, so don't cancel the service.
				return false;
			});

			Action<ESignupFP> signupService=(eSignupFP => {
				float chargeAmt=(float)eSignupFP.ChargeAmt;
				float chargeAmtZipwhip=(float)eSignupFP.ChargeAmtZipwhip;
				if(eSignupFP.EService==eServiceCode.Texting || eSignupFP.EService==eServiceCode.Bundle) {
					//Throws exceptions on fail
					float smsRateVlnMonthlyChargeUSD=funcSignupSms();
					//Only override chargeAmt in the case that they are signing up for Texting.
					if(eSignupFP.EService==eServiceCode.Texting) {
						// Texting is billed at the country's VLN rate. For Bundle the rate lookup
						// only validates the signup and activates phones, and the Bundle keeps its
						// own amount.
						chargeAmt=smsRateVlnMonthlyChargeUSD;
					}
				}
				if(!eSignupFP.IsFreeWithSupport) {
					DataAction.RunCustomers(() => {
						// Only the first repeat charge with this procedure code for the customer
						// is reused.
						RepeatCharge[] listRepeats=RepeatCharges.Refresh(eSignupFP.CustPatNum);
						RepeatCharge repeatChargeUpdate=listRepeats?.FirstOrDefault(x => x.ProcCode==eSignupFP.ProcCode);
						if(repeatChargeUpdate==null) { //if the row is new
							repeatChargeUpdate=new RepeatCharge() {
								ProcCode=eSignupFP.ProcCode,
								PatNum=eSignupFP.CustPatNum,
								IsEnabled=true,
								DateStart=DateTime.Today,
								ChargeAmt=chargeAmt,
								ChargeAmtAlt=-1,
							};
							RepeatCharges.Insert(repeatChargeUpdate);
						}
						// -1 marks an unset alternate amount, so the Zipwhip amount is only filled
						// in once and an existing value is kept.
						if(repeatChargeUpdate.ChargeAmtAlt.IsEqual(-1)
							&& eSignupFP.EService.In(eServiceCode.Texting,eServiceCode.ConfirmationRequest)
							&& clinicFP.TextingVendor==SMSVendor.Zipwhip) 
						{
							repeatChargeUpdate.ChargeAmtAlt=chargeAmtZipwhip;
						}
						repeatChargeUpdate.IsEnabled=true;
						repeatChargeUpdate.DateStop=DateTime.MinValue;//Success stop date is now empty.
						RepeatCharges.Update(repeatChargeUpdate);
					});
				}
				DataAction.RunEServices(() => {
					if(eSignupFP.EServiceSignupNum > 0) {//Update existing EServiceSignup
						EServiceSignup signupUpdate=argsServices.SignupsFromDb.First(x => x.EServiceSignupNum==eSignupFP.EServiceSignupNum);
						// A missing or future start date is pulled back to today. An earlier start
						// is kept.
						if(signupUpdate.DateTimeStart.Year < 1880 || signupUpdate.DateTimeStart > DateTime.Today) {
							signupUpdate.DateTimeStart=DateTime.Today;
						}
						if(clinicFP.TextingVendor==SMSVendor.Zipwhip && eSignupFP.DoSetDateTimeZipwhip) {
							signupUpdate.DateTimeStopZipwhip=DateTime.MinValue;
							// The Zipwhip start is reset to now only when it is unset or lies in
							// the future.
							if(signupUpdate.DateTimeStartZipwhip.Year < 1880 || signupUpdate.DateTimeStartZipwhip.Date > DateTime.Today) {
								signupUpdate.DateTimeStartZipwhip=DateTime.Now;
								signupUpdate.DateTimeStopZipwhip=DateTime.MinValue;
							}
						}
						signupUpdate.DateTimeStop=DateTime.MinValue;
						signupUpdate.SignupSource=signupSource;
						EServiceSignups.Update(signupUpdate);
						return;
					}
					// Free-with-support services get no new signup row, but an existing row is
					// still updated above.
					if(!eSignupFP.IsFreeWithSupport) {
						EServiceSignups.Insert(new EServiceSignup {
							ClinicNum=clinicFP.ClinicNum,
							CustPatNum=argsServices.EAccount.PatNum,
							SignupSource=signupSource,
							DateTimeStart=DateTime.Today,
							DateTimeStop=DateTime.MinValue,//Start billing now.
							EService=eSignupFP.EService,
							RegistrationKeyNum=clinicFP.RegistrationKeyNum,
							DateTimeStartZipwhip=(clinicFP.TextingVendor==SMSVendor.Zipwhip && eSignupFP.DoSetDateTimeZipwhip)
								? DateTime.Now
								: DateTime.MinValue,
							DateTimeStopZipwhip=DateTime.MinValue,
						});
					}
				});
			});

			Func<ESignupFP,bool> cancelService=(eSignupFP => {
				// Without an existing signup row, the repeat charge stops on the raw requested
				// date.
				DateTime dateStopClinicElseMin=dateStop.Date;
				if(eSignupFP.EServiceSignupNum > 0) {//Update existing EServiceSignup
					EServiceSignup signupUpdate=argsServices.SignupsFromDb.First(x => x.EServiceSignupNum==eSignupFP.EServiceSignupNum);
					//Stop the signup on the customer's next billing cycle day after the stop date.
					if(signupUpdate.DateTimeStop.Year < 1880 || signupUpdate.DateTimeStop.Date > dateStop.Date) {
						Patient custPat=DataAction.GetT(()=>WeldaNex.Patients.GetPat(argsServices.EAccount.PatNum),ConnectionNames.CustomerOdWeb);
						int daysInMonth=DateTime.DaysInMonth(dateStop.Date.Year,dateStop.Date.Month);
						// Clamp the billing cycle day to the month length so the date always
						// exists. Example: cycle day 31 with a stop date in February 2023 gives
						// February 28.
						dateStopClinicElseMin=new DateTime(dateStop.Date.Year,dateStop.Date.Month,Math.Min(custPat.BillingCycleDay,daysInMonth));
						// A stop on or before the requested date moves to the next month's cycle
						// day. Example: stop date March 20 with cycle day 5 gives March 5, which
						// is earlier, so the stop becomes April 5.
						if(dateStopClinicElseMin <= dateStop.Date) {
							dateStopClinicElseMin=dateStopClinicElseMin.AddMonths(1);
							daysInMonth=DateTime.DaysInMonth(dateStopClinicElseMin.Year,dateStopClinicElseMin.Month);
							dateStopClinicElseMin=new DateTime(dateStopClinicElseMin.Year,dateStopClinicElseMin.Month,
								Math.Min(custPat.BillingCycleDay,daysInMonth));
						}
						signupUpdate.DateTimeStop=dateStopClinicElseMin;
					}
					if(clinicFP.TextingVendor==SMSVendor.Zipwhip && signupUpdate.DateTimeStartZipwhip.Year > 1880) {
						if(signupUpdate.DateTimeStopZipwhip.Year < 1880 || signupUpdate.DateTimeStopZipwhip.Date > signupUpdate.DateTimeStop.Date) {
							//Match stop times.
							signupUpdate.DateTimeStopZipwhip=signupUpdate.DateTimeStop;
						}
					}
					signupUpdate.SignupSource=signupSource;
					DataAction.RunEServices(()=>EServiceSignups.Update(signupUpdate));
				}
				if(eSignupFP.EService==eServiceCode.Texting || eSignupFP.EService==eServiceCode.Bundle) {
					// Texting and Bundle keep their charge while any other SMS clinic for this
					// registration key is still active.
					if(!funcCancelSms()) {
						return false;
					}
				}
				// The shared charge stays running while another clinic still has a started and
				// unstopped signup for the same service.
				if(eSignupFP.HasExistingClinicChargeForOtherClinic) {
					//Another clinic still has an active signup for this service.
					if(EServiceSignups.GetByRegKeyNum(eSignupFP.RegistrationKeyNum)
						.Where(x => x.EService==eSignupFP.EService && x.ClinicNum!=eSignupFP.ClinicNum)
						.Where(x => x.DateTimeStart.Year > 1880)
						.Where(x => x.DateTimeStop.Year < 1800)
						.Any()) 
					{
						return false;
					}
				}
				RepeatCharge repeatChargeUpdate=argsServices.RepeatChargesFromDb.FirstOrDefault(x => x.RepeatChargeNum==eSignupFP.RepeatChargeNum);
				if(repeatChargeUpdate==null) {
					return false;
				}
				// The charge is rewritten only when it is still enabled, stops later than the
				// computed date, or has no stop date set.
				if(repeatChargeUpdate.IsEnabled || repeatChargeUpdate.DateStop.Date > dateStopClinicElseMin || repeatChargeUpdate.DateStop.Year < 1800) {
					repeatChargeUpdate.IsEnabled=false;
					repeatChargeUpdate.DateStop=dateStopClinicElseMin;
					DataAction.RunCustomers(() => RepeatCharges.Update(repeatChargeUpdate));
				}
				return true;
			});

			//Signing up for or keeping the Bundle replaces every other signup for this clinic.
			if(clinicFP.ListESignups.Any(x => x.EService==eServiceCode.Bundle 
				&& ((x.IsModified && x.IsSignupDesired) || (!x.IsModified && x.HasExistingClinicChargeForSelf)))) 
			{
				clinicFP.ListESignups.ForEach(x => {
					x.IsModified=true;
					x.IsSignupDesired=(x.EService==eServiceCode.Bundle);
				});
			}

			// The Bundle is handled first when it is being cancelled or has no charge yet, and
			// last otherwise, so its account flags are applied in that position relative to the
			// other services.
			foreach(ESignupFP eSignupFP in sortTextingVendorFirst(clinicFP.ListESignups.FindAll(x=>x.IsModified))) {
				//Any who should have 0 clinicNum and the clinicNum is 0.
				checkClinicNumIs0(eSignupFP);
				// Signup and cancel work on the database copy of the signup, which carries the
				// signup number, repeat charge number and charge amounts, while the flags come
				// from the submitted copy.
				ESignupFP oldSignup=argsServices.SignupsForPortal.First(x=>x.EService==eSignupFP.EService);
				if(eSignupFP.IsSignupDesired) {
					// Any exception thrown here stops the loop, so services later in the list are
					// not processed and the account flags are not saved for this service.
					signupService(oldSignup);
					switch(eSignupFP.EService) {
						//No special steps needed for these services at signup time.
						case eServiceCode.Confirmation:
						case eServiceCode.ECentralConfirm:
						case eServiceCode.Emails:
						case eServiceCode.Hygiene:
						case eServiceCode.MoPrevenna:
						case eServiceCode.Recalls:
						case eServiceCode.Statements:
						case eServiceCode.VoiceMail:
						case eServiceCode.WebChat:
							break;
						//Special steps needed for signups
						case eServiceCode.ConfirmationRequest:
							argsServices.EAccount.IsConfirmationRequestEnabled=true;
							break;
						case eServiceCode.Texting:
							argsServices.EAccount.IsNexmoEnabled=true;
							break;
						case eServiceCode.MobileWeb:
							argsServices.EAccount.IsMobileWebEnabled=true;
							break;
						case eServiceCode.PatientPortal:
							argsServices.EAccount.IsPatientPortalEnabled=true;
							break;
						case eServiceCode.WebForms:
							argsServices.EAccount.IsWebFormsEnabled=true;
							break;
						case eServiceCode.EClipboard:
							argsServices.EAccount.IsEClipboardEnabled=true;
							break;
						case eServiceCode.ResellerSoftwareOnly:
							argsServices.EAccount.IsResellerSoftwareOnlyEnabled=true;
							break;
						case eServiceCode.WebSched:
							argsServices.EAccount.IsWebSchedEnabled=true;
							break;
						case eServiceCode.WebSchedNewPatient:
							argsServices.EAccount.IsWebSchedNewPatApptEnabled=true;
							break;
						case eServiceCode.WebSchedASAP:
							argsServices.EAccount.IsWebSchedAsapEnabled=true;
							break;
						case eServiceCode.Bundle:
							//Also update these capabilities so that they aren't stale:
							argsServices.EAccount.IsBundleEnabled=true;
							argsServices.EAccount.IsConfirmationRequestEnabled=true;
							argsServices.EAccount.IsNexmoEnabled=true;
							argsServices.EAccount.IsMobileWebEnabled=true;
							argsServices.EAccount.IsEClipboardEnabled=true;
							argsServices.EAccount.IsPatientPortalEnabled=true;
							argsServices.EAccount.IsWebFormsEnabled=true;
							argsServices.EAccount.IsWebSchedEnabled=true;
							argsServices.EAccount.IsWebSchedNewPatApptEnabled=true;
							argsServices.EAccount.IsWebSchedAsapEnabled=true;
							break;
						default:
							break;
					}
				}
				else if(cancelService(oldSignup)) {
					switch(eSignupFP.EService) {
						//No special steps needed for these services at cancel time.
						case eServiceCode.Confirmation:
						case eServiceCode.ECentralConfirm:
						case eServiceCode.Emails:
						case eServiceCode.Hygiene:
						case eServiceCode.MoPrevenna:
						case eServiceCode.Recalls:
						case eServiceCode.Statements:
						case eServiceCode.VoiceMail:
						case eServiceCode.WebChat:
							break;
						//Some special steps needed
						case eServiceCode.ConfirmationRequest:
							argsServices.EAccount.IsConfirmationRequestEnabled=false;
							break;
						case eServiceCode.Texting:
							argsServices.EAccount.IsNexmoEnabled=false;
							break;
						case eServiceCode.MobileWeb:
							argsServices.EAccount.IsMobileWebEnabled=false;
							break;
						case eServiceCode.PatientPortal:
							argsServices.EAccount.IsPatientPortalEnabled=false;
							break;
						case eServiceCode.WebForms:
							argsServices.EAccount.IsWebFormsEnabled=false;
							break;
						case eServiceCode.EClipboard:
							argsServices.EAccount.IsEClipboardEnabled=false;
							break;
						case eServiceCode.ResellerSoftwareOnly:
							argsServices.EAccount.IsResellerSoftwareOnlyEnabled=false;
							break;
						case eServiceCode.WebSched:
							argsServices.EAccount.IsWebSchedEnabled=false;
							break;
						case eServiceCode.WebSchedNewPatient:
							argsServices.EAccount.IsWebSchedNewPatApptEnabled=false;
							break;
						case eServiceCode.WebSchedASAP:
							argsServices.EAccount.IsWebSchedAsapEnabled=false;
							break;
						case eServiceCode.Bundle:
							argsServices.EAccount.IsBundleEnabled=false;
							//Also update these capabilities so that they aren't stale:
							argsServices.EAccount.IsConfirmationRequestEnabled=false;
							argsServices.EAccount.IsNexmoEnabled=false;
							argsServices.EAccount.IsMobileWebEnabled=false;
							argsServices.EAccount.IsEClipboardEnabled=false;
							argsServices.EAccount.IsPatientPortalEnabled=false;
							argsServices.EAccount.IsWebFormsEnabled=false;
							argsServices.EAccount.IsResellerSoftwareOnlyEnabled=false;
							argsServices.EAccount.IsWebSchedEnabled=false;
							argsServices.EAccount.IsWebSchedNewPatApptEnabled=false;
							argsServices.EAccount.IsWebSchedAsapEnabled=false;
							break;
						default:
							break;
					}
				}
				// The account flags are saved after each service, so flags set before a failure
				// are kept.
				DataAction.RunEServices(() => {
					EServiceAccounts.Update(argsServices.EAccount);
				});
			}
			//At this point, the vendor has already been updated.
			if(argsServices.TextingVendorBefore==clinicFP.TextingVendor) {
				return;//not switching active vendors
			}
			//We've switching from one texting vendor to the other.  Need to look for orphaned texting records for the OTHER vendor.
			foreach(ESignupFP eSignupFP in clinicFP.ListESignups) {
				// Only unchanged signups that already have a charge for this clinic, are flagged
				// for Zipwhip dates and exist in the database are carried over to the new vendor.
				if(eSignupFP.IsModified || !eSignupFP.HasExistingClinicChargeForSelf || !eSignupFP.DoSetDateTimeZipwhip
					|| !argsServices.SignupsFromDb.Any(x => x.EServiceSignupNum==eSignupFP.EServiceSignupNum)) 
				{
					continue;
				}
				//This Signup is not in the list of changed ones and it has an existing charge for this clinic.
				switch(clinicFP.TextingVendor) {//Opposite vendors if we do not return above.
					case SMSVendor.Zipwhip:
						//Nexmo to Zipwhip.
						ESignupFP esignupFPZip=argsServices.SignupsForPortal.First(x => x.EService==eSignupFP.EService);
						signupService(esignupFPZip);
						break;
					case SMSVendor.Nexmo:
						//Zipwhip to Nexmo.
						//Cancel the old Zipwhip and do not set a new DateTimeStartZipwhip. 
						EServiceSignup textingSignup=argsServices.SignupsFromDb.First(x => x.EServiceSignupNum==eSignupFP.EServiceSignupNum);
						// This avoids rewriting the Zipwhip stop time when it was already set
						// today.
						if(textingSignup.DateTimeStopZipwhip.Date!=DateTime.Today) {
							textingSignup.DateTimeStopZipwhip=DateTime.Now;
							EServiceSignups.Update(textingSignup);
						}
						break;
					default:
						throw new Exception("The vendor is not yet supported in this version of the software.  Unsupported vendor="+clinicFP.TextingVendor.ToString());
				}
			}
			List<SMSPhone> listSMSPhonesNow=SMSPhones.GetAllByRegKeyClinic(eAccount.RegistrationKeyNum,clinicFP.ClinicNum)
				.Where(x => x.VendorPlatform==SMSVendor.Zipwhip).ToList();
			// Leaving Zipwhip marks every Zipwhip number for this clinic as pending deletion.
			// Returning to Nexmo clears that mark, so a Nexmo, Zipwhip, Nexmo round trip leaves
			// the numbers unmarked.
			if(argsServices.TextingVendorBefore==SMSVendor.Zipwhip) {
				//Mark any Zipwhip Phone Numbers (VLNs) for this Clinic as pending deletion.
				foreach(SMSPhone item in listSMSPhonesNow.Where(x => !x.ProvisionStatus.HasFlag(ProvisionStat.PendingDelete))) {
					item.ProvisionStatus=item.ProvisionStatus.AddFlag(ProvisionStat.PendingDelete);
					SMSPhones.Update(item);
				}
			}
			if(argsServices.TextingVendorBefore==SMSVendor.Nexmo) {
				//Reset the PendingDelete flag when a user goes Nexmo -> Zipwhip -> back to Nexmo.
				foreach(SMSPhone item in listSMSPhonesNow.Where(x => x.ProvisionStatus.HasFlag(ProvisionStat.PendingDelete))) {
					item.ProvisionStatus=item.ProvisionStatus.RemoveFlag(ProvisionStat.PendingDelete);
					SMSPhones.Update(item);
				}
			}
		}

		///<summary>Requests new Zipwhip numbers and purchases new Nexmo numbers for the clinics that need a new phone, then inserts them into the database.  If anything fails, numbers already requested or purchased are released and the exception is rethrown.  A summary of the assigned numbers is returned in commlogStr.</summary>
		public static void AssignNewPhones(List<ESignupClinicFP> listESignupClinics,EServiceAccount eAccount,out string commlogStr) {
			//commlog string
			commlogStr="Resulting phone numbers:"+Environment.NewLine;
			// Numbers are only queued in memory, so a failure leaves no database rows behind.
			List<SMSPhone> listPhoneNumAssignments=new List<SMSPhone>();//Make database changes at the very end of this method.
			try {//try block to clear out any phone numbers that got purchased in_error.
				//Request all phone numbers that need to be requested from ZipWhip.
				//We don't want to prematurely update the database until we know the phone number is free and valid from Zipwhip.
				foreach(ESignupClinicFP eSignupClinic in listESignupClinics.Where(x=>x.DoAssignNewPhone && x.TextingVendor==SMSVendor.Zipwhip && !string.IsNullOrEmpty(x.ZipwhipPhoneNumber))) {
					ProvisionRequestResponse provisionRequestResponse=ZipwhipWrapper.APIInstance.RequestProvision(eSignupClinic.ZipwhipPhoneNumber);
					// Any Zipwhip status other than 100 fails the whole batch.
					if(provisionRequestResponse.StatusCode != 100) {
						throw new Exception(provisionRequestResponse.Description);
					}
					SMSPhone phoneAssignment=new SMSPhone() {
						ClinicNum=eSignupClinic.ClinicNum,
						CountryCode=eSignupClinic.CountryCode.ToString(),
						CustPatNum=eAccount.PatNum,
						VendorPlatform=SMSVendor.Zipwhip,
						ProvisionStatus=ProvisionStat.ProvisionPending|ProvisionStat.VerificationPending,
						RegistrationKeyNum=eAccount.RegistrationKeyNum,
						VLN=eSignupClinic.ZipwhipPhoneNumber,
						DateTimeActivated=DateTime.Now
					};
					if(string.IsNullOrEmpty(provisionRequestResponse.Password)) {
						throw new Exception("The response from Zipwhip did not include a password.");
					}
					// The encrypted password is written straight into the phone record's field.
					if(!SecureDentalCodes.Encrypt(provisionRequestResponse.Password,out phoneAssignment.ApiPassword)) {
						throw new Exception("There was a problem securing your password.");
					}
					listPhoneNumAssignments.Add(phoneAssignment);
					commlogStr+="Phone Number Assigned: "+eSignupClinic.ZipwhipPhoneNumber;
					commlogStr+=" for clinic: "+eSignupClinic.ClinicNum.ToString()+Environment.NewLine;
				}
				//Cycle through Nexmo clinics -> number assignments.
				foreach(ESignupClinicFP eSignupClinic in listESignupClinics.Where(x=>x.DoAssignNewPhone && x.TextingVendor==SMSVendor.Nexmo && !string.IsNullOrEmpty(x.NexmoPhoneNumber))) {
					//Necessary hardcode fix for American numbers. A 10-digit text becomes a 11-digit number for American only.
					if(NexmoAPI.IsNorthAmericanCountryCode(eSignupClinic.CountryCode)
							&& eSignupClinic.NexmoPhoneNumber.Length==10)
					{
						eSignupClinic.NexmoPhoneNumber="1"+eSignupClinic.NexmoPhoneNumber;
					}
					// Debug builds skip buying and canceling, so no real number is charged.
					if(!ODBuild.IsDebug()) {
						NexmoAPI.NumberBuy(eSignupClinic.CountryCode,eSignupClinic.NexmoPhoneNumber);
						NexmoAPI.NumberUpdate(eSignupClinic.CountryCode,eSignupClinic.NexmoPhoneNumber,isMoHttpEnabled:false);//disable MO
					}
					SMSPhone phoneAssignment=new SMSPhone() {
						ClinicNum=eSignupClinic.ClinicNum,
						CountryCode=eSignupClinic.CountryCode.ToString(),
						CustPatNum=eAccount.PatNum,
						VendorPlatform=SMSVendor.Nexmo,
						RegistrationKeyNum=eAccount.RegistrationKeyNum,
						VLN=eSignupClinic.NexmoPhoneNumber,
						DateTimeActivated=DateTime.Now
					};
					//Queue the number for insertion.
					listPhoneNumAssignments.Add(phoneAssignment);
					commlogStr+="Phone Number Assigned: "+eSignupClinic.NexmoPhoneNumber;
					commlogStr+=" for clinic: "+eSignupClinic.ClinicNum.ToString()+Environment.NewLine;
				}
			}
			catch(Exception ex) {
				// Only queued numbers are released. A Nexmo number bought just before a failing
				// NumberUpdate is not in the list yet and is not cancelled here.
				ex.DoNothing();
				//removes any inadvertently purchased phone numbers.
				foreach(SMSPhone phone in listPhoneNumAssignments) {
					// A failed release does not stop the remaining ones, and the original
					// exception is rethrown afterwards.
					ODException.SwallowAnyException(() => {
						if(phone.VendorPlatform==SMSVendor.Zipwhip) {
							ZipwhipWrapper.APIInstance.DeleteProvision(phone.VLN);
						}
						else if(!ODBuild.IsDebug()) {
							NexmoAPI.NumberCancel(phone.CountryCode,phone.VLN);
						}
					});
				}
				throw;
			}
			//Commit to the database.
			listPhoneNumAssignments.ForEach(x =>SMSPhones.Insert(x));
		}

		#region Signup Methods

		///<summary>Signs up for the given service for the given clinic.  For Texting and Bundle, the monthly limit must be positive and the country code valid; both are applied to the clinic.
		///Updates whether the account has clinics and then upserts the signups.
		///Throws a CodeBase.ODException if the service is not found in the list of signups.</summary>
		public static void SignupForService(SignupSources signupSource,EServiceAccount eAccount,long clinicNum,eServiceCode eService,
			float smsMonthlyLimit=-1.0F,string countryCode="") 
		{
			if(clinicNum < 0) {
				throw new ApplicationException("Unexpected error: Clinic provided for signup must be practice or an actual clinic.");
			}
			DataAction.RunEServices(()=>{
				bool hasSetCountryCode=false;
				if(eService==eServiceCode.Texting || eService==eServiceCode.Bundle) {
					// Zero counts as invalid here, and the limit must still reach the 1.00 minimum
					// later.
					if(smsMonthlyLimit <= 0) {//validate the number entered is positive
						throw new ApplicationException("Sorry, the following error occured while signing up: The number of texts allowed must be positive.");
					}
					NexmoAPI.ConvertStringCountryCode(countryCode);//Throws exception to the caller on incorrect country code format.
					hasSetCountryCode=true;
				}
				EServiceClinic eClinic=EServiceClinics.InsertIfNotExists(eAccount,clinicNum);
				ESignupClinicFP clinicFPsignups=GetSignupsForPortal(eAccount,eClinic);
				if(hasSetCountryCode) {
					//Apply the submitted monthly limit and country code.
					clinicFPsignups.SmsMonthlyLimit=smsMonthlyLimit;
					clinicFPsignups.CountryCode=NexmoAPI.ConvertStringCountryCode(countryCode);
				}
				ESignupFP eSignupFP=clinicFPsignups.ListESignups.FirstOrDefault(x=>x.EService==eService);
				//Validate that the service signup is found for the updated list.
				if(eSignupFP==null) {
					// The message includes the service name on a new line to help identify the
					// missing entry.
					throw new ODException("Unexpected error: Could not find the service in the list of signups to update.\r"+eService.ToString(),1);
				}
				eSignupFP.IsModified=true;
				eSignupFP.IsSignupDesired=true;
				// Any clinic number above 0 marks the account as having clinics.
				EServiceAccounts.UpdateHasClinics(eAccount,clinicFPsignups.ClinicNum>0);
				UpsertSignupsFromPortal(eAccount,clinicFPsignups,signupSource,clinicFPsignups.TextingVendor);
			});
		}

		///<summary>Cancels the given EService for the given clinic, or for every clinic signed up for it when clinicNum is negative.</summary>
		public static void CancelSingleService(SignupSources signupSource,eServiceCode eService,EServiceAccount eAccount,long clinicNum=-1) {
			DataAction.RunEServices(()=>{
				List<long> listClinicNum=new List<long>() { clinicNum };
				// A negative clinic number cancels the service for every clinic with a signup row,
				// and the same clinic may appear more than once.
				if(clinicNum < 0) {//practice
					//All clinic signups to cancel.
					listClinicNum=EServiceSignups.GetByRegKeyNum(eAccount.RegistrationKeyNum)
						.FindAll(x => x.EService==eService)
						.Select(x => x.ClinicNum).ToList();
				}
				listClinicNum.ForEach(x => {
					EServiceClinic eClinic=EServiceClinics.InsertIfNotExists(eAccount,x);
					ESignupClinicFP clinicFPsignups=GetSignupsForPortal(eAccount,eClinic);
					ESignupFP eSignupFP=clinicFPsignups.ListESignups.FirstOrDefault(y=>y.EService==eService);
					if(eSignupFP==null) {
						throw new ApplicationException("Could not find service to cancel: "+eService.ToString());
					}
					eSignupFP.IsModified=true;
					eSignupFP.IsSignupDesired=false;
					UpsertSignupsFromPortal(eAccount,clinicFPsignups,signupSource,clinicFPsignups.TextingVendor);
				});
			});
		}

		///<summary>Used for the "Cancel All Services" link in the UI. It cancels every individual service across all clinics for the registration key provided.</summary>
		public static void CancelAllServices(SignupSources signupSource,EServiceAccount eAccount,DateTime dateEnd) {
			DataAction.RunEServices(()=>{
				List<long> listClinicNum=EServiceSignups.GetByRegKeyNum(eAccount.RegistrationKeyNum).Select(x => x.ClinicNum).ToList();
				foreach(long clinicNum in listClinicNum) {
					EServiceClinic eClinic=EServiceClinics.InsertIfNotExists(eAccount,clinicNum);
					ESignupClinicFP clinicFPsignups=GetSignupsForPortal(eAccount,eClinic);
					foreach(ESignupFP eSignupFP in clinicFPsignups.ListESignups) {
						eSignupFP.IsModified=true;
						eSignupFP.IsSignupDesired=false;
					}
					UpsertSignupsFromPortal(eAccount,clinicFPsignups,signupSource,clinicFPsignups.TextingVendor,dateEnd);
				}
			});
		}
		
		#endregion Signup Methods

		///<summary>Used by UpsertSignupsFromPortal to validate and grab all pieces of information needed to consider trying to cancel a service or sign up for a service.</summary>
		private class UpsertArgs {
			public long RegistrationKeyNum;
			public EServiceClinic EClinic;
			public EServiceAccount EAccount;
			public List<EServiceSignup> SignupsFromDb;
			public List<RepeatCharge> RepeatChargesFromDb;
			public List<ESignupFP> SignupsForPortal;//from database
			///<summary>We need two textingVendors.  One before the update, so that we can compare, and one after the update => clinicFP.TextingVendor.</summary>
			public SMSVendor TextingVendorBefore;

			///<summary>Returns the UpsertArgs for use in the upserting services for the portal.</summary>
			public static UpsertArgs Get(EServiceAccount eAccount,long clinicNum,ESignupClinicFP clinicFP, SMSVendor textingVendorBefore) {
				// The clinic row must already exist. It is looked up here and not created.
				UpsertArgs retVal=DataAction.GetT(()=>new UpsertArgs(){ 
					EClinic=EServiceClinics.GetOne(eAccount.RegistrationKeyNum,clinicNum),
					RegistrationKeyNum=eAccount.RegistrationKeyNum,
					EAccount=eAccount,
					TextingVendorBefore=textingVendorBefore,
				});
				if(retVal.EClinic==null) {
					throw new ApplicationException("Could not find registration key and clinic # pair in the database. ClinicNum="+clinicNum.ToString());
				}
				ESignupFPs.GetSignupsFromDb(retVal.EAccount,out retVal.SignupsFromDb,out retVal.RepeatChargesFromDb);
				retVal.SignupsForPortal=ESignupFPs.GetSignupsLite(retVal.EAccount,retVal.EClinic,retVal.SignupsFromDb,retVal.RepeatChargesFromDb);
				// The submitted list must have the same services as the database list, so stale
				// portal data is rejected.
				if(!clinicFP.ListESignups.TryCompareList(retVal.SignupsForPortal,(x,y) => x.EService==y.EService)) {
					throw new ApplicationException("Starting list of signups does not match passed in eSignupClinicFP. Must retrieve latest eSignupFPs.");
				}
				return retVal;
			}
		}
	}
}
