using System;
using WeldaNex;
using CodeBase;

namespace CalmeFen.TableTypes {
	///<summary>An abstraction for a clinic's zipwhip account, stores only information needed to track regkeys in HQ.  The existance of this table is kind of hacky.  The other option would be to use the eServiceSetup.  But we keep the data on EServiceSetup for this and push it over to the SMSClinic table.  We don't want false clinic associations in Eservicesetup because the UI is setup to see a clinicNum and will automatically interpret which Account the setup should be saved for.  Can't have it. </summary>
	[Serializable()]
	[ConvertDbWebCore(ConnectionName = ConnectionNames.Customer)]
	[TableTypeWebCore(HasJavaTableType=false,AutoGenCSharpDtoMethods=false,AutoGenJavaDtoMethods=false,AutoGenCSharpDataInterface = true)]
	public class SMSClinic:TableBase {
		///<summary>PK</summary>
		[CrudColumn(IsPriKey=true)]
		public long SMSClinicNum;
		///<summary>Ref customer registration key for logging</summary>
		public long RegistrationKeyNum;
		///<summary>FK to clinic.ClinicNum.</summary>
		public long ClinicNum;
		///<summary>In the USD currency</summary>
		public float SmsMonthlyLimit;
		///<summary>Just for display purposes to the practice.  Only called in when SignupSmsClinic or when "Sign Up" is clicked for SMS alerts in the eService setup window.  If the HQ database is empty, defaults to "US".</summary>
		public string CountryCode;
		///<summary>Date time clinic SMS sign up was initialized.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.DateTEntry)]
		public DateTime DateTimeInitial;
		///<summary>Date time this SMS Clinic was inactivated.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.DateT)]
		public DateTime DateTimeInactive;
		///<summary></summary>
		[CrudColumn(SpecialType = CrudSpecialColType.TextIsClob)]
		public string ReasonInactive;
		///<summary>Each office gets one account, which will support multiple unique numbers corresponding to DBMs. Upon signup, this indicates how many numbers each signed up clinic is eligible to have</summary>
		public int MaxActiveVLNs;
		///<summary>Tracks how much each clinic uses monthly, so the hq dashboard can show how close to the monthly limit they're getting</summary>
		public float SmsMonthlyUsage;
		///<summary>DateTime that SmsMonthlyUsage was last updated in the HQ DB, so we could see how up to date SmsMonthlyUsage is, based off when the last message was sent</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.DateT)]
		public DateTime DateTimeUsageUpdated;

		///<summary></summary>
		public SMSClinic() {
		}

		///<summary></summary>
		public SMSClinic Clone() {
			// Shallow copy; the usage and limit fields are plain values, so editing the copy
			// leaves the original unchanged.
			return (SMSClinic)this.MemberwiseClone();
		}
	}
}
