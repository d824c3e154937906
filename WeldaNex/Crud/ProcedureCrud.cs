using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace WeldaNex.Crud {
	public class ProcedureCrud {
		///<summary>The first row the command selects, or null.</summary>
		public static Procedure SelectOne(string command) {
			return SelectMany(command).FirstOrDefault();
		}

		///<summary>The rows the command selects.</summary>
		public static List<Procedure> SelectMany(string command) {
			return TableToList(DataCore.GetTable(command));
		}

		///<summary>One row object per row of the table, in row order.</summary>
		public static List<Procedure> TableToList(DataTable table) {
			return RowCrud.TableToList<Procedure>(table);
		}
	}
}
