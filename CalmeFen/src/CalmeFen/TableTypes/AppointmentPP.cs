/*
 * Holds the display fields of one appointment: its date and time, its status, and the patient,
 * provider and clinic names as plain strings.
 */
using System;
using WeldaNex;

namespace CalmeFen.TableTypes {
	///<summary>Used to serialize the upcoming appointments.</summary>
	[TableTypeWebCore(HasJavaTableType = true, AutoGenCSharpDtoMethods = false, AutoGenJavaDtoMethods = true, AutoGenCSharpDataInterface = true)]
	public class AppointmentPP {
		public DateTime AptDateTime;
		public ApptStatus Status;
		public string PatientName;
		public string ProviderName;
		public string ClinicDescr;
	}
}
