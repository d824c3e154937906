using System;
using System.Collections.Generic;
using System.Linq;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads and writes rows of the asapcomm table (Web Sched ASAP messages).</summary>
	public class AsapComms {
		///<summary>The unexpired AsapComms with a text due by dtNow or an email not yet attempted.</summary>
		public static List<AsapComm> GetReadyToSend(DateTime dtNow) {
			return RowCrud.SelectMany<AsapComm>("DateTimeExpire>"+SOut.DateT(dtNow)
				+" AND ((SmsSendStatus="+SOut.Int((int)AutoCommStatus.SendNotAttempted)+" AND DateTimeSmsScheduled<="+SOut.DateT(dtNow)+")"
				+" OR EmailSendStatus="+SOut.Int((int)AutoCommStatus.SendNotAttempted)+")");
		}

		///<summary>Every AsapComm of the patients.</summary>
		public static List<AsapComm> GetForPats(List<long> listPatNums) {
			if(listPatNums.Count==0) {
				return new List<AsapComm>();
			}
			return RowCrud.SelectMany<AsapComm>("PatNum IN ("+string.Join(",",listPatNums.Distinct().Select(x => SOut.Long(x)))+")");
		}

		///<summary>Writes the columns of asapComm that differ from asapCommOld.</summary>
		public static bool Update(AsapComm asapComm,AsapComm asapCommOld) {
			return RowCrud.Update(asapComm,asapCommOld);
		}

		///<summary>Tells the other programs that the schedule (the opening offered) has changed, when it still exists.</summary>
		public static void UpdateSchedule(long scheduleNum) {
			if(RowCrud.SelectOne<Schedule>(scheduleNum)==null) {
				return;
			}
			Signalods.SetInvalid(InvalidType.Schedules);
		}

		///<summary>Sets the response of every AsapComm whose ShortGUID is in the list.</summary>
		public static void SetRsvpStatus(AsapRSVPStatus rsvpStatus,List<string> listShortGuids) {
			if(listShortGuids.Count==0) {
				return;
			}
			DataCore.NonQ("UPDATE asapcomm SET ResponseStatus="+SOut.Int((int)rsvpStatus)
				+" WHERE ShortGUID IN ('"+string.Join("','",listShortGuids.Select(x => SOut.String(x)))+"')");
		}

		///<summary>Fills [NameF], [OfficeName] (the clinic, or the practice for clinic 0), [Date] and [Time] (of the opening) and [AsapURL] into template.</summary>
		public static string ReplacesTemplateTags(string template,long clinicNum,DateTime dateTimeSlot,string nameF,string asapUrl=null) {
			Clinic clinic=(clinicNum==0 ? null : Clinics.GetClinic(clinicNum));
			string officeName=(clinic==null ? PrefC.GetString(PrefName.PracticeTitle) : clinic.Description);
			return (template??"").Replace("[NameF]",nameF??"")
				.Replace("[OfficeName]",officeName??"")
				.Replace("[Date]",dateTimeSlot.ToShortDateString())
				.Replace("[Time]",dateTimeSlot.ToShortTimeString())
				.Replace("[AsapURL]",asapUrl??"");
		}

		///<summary>Tells whether an appointment or recall fits an opening: nothing else booked in the operatory during it
		///(Appointments.IsSlotAvailable), and an appointment's length (its Pattern, five minutes a character) fits.</summary>
		public class ApptAvailabilityChecker {
			public bool IsApptSlotAvailable(Appointment appt,long opNum,DateTime slotStart,DateTime slotEnd) {
				if(slotStart.AddMinutes((appt.Pattern??"").Length*5)>slotEnd) {
					return false;
				}
				return Appointments.IsSlotAvailable(slotStart,slotEnd,opNum,appt);
			}

			public bool IsApptSlotAvailable(Recall recall,long opNum,DateTime slotStart,DateTime slotEnd) {
				return Appointments.IsSlotAvailable(slotStart,slotEnd,opNum,null);
			}
		}
	}
}
