/*
 * Holds a proctp row as public fields that the CRUD layer maps to columns, keyed by ProcTPNum,
 * with TreatPlanNum holding a TreatPlan key.
 */
using System;

namespace WeldaNex {
	///<summary>A row of the proctp table.</summary>
	[Serializable]
	[CrudTable]
	public class ProcTP:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long ProcTPNum;
		public long TreatPlanNum;
		public long PatNum;
		public long ProcNumOrig;
		public int ItemOrder;
		public long Priority;
		public string ToothNumTP;
		public string Surf;
		public string ProcCode;
		public string Descript;
		/// <summary>
		/// FeeAmt, the insurance amounts, PatAmt, Discount and TaxAmt are doubles, so any sums made
		/// from them can carry binary rounding error.
		/// </summary>
		public double FeeAmt;
		public double PriInsAmt;
		public double SecInsAmt;
		public double PatAmt;
		public double Discount;
		public string Prognosis;
		public string Dx;
		public string ProcAbbr;
		public long SecUserNumEntry;
		public DateTime SecDateEntry;
		public DateTime SecDateTEdit;
		public double FeeAllowed;
		public double TaxAmt;
	}
}
