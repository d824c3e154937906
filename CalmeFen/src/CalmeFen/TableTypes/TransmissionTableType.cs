using WeldaNex;

namespace CalmeFen.TableTypes {
	/// <summary>
	/// Members are numbered by position, so add new kinds at the end. Each one names the table and
	/// date column that starts a transmission.
	/// </summary>
	public enum TransmissionTableType {
		///<summary>A request sent by the consumer to the vendor by using TableTypes.SmsFromMobile.DateTSent.</summary>
		SmsFromMobile,
		///<summary>A request sent by the vendor to the consumer by using TableTypes.SMSNexmoMTTerminated.DateTermEntry.  Includes both sends where the mobile number postively received the first part of the message and sends where NODELIVERED was returned.</summary>
		SMSNexmoMTTerminated,
		///<summary>A request sent by the consumer to the vendor by using TableTypes.EServiceSignal.DateTimeSent.  This is the only communication that does not need a PK, since the session ID is the key.</summary>
		EServiceSignal,
		///<summary>A request sent by the consumer to the vendor by using TableTypes.SmsPhone.DateTimeEntry.</summary>
		SmsPhone,
		///<summary>A request sent by the consumer to the vendor by using TableTypes.ConfirmationTerminated.DateTimePendingEntryHQ where the request was terminated.</summary>
		ConfirmationTerminated,
		///<summary>Stale session check to not orphan Clinic ERxes after signing up for eRx through HQ.</summary>
		ClinicErx,
		///<summary>Stale session check to not orphan Provider ERxes after signing up for eRx through HQ.</summary>
		ProviderErx,
	}
	///<summary>Input for asking the vendor to validate that a url is associated to a registration key number.</summary>
	[TableTypeWebCore(HasJavaTableType = true, AutoGenCSharpDtoMethods = false, AutoGenJavaDtoMethods = false, AutoGenCSharpDataInterface = false)]
	public class ValidateUrlInput {
		///<summary>The eService of the application whose url is being validated.</summary>
		public eServiceCode ApplicationEServiceCode;
		///<summary>Our identifier for the eConnector (not the app) url that is being validated.</summary>
		public long RegistrationKeyNum;
		///<summary>The full URL being validated.</summary>
		public string FullUrl;
	}
}
