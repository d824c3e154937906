using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads rows of the emailaddress table.</summary>
	public class EmailAddresses {
		///<summary>The address, or null.</summary>
		public static EmailAddress GetOne(long emailAddressNum) {
			return RowCrud.SelectOne<EmailAddress>(emailAddressNum);
		}

		///<summary>The clinic's address; when the clinic has none, the practice's default address (PrefName.EmailDefaultAddressNum), or null with isNullIfNoClinicAddress
		///or without doFallbackToDef.</summary>
		public static EmailAddress GetByClinic(long clinicNum,bool isNullIfNoClinicAddress=false,bool doFallbackToDef=true) {
			Clinic clinic=Clinics.GetClinic(clinicNum);
			EmailAddress emailAddress=null;
			if(clinic!=null && clinic.EmailAddressNum>0) {
				emailAddress=GetOne(clinic.EmailAddressNum);
			}
			if(emailAddress==null && !isNullIfNoClinicAddress && doFallbackToDef) {
				emailAddress=GetOne(PrefC.GetLong(PrefName.EmailDefaultAddressNum));
			}
			return emailAddress;
		}
	}
}
