using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace WeldaNex.Crud {
	public class MedicationCrud {
		///<summary>The row with the key, or null.</summary>
		public static Medication SelectOne(long medicationNum) {
			return RowCrud.SelectOne<Medication>(medicationNum);
		}

		///<summary>One row object per row of the table, in row order.</summary>
		public static List<Medication> TableToList(DataTable table) {
			return RowCrud.TableToList<Medication>(table);
		}
	}
}
