using System;
using System.Collections.Generic;
using System.Linq;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads and writes rows of the appointment table.</summary>
	public class Appointments {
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
				Pattern=new string('X',12),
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

		public static void Delete(long aptNum) {
			DataCore.NonQ("DELETE FROM appointment WHERE AptNum="+SOut.Long(aptNum));
		}
	}
}
