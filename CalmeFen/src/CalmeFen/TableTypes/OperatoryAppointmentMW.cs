/*
 * Bundles one appointment with its patient, staff, procedures and a color value.
 */
using System.Collections.Generic;
using WeldaNex;

namespace CalmeFen.TableTypes {
	[TableTypeWebCore(HasJavaTableType = true, AutoGenCSharpDtoMethods = false, AutoGenJavaDtoMethods = true, AutoGenCSharpDataInterface = true)]
	public class OperatoryAppointmentMW {
		public Appointment Appointment;
		public Patient Patient;
		public Provider Provider;
		/// <summary>
		/// Uses the Provider type, so only the field name sets it apart from Provider.
		/// </summary>
		public Provider Hygienist;
		public List<Procedure> Procedures;
		public int Color;
	}
}
