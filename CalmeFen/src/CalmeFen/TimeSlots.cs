using System.Data;
using WeldaNex;
using WeldaNex.WebTypes.WebSched.TimeSlot;
using System;
using System.Collections.Generic;
using System.Linq;
using CodeBase;
using DataConnectionBase;

namespace CalmeFen {
	///<summary>Contains logic pertaining to web sched timeslots.</summary>
	public class TimeSlots {
		#region Get Methods
		///<summary>Gets all available time slots for a new appointment.</summary>
		public static List<TimeSlot> GetAvailableWebSchedTimeSlots(Credentials credentials,long recallNum,DateTime dateStart,DateTime dateEnd) {
			return GetAvailableWebSchedTimeSlots(credentials,recallNum,dateStart,dateEnd,0,true);
		}

		///<summary>Gets all available time slots for a new appointment.</summary>
		public static List<TimeSlot> GetAvailableWebSchedTimeSlots(Credentials credentials,long recallNum,DateTime dateStart,
			DateTime dateEnd,long provNum,bool allowOtherProv)
		{			
			// Any start on or before today is replaced by the recall's due date, so a recall
			// search never begins in the past or on today.
			if(dateStart.Date<=DateTime.Now.Date) {
				dateStart=GetRecallStartDate(recallNum);
			}
			int apptSchedDaysMin=PrefC.GetInt(PrefName.WebSchedDaysNextAvailableMin);
			// The minimum-days preference wins over the recall date: with a minimum of 2 on the
			// 10th, a due date of the 11th becomes the 12th.
			if(DateTime.Today.AddDays(apptSchedDaysMin)>dateStart.Date) {
				dateStart=DateTime.Today.AddDays(apptSchedDaysMin);
			}
			// If clamping pushed the start past the end, the window becomes three months from the
			// new start instead of an empty range.
			if(dateStart>dateEnd) {
				dateEnd=dateStart.AddMonths(3);
			}
			CodeBase.LogRequest logRequest = new CodeBase.LogRequest(LogWeb.LogLevelOfApplication, "GetAvailableWebSchedTimeSlots");
			logRequest.WriteLine("Calling GetAvailableWebSchedTimeSlots from web service with recallNum: "+recallNum.ToString()
				+" dateStart: " + dateStart.ToString()+" and dateEnd: " + dateEnd.ToString(), CodeBase.LogLevel.Verbose, "");
			return WeldaNex.WebTypes.WebSched.TimeSlot.TimeSlots.GetAvailableWebSchedTimeSlots(recallNum,dateStart,dateEnd,provNum,allowOtherProv,logRequest);
		}

		///<summary>Gets all available time slots for a new appointment.</summary>
		public static List<TimeSlot> GetAvailableNewPatApptTimeSlots(Credentials credentials,DateTime dateStart,long clinicNum,long defNumApptType) {
			// Unlike the recall search, today itself is allowed here; only dates before today are
			// moved to now.
			if(dateStart<DateTime.Now.Date) {
				dateStart=DateTime.Now;
			}
			int apptSchedDaysMin=PrefC.GetInt(PrefName.WebSchedNewPatApptSearchAfterDays);
			// This compares against the full date and time, so a start later today can still be
			// replaced by today's midnight when the minimum is 0.
			if(DateTime.Today.AddDays(apptSchedDaysMin)>dateStart) {
				dateStart=DateTime.Today.AddDays(apptSchedDaysMin);
			}
			// The search ends on the last day of the start's month: a start of 14 March gives 31
			// March, so later months need another call.
			DateTime dateFirst=new DateTime(dateStart.Year,dateStart.Month,1);
			DateTime dateLast=dateFirst.AddMonths(1).AddDays(-1);
			return WeldaNex.WebTypes.WebSched.TimeSlot.TimeSlots.GetAvailableNewPatApptTimeSlots(dateStart,dateLast,clinicNum,defNumApptType);
		}

		///<summary>Gets the current recall due date for the supplied recallNum.  The current date will be returned if recallNum is not found.
		///Taking into account the today's date and the minimum for sched days date.</summary>
		private static DateTime GetRecallStartDate(long recallNum) {
			DateTime retVal=DateTime.Now;
			// When no recall row matches, the current time is returned unchanged.
			DataTable table=DataCore.GetTable("SELECT DateDue FROM recall WHERE RecallNum="+SOut.Long(recallNum));
			if(table.Rows.Count>0) {
				retVal=SIn.Date(table.Rows[0]["DateDue"].ToString());
				// A due date that is today or already past falls back to now, so callers always
				// get a start no earlier than today.
				if(retVal.Date<=DateTime.Now.Date) {
					retVal=DateTime.Now;
				}			
			}
			return retVal;
		}
		#endregion

