using System;
using WeldaNex;
using CodeBase;

namespace CalmeFen.TableTypes {
	///<summary>HQ only table. Stores Mobile App Web access info for unique Clinics per RegKey.</summary>
	[Serializable()]
	[ConvertDbWebCore(ConnectionName = ConnectionNames.Customer)]
	public class MobileAppClinic:TableBase {
		///<summary></summary>
		[CrudColumn(IsPriKey=true)]
		public long MobileAppClinicNum;
		//DB Maint Method MobileWebUsers.FKToRegistrationKeyNum()
		///<summary>FK to registrationkey.RegistrationKeyNum</summary>
		public long RegistrationKeyNum;
		///<summary>FK to clinic.ClinicNum. This will always be nonzero. Users cannot currently sign in to HQ clinic</summary>
		public long ClinicNum;
		///<summary>FK to patient.PatNum. Mobile Web users correspond to exactly one EHR patient in the customer DB.</summary>
		public long CustPatNum;
		///<summary></summary>
		public string Username;
		///<summary></summary>
		public string PasswordHashed;
		///<summary></summary>
		public string ClinicToken;
		///<summary></summary>
		public DateTime ClinicTokenExpiration;
		///<summary></summary>
		public string TwoFactorPhoneNumber;
		///<summary></summary>
		public string TwoFactorEmail;
		///<summary>It is sent to the phone number or email in cleartext.</summary>
		public string TwoFactorAuthCode;
		///<summary></summary>
		[CrudColumn(SpecialType=CrudSpecialColType.DateT)]
		public DateTime TwoFactorAuthCodeExpiration;
		///<summary>Used to track the number of tries for entering the authcode at each login attempt. Starts at zero and gets incremented with each failed try to enter the authcode.</summary>
		public int NumberAuthCodeAttempts;
		///<summary>Used to track the number of times a user gets their login credentials wrong. If no patient record is found this number will never increase, except if there are patient records with matching names but incorrect birthdates have been entered.</summary>
		public int NumberLoginAttempts;
		///<summary>When the NumberLoginAttempts are over 5, the user remains locked out and will not be allowed to attempt new login credentials until the lock expires or a new reset code is validated. Any status that has a timelocked value in that field is not including this value (ex. Inactive & Pending statuses use AccountMustBeReset even if it is past the lock time).</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.DateT)]
		public DateTime LastFailedLoginAttempt;

		///<summary></summary>
		public MobileAppClinic() {
		}
	}
}
