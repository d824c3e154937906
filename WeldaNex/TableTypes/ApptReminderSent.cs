using System;

namespace WeldaNex {
	///<summary>A row of the apptremindersent table: a reminder sent for an appointment at its time by a rule, so that it is not sent twice.</summary>
	[Serializable]
	[CrudTable]
	public class ApptReminderSent:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long ApptReminderSentNum;
		public long ApptNum;
		public DateTime ApptDateTime;
		public long ApptReminderRuleNum;
		public long PatNum;
		public long ClinicNum;
		public TimeSpan TSPrior;
		public bool IsSmsSent;
		public bool IsEmailSent;
		public DateTime DateTimeSent;
	}
}
