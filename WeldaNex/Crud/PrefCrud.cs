using System.Collections.Generic;
using System.Data;

namespace WeldaNex.Crud {
	public class PrefCrud {
		///<summary>One row object per row of the table, in row order.</summary>
		public static List<Pref> TableToList(DataTable table) {
			return RowCrud.TableToList<Pref>(table);
		}
	}
}
