using WeldaNex;
using System.Collections.Generic;

namespace CalmeFen.TableTypes {
	///<summary>The <see cref="ESignupClinicFP"/> class represents the information that the front end needs about clinics in a practice.</summary>
	[TableTypeWebCore(HasJavaTableType = true, AutoGenCSharpDtoMethods = false, AutoGenJavaDtoMethods = false, AutoGenCSharpDataInterface = true)]
	public class ESignupClinicFP {

		///<summary>The <see cref="ESignup.RegistrationKeyNum"/> associated to this clinic.</summary>
		public long RegistrationKeyNum;
		///<summary>The Abbreviation defined on <see cref="Clinic"/>.</summary>
		public string Abbr;
		///<summary>The PK of <see cref="Clinic"/>.</summary>
		public long ClinicNum;
		///<summary>List of <see cref="ESignupFP"/> for this <see cref="ESignupClinicFP"/>.</summary>
		public List<ESignupFP> ListESignups;
		///<summary>The country of this clinic.</summary>
		public ISO31661 CountryCode;
		///<summary>0 for unlimited.</summary>
		public float SmsMonthlyLimit;
		///<summary>The phone number used for Zipwhip communication.</summary>
		public string ZipwhipPhoneNumber;
		///<summary>The object representing eSMS zipwhip notificaitons.</summary>
		public string ZipwhipNotification;
		///<summary>Which <see cref="SMSVendor"/> this clinic should use.</summary>
		public SMSVendor TextingVendor;
		///<summary>Indicates that we should give this clinic a new number automatically.  Not used if the clinic is already assited to a Nexmo number.</summary>
		public bool DoAssignNewPhone;
		///<summary>The Nexmo phone number of this clinic.</summary>
		public string NexmoPhoneNumber;
		///<summary>eClipboard 2FA. Null if not set for this clinic.</summary>
		public EClipboard2FactorAuthFP EClipboardAuth;
	}
}
