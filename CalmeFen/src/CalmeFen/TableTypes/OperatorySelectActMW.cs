/*
 * Holds the appointments and blockouts for an operatory selection together as two lists.
 */
using System.Collections.Generic;

namespace CalmeFen.TableTypes {
	[TableTypeWebCore(HasJavaTableType = true, AutoGenCSharpDtoMethods = false, AutoGenJavaDtoMethods = true, AutoGenCSharpDataInterface = true)]
	public class OperatorySelectActMW {
		public List<AppointmentActMW> ListAppointmentActMWs;
		public List<BlockoutMW> ListBlockoutMWs;
	}
}
