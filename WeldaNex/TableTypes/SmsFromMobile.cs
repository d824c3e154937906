using System;

namespace WeldaNex {
	///<summary>A row of the smsfrommobile table.</summary>
	[Serializable]
	[CrudTable]
	public class SmsFromMobile:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long SmsFromMobileNum;
		public long PatNum;
		public long ClinicNum;
		public long CommlogNum;
		public string MsgText;
		public DateTime DateTimeReceived;
		public string SmsPhoneNumber;
		public string MobilePhoneNumber;
		public int MsgPart;
		public int MsgTotal;
		public string MsgRefID;
		public SmsFromStatus SmsStatus;
		public string Flags;
		public bool IsHidden;
		public int MatchCount;
		public string GuidMessage;
	}

	///<summary>Whether a received text was read. Stored as its ordinal.</summary>
	public enum SmsFromStatus {
		None
	}
}
