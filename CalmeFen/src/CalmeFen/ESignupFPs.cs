/*
 * Builds, for one customer account and one clinic, the list of eService signup options offered for
 * enrollment, each with its procedure code, price, existing repeat charge and signup status.
 * GetSignupsFromDb loads the account's signups and repeat charges, sorting the charges by
 * procedure code and then start date, and GetSignupsLite takes those lists and relies on that
 * order when it picks a charge. GetSignupsLite runs one local routine per offered service. That
 * routine fills display text through a switch, prices the service from fees, and lets an existing
 * repeat charge or a reseller price list override that price. Bundle is built first because its
 * charge flag is carried into every later entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WeldaNex;
using CodeBase;
using CalmeFen.TableTypes;

namespace CalmeFen {
	public class ESignupFPs {
		///<summary>Creates a list of ESignupFP objects based on the given EServiceAccount, which is the customer. Gets fees from database.</summary>
		public static List<ESignupFP> GetSignupsLite(EServiceAccount eAccount,EServiceClinic eClinic,
			List<EServiceSignup> listSignupsByRegKey,
			List<RepeatCharge> listRepeatCharges,
			List<ResellerService> resellerServicesCache=null) {
			List<ESignupFP> ret=new List<ESignupFP>();
			// Only this clinic's signups decide the entry's own status. The full reg-key list is
			// still used later to detect the same service running at another clinic.
			List<EServiceSignup> listSignupsByClinicNum=listSignupsByRegKey.FindAll(x => x.ClinicNum==eClinic.ClinicNum);
			// Procedure codes are loaded once for all services. Every ProcCode and Zipwhip code
			// set in the switch below must be in this list, or getAmt throws.
			List<ProcedureCode> procCache=DataAction.GetT(() => ProcedureCodes.GetWhere(x => x.ProcCode.In("ESV_Free_Bundle","ESV_10","ESV_20","ESV_30","ESV_Free_Kiosk","ESV_Free_Payment","ESV_Text_Zipwhip","ESV_Forms","ESV_Forms_Zipwhip","ESV_Recalls","ESV_RecallsPref","ESV_WebChat","ESV_Reputation")),ConnectionNames.code_cache);
			// A caller can pass a reseller price list to skip this lookup. It is loaded only for
			// reseller customers when none was given.
			if(eAccount.IsResellerCustomer && resellerServicesCache==null) {
				resellerServicesCache=DataAction.GetT(() => {
					//If the top level is a child, use the parent instead.
					long pat=eAccount.Guarantor;
					// A positive SuperFamily replaces the guarantor, so the reseller is looked up
					// from the family's top-level patient.
					if(eAccount.SuperFamily > 0) {
						pat=eAccount.SuperFamily;
					}
					Reseller reseller=Resellers.GetOneByPatNum(pat);
					if(reseller==null) {
						// When no reseller row exists, the list is empty. For a reseller customer,
						// the check near the end of addSignup then finds no price and drops every
						// service.
						return new List<ResellerService>();
					}
					return resellerServicesCache=ResellerServices.GetServicesForReseller(reseller.ResellerNum);
				},ConnectionNames.code_cache);
			}
			// Non-reseller accounts get an empty list, so later lookups never see null.
			if(resellerServicesCache==null) {
				resellerServicesCache=new List<ResellerService>();
			}
			// Shared by every addSignup call. It is set only while the Bundle entry is built, and
			// Bundle is added first, so every later entry copies the Bundle result.
			bool hasExistingBundleChargeForSelf=false;
			Action<eServiceCode> addSignup=(eService) => {
				ESignupFP eSignupRet=new ESignupFP {
					RegistrationKeyNum=eAccount.RegistrationKeyNum,
					ClinicNum=eClinic.ClinicNum,
					CustPatNum=eAccount.PatNum,
					EService=eService,
					HostedUrl=WebServiceLanderProxy.BuildWebLanderUrl(eAccount.RegistrationKeyNum,eService,false,eClinic.ClinicNum),
				};
				// Placeholder only; every case that does not throw sets its own ProcCode.
				eSignupRet.ProcCode="ESV_Free_Bundle";
				// Only TextMessaging and Forms set this. An empty value means no second Zipwhip
				// price is looked up.
				string procCodeZipwhip="";
				switch(eService) {
					case eServiceCode.TextMessaging:
						eSignupRet.ProcCode="ESV_10";
						procCodeZipwhip="ESV_Text_Zipwhip";
						eSignupRet.EServiceLabel="SMS Text Messaging";
						eSignupRet.MarketingDescription="Turn ON 2-way SMS Text Messaging for patients on: "+eClinic.ClinicTitle+"\r\n"
							+"- Concurrent Outbox: Sent/Delivered, Undeliverable, Outgoing Scheduled and Outgoing Live\r\n"
							+"- Inbox: Demographic Banner, Demo Pat Info, Unread Message Counter, Known Language Translation\r\n"
							+"- SMS Reminders Can be Enabled at No Additional Cost\r\n"
							+"- Intelligent Rate Alerts and Backup Telephony Provider\r\n"
							+"- Outside Platform SMS Widget for Confirmations and Reminders Hosted on Your Website\r\n"
							+"- Patient Portal Message Center for Online Billing";
						eSignupRet.SpecialNote="Note: You will see Concurrent messages once the value has been set to True in Setup | Chart | Texting | UseConcurrentTexting";
						break;
					case eServiceCode.Forms:
						eSignupRet.ProcCode="ESV_Forms";
						procCodeZipwhip="ESV_Forms_Zipwhip";
						eSignupRet.EServiceLabel="Patient Intake Forms";
						eSignupRet.MarketingDescription="Turn ON Patient Intake Forms, from patient portal, for: "+eClinic.ClinicTitle+"\r\n"
							+"- Patients can complete intake forms remotely and digitally prior to the appointment\r\n"
							+"- This service will NOT bill you in the event patients do not complete the exam forms\r\n"
							+"- Paperless check-in, ammortize as expense, save time";
						eSignupRet.SpecialNote="Note: If the clinic has a contract already, it will continue to run the same recurring monthly charges. The "
						+"billing type will not be updated for the clinic.";
						break;
					case eServiceCode.Reputation:
						eSignupRet.ProcCode="ESV_20";
						eSignupRet.EServiceLabel="Patient Reputation Manager";
						eSignupRet.MarketingDescription="Turn On Patient Reputation Management on: "+eClinic.ClinicTitle+"\r\n"
							+"- Automatically send SMS to patients to create reviews on your selected platform when they check out\r\n"
							+"- Manage active reviews directly in your PR Manager Mobile Connect interface\r\n"
							+"- Add advanced marketing events to stimulate top ranking reviews";
						break;
					case eServiceCode.WebSched:
						eSignupRet.ProcCode="ESV_20";
						eSignupRet.EServiceLabel="Online Patient Scheduling";
						eSignupRet.MarketingDescription="Turn ON Online Patient Scheduling for appointments and recalls, on: "+eClinic.ClinicTitle+"\r\n"
							+"- Patients can schedule their own appointments 24/7 for the succeeding 15 weeks\r\n"
							+"- Patients can confirm appointments through the post-intake-form confirmation page without a login";
						break;
					case eServiceCode.WebChat:
						// Free-with-support is true only for accounts that are not reseller
						// customers.
						eSignupRet.IsFreeWithSupport=!eAccount.IsResellerCustomer;
						eSignupRet.ProcCode="ESV_Free_Kiosk";
						eSignupRet.EServiceLabel="Web Chat";
						eSignupRet.MarketingDescription="Turn ON free Real-Time Web Chat for your patients, on your website, at: "+eClinic.ClinicTitle+"\r\n"
							+"- Real-time live chat - Engage your website visitors instantly as they browse your website\r\n"
							+"- Included FREE with bundle services\r\n";
						// Web Chat also carries a second lander URL built for the Payment service.
						eSignupRet.HostedUrlPayment=WebServiceLanderProxy.BuildWebLanderUrl(eAccount.RegistrationKeyNum,eServiceCode.Payment,false,eClinic.ClinicNum);
						break;
					case eServiceCode.Kiosk:
						eSignupRet.IsFreeWithSupport=!eAccount.IsResellerCustomer;
						eSignupRet.ProcCode="ESV_Free_Kiosk";
						eSignupRet.EServiceLabel="Patient Kiosk";
						eSignupRet.MarketingDescription="Activation for PC, iPad/Android, Share iPad/Android App at: "+eClinic.ClinicTitle+"\r\n"
							+"- Paperless check-in, ammortize as marketing expense\r\n"
							+"- Included FREE with bundle services";
						break;
					case eServiceCode.ShoppingCartWeebly:
						eSignupRet.IsFreeWithSupport=false;
						eSignupRet.ProcCode="ESV_Free_Payment";
						eSignupRet.EServiceLabel="Online Payment";
						eSignupRet.MarketingDescription="Patients can make online secure balance transfers from their portal. These transactions are handled in "
							+"accordence with PCI DSS v3.2 compliance regulations. Note: This service does not charge you any additional fees. You do pay a 3% pass-through "
							+"bank charge for each transferred balance, against this payment processor account, except for credit card fees, which are 2.5%. You can set what "
							+"payment types are accepted by going to Setup | Chart | Accounting.";
						eSignupRet.SpecialNote="Note: Please only activate Online Payment 30 days before Go-Live. "
							+"We generally setup a trial test account in 3 to 5 business days after signup. Or, please coordinate with support to set a start date.";
						break;
					case eServiceCode.Recalls:
						eSignupRet.ProcCode="ESV_Recalls";
						eSignupRet.EServiceLabel="Missed Appointment Recall Campaign Manager";
						eSignupRet.MarketingDescription="Turn ON automated recall messaging when patients miss a scheduled appointment, for: "+eClinic.ClinicTitle+"\r\n"
							+"- Automatically text and email to confirm ASAP appointment\r\n"
							+"- You can always manually schedule texts and emails to patients, for free\r\n"
							+"- All text messages are two-way and stay in your MeldaRel Inbox, directly in the software\r\n"
							+"- You may select SMS Texting or Email";
						eSignupRet.SpecialNote="Note: If the clinic has a contract already, it will continue to run the same recurring monthly charges. ";
						// Recalls is the one service whose lander URL is cleared after being built
						// above.
						eSignupRet.HostedUrl="";
						break;
					case eServiceCode.RecallReminders:
						eSignupRet.ProcCode="ESV_RecallsPref";
						eSignupRet.EServiceLabel="Pre-scheduled Appointment Recall Campaign Manager";
						eSignupRet.MarketingDescription="Turn ON future-scheduled eRecalls and recall reminders via text and email for: "+eClinic.ClinicTitle+"\r\n"
							+"- Automatically text and email patient recall reminders, ideally 7-14 days prior to the recall date\r\n"
							+"- Use email, via automation, for additional outreach and security purposes\r\n"
							+"- All messages are two way and stay within your MeldaRel inbox, directly in the software, for easy tracking";
						break;
					case eServiceCode.WebSchedRecall:
						eSignupRet.ProcCode="ESV_30";
						eSignupRet.EServiceLabel="Online Recall Scheduling";
						eSignupRet.MarketingDescription="Turn ON Online Recall Scheduling for: "+eClinic.ClinicTitle+"\r\n"
							+"- Patients can schedule their own recall appointments 24/7";
						eSignupRet.SpecialNote="Note: If the clinic has a contract already, it will continue to run the same recurring monthly charges. ";
						break;
					case eServiceCode.Bundle:
						eSignupRet.ProcCode="ESV_Free_Bundle";
						eSignupRet.EServiceLabel="Bundling";
						eSignupRet.MarketingDescription="Turn ON ANY selected combination service(s) today on: "+eClinic.ClinicTitle+"\r\n"
							+"- SMS Text Messaging" +"- Patient Reputation Manager" +"- Patient Intake Forms" +"- Missed Appointment Recall Campaign Manager\r\n"
							+"- Pre-scheduled Appointment Recall Campaign Manager";
						eSignupRet.SpecialNote="Note: If the clinic has a contract already, it will continue to run the same recurring monthly charges. "
							+"The billing type will not be updated for the clinic.";
						break;
					//BY USING THE DEFAULT: We will be explicitly locking down the functionality of this method for new services added into the database.
					//		As new eServices are added they are NOT considered part of the bundle and will not be included by accident during signup.
					#region EServices for eSignup Set To Undefined
					case eServiceCode.Undefined:
					case eServiceCode.LabCases:
					case eServiceCode.ListenerService:
					case eServiceCode.EmailMarketing:
					case eServiceCode.VoiceOver:
					case eServiceCode.EmailMarketingBeta:
					case eServiceCode.SecureEmailBeta:
					case eServiceCode.Genius:
					case eServiceCode.APIConnectivityBeta:
					case eServiceCode.SurveyVerbatim:
					case eServiceCode.SurveyVerbatimAudio:
					case eServiceCode.SurveyNps:
					case eServiceCode.Surveyat1_800_Repair:
					case eServiceCode.DentalIntel:
					case eServiceCode.McArdle:
					#endregion
					// Any service without its own case, including the listed ones that fall
					// through, throws. A new enum value is therefore rejected here until a case is
					// written for it.
					default:
						throw new Exception("Invalid eService:"+eService.ToString());
				}
				//ProcCode plus its amount (attached via the repeat charge functionality.)
				Func<string,double> getAmt=procCodeStr => {
					long procCodeNum=0;
					if(!procCache.Any(x => x.ProcCode==procCodeStr)) {
						throw new Exception("There was an error processing your payment. Please contact support for assistance setting up your Secure Online Payments feature."+procCodeStr);
					}
					ProcedureCode dbProc=procCache.First(x => x.ProcCode==procCodeStr);
					procCodeNum=dbProc.CodeNum;
					Fee dbFee=DataAction.GetT(() => Fees.GetFee(procCodeNum,222),ConnectionNames.code_cache);
					if(dbFee==null) {
						throw new Exception("There was an error processing your payment. Please contact support for assistance setting up Secure Online Payments for: "+procCodeStr);
					}
					return dbFee.Amount;
				};
				// This fee is only the default price. A matching repeat charge, and then a
				// reseller price, can replace it below.
				eSignupRet.ChargeAmt=getAmt(eSignupRet.ProcCode);
				if(!string.IsNullOrEmpty(procCodeZipwhip)) {
					eSignupRet.ChargeAmtZipwhip=getAmt(procCodeZipwhip);
				}
				//RepeatCharge information.
				RepeatCharge listRepeatCharge=listRepeatCharges.LastOrDefault(x => x.ProcCode==eSignupRet.ProcCode && x.DateStart <= DateTime.Today);
				//Suppose the next repeat charge starts beyond today, give it as an output so the web app can block the eService.
				if(listRepeatCharge==null) {
					// This is reached only when no charge has begun. FirstOrDefault then takes the
					// earliest future start, so the entry still shows an existing charge.
					listRepeatCharge=listRepeatCharges.FirstOrDefault(x => x.ProcCode==eSignupRet.ProcCode && x.DateStart > DateTime.Today);
				}
				if(listRepeatCharge!=null) {
					eSignupRet.RepeatChargeNum=listRepeatCharge.RepeatChargeNum;
					eSignupRet.HasExistingRepeatCharge=true;
					// The object is new, so this is effectively an assignment. Active means the
					// start year is after 1800, the start is today or earlier, and the stop either
					// falls after today or has a year before 1880.
					eSignupRet.HasActiveRepeatCharge|=(listRepeatCharge.DateStart.Year > 1800 && listRepeatCharge.DateStart <= DateTime.Today && (listRepeatCharge.DateStop.Year < 1880 || listRepeatCharge.DateStop > DateTime.Today));
					eSignupRet.ChargeAmt=listRepeatCharge.ChargeAmt;//May not be the ChargeAmt from the get fee function if customized for this customer.
					// A negative alternate amount leaves the fee-derived Zipwhip price in place.
					if(!listRepeatCharge.ChargeAmtAlt.IsLessThan(0)) {
						eSignupRet.ChargeAmtZipwhip=listRepeatCharge.ChargeAmtAlt;
					}
				}
				EServiceSignup listEServiceSignup=listSignupsByClinicNum.FirstOrDefault(x => x.EService==eService);
				// A clinic with no signup row for this service is reported as Inactive with an
				// undefined source.
				if(listEServiceSignup==null) {
					eSignupRet.SignupSource=SignupSources.Undefined;
					eSignupRet.SignupStatus=SignupStatuses.Inactive;
				}
				else {
					// True only when the repeat charge is active and the clinic's signup window
					// also contains today, using the same rule for a stop year before 1880.
					eSignupRet.HasExistingClinicChargeForSelf=eSignupRet.HasActiveRepeatCharge
						&& listEServiceSignup.DateTimeStart.Year > 1880 && listEServiceSignup.DateTimeStart <= DateTime.Today 
						&& (listEServiceSignup.DateTimeStop.Year < 1880 || listEServiceSignup.DateTimeStop > DateTime.Today);
					
					eSignupRet.EServiceSignupNum=listEServiceSignup.EServiceSignupNum;
					//Get source of signup.
					eSignupRet.SignupSource=listEServiceSignup.SignupSource;
					// Only the Bundle entry writes the shared flag that later entries copy.
					if(eService==eServiceCode.Bundle) {
						hasExistingBundleChargeForSelf=eSignupRet.HasExistingClinicChargeForSelf;
					}
					//Find out if active signups are pending (expire soon).
					if(RepeatCharges.IsRepeatChargeActive(listEServiceSignup.DateTimeStart,listEServiceSignup.DateTimeStop)) {
						eSignupRet.SignupStatus=SignupStatuses.Active;
						// A signup that is still active but has a stop date of today or later is
						// reported as PendingStop. A stop date with a year before 1880 falls below
						// today and stays Active.
						if(listEServiceSignup.DateTimeStop >= DateTime.Today) {
							eSignupRet.SignupStatus=SignupStatuses.PendingStop;
						}
					}
					else {
						eSignupRet.SignupStatus=SignupStatuses.Inactive;
					}
				}
				eSignupRet.HasExistingBundleChargeForSelf=hasExistingBundleChargeForSelf;
				// Looks across every clinic under the registration key for the same service active
				// at a different clinic. The result is always false when this entry's own repeat
				// charge is not active.
				eSignupRet.HasExistingClinicChargeForOtherClinic=listSignupsByRegKey.Any(x => eSignupRet.HasActiveRepeatCharge
					&& x.EService==eService && x.ClinicNum!=eClinic.ClinicNum
					&& x.DateTimeStart.Year > 1880 && x.DateTimeStart <= DateTime.Today
					&& (x.DateTimeStop.Year < 1880 || x.DateTimeStop > DateTime.Today));
				if(eAccount.IsResellerCustomer) {
					// First cannot fail here, because getAmt has already confirmed this code is in
					// the cache.
					long procCodeNum=procCache.First(x => x.ProcCode==eSignupRet.ProcCode).CodeNum;
					ResellerService resellerService=resellerServicesCache.FirstOrDefault(x => x.CodeNum==procCodeNum);
					if(resellerService==null) {
						// A reseller customer sees a service only when their reseller's price list
						// has its procedure code. Otherwise the entry is never added.
						return;
					}
					// The reseller price replaces both the fee and any repeat-charge amount.
					eSignupRet.ChargeAmt=resellerService.Fee;
				}
				ret.Add(eSignupRet);
			};
			// Bundle must be built first so the shared bundle flag is set before the other
			// services copy it.
			addSignup(eServiceCode.Bundle);
			if(eAccount.IsResellerCustomer) {
				addSignup(eServiceCode.ShoppingCartWeebly);//resellers
			}
			addSignup(eServiceCode.TextMessaging);
			addSignup(eServiceCode.Forms);
			addSignup(eServiceCode.Reputation);
			addSignup(eServiceCode.WebChat);
			addSignup(eServiceCode.Kiosk);
			addSignup(eServiceCode.Recalls);
			addSignup(eServiceCode.RecallReminders);
			addSignup(eServiceCode.WebSchedRecall);
			// Sorting on "not equal" puts false first, so Bundle comes first, then Online Payment,
			// then the rest sorted alphabetically by label.
			return ret.OrderBy(x => x.EService!=eServiceCode.Bundle).ThenBy(x => x.EService!=eServiceCode.ShoppingCartWeebly).ThenBy(x => x.EServiceLabel).ToList();
		}

		///<summary>Gets data from the local database.  Makes no calls to the web service.    This data is later used to generate the FP client.</summary>
		public static void GetSignupsFromDb(EServiceAccount eAccount, out List<EServiceSignup> listSignups, out List<RepeatCharge> listRepeatCharges) {		
			// A null account throws instead of loading signups for every account.
			if(eAccount==null) {
				throw new Exception("EServiceSignups.GetSignups not yet supported for EPatNumCust=ALL");
			}
			listSignups=DataAction.GetT(() => EServiceSignups.GetByRegKeyNum(eAccount.RegistrationKeyNum));
			// The sort by ProcCode and then DateStart is what the repeat-charge lookups in
			// GetSignupsLite depend on, because they pick the last charge already started or the
			// first future one.
			listRepeatCharges=DataAction.GetT(() => RepeatCharges.Refresh(eAccount.PatNum).ToList().OrderBy(x => x.ProcCode).ThenBy(x => x.DateStart).ToList(),ConnectionNames.code_cache);
		}
	}
}
