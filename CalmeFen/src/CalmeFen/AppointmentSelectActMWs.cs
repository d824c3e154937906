using CodeBase;
using WeldaNex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace CalmeFen {
	public class AppointmentSelectActMWs {

		///<summary></summary>
		public static CalmeFen.TableTypes.AppointmentSelectActMW GetForDate(Credentials credentials,DateTime date,long provNum,long clinicNum) {
			MobileWebMWs.ValidateUserCredentials(credentials);
			TableTypes.AppointmentSelectActMW appointmentSelectActMW=new TableTypes.AppointmentSelectActMW();
			appointmentSelectActMW.ListAppointments=WeldaNex.Appointments.GetForPeriod(date,date).ToList();
			if(provNum > 0) {
				//Filter out any appointments without the selected provider and/or hygenist. Keeps the count below and makes the set smaller.
				appointmentSelectActMW.ListAppointments.RemoveAll(x => x.ProvNum!=provNum && x.ProvHyg!=provNum);
			}
			if(clinicNum > 0) {
				//Only include appointments for the selected clinic.
				appointmentSelectActMW.ListAppointments.RemoveAll(x => x.ClinicNum!=clinicNum);
			}
			if(appointmentSelectActMW.ListAppointments.Count>0) {
				//Most appointments have the same patient. Reduce the number of patients we are retrieving.
				List<long> listPatNums=appointmentSelectActMW.ListAppointments.Select(x => x.PatNum).Distinct().ToList();
				appointmentSelectActMW.ListPatients=WeldaNex.Patients.GetLimForPats(listPatNums,doIncludeMissingPats:false);
			}
			return appointmentSelectActMW;
		}

	}

}
