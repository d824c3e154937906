/*
 * Holds an rxpat row as public fields that the CRUD layer maps to columns, keyed by RxNum, with
 * PharmacyNum holding the key of a Pharmacy row.
 */
using System;

namespace WeldaNex {
	///<summary>A row of the rxpat table.</summary>
	[Serializable]
	[CrudTable]
	public class RxPat:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long RxNum;
		public long PatNum;
		public DateTime RxDate;
		public string Drug;
		public string Sig;
		public string Disp;
		public string Refills;
		public long ProvNum;
		public string Notes;
		public long PharmacyNum;
		public bool IsControlled;
		public DateTime DateTStamp;
		public long RxCui;
		public string DosageCode;
		public string ErxGuid;
		public bool IsErxOld;
		public string ErxPharmacyInfo;
		public bool IsProcRequired;
		public long ProcNum;
		public double DaysOfSupply;
		public string PatientInstruction;
		public long ClinicNum;
		public RxSendStatus SendStatus;
	}

	///<summary>Whether a prescription was sent. Stored as its ordinal.</summary>
	public enum RxSendStatus {
		/// <summary>
		/// Unsent is the zero value of RxSendStatus, so a new RxPat has SendStatus Unsent until it
		/// is set, and Unsent is stored as 0.
		/// </summary>
		Unsent
	}
}
