using System;

namespace WeldaNex {
	///<summary>A row of the apptreminderrule table: what the eConnector sends for an appointment, how long before it, and the messages' templates.
	///Templates take [NameF], [ApptDate], [ApptTime] and, for confirmations, [ConfirmCode].</summary>
	[Serializable]
	[CrudTable]
	public class ApptReminderRule:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long ApptReminderRuleNum;
		public ApptReminderType TypeCur;
		///<summary>How long before the appointment the message goes out.</summary>
		public TimeSpan TSPrior;
		///<summary>0 for the practice's rule, used by clinics that have none of their own.</summary>
		public long ClinicNum;
		public string TemplateSMS;
		public string TemplateEmailSubject;
		public string TemplateEmail;
	}

	public enum ApptReminderType {
		Reminder,
		ConfirmationFutureDay,
		PatientPortalInvite
	}
}
