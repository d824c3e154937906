/*
 * Builds the header profile the patient portal shows: practice title, contact and pay-to
 * addresses, phone, fax, email, and whether payments are allowed. GetHeaderInfo reads
 * practice-wide preferences and the email address from EmailAddresses.GetByClinic(0).
 * GetHeaderInfoForClinic reads the clinic's own record and email address instead. It falls back to
 * GetHeaderInfo when clinics are disabled or the clinic is not found. Both fill the same fields,
 * so a field added to one needs adding to the other.
 */
using System.Text;
using WeldaNex;
using CalmeFen.TableTypes;

namespace CalmeFen {
	public class HeaderInfoPPs {
		public static HeaderInfoPP GetHeaderInfo(Credentials credentials) {
			//No remoting role check; no call to db.
			EmailAddress addressInfo=EmailAddresses.GetByClinic(0);
			HeaderInfoPP liHeaderInfo=new HeaderInfoPP();
			liHeaderInfo.IsPaymentsAllowedFromLogin=ProgramProperties.IsPaymentsAllowedFromLogin();
			// Clinic 0 asks for the practice-level portal payment setting rather than any
			// clinic's.
			liHeaderInfo.IsPaymentsAllowedFromPortal=ProgramProperties.IsPaymentsAllowedFromPortal(0);
			liHeaderInfo.PracticeTitle=PrefC.GetString(PrefName.PracticeTitle);
			liHeaderInfo.HeaderSubTitle="PatientPortal-Default";
			liHeaderInfo.PracticeURL="http://www.practicesite.example";
			liHeaderInfo.ContactAddress=PrefC.GetString(PrefName.PracticeAddress);
			liHeaderInfo.ContactAddress2=PrefC.GetString(PrefName.PracticeAddress2);
			liHeaderInfo.ContactCity=PrefC.GetString(PrefName.PracticeCity);
			liHeaderInfo.ContactState=PrefC.GetString(PrefName.PracticeST);
			liHeaderInfo.ContactZip=PrefC.GetString(PrefName.PracticeZip);
			// Only the phone is reformatted; the fax is passed through as stored.
			liHeaderInfo.ContactPhone=TelephoneNumbers.ReFormat(PrefC.GetString(PrefName.PracticePhone));
			liHeaderInfo.ContactFax=PrefC.GetString(PrefName.PracticeFax);
			liHeaderInfo.PayToAddress=PrefC.GetString(PrefName.PracticeBillingAddress);
			liHeaderInfo.PayToAddress2=PrefC.GetString(PrefName.PracticeBillingAddress2);
			liHeaderInfo.PayToCity=PrefC.GetString(PrefName.PracticeBillingCity);
			liHeaderInfo.PayToState=PrefC.GetString(PrefName.PracticeBillingST);
			liHeaderInfo.PayToZip=PrefC.GetString(PrefName.PracticeBillingZip);
			// With no email address found, a fixed fallback string is used so the field is never
			// null.
			liHeaderInfo.PracticeEmail=(addressInfo==null)?"email@domain.com":addressInfo.EmailUsername;
			return liHeaderInfo;
		}

		///<summary>Gets the profile for the patient's office. Practice title, address, phone numbers, etc.</summary>
		public static HeaderInfoPP GetHeaderInfoForClinic(Credentials credentials,long clinicNum) {
			//No remoting role check; no call to db.
			Clinic clinicInfo=WeldaNex.Clinics.GetClinic(clinicNum);
			// Either condition drops clinicNum entirely, so the default profile's payment check
			// also uses clinic 0.
			if(!PrefC.HasClinicsEnabled || clinicInfo==null) {
				return GetHeaderInfo(credentials);//No clinic abbreviation - return defaults
			}
			// The email comes from the clinic's own EmailAddressNum, with no fallback to the
			// practice address; a missing row gives the fixed fallback string below.
			EmailAddress addressInfo=EmailAddresses.GetOne(clinicInfo.EmailAddressNum);
			HeaderInfoPP liHeaderInfo=new HeaderInfoPP();
			liHeaderInfo.IsPaymentsAllowedFromLogin=ProgramProperties.IsPaymentsAllowedFromLogin();
			// Unlike the default profile, the payment check is made for this clinic.
			liHeaderInfo.IsPaymentsAllowedFromPortal=ProgramProperties.IsPaymentsAllowedFromPortal(clinicNum);
			// The clinic's Description replaces the PracticeTitle preference.
			liHeaderInfo.PracticeTitle=clinicInfo.Description;
			liHeaderInfo.HeaderSubTitle="PatientPortal-ClinicSpecific";
			liHeaderInfo.PracticeURL="http://www.practicesite.example";
			liHeaderInfo.ContactAddress=clinicInfo.Address;
			liHeaderInfo.ContactAddress2=clinicInfo.Address2;
			liHeaderInfo.ContactCity=clinicInfo.City;
			liHeaderInfo.ContactState=clinicInfo.State;
			liHeaderInfo.ContactZip=clinicInfo.Zip;
			liHeaderInfo.ContactPhone=TelephoneNumbers.ReFormat(clinicInfo.Phone);
			liHeaderInfo.ContactFax=clinicInfo.Fax;
			liHeaderInfo.PayToAddress=clinicInfo.PayToAddress;
			liHeaderInfo.PayToAddress2=clinicInfo.PayToAddress2;
			liHeaderInfo.PayToCity=clinicInfo.PayToCity;
			liHeaderInfo.PayToState=clinicInfo.PayToState;
			liHeaderInfo.PayToZip=clinicInfo.PayToZip;
			liHeaderInfo.PracticeEmail=(addressInfo==null)?"email@domain.com":addressInfo.EmailUsername;
			return liHeaderInfo;
		}
	}
}
