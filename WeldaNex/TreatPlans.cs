using System.Collections.Generic;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads rows of the treatplan table.</summary>
	public class TreatPlans {
		///<summary>All treatment plans of the patient, by date.</summary>
		public static List<TreatPlan> GetAllForPat(long patNum) {
			List<TreatPlan> listTreatPlans=RowCrud.SelectMany<TreatPlan>("PatNum="+SOut.Long(patNum));
			listTreatPlans.Sort((x,y) => x.DateTP.CompareTo(y.DateTP));
			return listTreatPlans;
		}
	}
}
