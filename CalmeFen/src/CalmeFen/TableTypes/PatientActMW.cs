/*
 * Groups one patient, PatientCur, with lists of appointments, allergies, allergy definitions and
 * RxPat rows.
 */
using System.Collections.Generic;
using WeldaNex;

namespace CalmeFen.TableTypes {
	[TableTypeWebCore(HasJavaTableType = true, AutoGenCSharpDtoMethods = true, AutoGenJavaDtoMethods = true, AutoGenCSharpDataInterface = true)]
	public class PatientActMW {
		public Patient PatientCur;
		public List<Appointment> ListAppointments;
		public List<Allergy> ListAllergies;
		public List<AllergyDef> ListAllergyDefs;
		public List<RxPat> ListRxPats;
	}
}
