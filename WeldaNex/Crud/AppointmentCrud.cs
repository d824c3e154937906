using System.Collections.Generic;

namespace WeldaNex.Crud {
	public class AppointmentCrud {
		///<summary>The appointment with the key, or null.</summary>
		public static Appointment SelectOne(long aptNum) {
			return RowCrud.SelectOne<Appointment>(aptNum);
		}

		///<summary>The appointments the command selects; a command that is only a WHERE clause selects from appointment.</summary>
		public static List<Appointment> SelectMany(string command) {
			return RowCrud.SelectCommand<Appointment>(command);
		}
	}
}
