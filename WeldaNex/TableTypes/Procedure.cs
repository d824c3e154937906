using System;

namespace WeldaNex {
	///<summary>A row of the procedurelog table.</summary>
	[Serializable]
	[CrudTable]
	public class Procedure:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long ProcNum;
		public long PatNum;
		public long AptNum;
		public string OldCode;
		public DateTime ProcDate;
		public double ProcFee;
		public string Surf;
		public string ToothNum;
		public string ToothRange;
		public long Priority;
		public ProcStat ProcStatus;
		public long ProvNum;
		public long Dx;
		public long PlannedAptNum;
		public PlaceOfService PlaceService;
		public string Prosthesis;
		public DateTime DateOriginalProsth;
		public string ClaimNote;
		public DateTime DateEntryC;
		public long ClinicNum;
		public string MedicalCode;
		public string DiagnosticCode;
		public long ProcNumLab;
		public long BillingTypeOne;
		public long BillingTypeTwo;
		public long CodeNum;
		public string CodeMod1;
		public string CodeMod2;
		public string CodeMod3;
		public string CodeMod4;
		public string RevCode;
		public int UnitQty;
		public int BaseUnits;
		public int StartTime;
		public int StopTime;
		public DateTime DateTP;
		public long SiteNum;
		public string CanadianTypeCodes;
		public TimeSpan ProcTime;
		public TimeSpan ProcTimeEnd;
		public DateTime DateTStamp;
		public long Prognosis;
		public EnumProcDrugUnit DrugUnit;
		public float DrugQty;
		public ProcUnitQtyType UnitQtyType;
		public long StatementNum;
		public string BillingNote;
		public long RepeatChargeNum;
		public string DiagnosticCode2;
		public string DiagnosticCode3;
		public string DiagnosticCode4;
		public double Discount;
		public string SnomedBodySite;
		public long ProvOrderOverride;
		public byte IcdVersion;
		public long SecUserNumEntry;
		public DateTime SecDateEntry;
		public DateTime DateComplete;
		public long OrderingReferralNum;
		public string Note;
		public long UserNum;
		public string Signature;
		public double TaxAmt;
		public bool IsPrincDiag;
		public bool HideGraphics;
		public bool IsLocked;
		public bool IsDateProsthEst;
		public bool IsCpoe;
		public bool SigIsTopaz;
		public bool IsAdditional;
		///<summary>Whatever the caller keeps with the procedure (the items of a group note); not stored.</summary>
		[CrudColumn(IsNotDbColumn=true)]
		public object TagOD;

		public Procedure Copy() {
			return (Procedure)MemberwiseClone();
		}
	}

	///<summary>Unit of the drug quantity of a procedure. Stored as its ordinal.</summary>
	public enum EnumProcDrugUnit {
		None
	}

	///<summary>Where a procedure is done. Stored as its ordinal.</summary>
	public enum PlaceOfService {
		Office
	}

	///<summary>The state of a procedure. Stored as its number (procedurelog.ProcStatus).</summary>
	public enum ProcStat {
		TP,
		C,
		EC
	}

	///<summary>What the unit quantity of a procedure counts. Stored as its ordinal.</summary>
	public enum ProcUnitQtyType {
		None
	}
}
