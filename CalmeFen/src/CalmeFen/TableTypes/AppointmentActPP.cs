/*
 * Pairs a list of appointment summaries with a list of UrlAnchorST messages so both travel as one
 * record.
 */
using WeldaNex;
using System.Collections.Generic;

namespace CalmeFen.TableTypes {
	[TableTypeWebCore(HasJavaTableType = true, AutoGenCSharpDtoMethods = false, AutoGenJavaDtoMethods = true, AutoGenCSharpDataInterface = true)]
	public class AppointmentActPP {
		public List<AppointmentPP> ListAppointments;
		public List<UrlAnchorST> ListMessages;
	}
}
