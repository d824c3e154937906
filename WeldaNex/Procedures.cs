using System;
using System.Collections.Generic;
using System.Linq;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Rows of the procedurelog table.</summary>
	public class Procedures {
		///<summary>True if the patient has a completed procedure.</summary>
		public static bool AreAnyComplete(long patNum) {
			return DataCore.GetScalar("SELECT COUNT(*) FROM procedurelog WHERE PatNum="+SOut.Long(patNum)+" AND ProcStatus="+SOut.Int((int)ProcStat.C))!="0";
		}

		///<summary>Inserts the procedure with the entry date now (and the completion date if it is complete) and returns its ProcNum.
		///doCalcTax: the tax is the fee times the preference SalesTaxPercentage. isRepeatCharge: a repeating charge made it, which keeps its own dates.</summary>
		public static long Insert(Procedure procedure,bool doCalcTax,bool isRepeatCharge) {
			if(!isRepeatCharge) {
				procedure.SecDateEntry=DateTime.Now;
				procedure.DateEntryC=DateTime.Today;
				if(procedure.ProcStatus==ProcStat.C && procedure.DateComplete.Year<1880) {
					procedure.DateComplete=DateTime.Today;
				}
			}
			if(doCalcTax) {
				procedure.TaxAmt=Math.Round(procedure.ProcFee*PrefC.GetDouble(PrefName.SalesTaxPercentage)/100,2);
			}
			procedure.ProcNum=0;
			return RowCrud.Insert(procedure);
		}

		///<summary>Writes the columns that differ from procOld. doCalcTax as in Insert; isSilent: no questions are asked (none are here).</summary>
		public static void Update(Procedure procedure,Procedure procOld,bool doCalcTax,bool isSilent) {
			if(doCalcTax) {
				procedure.TaxAmt=Math.Round(procedure.ProcFee*PrefC.GetDouble(PrefName.SalesTaxPercentage)/100,2);
			}
			RowCrud.Update(procedure,procOld);
		}

		///<summary>The procedures with the numbers; with includeNote, each with the text of its newest note.</summary>
		public static List<Procedure> GetManyProc(List<long> listProcNums,bool includeNote) {
			List<Procedure> listProcs=RowCrud.SelectMany<Procedure>(listProcNums);
			if(includeNote && listProcs.Count>0) {
				List<ProcNote> listNotes=ProcNoteCrud.SelectMany("SELECT * FROM procnote WHERE ProcNum IN ("+string.Join(",",listProcNums.Select(x => SOut.Long(x)))
					+") AND IsDeleted=0 ORDER BY EntryDateTime DESC");
				foreach(Procedure proc in listProcs) {
					proc.Note=listNotes.FirstOrDefault(x => x.ProcNum==proc.ProcNum)?.Note??proc.Note;
				}
			}
			return listProcs;
		}

		///<summary>The fee of the code in the fee schedule of the patient, else of the provider: the fee of the clinic and provider if there is one,
		///else the schedule's general fee; 0 if none. The plans and the medical code do not change the fee here.</summary>
		public static double GetProcFee(Patient pat,List<PatPlan> listPatPlans,List<InsSub> listInsSubs,List<InsPlan> listInsPlans,long codeNum,long provNum,
			long clinicNum,string medicalCode)
		{
			long feeSched=pat.FeeSched;
			if(feeSched==0) {
				feeSched=Providers.GetProv(provNum)?.FeeSched??0;
			}
			if(feeSched==0) {
				return 0;
			}
			List<Fee> listFees=RowCrud.SelectMany<Fee>("FeeSched="+SOut.Long(feeSched)+" AND CodeNum="+SOut.Long(codeNum)
				+" AND ClinicNum IN (0,"+SOut.Long(clinicNum)+") AND ProvNum IN (0,"+SOut.Long(provNum)+")");
			Fee fee=listFees.OrderByDescending(x => x.ClinicNum==clinicNum && clinicNum!=0).ThenByDescending(x => x.ProvNum==provNum && provNum!=0).FirstOrDefault();
			return fee?.Amount??0;
		}

		///<summary>Makes or updates the insurance estimate (a claimproc of status Estimate) of the procedure for each of the patient's plans, in the order
		///of listPatPlans: the plan's coinsurance percent (benefit of the code, else its general one; none means no coverage) of what earlier plans
		///leave of the fee, capped by the plan's annual maximum less the estimates in listClaimProcsHist. claimProcs holds the estimates that exist;
		///isInitialEntry: the procedure is new and has none. patientAge is not used by these benefits.</summary>
		public static void ComputeEstimates(Procedure proc,long patNum,List<ClaimProc> claimProcs,bool isInitialEntry,List<InsPlan> listInsPlans,
			List<PatPlan> listPatPlans,List<Benefit> listBenefits,int patientAge,List<InsSub> listInsSubs,List<ClaimProc> listClaimProcsHist=null)
		{
			double feeLeft=proc.ProcFee*Math.Max(proc.UnitQty,1);
			foreach(PatPlan patPlan in listPatPlans??new List<PatPlan>()) {
				InsSub insSub=listInsSubs?.FirstOrDefault(x => x.InsSubNum==patPlan.InsSubNum);
				InsPlan insPlan=(insSub==null ? null : listInsPlans?.FirstOrDefault(x => x.PlanNum==insSub.PlanNum));
				if(insPlan==null) {
					continue;
				}
				List<Benefit> listPlanBenefits=(listBenefits??new List<Benefit>()).FindAll(x => x.PlanNum==insPlan.PlanNum || x.PatPlanNum==patPlan.PatPlanNum);
				Benefit coIns=listPlanBenefits.FirstOrDefault(x => x.BenefitType==InsBenefitType.CoInsurance && x.CodeNum==proc.CodeNum)
					??listPlanBenefits.FirstOrDefault(x => x.BenefitType==InsBenefitType.CoInsurance && x.CodeNum==0);
				double estimate=Math.Round(feeLeft*(coIns==null ? 0 : coIns.Percent)/100.0,2);
				Benefit annualMax=listPlanBenefits.FirstOrDefault(x => x.BenefitType==InsBenefitType.Limitations && x.CodeNum==0 && x.MonetaryAmt>0);
				if(annualMax!=null) {
					double used=(listClaimProcsHist??new List<ClaimProc>()).FindAll(x => x.PlanNum==insPlan.PlanNum && x.ProcNum!=proc.ProcNum).Sum(x => x.InsEstTotal);
					estimate=Math.Max(0,Math.Min(estimate,annualMax.MonetaryAmt-used));
				}
				ClaimProc claimProc=(isInitialEntry ? null : claimProcs?.FirstOrDefault(x => x.ProcNum==proc.ProcNum && x.PlanNum==insPlan.PlanNum));
				ClaimProc claimProcOld=claimProc?.Copy();
				claimProc=claimProc??new ClaimProc();
				claimProc.ProcNum=proc.ProcNum;
				claimProc.PatNum=patNum;
				claimProc.ProvNum=proc.ProvNum;
				claimProc.ClinicNum=proc.ClinicNum;
				claimProc.PlanNum=insPlan.PlanNum;
				claimProc.InsSubNum=insSub.InsSubNum;
				claimProc.Status=ClaimProcStatus.Estimate;
				claimProc.ProcDate=proc.ProcDate;
				claimProc.FeeBilled=proc.ProcFee;
				claimProc.InsEstTotal=estimate;
				if(claimProcOld==null) {
					RowCrud.Insert(claimProc);
					claimProcs?.Add(claimProc);
				}
				else {
					RowCrud.Update(claimProc,claimProcOld);
				}
				feeLeft=Math.Max(0,feeLeft-estimate);
			}
		}

		///<summary>The procedures attached to the appointment: by PlannedAptNum when it is planned, else by AptNum.</summary>
		public static List<Procedure> GetProcsForApptEdit(Appointment appointment) {
			string column=appointment.AptStatus==ApptStatus.Planned ? "PlannedAptNum" : "AptNum";
			return RowCrud.SelectMany<Procedure>(column+"="+SOut.Long(appointment.AptNum));
		}

		///<summary>Inserts a procedure for each code for the patient, dated today, with the status, provider and appointment given; returns them.
		///procStatusFrom and procStatusTo name the statuses for the log entry of each.</summary>
		public static List<Procedure> CreateProcsForPat(long patNum,List<long> listCodeNums,string procStatusFrom,string procStatusTo,ProcStat procStatus,
			long provNum,long aptNum)
		{
			List<Procedure> listProcs=new List<Procedure>();
			Patient patient=Patients.GetPat(patNum);
			foreach(long codeNum in listCodeNums) {
				Procedure procedure=new Procedure {
					PatNum=patNum,
					CodeNum=codeNum,
					ProcDate=DateTime.Today,
					DateTP=DateTime.Today,
					ProcStatus=procStatus,
					ProvNum=provNum,
					AptNum=aptNum,
					ClinicNum=patient?.ClinicNum??0
				};
				Insert(procedure,false,false);
				SecurityLogs.MakeLogEntry(Permissions.AppointmentEdit,patNum,ProcedureCodes.GetProcCode(codeNum)?.ProcCode+" status "+procStatusFrom+" to "+procStatusTo,
					procedure.ProcNum,LogSources.None);
				listProcs.Add(procedure);
			}
			return listProcs;
		}
	}
}
