using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace WeldaNex.Crud {
	public class HistAppointmentCrud {
		///<summary>The rows the command selects; a command that is only a WHERE clause selects from histappointment.</summary>
		public static List<HistAppointment> SelectMany(string command) {
			return RowCrud.SelectCommand<HistAppointment>(command);
		}

		///<summary>One row object per row of the table, in row order.</summary>
		public static List<HistAppointment> TableToList(DataTable table) {
			return RowCrud.TableToList<HistAppointment>(table);
		}
	}
}
