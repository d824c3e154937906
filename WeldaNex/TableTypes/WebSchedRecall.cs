using System;

namespace WeldaNex {
	///<summary>A row of the webschedrecall table: a Web Sched recall message sent to a patient, with the text that went out.</summary>
	[Serializable]
	[CrudTable]
	public class WebSchedRecall:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long WebSchedRecallNum;
		public long RecallNum;
		public long PatNum;
		public string MsgTextToMobile;
		public string EmailText;
		public DateTime DateTimeEntry;
	}
}
