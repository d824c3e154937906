using DataConnectionBase;
using WeldaNex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ODXamBusiness;

namespace CalmeFen {
	public class AppointmentXs {
		///<summary>Sets the appointment's confirmation status to in office unless it already has an in office or confirmed status.
		///Returns false if the appointment does not exist; true otherwise.</summary>
		[XamarinMethod(MinVersionStr = "19.1.1")]
		public static bool MarkPatientInWaitingRoom_19_1_1(long aptNum) {
			Appointment apt=WeldaNex.Crud.AppointmentCrud.SelectOne(aptNum);
			if(apt == null) {
				return false;
			}
			//Updates status to "In Waiting Room Status" unless it has already been set (by the appointment confirm e-mails, for instance).
			if(!CodeBase.MiscUtils.In(apt.Confirmed,PrefC.GetLong(PrefName.ApptConfirmStatusInOffice),PrefC.GetLong(PrefName.WebSchedVerifyConfirmStatus),PrefC.GetLong(PrefName.ApptConfirmWebConfirmedStatus))) {
				WeldaNex.Appointments.SetConfirmed(apt,PrefC.GetLong(PrefName.ApptConfirmStatusInOffice));
			}
			return true;
		}

		///<summary></summary>
		[XamarinMethod(MinVersionStr = "19.1.1")]
		public static List<AppointmentX> GetAppointmentsForPatient_19_1_1(string fName,string lName,DateTime patBirthdate,DateTime aptDate) {
			List<Appointment> aptsPat=WeldaNex.Crud.AppointmentCrud.SelectMany(
				"SELECT appointment.* FROM appointment INNER JOIN patient ON patient.PatNum=appointment.PatNum "
				+"WHERE patient.FName ='"+SOut.String(fName)+"' "
				+"AND patient.LName ='"+SOut.String(lName)+"' " //Name needs to match
				+"AND patient.Birthdate = "+SOut.DateT(patBirthdate)+" " //Birthdate needs to match
				+"AND DATE(aptdatetime) = "+SOut.Date(aptDate)+" " //Returns all appts for the date
				+"AND AptStatus = "+SOut.Int((int)ApptStatus.Scheduled)+" ");//Only supports scheduled appointments right now
			return aptsPat.Select(x => CreateAptXFromApt(x)).ToList();
		}

		[XamarinMethod(MinVersionStr = "19.1.1")]
		private static AppointmentX CreateAptXFromApt(Appointment apt) {
			return new AppointmentX() {
				AptNum=apt.AptNum,
				AptDateTime=apt.AptDateTime,
				Provider=ProviderXs.CreateProvXFromProv_19_1_1(WeldaNex.Providers.GetProv(apt.ProvNum))
			};
		}
	}
}
