using System.Collections.Generic;
using System.Linq;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads rows of the webschedrecall table.</summary>
	public class WebSchedRecalls {
		///<summary>The last message sent for the recall, or null.</summary>
		public static WebSchedRecall GetLastForRecall(long recallNum) {
			return RowCrud.SelectMany<WebSchedRecall>("RecallNum="+SOut.Long(recallNum)).LastOrDefault();
		}
	}
}
