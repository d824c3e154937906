using System;

namespace WeldaNex {
	///<summary>A row of the hl7msg table: an HL7 message to send or received.</summary>
	[Serializable]
	[CrudTable]
	public class HL7Msg:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long HL7MsgNum;
		public HL7MessageStatus HL7Status;
		public string MsgText;
		public long AptNum;
		public long PatNum;
	}

	///<summary>Where an HL7 message stands. Stored as its number.</summary>
	public enum HL7MessageStatus {
		///<summary>Waiting for the HL7 service to send it.</summary>
		OutPending
	}
}
