/*
 * Applies a terminated confirmation to the local appointments. It finds the confirmation requests
 * that share its short GUID, maps the RSVP status to a confirmation definition taken from
 * preferences and asks the appointment rules to set it. Response details are written back onto
 * each request only when that set succeeds. A Callback status also raises a callback-requested
 * alert, at most one per appointment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalmeFen.TableTypes;

namespace CalmeFen {
	public class ConfirmationRequests {
		public ConfirmationRequests() {
		}

		///<summary>Updates the confirmation status of the appointments and the confirmation requests that belong to the terminated confirmation.</summary>
		public static void UpdateConfirmation(ConfirmationTerminated terminated) {
			List<WeldaNex.ConfirmationRequest> requests = WeldaNex.ConfirmationRequests.GetConfirmationsByShortGuid(terminated.ShortGUID);
			// With no matching requests nothing is changed.
			if(requests.Count <= 0) {
				return;
			}
			foreach(WeldaNex.ConfirmationRequest request in requests) {
				WeldaNex.RSVPStatusCodes status = terminated.RSVPStatus;
				long defNum = 0;
				// PositiveRsvp maps to the confirmed definition. Negative, Expired, Failed,
				// TimedOut and Callback map to the blank SMS status. AwaitingTransmit and any
				// status not listed fall to the opted-out definition.
				switch(status) {
					case WeldaNex.RSVPStatusCodes.PositiveRsvp:
						defNum = WeldaNex.PrefC.GetLong(WeldaNex.PrefName.ApptConfirmedDefNum);
						break;
					case WeldaNex.RSVPStatusCodes.NegativeRsvp:
					case WeldaNex.RSVPStatusCodes.Expired:
					case WeldaNex.RSVPStatusCodes.Failed:
					case WeldaNex.RSVPStatusCodes.TimedOut:
						defNum = WeldaNex.PrefC.GetLong(WeldaNex.PrefName.BlankSmsAptConfirmStatusNum);
						break;
					case WeldaNex.RSVPStatusCodes.Callback:
						defNum = WeldaNex.PrefC.GetLong(WeldaNex.PrefName.BlankSmsAptConfirmStatusNum);
						// This runs once per request, but the existing-alert check stops
						// duplicates for the same appointment.
						_CreateUnexpectedReplyAlert(terminated.ApptNum, terminated.ClinicNum);
						break;
					case WeldaNex.RSVPStatusCodes.AwaitingTransmit:
					default:
						defNum = WeldaNex.PrefC.GetLong(WeldaNex.PrefName.ShortCodeOptedOutDefNum);
						break;
				}
				bool updated = WeldaNex.ApptReminderRules.UpdateAppointmentConfirmationStatus(request.ApptNum, defNum, WeldaNex.PrefC.GetString(WeldaNex.PrefName.ShortCodeOptedOutDef));
				// The request keeps its old RSVP fields when the appointment update reports false.
				if(updated) {
					request.DateTimeRSVP = DateTime.Now;
					request.RSVPStatus = terminated.RSVPStatus;
					request.ResponseDescript = terminated.ResponseDescript;
					request.GuidMessageFromMobile = terminated.GuidMessageFromMobile;
					WeldaNex.ConfirmationRequests.Update(request);
				}
			}
		}

		private static void _CreateUnexpectedReplyAlert(long aptNum, long clinicNum) {
			WeldaNex.AlertItem alertItem = WeldaNex.AlertItems.RefreshForClinicAndTypes(clinicNum,
				new List<WeldaNex.AlertType> { WeldaNex.AlertType.CallbackRequested }).FirstOrDefault(x => x.FKey == aptNum);
			// An existing callback alert for this clinic and appointment ends the method, so
			// repeated callbacks do not stack alerts.
			if(alertItem != null) {
				return;
			}
			alertItem = new WeldaNex.AlertItem();
			alertItem.Type = WeldaNex.AlertType.CallbackRequested;
			alertItem.FormToOpen = WeldaNex.FormType.FormApptEdit;
			alertItem.FKey = aptNum;
			//Action is Mark Read, Click to Open and Delete.
			alertItem.Actions = WeldaNex.ActionType.MarkAsRead | WeldaNex.ActionType.OpenForm | WeldaNex.ActionType.Delete;
			alertItem.Severity = WeldaNex.SeverityType.Low;
			alertItem.ClinicNum = clinicNum;
			WeldaNex.Appointment apt = WeldaNex.Appointments.GetOneApt(alertItem.FKey);
			// Without the appointment no alert is inserted, because the description needs its date
			// and patient.
			if(apt == null) {
				return;
			}
			WeldaNex.Patient pat = WeldaNex.Patients.GetPat(apt.PatNum);
			// Throws if the patient no longer exists.
			alertItem.Description = pat.GetNameFL() + " " + WeldaNex.Lans.g("Recall", "recalled") + " " + apt.AptDateTime.ToShortDateString();
			WeldaNex.AlertItems.Insert(alertItem);
		}
	}
}