		///<summary>Returns the scheduled future appointments for the supplied recallNum.</summary>
		internal static DataTable GetScheduledTimeSlot(long recallNum) {			
			// MAX on AptNum and web scope collapses rows from the left joins into one value per
			// group.
			string command="SELECT appointment.ProvNum,appointment.ClinicNum,appointment.AptDateTime,MAX(appointment.AptNum) AptNum,appointment.Op,MAX(COALESCE(cl.WebScope,'')) "
				+"FROM appointment "
				+"LEFT JOIN webschedrecall ON webschedrecall.ApptNum=appointment.AptNum "
				+"LEFT JOIN clinic cl ON cl.ClinicNum = appointment.ClinicNum"
				+" WHERE appointment.RecallNum="+SOut.Long(recallNum)+" AND AptStatus="+((int)ApptStatus.Scheduled).ToString()+" "
				+"AND appointment.AptDateTime > "+DbHelper.Curdate();
			return aaShared.GetDataTable(command,"");
		}

		#region New Patient Appointment

		///<summary>Chooses a time slot for a patient new to the practice and creates a patient that is attached to the appointment.</summary>
		public static void ChooseTimeSlotForNewPatAppt(Credentials credentials,TimeSlot timeSlot,Patient patientIn,Patient guarantorIn,long clinicNum) {//Currently validating email and hmPhone. checks duplicate names, 
			bool isPatCreated=false;
			Patient patient=null;
			Patient patientGuarantor=null;
			// Without clinics every patient and appointment is tied to clinic 0 whatever the
			// caller sent; with clinics, 0 is still accepted and only negatives fail.
			if(!PrefC.HasClinicsEnabled) {//using clinics is disabled
				clinicNum=0;
			}
			else if(clinicNum<0){
				throw new ODException("A valid clinic is required.");
			}
			long provNumDefault=WeldaNex.Providers.GetDefaultProvider(clinicNum).ProvNum;
			try {
				// The duplicate check runs before anything is written, so a rejected request
				// leaves no patient behind.
				if(WeldaNex.Patients.GetHasDuplicateForNameBirthdayEmailAndPhone(patientIn.LName,patientIn.FName,patientIn.Birthdate,patientIn.Email
					,patientIn.HmPhone))
				{
					throw new ODException("A patient already exists with the provided information. Please call the office if you are unable to schedule.");
				}
				patient=WeldaNex.Patients.CreateNewPatient(patientIn.LName,patientIn.FName,patientIn.Birthdate,provNumDefault,clinicNum
					,"Patient",LogSources.WebSchedNewPatAppt,patientIn.Email,patientIn.HmPhone,patientIn.WirelessPhone);
				// From here on, any failure deletes the new patient, so the appointment built
				// below must succeed before the guarantor work begins.
				isPatCreated=true;
				//Because a new patient was created, notify office via email if necessary to let them know a patient has booked an appointment through the web sched new pat
				WeldaNex.Appointments.SendWebSchedVerification(GetNewPatAppointment(timeSlot,patient,clinicNum,patientIn.Email)
					,PrefName.WebSchedVerifySubject,PrefName.WebSchedVerifyBody,
					PrefName.WebSchedVerifyEmailFrom,PrefName.WebSchedVerifyUsernameFrom,true);
				if(guarantorIn!=null) {//there is a guarantor
					// A guarantor matching an existing patient is not linked; the patient keeps
					// their own guarantor and a commlog records what was attempted.
					if(!WeldaNex.Patients.GetHasDuplicateForNameBirthdayEmailAndPhone(guarantorIn.LName,guarantorIn.FName,guarantorIn.Birthdate,guarantorIn.Email
						,guarantorIn.HmPhone)) {
						patientGuarantor=WeldaNex.Patients.CreateNewPatient(guarantorIn.LName,guarantorIn.FName,guarantorIn.Birthdate,provNumDefault,clinicNum
							,"Guarantor",LogSources.WebSchedNewPatAppt,guarantorIn.Email,guarantorIn.HmPhone,guarantorIn.WirelessPhone);
						// The old copy lets the update write only the changed guarantor column.
						Patient patientOld=patient.Copy();
						patient.Guarantor=patientGuarantor.PatNum;
						WeldaNex.Patients.Update(patient,patientOld);
					}
					else {
						Commlog comm=new Commlog();
						comm.CommDateTime=DateTime.Now;
						comm.DateTimeEnd=DateTime.Now;
						comm.PatNum=patient.PatNum;
						comm.Note="Guarantor has same LFM, Birthdate, Phone, or Email."+Environment.NewLine
						+"Guarantor has not been added: "+Environment.NewLine
						+"Attempted Name: "+guarantorIn.GetNameLFnoPref()+Environment.NewLine
						+"Birthdate: "+guarantorIn.Birthdate+Environment.NewLine
						+"Email: "+guarantorIn.Email+Environment.NewLine
						+"HmPhone: "+guarantorIn.HmPhone;
						comm.CommSource=CommItemSource.OtherAutomated;
						comm.CommType=Commlogs.GetTypeAuto(CommItemTypeAuto.MISC);
						Commlogs.Insert(comm);
					}
				}
			}
			catch(ODException ex) {
				// Only the patient row is deleted on failure; a guarantor, commlog, appointment or
				// procedures already inserted stay.
				if(isPatCreated) {
					RemovePatient(patient);
				}
				throw ex;
			}
			catch(Exception) {//an ODException is a user friendly exception but attempting to log any other exception for further investigation.
				if(isPatCreated) {
					RemovePatient(patient);
				}
				throw new ODException("Sorry, there was a problem with your request, please call the office.");
			}
		}

