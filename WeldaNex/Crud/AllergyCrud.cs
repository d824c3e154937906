using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace WeldaNex.Crud {
	public class AllergyCrud {
		///<summary>The row with the key, or null.</summary>
		public static Allergy SelectOne(long allergyNum) {
			return RowCrud.SelectOne<Allergy>(allergyNum);
		}

		///<summary>The rows the command selects.</summary>
		public static List<Allergy> SelectMany(string command) {
			return TableToList(DataCore.GetTable(command));
		}

		///<summary>One row object per row of the table, in row order.</summary>
		public static List<Allergy> TableToList(DataTable table) {
			return RowCrud.TableToList<Allergy>(table);
		}
	}
}
