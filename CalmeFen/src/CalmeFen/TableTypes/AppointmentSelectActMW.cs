/*
 * Holds a list of appointments and a list of patients; here the attribute also sets
 * AutoGenCSharpDtoMethods to true.
 */
using System.Collections.Generic;
using WeldaNex;

namespace CalmeFen.TableTypes {
	[TableTypeWebCore(HasJavaTableType = true, AutoGenCSharpDtoMethods = true, AutoGenJavaDtoMethods = true, AutoGenCSharpDataInterface = true)]
	public class AppointmentSelectActMW {
		public List<Appointment> ListAppointments;
		public List<Patient> ListPatients;
	}
}
