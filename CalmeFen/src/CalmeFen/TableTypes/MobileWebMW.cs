/*
 * Bundles the lookup lists a mobile web client works from, plus whether the user is an employee.
 */
using System.Collections.Generic;
using WeldaNex;

namespace CalmeFen.TableTypes {
	[TableTypeWebCore(HasJavaTableType = true, AutoGenCSharpDtoMethods = false, AutoGenJavaDtoMethods = true, AutoGenCSharpDataInterface = true)]
	public class MobileWebMW {
		/// <summary>
		/// This list and ListApptColorDefs share the Def type, so only the field tells them apart.
		/// </summary>
		public List<Def> ListConfirmationStatuses;
		public List<AppointmentType> ListAppointmentTypes;
		public List<Provider> ListProviders;
		public List<Def> ListApptColorDefs;
		public List<Pref> ListPrefs;
		public List<Operatory> ListOperatories;
		public bool IsEmployee;
	}
}
