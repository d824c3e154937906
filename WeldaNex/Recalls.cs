using System.Collections.Generic;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads rows of the recall table.</summary>
	public class Recalls {
		public static List<Recall> GetMultRecalls(List<long> listRecallNums) {
			return RowCrud.SelectMany<Recall>(listRecallNums);
		}

		///<summary>The recalls of the patient.</summary>
		public static List<Recall> GetList(long patNum) {
			return RowCrud.SelectMany<Recall>("PatNum="+SOut.Long(patNum));
		}
	}
}
