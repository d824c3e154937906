using System;
using System.Collections.Generic;
using System.Linq;
using CodeBase;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex.WebTypes.WebSched.TimeSlot {
	///<summary>Finds the open times in the schedule that a Web Sched appointment can take.</summary>
	public class TimeSlots {
		///<summary>Open slots for a recall appointment in the shown Web Sched operatories, from dateStart through dateEnd. With provNum set and not
		///allowOtherProv, only that provider's slots.</summary>
		public static List<TimeSlot> GetAvailableWebSchedTimeSlots(long recallNum,DateTime dateStart,DateTime dateEnd,long provNum,bool allowOtherProv,
			LogRequest logRequest)
		{
			List<Operatory> listOps=Operatories.GetDeepCopy(true).FindAll(x => x.IsWebSched);
			List<TimeSlot> listTimeSlots=GetTimeSlots(listOps,dateStart,dateEnd,Appointments.PatternDefault.Length*5,0);
			if(provNum>0 && !allowOtherProv) {
				listTimeSlots.RemoveAll(x => x.ProvNum!=provNum);
			}
			logRequest?.WriteLine("Found "+listTimeSlots.Count+" time slots for recallNum: "+recallNum,LogLevel.Verbose,"");
			return listTimeSlots;
		}

		///<summary>Open slots for a new patient's appointment of the type linked to defNumApptType, in the operatories linked to it (of the clinic
		///when clinics are on), from dateStart through dateEnd.</summary>
		public static List<TimeSlot> GetAvailableNewPatApptTimeSlots(DateTime dateStart,DateTime dateEnd,long clinicNum,long defNumApptType) {
			AppointmentType appointmentType=AppointmentTypes.GetWebSchedNewPatApptTypeByDef(defNumApptType);
			if(appointmentType==null) {
				return new List<TimeSlot>();
			}
			List<Operatory> listOps=Operatories.GetOpsForWebSchedNewPatApptDef(defNumApptType,true);
			if(PrefC.HasClinicsEnabled) {
				listOps.RemoveAll(x => x.ClinicNum!=clinicNum);
			}
			int minutes=AppointmentTypes.GetTimePatternForAppointmentType(appointmentType).Length*5;
			return GetTimeSlots(listOps,dateStart,dateEnd,minutes,defNumApptType);
		}

		///<summary>Each operatory's free times of the given length within the schedules of its provider (the hygienist for a hygiene operatory, else
		///the dentist), not overlapping scheduled or complete appointments, not in the past, sorted by start. A dateEnd at midnight counts its whole day.</summary>
		private static List<TimeSlot> GetTimeSlots(List<Operatory> listOps,DateTime dateStart,DateTime dateEnd,int minutes,long defNumApptType) {
			List<TimeSlot> listTimeSlots=new List<TimeSlot>();
			DateTime dateTimeEnd=(dateEnd.TimeOfDay==TimeSpan.Zero ? dateEnd.Date.AddDays(1) : dateEnd);
			if(listOps.Count==0 || minutes<=0 || dateTimeEnd<=dateStart) {
				return listTimeSlots;
			}
			List<Schedule> listSchedules=Schedules.ConvertTableToList(Schedules.GetPeriodSchedule(dateStart.Date,dateTimeEnd,null,true));
			List<Appointment> listAppts=RowCrud.SelectMany<Appointment>("Op IN ("+string.Join(",",listOps.Select(x => SOut.Long(x.OperatoryNum)))+")"
				+" AND AptStatus IN ("+SOut.Int((int)ApptStatus.Scheduled)+","+SOut.Int((int)ApptStatus.Complete)+")"
				+" AND AptDateTime>="+DbHelper.ParamChar+"dateStart AND AptDateTime<"+DbHelper.ParamChar+"dateEnd",
				new OdSqlParameter("dateStart",OdDbType.Text,dateStart.Date),new OdSqlParameter("dateEnd",OdDbType.Text,dateTimeEnd));
			DateTime dateTimeMin=(dateStart>DateTime.Now ? dateStart : DateTime.Now);
			foreach(Operatory op in listOps) {
				long provNum=(op.IsHygiene && op.ProvHygienist>0 ? op.ProvHygienist : op.ProvDentist);
				if(provNum==0) {
					continue;
				}
				List<Appointment> listApptsOp=listAppts.FindAll(x => x.Op==op.OperatoryNum);
				foreach(Schedule schedule in listSchedules.FindAll(x => x.ProvNum==provNum)) {
					DateTime dateTimeStop=schedule.SchedDate.Date+schedule.StopTime;
					DateTime dateTime=schedule.SchedDate.Date+schedule.StartTime;
					while(dateTime.AddMinutes(minutes)<=dateTimeStop) {
						DateTime dateTimeSlotEnd=dateTime.AddMinutes(minutes);
						DateTime dateTimeSlotStart=dateTime;
						if(dateTimeSlotStart<dateTimeMin || dateTimeSlotEnd>dateTimeEnd
							|| listApptsOp.Any(x => x.AptDateTime<dateTimeSlotEnd && x.AptDateTime.AddMinutes(x.Pattern.Length*5)>dateTimeSlotStart))
						{
							dateTime=dateTime.AddMinutes(5);
							continue;
						}
						listTimeSlots.Add(new TimeSlot {
							DateTimeStart=dateTimeSlotStart,
							DateTimeStop=dateTimeSlotEnd,
							OperatoryNum=op.OperatoryNum,
							ProvNum=provNum,
							DefNumApptType=defNumApptType
						});
						dateTime=dateTimeSlotEnd;
					}
				}
			}
			return listTimeSlots.OrderBy(x => x.DateTimeStart).ThenBy(x => x.OperatoryNum).ToList();
		}
	}
}
