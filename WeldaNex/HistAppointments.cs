using System.Collections.Generic;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	public class HistAppointments {
		///<summary>The history rows of the appointment, oldest first.</summary>
		public static List<HistAppointment> GetForApt(long aptNum) {
			return HistAppointmentCrud.SelectMany("SELECT * FROM histappointment WHERE AptNum="+SOut.Long(aptNum)+" ORDER BY HistApptNum");
		}
	}
}
