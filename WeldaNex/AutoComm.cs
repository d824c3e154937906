using System.Collections.Generic;

namespace WeldaNex {
	///<summary>Automated messages to patients.</summary>
	public partial class AutoComm {
		///<summary>One Web Sched recall message to a family: the contact and the message, and a row per recall in it.</summary>
		public class WebSchedAgg {
			public long ClinicNum;
			public string PhoneContact;
			public bool TrySendSMS;
			public bool TrySendEmail;
			public string MsgTextToMobileTemplate;
			public string MsgTextToMobile;
			public string EmailSubjTemplate;
			public string EmailSubj;
			public string EmailTextTemplate;
			public string EmailText;
			public RSVPStatusCodes RSVPStatus;
			public List<WebSchedRecallFam> ListWebSchedRecallFams;

			///<summary>A recall of one family member in the message, with the short link to book it.</summary>
			public class WebSchedRecallFam {
				public long RecallNum;
				public string NameF;
				public string ShortGUID;
				public string ShortUrl;
			}
		}
	}
}
