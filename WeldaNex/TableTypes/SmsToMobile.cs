/*
 * Holds an smstomobile row as public fields that the CRUD layer maps to columns, keyed by
 * SmsToMobileNum.
 */
using System;

namespace WeldaNex {
	///<summary>A row of the smstomobile table.</summary>
	[Serializable]
	[CrudTable]
	public class SmsToMobile:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long SmsToMobileNum;
		public long PatNum;
		public string GuidMessage;
		public string GuidBatch;
		public string SmsPhoneNumber;
		public string MobilePhoneNumber;
		public bool IsTimeSensitive;
		public SmsMessageSource MsgType;
		public string MsgText;
		public SmsDeliveryStatus SmsStatus;
		public int MsgParts;
		/// <summary>
		/// MsgChargeUSD and MsgDiscountUSD are floats, unlike the double amounts of other tables,
		/// so they keep only about seven significant digits.
		/// </summary>
		public float MsgChargeUSD;
		public long ClinicNum;
		public string CustErrorText;
		public DateTime DateTimeSent;
		public DateTime DateTimeTerminated;
		public bool IsHidden;
		public float MsgDiscountUSD;
	}
}
