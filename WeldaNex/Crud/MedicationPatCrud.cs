using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace WeldaNex.Crud {
	public class MedicationPatCrud {
		///<summary>One row object per row of the table, in row order.</summary>
		public static List<MedicationPat> TableToList(DataTable table) {
			return RowCrud.TableToList<MedicationPat>(table);
		}
	}
}
