/*
 * Holds a treatplan row as public fields that the CRUD layer maps to columns, keyed by
 * TreatPlanNum; TreatPlans.GetAllForPat reads a patient's rows by PatNum and sorts them by DateTP.
 */
using System;

namespace WeldaNex {
	///<summary>A row of the treatplan table.</summary>
	[Serializable]
	[CrudTable]
	public class TreatPlan:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long TreatPlanNum;
		public long PatNum;
		public DateTime DateTP;
		public string Heading;
		public string Note;
		public string Signature;
		public bool SigIsTopaz;
		public long ResponsParty;
		public long DocNum;
		public TreatPlanStatus TPStatus;
		public long SecUserNumEntry;
		public DateTime SecDateEntry;
		public DateTime SecDateTEdit;
		public long UserNumPresenter;
		public TreatPlanType TPType;
		public string SignaturePractice;
		public DateTime DateTSigned;
		public DateTime DateTPracticeSigned;
		public string SignatureText;
		public string SignaturePracticeText;
	}

	///<summary>Stored as its ordinal.</summary>
	public enum TreatPlanStatus {
		/// <summary>
		/// None is the zero value, so a new plan's TPStatus is None, stored as 0; Saved is stored
		/// as 1.
		/// </summary>
		None,
		Saved
	}

	///<summary>Stored as its ordinal.</summary>
	public enum TreatPlanType {
		None
	}
}
