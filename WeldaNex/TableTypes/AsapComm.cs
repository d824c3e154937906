using System;

namespace WeldaNex {
	///<summary>A row of the asapcomm table: one Web Sched ASAP message offering a patient an opening (the schedule row) for an appointment or recall (FKey).</summary>
	[Serializable]
	[CrudTable]
	public class AsapComm:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long AsapCommNum;
		public long FKey;
		public AsapCommFKeyType FKeyType;
		public long ScheduleNum;
		public long PatNum;
		public long ClinicNum;
		public string ShortGUID;
		public DateTime DateTimeEntry;
		public DateTime DateTimeExpire;
		public DateTime DateTimeSmsScheduled;
		public AutoCommStatus SmsSendStatus;
		public AutoCommStatus EmailSendStatus;
		public DateTime DateTimeSmsSent;
		public DateTime DateTimeEmailSent;
		public long EmailMessageNum;
		public AsapRSVPStatus ResponseStatus;
		public string GuidMessageToMobile;
		public string TemplateText;
		public string TemplateEmail;
		public string TemplateEmailSubj;
		public string Note;
		///<summary>The label of the opening offered.</summary>
		public string Description;
		///<summary>The opening offered.</summary>
		public DateTime DateTimeStart;
		public DateTime DateTimeStop;

		public AsapComm Copy() {
			return (AsapComm)MemberwiseClone();
		}
	}
}