		///<summary>Removes patient from database. Patient.PatNum can not be 0.</summary>
		private static void RemovePatient(Patient patient){
			// A missing or unsaved patient is ignored, so cleanup can run even when creation
			// failed part way.
			if(patient==null || patient.PatNum<1) {
				return;
			}
			string command="DELETE FROM patient WHERE PatNum="+SOut.Long(patient.PatNum);
			// Delete errors are swallowed so the original exception is the one rethrown to the
			// caller.
			try {
				DataCore.NonQ(command);
			}
			catch(Exception) { }
		}
		#endregion

		///<summary>Chooses a Time Slot for a patient that already exists within the database.</summary>
		public static void ChooseTimeSlot(Credentials credentials,long recallNum,DateTime dateStart,DateTime dateEnd,bool doNotifyIfSooner,
			long provNum,bool allowOtherProv)
		{
			// Validation runs outside the try, so its exceptions reach the caller without being
			// replaced by the generic message.
			WebSchedRSs.ValidateRecallAndPatient(recallNum,true);
			try {
				// Slots are found with the same date clamping a listing call uses, but the booking
				// below is given the caller's unclamped dates.
				List<TimeSlot> listTimeSlotsAvail=GetAvailableWebSchedTimeSlots(credentials,recallNum,dateStart,dateEnd,provNum,allowOtherProv);
				Recalls.CreateRecallApptForWebSched(recallNum,dateStart,dateEnd,listTimeSlotsAvail,LogSources.WebSched,doNotifyIfSooner,true);
			}
			catch(ODException ex) {
				throw ex;
			}
			catch(Exception) {//an ODException is a user friendly exception but attempting to log any other exception for further investigation.
				throw new ODException("Sorry, there was a problem with your request, please call the office.");
			}
		}

