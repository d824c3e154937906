/*
 * Groups an appointment, a list of time slots and an AsapCommFKeyType value into one record that
 * has a Java table type.
 */
using System.Collections.Generic;
using WeldaNex;

namespace CalmeFen.TableTypes {
	[TableTypeWebCore(HasJavaTableType = true, AutoGenCSharpDtoMethods = false, AutoGenJavaDtoMethods = true, AutoGenCSharpDataInterface = true)]
	public class ASAPActWS {
		public List<TimeSlotWS> ListTimeSlots;
		public Appointment Appointment;
		public AsapCommFKeyType FKeyType;
	}
}
