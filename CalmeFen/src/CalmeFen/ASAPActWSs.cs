/*
 * Builds web-schedule time slots from schedule rows joined to operatories and ASAP communications,
 * and records a patient's reply to an ASAP offer. SetASAPResponse first validates the reply
 * through GetAsapActWSAndValidate, which supplies a helper, then either sends a text or sets the
 * RSVP status. Unsupported replies throw with code 403. The helper checks a slot's availability
 * against its recall or its appointment, depending on the FKey type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CodeBase;
using DataConnectionBase;
using WeldaNex;
using CalmeFen.TableTypes;

namespace CalmeFen {
	public partial class ASAPActWSs {
		///<summary>Gets a list of TimeSlotWS that match the clinic and FKey and start after 'now'.</summary>
		private static List<TimeSlotWS> GetValidTimeSlots(AsapComm asapComm,long clinicNum) {
			// The operatory is matched by its abbreviation against the schedule note. ShortGuid
			// joins the clinic and operatory numbers, so clinic 3 and operatory 12 give "3-12".
			string command=@"SELECT Description,"//Label
				+"CONCAT(schedule.ClinicNum,'-',operatory.OperatoryNum) AS ShortGuid,"
				+"DATE(DateTimeStart) AS DateStart,"
				+"TIME(DateTimeStart) AS TimeStart,"
				+"TIME(DateTimeStop) AS TimeStop,"
				+"operatory.OperatoryNum AS OperatoryId"
				+" FROM schedule"
				+" LEFT JOIN operatory ON operatory.Abbrev=schedule.Note"
				+" INNER JOIN asapcomm ON asapcomm.ClinicNum=schedule.ClinicNum"
				+" WHERE schedule.ClinicNum="+SOut.Long(clinicNum)
				+" AND asapcomm.PatNum="+SOut.Long(asapComm.PatNum)
				+" AND asapcomm.FKey="+SOut.Long(asapComm.FKey)
				+" AND asapcomm.FKeyType="+SOut.Int((int)asapComm.FKeyType);
			// Both the start and stop times are added to the same start date. Rows that start at
			// or before now are dropped in memory, after the query has run.
			return aaShared.GetDataTable(command,"").Select()
				.Select(x => new TimeSlotWS() {
					ShortGuid=SIn.String(x["ShortGuid"].ToString()),
					TimeSlot=new WeldaNex.WebTypes.WebSched.TimeSlot.TimeSlot() {
						OperatoryNum=SIn.Long(x["OperatoryId"].ToString(),true),
						DateTimeStart=SIn.Date(x["DateStart"].ToString()).Add(SIn.Time(x["TimeStart"].ToString())),
						DateTimeStop=SIn.Date(x["DateStart"].ToString()).Add(SIn.Time(x["TimeStop"].ToString())),
					},
				})
				.Where(x => x.TimeSlot.DateTimeStart > DateTime.Now)
				.ToList();
		}

		///<Summary>Sets the RSVP status on the PatComm depending on the response to a specific time slot.</Summary>
		public static void SetASAPResponse(Credentials credentials,AsapRSVPStatus response,TimeSlotWS timeSlot,string shortGuidFrom) {
			ASAPActWSHelper asapActWS;
			// asapActWS is assigned only by this call, so it must run before the switch.
			GetAsapActWSAndValidate(response,timeSlot,shortGuidFrom,out asapActWS);
			switch(response) {
				case AsapRSVPStatus.ContactedYes:
					SendSms(asapActWS,timeSlot);
					break;
				case AsapRSVPStatus.Yes:
				case AsapRSVPStatus.Broken:
					// The status is set for the ShortGuid of every slot in the helper's list, not
					// only for timeSlot.
					AsapComms.SetRsvpStatus(response,asapActWS.ListTimeSlots.Select(x => x.ShortGuid).ToList());
					break;
				default:
					throw new ODException("SetASAPResponse responseNum not supported.",403);
			}
		}

		private class ASAPActWSHelper : ASAPActWS {
			public Recall Recall;

			public bool IsSlotAvailable(AsapComms.ApptAvailabilityChecker availChecker,TimeSlotWS timeSlot) {
				// Recall-type items are checked against the Recall field. Every other type uses
				// the inherited Appointment.
				if(FKeyType==AsapCommFKeyType.Recall) {
					return availChecker.IsApptSlotAvailable(Recall,timeSlot.TimeSlot.OperatoryNum,timeSlot.TimeSlot.DateTimeStart,timeSlot.TimeSlot.DateTimeStop);
				}
				return availChecker.IsApptSlotAvailable(Appointment,timeSlot.TimeSlot.OperatoryNum,timeSlot.TimeSlot.DateTimeStart,timeSlot.TimeSlot.DateTimeStop);
			}
		}
	}
}