		///<summary>Returns a single appointment (conversion from timeslot) sourced from the ApptType defined by defNum.
		///Also inserts a new procedure(s) and an alertitem to represent the new appointment.
		///dateStart is the time the patient would like their appointment to begin and the time the patient would like their appointment to end.
		///The procedure codes that are attached to the appointment will be copied onto the appointments as procedurelogs.
		///Returns null if no proper ApptType or operatory is setup or the dateStart is no longer available with schedules for this ApptType or set operatory.
		///This method will return the first possible appointment where the start time matches what was passed in by dateStart.</summary>
		private static Appointment GetNewPatAppointment(TimeSlot timeSlot,Patient patient,long clinicNum,string email) {
			// Slots are searched again over exactly the chosen range, so a slot taken since it was
			// listed no longer matches.
			List<TimeSlot> listTimeSlotPossible=WeldaNex.WebTypes.WebSched.TimeSlot.TimeSlots.GetAvailableNewPatApptTimeSlots(timeSlot.DateTimeStart,timeSlot.DateTimeStop,clinicNum,timeSlot.DefNumApptType);
			Def apptTypeDef=WeldaNex.Defs.GetDef(DefCat.ApptTypes,timeSlot.DefNumApptType);
			if(apptTypeDef==null) {//No valid ApptType
				throw new ODException(Lans.g("TableApptsRecurring","Setup failure.")+"\r\n"+Lans.g("TableApptsRecurring","Contact the office."));
			}
			AppointmentType webSchedNewPatAppointmentType=AppointmentTypes.GetWebSchedNewPatApptTypeByDef(apptTypeDef.DefNum);
			if(webSchedNewPatAppointmentType==null) {//No ApptType
				throw new ODException(Lans.g("TableApptsRecurring","Setup failure.")+"\r\n"+Lans.g("TableApptsRecurring","Contact the office."));
			}
			List <Operatory> listOperatories=WeldaNex.Operatories.GetOpsForWebSchedNewPatApptDef(apptTypeDef.DefNum,true);
			if(listOperatories.Count<1) {//No valid operatories with schedules setup
				throw new ODException(Lans.g("TableApptsRecurring","Setup failure.")+"\r\n"+Lans.g("TableApptsRecurring","Contact the office."));
			}
			//For New Pat Appointments, it doesn't matter which operatory we pick because we need to assign the prov this new pat selected and not the provider attached to the op.
			string timePattern=AppointmentTypes.GetTimePatternForAppointmentType(webSchedNewPatAppointmentType);
			// Empty entries are dropped, so a trailing or doubled comma in the code list adds no
			// procedure.
			List<ProcedureCode> listProcCodes=ProcedureCodes.GetProcCodes(webSchedNewPatAppointmentType.CodeStr.Split(new char[] { ',' },
				StringSplitOptions.RemoveEmptyEntries).ToList());
			foreach(TimeSlot slot in listTimeSlotPossible) {//listPossibleSlots must be sorted ascending by the start time of the timeslots.
				// Both start and stop must match exactly; a slot covering the same start with a
				// different length is skipped.
				if(slot.DateTimeStart!=timeSlot.DateTimeStart||slot.DateTimeStop!=timeSlot.DateTimeStop)//start or stop times do not match, keep looking.
				{
					continue;
				}
				string aptNote="Appointment Type: New Patient";
				if(apptTypeDef!=null && !string.IsNullOrEmpty(apptTypeDef.ItemName)) {
					aptNote=$"Appointment Type: {apptTypeDef.ItemName}";
				}
				List<Schedule> listSchedule=Schedules.ConvertTableToList(Schedules.GetPeriodSchedule(timeSlot.DateTimeStart,timeSlot.DateTimeStop,null,
					true));//We don't want to include personal schedule for provider of chosen operatory
				Operatory operatory=WeldaNex.Operatories.GetOperatory(timeSlot.OperatoryNum);
				// The operatory passed in is the one from the caller's slot, not the matching slot
				// found by the loop.
				Appointment newAppointment=WeldaNex.Appointments.CreateApptForNewPatient(patient,operatory,timeSlot.DateTimeStart,DateTime.MinValue,timePattern,listSchedule,
					aptNote,PrefC.GetLong(PrefName.WebSchedNewPatConfirmStatus),webSchedNewPatAppointmentType);
				//Procedures below
				WeldaNex.Procedures.CreateProcsForPat(patient.PatNum,listProcCodes.Select(x => x.CodeNum).ToList(),ProcStat.C.ToString(),ProcStat.C.ToString(),ProcStat.C,
					newAppointment.ProvNum,newAppointment.AptNum);
				// Descriptions are filled only after the procedures exist; the log entry below
				// reads ProcDescript.
				WeldaNex.Appointments.UpdateProcDescriptForAppts(new List<Appointment>() { newAppointment });//just update proc descript for this appointment
				//Above Procedures
				SecurityLogs.MakeLogEntry(Permissions.AppointmentCreate,newAppointment.PatNum,
					"Appointment for New Patient on "+newAppointment.AptDateTime+" with Procedures: "+newAppointment.ProcDescript,
					newAppointment.AptNum,LogSources.WebSchedNewPatAppt,DateTime.MinValue);
				AlertItems.Insert(new AlertItem() {
					ClinicNum=clinicNum,
					Description=newAppointment.AptDateTime.ToString(),
					Type=AlertType.NewWebSchedAppt,
					Actions=ActionType.MarkAsRead|ActionType.OpenForm|ActionType.Delete,
					FormToOpen=FormType.FormOpenDental,
					Severity=SeverityType.Normal,
					FKey=newAppointment.AptNum
				});
				return newAppointment;
			}
			// Reaching this point means no slot matched, including when the search returned
			// nothing.
			throw new ODException("Timeslot is not available. Please select a new timeslot.",100);
		}
	}
}
