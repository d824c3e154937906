using System.Collections.Generic;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads rows of the confirmationrequest table.</summary>
	public class ConfirmationRequests {
		///<summary>The confirmation requests sent with the short GUID.</summary>
		public static List<ConfirmationRequest> GetConfirmationsByShortGuid(string shortGuid) {
			return RowCrud.SelectMany<ConfirmationRequest>("ShortGUID="+DbHelper.ParamChar+"ShortGUID",new OdSqlParameter("ShortGUID",OdDbType.Text,shortGuid));
		}

		///<summary>Writes the columns that differ from the stored row.</summary>
		public static void Update(ConfirmationRequest confirmationRequest) {
			RowCrud.Update(confirmationRequest,RowCrud.SelectOne<ConfirmationRequest>(confirmationRequest.ConfirmationRequestNum)??new ConfirmationRequest());
		}

		///<summary>The patient's confirmation requests that were sent and wait for the patient's answer.</summary>
		public static List<ConfirmationRequest> GetPendingForPatNum(long patNum) {
			return RowCrud.SelectMany<ConfirmationRequest>("PatNum="+SOut.Long(patNum)+" AND RSVPStatus="+SOut.Int((int)RSVPStatusCodes.PendingRsvp));
		}
	}
}
