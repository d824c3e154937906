using System;
using System.Collections.Generic;
using System.Linq;
using CodeBase;
using WeldaNex.WebTypes.WebSched.TimeSlot;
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

		///<summary>Books the recall's appointment in the available slot that starts at dateStart and ends at dateEnd: a scheduled appointment for the
		///patient in the slot's operatory with the slot's provider, marked with the recall, and the recall's DateScheduled set. Throws when no slot
		///matches. With doSendVerification the patient is told through the Web Sched verification.</summary>
		public static Appointment CreateRecallApptForWebSched(long recallNum,DateTime dateStart,DateTime dateEnd,List<TimeSlot> listTimeSlots,LogSources logSource,
			bool doNotifyIfSooner,bool doSendVerification)
		{
			TimeSlot timeSlot=listTimeSlots.FirstOrDefault(x => x.DateTimeStart==dateStart && x.DateTimeStop==dateEnd);
			Recall recall=RowCrud.SelectOne<Recall>(recallNum);
			Patient patient=(recall==null ? null : Patients.GetPat(recall.PatNum));
			if(timeSlot==null || patient==null) {
				throw new ODException("Timeslot is not available. Please select a new timeslot.",100);
			}
			Appointment appointment=Appointments.MakeNewAppointment(patient,timeSlot.DateTimeStart,timeSlot.OperatoryNum,true);
			appointment.Pattern=new string('X',(int)(timeSlot.DateTimeStop-timeSlot.DateTimeStart).TotalMinutes/5);
			if(appointment.IsHygiene) {
				appointment.ProvHyg=timeSlot.ProvNum;
			}
			else {
				appointment.ProvNum=timeSlot.ProvNum;
			}
			appointment.RecallNum=recallNum;
			appointment.Confirmed=PrefC.GetLong(PrefName.WebSchedVerifyConfirmStatus);
			Appointments.Insert(appointment);
			DataCore.NonQ("UPDATE recall SET DateScheduled="+DbHelper.ParamChar+"dateScheduled WHERE RecallNum="+SOut.Long(recallNum),
				new OdSqlParameter("dateScheduled",OdDbType.Text,appointment.AptDateTime.Date));
			SecurityLogs.MakeLogEntry(Permissions.AppointmentCreate,appointment.PatNum,"Recall appointment on "+appointment.AptDateTime,appointment.AptNum,logSource);
			if(doSendVerification) {
				Appointments.SendWebSchedVerification(appointment,PrefName.WebSchedVerifySubject,PrefName.WebSchedVerifyBody,PrefName.WebSchedVerifyEmailFrom,
					PrefName.WebSchedVerifyUsernameFrom,false);
			}
			return appointment;
		}
	}
}
