/*
 * Holds an smsphone row as public fields that the CRUD layer maps to columns, keyed by SmsPhoneNum
 * and tied to a clinic by ClinicNum.
 */
using System;

namespace WeldaNex {
	///<summary>A row of the smsphone table.</summary>
	[Serializable]
	[CrudTable]
	public class SmsPhone:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long SmsPhoneNum;
		public long ClinicNum;
		public string PhoneNumber;
		public DateTime DateTimeActive;
		public DateTime DateTimeInactive;
		public string InactiveCode;
		public string CountryCode;
		public bool IsPrimary;
	}
}
