using System.Collections.Generic;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads rows of the confirmationrequest table.</summary>
	public class ConfirmationRequests {
		///<summary>The patient's confirmation requests that were sent and wait for the patient's answer.</summary>
		public static List<ConfirmationRequest> GetPendingForPatNum(long patNum) {
			return RowCrud.SelectMany<ConfirmationRequest>("PatNum="+SOut.Long(patNum)+" AND RSVPStatus="+SOut.Int((int)RSVPStatusCodes.PendingRsvp));
		}
	}
}
