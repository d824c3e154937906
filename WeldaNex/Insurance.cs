using System;
using System.Collections.Generic;
using System.Linq;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>A row of the fee table: the fee of a code in a fee schedule, for all clinics and providers (0) or one of them.</summary>
	[Serializable]
	public class Fee:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long FeeNum;
		public double Amount;
		public long FeeSched;
		public long CodeNum;
		public long ClinicNum;
		public long ProvNum;
	}

	///<summary>A row of the benefit table: a coverage rule of an insurance plan (PlanNum) or of one patient's plan (PatPlanNum).</summary>
	[Serializable]
	public class Benefit:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long BenefitNum;
		public long PlanNum;
		public long PatPlanNum;
		///<summary>0 for a rule of every code.</summary>
		public long CodeNum;
		public InsBenefitType BenefitType;
		///<summary>Percent covered, for CoInsurance.</summary>
		public int Percent;
		///<summary>The amount, for Limitations (the annual maximum).</summary>
		public double MonetaryAmt;
	}

	public enum InsBenefitType {
		CoInsurance,
		Limitations,
	}

	///<summary>A row of the claimproc table: what one insurance plan pays, or is estimated to pay, for one procedure.</summary>
	[Serializable]
	public class ClaimProc:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long ClaimProcNum;
		public long ProcNum;
		public long PatNum;
		public long ProvNum;
		public long ClinicNum;
		public long PlanNum;
		public long InsSubNum;
		public ClaimProcStatus Status;
		public DateTime ProcDate;
		public double FeeBilled;
		public double InsEstTotal;

		public ClaimProc Copy() {
			return (ClaimProc)MemberwiseClone();
		}
	}

	public enum ClaimProcStatus {
		Estimate,
	}

	public class Benefits {
		///<summary>The benefits of the subscribers' plans and of the patient's plans.</summary>
		public static List<Benefit> Refresh(List<PatPlan> listPatPlans,List<InsSub> listInsSubs) {
			List<long> listPlanNums=(listInsSubs??new List<InsSub>()).Select(x => x.PlanNum).Distinct().ToList();
			List<long> listPatPlanNums=(listPatPlans??new List<PatPlan>()).Select(x => x.PatPlanNum).ToList();
			if(listPlanNums.Count==0 && listPatPlanNums.Count==0) {
				return new List<Benefit>();
			}
			return RowCrud.SelectMany<Benefit>("PlanNum IN ("+string.Join(",",listPlanNums.Select(x => SOut.Long(x)).DefaultIfEmpty("-1"))+")"
				+" OR PatPlanNum IN ("+string.Join(",",listPatPlanNums.Select(x => SOut.Long(x)).DefaultIfEmpty("-1"))+")");
		}
	}

	public class PatPlans {
		///<summary>The patient's plans, primary first (in the order they were added).</summary>
		public static List<PatPlan> Refresh(long patNum) {
			return RowCrud.SelectMany<PatPlan>("PatNum="+SOut.Long(patNum));
		}
	}

	public class InsSubs {
		public static List<InsSub> GetMany(List<long> listInsSubNums) {
			return RowCrud.SelectMany<InsSub>(listInsSubNums);
		}
	}

	public class InsPlans {
		///<summary>The plans of the subscribers.</summary>
		public static List<InsPlan> GetByInsSubs(List<long> listInsSubNums) {
			List<long> listPlanNums=InsSubs.GetMany(listInsSubNums).Select(x => x.PlanNum).Distinct().ToList();
			return RowCrud.SelectMany<InsPlan>(listPlanNums);
		}
	}
}
