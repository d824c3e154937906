using System;
using System.Web;
using WeldaNex;
using CalmeFen;
using CalmeFen.TableTypes;

namespace CalmeFen {
	public class OperatorySelectActMWs {


		///<summary>Gets the appointments and blockouts for the given date and clinic. Uses today when the date is not set.</summary>
		public static OperatorySelectActMW GetOperatorySelectCache(Credentials credentials, DateTime date, long clinicNum) {
			OperatorySelectActMW operatorySelectActMW = new OperatorySelectActMW();
			// The fallback is DateTime.Now, which includes the time of day, and that date is
			// passed on unchanged to both lookups.
			if(date.Year<1880) {
				date=DateTime.Now;
			}
			operatorySelectActMW.ListAppointmentActMWs=AppointmentActMWs.GetAppointmentActMWsForDate(credentials,date,clinicNum);
			operatorySelectActMW.ListBlockoutMWs=AppointmentActMWs.GetBlockoutMWsForDate(date,clinicNum);
			return operatorySelectActMW;
		}

	}
}
