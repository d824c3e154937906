using System;
using WeldaNex;

namespace CalmeFen.TableTypes {
	///<summary>An outgoing SMS (mobile terminated) from an office to a patient once it has been sent or has failed; waits here to be transmitted back to the office.</summary>
	[Serializable]
	[ConvertDbWebCore(ConnectionName = ConnectionNames.CustomerPortal)]
	public class SMSMTTerminated:TableBaseTransmit {
		///<summary>Primary key.</summary>
		[CrudColumn(IsPriKey=true)]
		public long SMSMTTerminatedNum;
		public string GuidMessage;
		public string GuidBatch;
		public long CustPatNum;
		public long ClinicNum;
		public bool IsTimeSensitive;
		public SmsMessageSource MsgType;
		public string CustSenderIP;
		public string PhonePat;
		public string PhoneProv;
		public int MsgParts;
		public float MsgCostEuro;
		public float MsgChargeUSD;
		[CrudColumn(SpecialType=CrudSpecialColType.DateT)]
		public DateTime DateTimeEntry;
		[CrudColumn(SpecialType=CrudSpecialColType.DateT)]
		public DateTime DateTimeSendAttempt;
		[CrudColumn(SpecialType=CrudSpecialColType.DateT)]
		public DateTime DateTimeTerminated;
		public int StatusCodeForSend;
		public int StatusCodeForReceipt;
		public SmsDeliveryStatus MsgStatusCust;
		[CrudColumn(SpecialType=CrudSpecialColType.TextIsClob)]
		public string DebugError;
		[CrudColumn(SpecialType=CrudSpecialColType.TextIsClob)]
		public string CustErrorText;
		public float MsgDiscountUSD;
	}
}
