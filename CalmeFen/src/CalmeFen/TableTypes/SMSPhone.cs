using Newtonsoft.Json;
using System;
using System.Linq;
using System.Xml.Serialization;
using CalmeFen;
using WeldaNex;

namespace CalmeFen.TableTypes {
    /// <summary>SMS Phone columns with additional information that HQ wants for CloudManage.
    /// Also used as SMSPhone table in prod web service.</summary>
    [Serializable()]
	[TableTypeWebCore(HasJavaTableType = false,AutoGenCSharpDtoMethods = false,AutoGenJavaDtoMethods = false,AutoGenCSharpDataInterface = true)]
	[ConvertDbWebCore(ConnectionName = ConnectionNames.CustomerPortal)]
	public class SMSPhone:TableBaseTransmit {
		///<summary>Primary key.</summary>
		[CrudColumn(IsPriKey = true)]
		public long SMSPhoneNum;

		///<summary>CustPatNum is only used for eConfirmations.</summary>
		public long CustPatNum;

		///<summary>Platform users can have these. It is their actual phone # from vendor.</summary>
		public string VLN;

		/// <summary>A clinicNum of 0 means that it is not a clinic registration. It is only for the practice.</summary>
		public long ClinicNum;

		/// <summary>This is the Regulatory Compliance code. Only used when ordering numbers.</summary>
		public string CountryCode;

		/// <summary>This will be updated with the date of the successful registration, if registered.</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.DateT)]
		public DateTime DateTimeActivated;

		/// <summary>Represents what vendor was used to generate or receive the SMS.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.EnumAsString)]
		public SMSVendor VendorPlatform;

		/// <summary>Used for GOOGLESERACH and MEMBERTEST, if the customer has 2Way feature enabled, will know if patients text back.</summary>
		public bool IsTollFree;

		/// <summary>Non-Zipwhip Only. This password is generated for the how app and is used to validate incoming api requests. We only store this for developer debugging purposes.</summary>
		public string ApiPassword;

		/// <summary>Only used by Zipwhip, this token is used in their API sends and received, much like an api password.
		/// Plivo does not have any kind of session token that we've seen, only an App ID which never changes and an api password like NexmoOD.</summary>
		public string SessionToken;

		/// <summary>
		/// When a new DR signs up for SMS texting, we increment this field for a Platform user.
		/// This way our messaging thread knows what vln to integrate with in certain situations (such as transitioning from signed up to active w/ Off-Boarding app).
		/// </summary>
		public ProvisionStat ProvisionStatus;

		/// <summary>Not a column in any table. CloudManage uses this to represent a textable week day.</summary>
		[XmlIgnore]
		public int DaysSinceSend { get; set; }

		/// <summary>Not a column in any table. CloudManage uses this to represent a textable week day.</summary>
		[XmlIgnore]
		public int DaysSinceRcv { get; set; }

		/// <summary>Used by CloudManage to display what clinic the VLN is for.</summary>
		[XmlIgnore]
		public string ClinicTitle { get; set; }

		/// <summary>
		/// Shallow copy. The copy carries the non-column properties as well, such as ClinicTitle
		/// and DaysSinceSend.
		/// </summary>
		public SMSPhone Clone() {
			return (SMSPhone)this.MemberwiseClone();
		}
	}
}
