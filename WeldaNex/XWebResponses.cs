using System.Collections.Generic;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads and writes rows of the xwebresponse table.</summary>
	public class XWebResponses {
		///<summary>The hosted payment forms whose outcome is not known yet.</summary>
		public static List<XWebResponse> GetPendingHPFs() {
			return RowCrud.SelectMany<XWebResponse>("TransactionStatus="+SOut.Int((int)XWebTransactionStatus.Waiting)+" AND OTK!=''");
		}

		public static XWebResponse GetOne(long xWebResponseNum) {
			return RowCrud.SelectOne<XWebResponse>(xWebResponseNum);
		}

		public static long Insert(XWebResponse xWebResponse) {
			return RowCrud.Insert(xWebResponse);
		}

		///<summary>Writes the columns that differ from the stored row.</summary>
		public static void Update(XWebResponse xWebResponse) {
			RowCrud.Update(xWebResponse,GetOne(xWebResponse.XWebResponseNum));
		}
	}
}
