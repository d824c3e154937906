using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace WeldaNex.Crud {
	public class ScheduleCrud {
		///<summary>The rows the command selects.</summary>
		public static List<Schedule> SelectMany(string command) {
			return TableToList(DataCore.GetTable(command));
		}

		///<summary>One row object per row of the table, in row order.</summary>
		public static List<Schedule> TableToList(DataTable table) {
			return RowCrud.TableToList<Schedule>(table);
		}
	}
}
