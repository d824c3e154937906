/*
 * Lists a patient's appointments for the patient portal, newest first, as flat AppointmentPP
 * records. Provider names and clinic descriptions are resolved from their numbers. The patient is
 * looked up once and reused for every row.
 */
using System;
using System.Collections.Generic;
using CodeBase;
using WeldaNex;

namespace CalmeFen{
	public class AppointmentPPs{
		///<summary>Get all appointments for the patient in the patientportal.</summary>
		public static List<CalmeFen.TableTypes.AppointmentPP> GetAppointmentsForPat(Credentials credentials,long patNum) {
			List<CalmeFen.TableTypes.AppointmentPP> listAppointmentPP=new List<CalmeFen.TableTypes.AppointmentPP>();
			List<Appointment> ListAppointments=WeldaNex.Appointments.GetAppointmentsForPat(patNum);
			// Comparing y to x sorts descending, so a later appointment comes before an earlier
			// one.
			ListAppointments.Sort((x,y) => y.AptDateTime.CompareTo(x.AptDateTime));//descending (latest appointment first)
			Patient patient=WeldaNex.Patients.GetLim(patNum);
			// An unknown patNum throws only after its appointments have already been fetched and
			// sorted.
			if(patient==null) {
				throw new Exception("Invalid pat num "+patNum.ToString());
			}
			foreach(Appointment appointment in ListAppointments) { 
				CalmeFen.TableTypes.AppointmentPP appointmentPP=new CalmeFen.TableTypes.AppointmentPP();
				appointmentPP.AptDateTime=appointment.AptDateTime;
				appointmentPP.PatientName=patient.GetNameLF();
				appointmentPP.ProviderName=WeldaNex.Providers.GetFormalName(appointment.ProvNum);
				appointmentPP.Status=appointment.AptStatus;
				appointmentPP.ClinicDescr=WeldaNex.Clinics.GetDesc(appointment.ClinicNum);
				listAppointmentPP.Add(appointmentPP);
			}
			return listAppointmentPP;
		}
	}
}
