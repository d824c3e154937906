/*
 * Carries one appointment with its patient, a list of procedures and a laboratory as a single
 * record of plain fields.
 */
using System.Collections.Generic;
using WeldaNex;

namespace CalmeFen.TableTypes {
	[TableTypeWebCore(HasJavaTableType = true, AutoGenCSharpDtoMethods = false, AutoGenJavaDtoMethods = true, AutoGenCSharpDataInterface = true)]
	public class AppointmentActMW {
		public Appointment AppointmentCur;
		public Patient PatientCur;
		public List<Procedure> ListProcedures;
		public Laboratory LabCur;
	}
}
