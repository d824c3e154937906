using WeldaNex;
using CalmeFen.TableTypes;
using System.Collections.Generic;

namespace CalmeFen
{
	public class TreatmentPlanPPs
	{
		///<summary>Will return empty list if no saved plans.</summary>
		public static List<TreatmentPlanPP> GetCache(Credentials credentials, long patNum) {
			//No remoting role check; no call to db; calls other methods with checks.

			List<TreatPlan> plans=TreatPlans.GetAllForPat(patNum).FindAll(x=>x.TPStatus==TreatPlanStatus.Saved);
			List<TreatmentPlanPP> retVal=new List<TreatmentPlanPP>();
			foreach(TreatPlan plan in plans) {
				TreatmentPlanPP pp=new TreatmentPlanPP();
				pp.SavedTP=plan;
				// The procedures are the ones stored with the saved plan, not the patient's
				// current procedures.
				pp.SavedProcedures=WeldaNex.ProcTPs.RefreshForTP(plan.TreatPlanNum);
				retVal.Add(pp);
			}
			return retVal;
		}
	}
}
