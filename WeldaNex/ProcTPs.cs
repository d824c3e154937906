using System.Collections.Generic;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads rows of the proctp table, the procedures as a treatment plan saved them.</summary>
	public class ProcTPs {
		///<summary>The procedures saved with the treatment plan, in their order.</summary>
		public static List<ProcTP> RefreshForTP(long treatPlanNum) {
			List<ProcTP> listProcTPs=RowCrud.SelectMany<ProcTP>("TreatPlanNum="+SOut.Long(treatPlanNum));
			listProcTPs.Sort((x,y) => x.ItemOrder.CompareTo(y.ItemOrder));
			return listProcTPs;
		}
	}
}
