using System;
using System.Collections.Generic;
using System.Linq;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads and writes rows of the appointment table.</summary>
	public class Appointments {
		///<summary>The pattern of an appointment made without one: an hour in five-minute units.</summary>
		public static readonly string PatternDefault=new string('X',12);

		///<summary>The appointment, or null.</summary>
		public static Appointment GetOneApt(long aptNum) {
			return RowCrud.SelectOne<Appointment>(aptNum);
		}

		public static List<Appointment> GetMultApts(List<long> listAptNums) {
			return RowCrud.SelectMany<Appointment>(listAptNums);
		}

		///<summary>All appointments of the patient, by time.</summary>
		public static List<Appointment> GetAppointmentsForPat(long patNum) {
			return RowCrud.SelectMany<Appointment>("PatNum="+SOut.Long(patNum)).OrderBy(x => x.AptDateTime).ToList();
		}

		///<summary>The appointments from the day of dateStart through the day of dateEnd, both whole, by time.</summary>
		public static List<Appointment> GetForPeriod(DateTime dateStart,DateTime dateEnd) {
			return RowCrud.SelectMany<Appointment>("AptDateTime>="+SOut.Date(dateStart)+" AND AptDateTime<"+SOut.Date(dateEnd.Date.AddDays(1))).OrderBy(x => x.AptDateTime).ToList();
		}

		///<summary>The appointments of the clinic from dateTimeStart up to, not including, dateTimeEnd, by time.</summary>
		public static List<Appointment> GetForPeriodList(DateTime dateTimeStart,DateTime dateTimeEnd,long clinicNum) {
			return RowCrud.SelectMany<Appointment>("AptDateTime>="+SOut.DateT(dateTimeStart)+" AND AptDateTime<"+SOut.DateT(dateTimeEnd)+" AND ClinicNum="+SOut.Long(clinicNum))
				.OrderBy(x => x.AptDateTime).ToList();
		}

		///<summary>Inserts the appointment and returns its new AptNum.</summary>
		public static long Insert(Appointment appointment) {
			appointment.AptNum=0;
			return RowCrud.Insert(appointment);
		}

		///<summary>Sets the appointment's confirmation status, the DefNum of a ApptConfirmed definition, and writes it.</summary>
		public static void SetConfirmed(Appointment appointment,long defNumConfirmed) {
			DataCore.NonQ("UPDATE appointment SET Confirmed="+SOut.Long(defNumConfirmed)+" WHERE AptNum="+SOut.Long(appointment.AptNum));
			appointment.Confirmed=defNumConfirmed;
		}

		///<summary>A new scheduled appointment of an hour (in five-minute units) for the patient at the time in the operatory, not inserted. With useOpSettings, its
		///clinic, dentist, hygienist and hygiene flag are the operatory's where it has them; else the patient's clinic and primary provider.</summary>
		public static Appointment MakeNewAppointment(Patient patient,DateTime apptDateTime,long opNum,bool useOpSettings) {
			Appointment appointment=new Appointment {
				PatNum=patient.PatNum,
				AptDateTime=apptDateTime,
				Op=opNum,
				AptStatus=ApptStatus.Scheduled,
				Pattern=PatternDefault,
				ProvNum=patient.PriProv,
				ClinicNum=patient.ClinicNum,
				IsNew=true
			};
			Operatory operatory=useOpSettings ? Operatories.GetOperatory(opNum) : null;
			if(operatory!=null) {
				appointment.ClinicNum=operatory.ClinicNum;
				appointment.ProvNum=operatory.ProvDentist==0 ? patient.PriProv : operatory.ProvDentist;
				appointment.ProvHyg=operatory.ProvHygienist;
				appointment.IsHygiene=operatory.IsHygiene;
			}
			return appointment;
		}

		///<summary>Deletes the appointment; with doLog, records the deletion in the security log first.</summary>
		public static void Delete(long aptNum,bool doLog) {
			Appointment appointment=GetOneApt(aptNum);
			if(doLog && appointment!=null) {
				SecurityLogs.MakeLogEntry(Permissions.AppointmentDelete,appointment.PatNum,"Appointment deleted: "+appointment.AptDateTime.ToString()+" "+appointment.ProcDescript);
			}
			Delete(aptNum);
		}

		///<summary>Deletes the appointment; a copy of it stays in histappointment as a deletion.</summary>
		public static void Delete(long aptNum) {
			string columns="AptNum,PatNum,AptStatus,Pattern,Confirmed,Op,Op2,ProvNum,ProvHyg,AptDateTime,IsNewPatient,ProcDescript,Note,ClinicNum,IsHygiene,Priority,"
				+"DateTStamp,DateTimeArrived,DateTimeDismissed,DateTimeAskedToArrive";
			DataCore.NonQ("INSERT INTO histappointment (HistApptAction,"+columns+") SELECT "+SOut.Int((int)HistAppointmentAction.Delete)+","+columns
				+" FROM appointment WHERE AptNum="+SOut.Long(aptNum));
			DataCore.NonQ("DELETE FROM appointment WHERE AptNum="+SOut.Long(aptNum));
		}

		///<summary>Writes the columns that differ from appointmentOld. History rows are kept for deletions only, so suppressHistory changes nothing here.</summary>
		public static void Update(Appointment appointment,Appointment appointmentOld,bool suppressHistory) {
			RowCrud.Update(appointment,appointmentOld);
		}

		///<summary>The confirmation statuses (DefNums of ApptConfirmed) that mean the patient confirmed: those the preferences name for confirmed,
		///eConfirmation accepted and web confirmed.</summary>
		public static List<long> GetConfirmedStatuses() {
			return new List<long> { PrefC.GetLong(PrefName.ApptConfirmedDefNum),PrefC.GetLong(PrefName.ApptEConfirmStatusAccepted),
				PrefC.GetLong(PrefName.ApptConfirmWebConfirmedStatus) }.FindAll(x => x!=0).Distinct().ToList();
		}

		///<summary>The first ApptConfirmed definition, in list order, that is not a confirmed status; 0 if there is none.</summary>
		public static long GetUnconfirmedStatus() {
			List<long> listConfirmed=GetConfirmedStatuses();
			return Defs.GetDefsForCategory(DefCat.ApptConfirmed,true).OrderBy(x => x.ItemOrder).FirstOrDefault(x => !listConfirmed.Contains(x.DefNum))?.DefNum??0;
		}

		///<summary>False if another scheduled or complete appointment in the operatory overlaps the time from dateTimeStart to dateTimeEnd.
		///appointment itself (by AptNum) does not count.</summary>
		public static bool IsSlotAvailable(DateTime dateTimeStart,DateTime dateTimeEnd,long opNum,Appointment appointment) {
			List<Appointment> listAppts=RowCrud.SelectMany<Appointment>("Op="+SOut.Long(opNum)+" AND AptNum!="+SOut.Long(appointment?.AptNum??0)
				+" AND AptStatus IN ("+SOut.Int((int)ApptStatus.Scheduled)+","+SOut.Int((int)ApptStatus.Complete)+")"
				+" AND AptDateTime<"+SOut.DateT(dateTimeEnd)+" AND AptDateTime>="+SOut.Date(dateTimeStart.Date));
			return !listAppts.Any(x => x.AptDateTime<dateTimeEnd && x.AptDateTime.AddMinutes(x.Pattern.Length*5)>dateTimeStart);
		}

		///<summary>Inserts the appointment when it has no AptNum, else writes what changed; logs either under logSource.</summary>
		public static void UpsertApptFromWeb(Appointment appointment,bool suppressHistory,LogSources logSource) {
			if(appointment.AptNum==0) {
				Insert(appointment);
				SecurityLogs.MakeLogEntry(Permissions.AppointmentCreate,appointment.PatNum,appointment.AptDateTime.ToString()+", "+appointment.ProcDescript,appointment.AptNum,logSource);
				return;
			}
			Appointment appointmentOld=GetOneApt(appointment.AptNum);
			Update(appointment,appointmentOld,suppressHistory);
			SecurityLogs.MakeLogEntry(Permissions.AppointmentEdit,appointment.PatNum,appointment.AptDateTime.ToString()+", "+appointment.ProcDescript,appointment.AptNum,logSource);
		}

		///<summary>Moves the appointment to the time in the operatory and writes it; throws when another appointment there overlaps it.</summary>
		public static void TryMoveApptWebHelper(Appointment appointment,DateTime dateTimeNew,long opNumNew,LogSources logSource) {
			if(!IsSlotAvailable(dateTimeNew,dateTimeNew.AddMinutes(appointment.Pattern.Length*5),opNumNew,appointment)) {
				throw new Exception("The appointment overlaps another appointment in the operatory.");
			}
			Appointment appointmentOld=appointment.Copy();
			appointment.AptDateTime=dateTimeNew;
			appointment.Op=opNumNew;
			Update(appointment,appointmentOld,false);
			SecurityLogs.MakeLogEntry(Permissions.AppointmentEdit,appointment.PatNum,"Moved from "+appointmentOld.AptDateTime.ToString()+" to "+dateTimeNew.ToString(),appointment.AptNum,logSource);
		}

		///<summary>True when the scheduled appointment may not stay where it is: another overlaps it in its operatory, or with doCheckProviders
		///one of its dentist or hygienist's in any operatory (then isProvView). hasNoAppt is true when nothing overlaps it. A planned one is never checked.</summary>
		public static bool TryAdjustAppointmentInCurrentOp(Appointment appointment,bool isPlanned,bool doCheckProviders,out bool hasNoAppt,out bool isProvView) {
			hasNoAppt=true;
			isProvView=false;
			if(isPlanned) {
				return false;
			}
			DateTime dateTimeEnd=appointment.AptDateTime.AddMinutes(appointment.Pattern.Length*5);
			List<Appointment> listOverlaps=GetForPeriod(appointment.AptDateTime.Date,appointment.AptDateTime.Date)
				.FindAll(x => x.AptNum!=appointment.AptNum && x.AptDateTime<dateTimeEnd && x.AptDateTime.AddMinutes(x.Pattern.Length*5)>appointment.AptDateTime);
			hasNoAppt=listOverlaps.Count==0;
			if(listOverlaps.Any(x => x.Op==appointment.Op)) {
				return true;
			}
			List<long> listProvNums=new List<long> { appointment.ProvNum,appointment.ProvHyg }.FindAll(x => x!=0);
			if(doCheckProviders && listOverlaps.Any(x => listProvNums.Contains(x.ProvNum) || listProvNums.Contains(x.ProvHyg))) {
				isProvView=true;
				return true;
			}
			return false;
		}

		///<summary>False when the preference does not enforce specialties, or the clinic has none, or the patient has one of the clinic's (deflink rows).
		///Else throws an ODException whose ErrorCode is the preference's ApptSchedEnforceSpecialty.</summary>
		public static bool HasSpecialtyConflict(long patNum,long clinicNum) {
			ApptSchedEnforceSpecialty enforce=(ApptSchedEnforceSpecialty)PrefC.GetInt(PrefName.ApptSchedEnforceSpecialty);
			if(enforce==ApptSchedEnforceSpecialty.DontEnforce) {
				return false;
			}
			List<long> listClinicSpecialties=DataCore.GetTable("SELECT DefNum FROM deflink WHERE LinkType="+SOut.Int((int)DefLinkType.Clinic)+" AND FKey="+SOut.Long(clinicNum)).Rows.OfType<System.Data.DataRow>().Select(x => SIn.Long(x["DefNum"].ToString())).ToList();
			if(listClinicSpecialties.Count==0) {
				return false;
			}
			List<long> listPatSpecialties=DataCore.GetTable("SELECT DefNum FROM deflink WHERE LinkType="+SOut.Int((int)DefLinkType.Patient)+" AND FKey="+SOut.Long(patNum)).Rows.OfType<System.Data.DataRow>().Select(x => SIn.Long(x["DefNum"].ToString())).ToList();
			if(listPatSpecialties.Any(x => listClinicSpecialties.Contains(x))) {
				return false;
			}
			throw new CodeBase.ODException("The patient's specialty is not one of the clinic's specialties.",(int)enforce);
		}

		///<summary>Inserts a new patient's scheduled appointment at dateTimeStart in the operatory, of the pattern, type and confirmation status given. Its provider
		///is the operatory's provider scheduled then (hygienist for a hygiene operatory), else the patient's primary provider.</summary>
		public static Appointment CreateApptForNewPatient(Patient patient,Operatory operatory,DateTime dateTimeStart,DateTime dateTimeAskedToArrive,string pattern,
			List<Schedule> listSchedules,string aptNote,long confirmStatus,AppointmentType appointmentType)
		{
			Appointment appointment=MakeNewAppointment(patient,dateTimeStart,operatory.OperatoryNum,true);
			long provNum=Schedules.GetAssignedProvNumForSpot(listSchedules,operatory,operatory.IsHygiene,dateTimeStart);
			if(operatory.IsHygiene) {
				appointment.ProvHyg=(provNum==0 ? appointment.ProvHyg : provNum);
			}
			else if(provNum!=0) {
				appointment.ProvNum=provNum;
			}
			appointment.Pattern=pattern;
			appointment.Note=aptNote;
			appointment.Confirmed=confirmStatus;
			appointment.IsNewPatient=true;
			appointment.DateTimeAskedToArrive=dateTimeAskedToArrive;
			Insert(appointment);
			return appointment;
		}

		///<summary>Sets each appointment's ProcDescript to the codes of its procedures, comma separated, and writes it.</summary>
		public static void UpdateProcDescriptForAppts(List<Appointment> listAppointments) {
			foreach(Appointment appointment in listAppointments) {
				List<Procedure> listProcs=RowCrud.SelectMany<Procedure>("AptNum="+SOut.Long(appointment.AptNum));
				appointment.ProcDescript=string.Join(", ",listProcs.Select(x => ProcedureCodes.GetProcCode(x.CodeNum)?.ProcCode).Where(x => !string.IsNullOrEmpty(x)));
				DataCore.NonQ("UPDATE appointment SET ProcDescript="+DbHelper.ParamChar+"procDescript WHERE AptNum="+SOut.Long(appointment.AptNum),
					new OdSqlParameter("procDescript",OdDbType.Text,appointment.ProcDescript));
			}
		}

		///<summary>Tells the patient of the appointment made through Web Sched: an email (subject and body from the preferences, sent from the email address
		///the preference names, else the clinic's) when the patient has an email address, else a text to the wireless phone. The From shows the username
		///preference when set. Nothing is sent for a null appointment or a patient with neither.</summary>
		public static void SendWebSchedVerification(Appointment appointment,PrefName prefNameSubject,PrefName prefNameBody,PrefName prefNameEmailFrom,
			PrefName prefNameUsernameFrom,bool isNewPat)
		{
			Patient patient=(appointment==null ? null : Patients.GetPat(appointment.PatNum));
			if(patient==null) {
				return;
			}
			string body=PrefC.GetString(prefNameBody);
			if(!string.IsNullOrWhiteSpace(patient.Email)) {
				EmailAddress emailAddress=EmailAddresses.GetOne(PrefC.GetLong(prefNameEmailFrom))??EmailAddresses.GetByClinic(appointment.ClinicNum);
				string usernameFrom=PrefC.GetString(prefNameUsernameFrom);
				EmailMessage emailMessage=new EmailMessage {
					PatNum=patient.PatNum,
					AptNum=appointment.AptNum,
					ToAddress=patient.Email,
					FromAddress=(string.IsNullOrEmpty(usernameFrom) ? emailAddress.EmailUsername : usernameFrom),
					Subject=PrefC.GetString(prefNameSubject),
					BodyText=body,
					MsgDateTime=DateTime.Now,
					SentOrReceived=EmailSentOrReceived.Sent
				};
				EmailMessages.SendEmailUnsecure(emailMessage,emailAddress);
				EmailMessages.Insert(emailMessage);
			}
			else if(!string.IsNullOrWhiteSpace(patient.WirelessPhone)) {
				SmsToMobiles.SendSmsSingle(patient.PatNum,patient.WirelessPhone,body,appointment.ClinicNum,
					isNewPat ? SmsMessageSource.WebSchedNewPatAppt : SmsMessageSource.RecallWebSched);
			}
		}
	}
}
