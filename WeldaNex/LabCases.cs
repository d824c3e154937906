using System.Linq;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads rows of the labcase table.</summary>
	public class LabCases {
		///<summary>The first lab case, by LabCaseNum, attached to the appointment; null when none is.</summary>
		public static LabCase GetForApt(long aptNum) {
			return RowCrud.SelectMany<LabCase>("AptNum="+SOut.Long(aptNum)).FirstOrDefault();
		}
	}
}
