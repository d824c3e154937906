using Newtonsoft.Json;
using System;
using System.Linq;
using CalmeFen;
using WeldaNex;

namespace CalmeFen.TableTypes {
    /// <summary>
    /// A retired SMSPhone row, kept with the time the phone was activated, the time it was disabled
    /// and the reason.
    /// </summary>
    [Serializable()]
	[ConvertDbWebCore(ConnectionName = ConnectionNames.CustomerPortal)]
    [TableTypeWebCore(HasJavaTableType = false, AutoGenCSharpDtoMethods = false, AutoGenJavaDtoMethods = false, AutoGenCSharpDataInterface = true)]
	public class SMSPhoneHistory : TableBase {
        ///<summary>Primary key.</summary>
        [CrudColumn(IsPriKey = true)]
        public long SMSPhoneHistoryNum;
		/// <summary>Used in 2Way Texting. The uniqueID for the registration key afterwards transfered to customer.</summary>
		public long RegistrationKeyNum;
		///<summary>Assiative to SMSPhone.CustPatNum.</summary>
		public long CustPatNum;
		///<summary>Platform users can have these. It is their actual phone # from vendor.</summary>
		public string VLN;
		///<summary>A clinicNum of 0 means that it is not a clinic registration. It is only for the practice.</summary>
		public long ClinicNum;
		/// <summary>
		/// Country code carried over from SMSPhone.CountryCode.
		/// </summary>
		public string CountryCode;
		///<summary>Supports capturing the reason the SMSPhone moved to Historic and Disabled</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.TextIsClob)]
		public string Reason;
		/// <summary>
		/// Copied from SMSPhone.DateTimeActivated when the phone moves to history.
		/// </summary>
		[CrudColumn(SpecialType=CrudSpecialColType.DateT)]
		public DateTime DateTimeActivated;
		/// <summary>
		/// Time the phone was disabled. Paired with Reason.
		/// </summary>
		[CrudColumn(SpecialType=CrudSpecialColType.DateT)]
		public DateTime DateTimeDisabled;
		///<summary>Represents what vendor was used to generate or receive the SMS.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.EnumAsString)]
		public SMSVendor VendorPlatform;

		/// <summary>
		/// Shallow copy. All fields are value types, enums or strings.
		/// </summary>
		public SMSPhoneHistory Clone() {
			return (SMSPhoneHistory)this.MemberwiseClone();
		}
	}
}
