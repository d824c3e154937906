using WeldaNex;
using System;
using System.Linq;

namespace CalmeFen.TableTypes {
	/// <summary>
	/// One row per confirmation still awaiting a patient reply; lives on the web connection.
	/// </summary>
	[Serializable]
	[TableTypeWebCore(HasJavaTableType = true, AutoGenCSharpDtoMethods = false, AutoGenJavaDtoMethods = true, AutoGenCSharpDataInterface = true)]
	[ConvertDbWebCore(ConnectionName = ConnectionNames.WEB)]
	public class ConfirmationPending:TableBase {
		[CrudColumn(IsPriKey = true)]
		public long ConfirmationPendingNum;
		/// <summary>
		/// Links the confirmation to the owning registration key.
		/// </summary>
		public long RegistrationKeyNum;
		/// <summary>FK to clinic.ClinicNum.</summary>
		public long ClinicNum;
		/// <summary>Whether this confirmation is sent to the patient as a text message.</summary>
		public bool IsForSms;
		/// <summary>Whether this confirmation is sent to the patient as an email message.</summary>
		public bool IsForEmail;
		/// <summary>The AptNum we are confirming</summary>
		public long ApptNum;
		/// <summary>The phone number that we are sending texts to.</summary>
		public string PhonePat;
		/// <summary>DateTimeEntry + SecondsFromEntryToExpire</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.DateT)]
		public DateTime DateTimeConfirmExpire;
		/// <summary>How many seconds after DateTEntry that this needs to be terminated</summary>
		public int SecondsFromEntryToExpire;
		/// <summary>Guid of appointment that we compare against in when the patient replies with YES.</summary>
		public string ShortGUID;
		/// <summary>Temporary code used until the patient formally confirms.</summary>
		public string ConfirmCode;
		/// <summary>Text message sent to patient directly from the template.  Must be ran through BuildMessageFromTemplate.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.TextIsClob)]
		public string MsgTextToMobileTemplate;
		/// <summary>Message with res tags replaced.  This is the text that is sent to the patient</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.TextIsClob)]
		public string MsgTextToMobile;
		/// <summary>The email subject template used to build the actual email subject that is sent to the patient.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.TextIsClob)]
		public string EmailSubjTemplate;
		/// <summary>Message with res tags replaced.  This is the text that is sent to the patient</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.TextIsClob)]
		public string EmailSubj;
		/// <summary>Text message sent to patient directly from the template.  Must be ran through BuildMessageFromTemplate.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.TextIsClob)]
		public string EmailTextTemplate;
		/// <summary>Message with res tags replaced.  This is the text that is sent to the patient</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.TextIsClob)]
		public string EmailText;
		/// <summary>DateTime when this row is inserted.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.DateTEntry)]
		public DateTime DateTimeEntryHQ;
		/// <summary>DateTime Received by RSVP processing.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.DateT)]
		public DateTime DateTimeRSVP;
		/// <summary>Patient's RSVP Reply.</summary>
		public RSVPStatusCodes RSVPStatus;
		/// <summary>A message describing the RSVP Status.  Will be added to the confirmation terminated description.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.TextIsClob)]
		public string ResponseDescript;
		/// <summary>The GUID associated to the text send to the patient. Used by multimessage center to match a response to the text sent.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.TextIsClob)]
		public string GuidMessageToMobile;
		#region Extra
		/// <summary>
		/// Shallow copy: strings are shared, which is harmless because they are immutable, and
		/// every other field is a value type.
		/// </summary>
		public ConfirmationPending Copy() {
			return (ConfirmationPending)this.MemberwiseClone();
		}
		#endregion
	}
}
