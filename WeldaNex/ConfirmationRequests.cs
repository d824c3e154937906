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

		///<summary>Handles the confirmation requests whose appointment changed after the request was sent: deleted, no longer scheduled, or moved
		///from the time the request named (AptDateTimeOrig). Each one still waiting or already answered is set Expired, so that the patient's answer
		///no longer counts and RunConfirmations may send one for the new time. A moved appointment confirmed by the patient's answer is unconfirmed again.</summary>
		public static void HandleConfirmationsApptChanged() {
			List<ConfirmationRequest> listRequests=RowCrud.SelectMany<ConfirmationRequest>("RSVPStatus IN("+SOut.Int((int)RSVPStatusCodes.AwaitingTransmit)+","
				+SOut.Int((int)RSVPStatusCodes.PendingRsvp)+","+SOut.Int((int)RSVPStatusCodes.PositiveRsvp)+")");
			foreach(ConfirmationRequest request in listRequests) {
				Appointment appointment=Appointments.GetOneApt(request.ApptNum);
				if(appointment!=null && appointment.AptStatus==ApptStatus.Scheduled && appointment.AptDateTime==request.AptDateTimeOrig) {
					continue;
				}
				if(appointment!=null && request.RSVPStatus==RSVPStatusCodes.PositiveRsvp && appointment.Confirmed==PrefC.GetLong(PrefName.ApptEConfirmStatusAccepted)) {
					Appointments.SetConfirmed(appointment,Appointments.GetUnconfirmedStatus());
				}
				request.RSVPStatus=RSVPStatusCodes.Expired;
				request.ResponseDescript="Appointment changed after the confirmation request was sent.";
				Update(request);
			}
		}

		///<summary>The patient's confirmation requests that were sent and wait for the patient's answer.</summary>
		public static List<ConfirmationRequest> GetPendingForPatNum(long patNum) {
			return RowCrud.SelectMany<ConfirmationRequest>("PatNum="+SOut.Long(patNum)+" AND RSVPStatus="+SOut.Int((int)RSVPStatusCodes.PendingRsvp));
		}
	}
}
