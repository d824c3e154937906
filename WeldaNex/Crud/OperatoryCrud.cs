using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace WeldaNex.Crud {
	public class OperatoryCrud {
		///<summary>The row with the key, or null.</summary>
		public static Operatory SelectOne(long operatoryNum) {
			return RowCrud.SelectOne<Operatory>(operatoryNum);
		}

		///<summary>The rows the command selects.</summary>
		public static List<Operatory> SelectMany(string command) {
			return TableToList(DataCore.GetTable(command));
		}

		///<summary>One row object per row of the table, in row order.</summary>
		public static List<Operatory> TableToList(DataTable table) {
			return RowCrud.TableToList<Operatory>(table);
		}
	}
}
