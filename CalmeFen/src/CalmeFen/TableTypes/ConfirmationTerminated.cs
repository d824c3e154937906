using System;
using System.Linq;
using WeldaNex;

namespace CalmeFen.TableTypes {
	/// <summary>Message log of SMS Texts.</summary>
	[TableTypeWebCore(HasJavaTableType = true, AutoGenCSharpDtoMethods = false, AutoGenJavaDtoMethods = false, AutoGenCSharpDataInterface = true)]
	[ConvertDbWebCore(ConnectionName = ConnectionNames.HQ)]
	[Serializable]
	public class ConfirmationTerminated:TableBaseTransmit {
		///<summary>Primary key.</summary>
		[CrudColumn(IsPriKey = true)]
		public long ConfirmationTerminatedNum;
		///<summary>This is the customer's ClinicNum corresponding to ApptTemplateClinic.ClinicNum (not Clinic.ClinicNum).  ClinicNum=0 is the HQ office, not the practice's unassigned.</summary>
		public long ClinicNum;
		///<summary>SMS confirmation request.</summary>
		public bool IsForSms;
		///<summary>Email confirmation request.</summary>
		public bool IsForEmail;
		///<summary>The appointment this confirmation request was created for.</summary>
		public long ApptNum;
		///<summary>SMS phone number.</summary>
		public string PhonePat;
		///<summary>The time that this ConfirmationRequest expires.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.DateT)]
		public DateTime DateTimeConfirmExpire;
		///<summary>The number of seconds between when this confirmation request was entered in HQ and the expiration.</summary>
		public int SecondsFromEntryToExpire;
		///<summary>Stored for the duration of the ConfirmationRequest.</summary>
		public string ShortGUID;
		///<summary>4 character alphanumeric, unique to practice and not time sensitive.</summary>
		public string ConfirmCode;
		///<summary>Raw message template prior to filling fields.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.TextIsClob)]//Max length currently defined to be 500 by UI for both the office and the HQ.
		public string MsgTextToMobileTemplate;
		///<summary>Raw message that was sent as part of the ConfirmationRequest.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.TextIsClob)]//Max length currently defined to be 500 by UI for both the office and the HQ.
		public string MsgTextToMobile;
		///<summary>The time that this ConfirmationRequest was entered in HQ.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.DateT)]
		public DateTime DateTimePendingEntryHQ;
		///<summary>The time that OD validated the RSVP of this ConfirmationRequest.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.DateT)]
		public DateTime DateTimeRSVP;
		///<summary>The RSVP of this ConfirmationRequest.</summary>
		public RSVPStatusCodes RSVPStatus;
		///<summary>The description of the RSVPStatus, for XWeb this is "". For inbound normal messages this is the canonical string.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.TextIsClob)]
		public string ResponseDescript;
		///<summary>Guid returned by Nexmo that identifies this ConfirmationRequest.  Used to track delivery, may also be passed back by mobile in reply message trauns metadata.  Not sure what this is stored as by Nexmo.  Not sure what the format is.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.TextIsClob)]
		public string GuidMessageToMobile;
		///<summary>Raw string from preferences on practice side that is the template for the email subject.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.TextIsClob)]
		public string EmailSubjTemplate;
		///<summary>The raw subject that was populated and sent with the email.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.TextIsClob)]
		public string EmailSubj;
		///<summary>Raw string from preferences on practice side that is the template for the email body.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.TextIsClob)]
		public string EmailTextTemplate;
		///<summary>Raw email message that was sent.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.TextIsClob)]
		public string EmailText;
		///<summary>Guid returned by Nexmo that identifies the message received from the mobile device.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.TextIsClob)]
		public string GuidMessageFromMobile;
		///<summary>The time when we terminated this item that was pending entry into the office database.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.DateTEntry)]
		public DateTime DateTimeTerminatedEntryHQ;
		///<summary>The raw response message that was received by the HQ from the customer.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.TextIsClob)]
		public string MsgTextFromMobile;
	}
}
