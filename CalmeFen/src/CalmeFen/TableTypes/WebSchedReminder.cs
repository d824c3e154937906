using System;
using System.Linq;
using CalmeFen;
using WeldaNex;

namespace CalmeFen.TableTypes {
    /// <summary>
    /// Reminders inserted from OD proper, used by HQ for website reminders.
    /// </summary>
    [Serializable()]
	[ConvertDbWebCore(ConnectionName = ConnectionNames.CustomerPortal)]
	[TableTypeWebCore(HasJavaTableType=false,AutoGenCSharpDtoMethods=false,AutoGenJavaDtoMethods=false,AutoGenCSharpDataInterface=true)]
    public class WebSchedReminder : TableBase {
        ///<summary>Primary key.</summary>
        [CrudColumn(IsPriKey = true)]
        public long WebSchedReminderNum;
		///<summary>X-registrationkeynum</summary>
		public long RegistrationKeyNum;
		///<summary>X-clinicnum</summary>
		public long ClinicNum;
		///<summary>Is set to true if MsgType for SMS was a sent out as an SmsScheduledAptConf or SmsScheduleAptAutomated.</summary>
		public bool IsForSms;
		///<summary>Is set to true if the MsgType in row in emailmessage is ScheduledAptConf or ScheduledAptAutomated, false if not.</summary>
		public bool IsForEmail;
		///<summary>FK to recall.RecallNum. This is used to determine if the reminder row should be updated or if a new row should be inserted.</summary>
		public long RecallNum;
		///<summary>Phone number to be used when sending an SMS.</summary>
		public string PhonePat;
		///<summary>Email Address to be used when sending an Email.</summary>
		public string EmailPat;
		///<summary>This GUID is a short guid form of the WebSchedReminderGUID that will be generated in OD and stored in the WebSchedReminder table.
		///The short GUID form will then be sent to the clients HQ attention required email notification as a unique identifier for action to be taken.</summary>
		public string ShortGUID;
		///<summary>Original SMS template from the emailtemplate table.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.TextIsClob)]
		public string MsgTextToMobileTemplate;
		///<summary>SMS message built with the template to be sent to HQ to send via Nexmo.
		///Used as a backup reference point in case of row requiring further troubleshooting.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.TextIsClob)]
		public string MsgTextToMobile;
		///<summary>Original Email subject template from email non-html Email template from the emailtemplate table.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.TextIsClob)]
		public string EmailSubjTemplate;
		///<summary>Email message built with the subject template to be sent to HQ via Email SMTP.
		///Used as a backup reference point in case of row requiring further troubleshooting.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.TextIsClob)]
		public string EmailSubj;
		///<summary>Original Email non-html Email template from the emailtemplate table.
		///Used to append to original Email template for 'response to reminder' language.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.TextIsClob)]
		public string EmailTextTemplate;
		///<summary>Email message built with the email template receieved from OD App and then appended with a RSVP favorite,
		///Website and Practice details to avoid 'No reply' language. Will also contain RSVP language.
		///Used as a backup reference point in case of row requiring further troubleshooting.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.TextIsClob)]
		public string EmailText;
		/// <summary>
		/// DateTEntry column, so the time is set once when the row is inserted and is not meant to
		/// change afterwards.
		/// </summary>
		[CrudColumn(SpecialType = CrudSpecialColType.DateTEntry)]
		public DateTime DateTimeEntryHQ;
		///<summary>Date time that patient RSVPd to a text or email in OD HQ. Null, if they haven't acknowledged or RSVPd.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.DateT)]
		public DateTime DateTimeRSVP;
		///<summary>RSVP status for a reminder, defaults to None.</summary>
		public RSVPStatusCodes RSVPStatus;
		///<summary>Set to a string explaining the hq RSVPStatus for this reminders appointment.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.TextIsClob)]
		public string ResponseDescript;
		///<summary>Timestamped when the first time url for this reminder is clicked.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.DateT)]
		public DateTime DateTimeFirstVisited;

		/// <summary>
		/// Parameterless constructor, kept for serialization.
		/// </summary>
		public WebSchedReminder() {
			
		}
	}
}
