using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace WeldaNex.Crud {
	public class DiseaseCrud {
		///<summary>The row with the key, or null.</summary>
		public static Disease SelectOne(long diseaseNum) {
			return RowCrud.SelectOne<Disease>(diseaseNum);
		}

		///<summary>One row object per row of the table, in row order.</summary>
		public static List<Disease> TableToList(DataTable table) {
			return RowCrud.TableToList<Disease>(table);
		}
	}
}
