/*
 * Holds one row of the clinic table as public fields, one per column, with ClinicNum as the
 * primary key.
 */
using System;

namespace WeldaNex {
	///<summary>A row of the clinic table.</summary>
	[Serializable]
	[CrudTable]
	public class Clinic:TableBase {
		/// <summary>
		/// Rows of other tables, such as alertitem and apptreminderrule, point at a clinic by this
		/// key and use 0 for the practice as a whole instead.
		/// </summary>
		[CrudColumn(IsPriKey=true)]
		public long ClinicNum;
		public string Description;
		/// <summary>
		/// The clinic's own address; the Billing and PayTo groups below are two further full
		/// address sets.
		/// </summary>
		public string Address;
		public string Address2;
		public string City;
		public string State;
		public string Zip;
		public string BillingAddress;
		public string BillingAddress2;
		public string BillingCity;
		public string BillingState;
		public string BillingZip;
		public string PayToAddress;
		public string PayToAddress2;
		public string PayToCity;
		public string PayToState;
		public string PayToZip;
		public string Phone;
		public string BankNumber;
		public PlaceOfService DefaultPlaceService;
		public long InsBillingProv;
		public string Fax;
		public long EmailAddressNum;
		public long DefaultProv;
		public DateTime SmsContractDate;
		public double SmsMonthlyLimit;
		public long Region;
		public int ItemOrder;
		public string Abbr;
		public string MedLabAccountNum;
		public long ExternalID;
		public string SchedNote;
		public bool IsMedicalOnly;
		/// <summary>
		/// A flag on the row that chooses between the address sets; it does not copy any of them.
		/// </summary>
		public bool UseBillAddrOnClaims;
		public bool IsInsVerifyExcluded;
		public bool IsConfirmEnabled;
		public bool IsConfirmDefault;
		public bool IsNewPatApptExcluded;
		public bool IsHidden;
		public bool HasProcOnRx;
	}
}
