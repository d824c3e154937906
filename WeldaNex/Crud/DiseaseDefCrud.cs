using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace WeldaNex.Crud {
	public class DiseaseDefCrud {
		///<summary>The rows the command selects.</summary>
		public static List<DiseaseDef> SelectMany(string command) {
			return TableToList(DataCore.GetTable(command));
		}

		///<summary>One row object per row of the table, in row order.</summary>
		public static List<DiseaseDef> TableToList(DataTable table) {
			return RowCrud.TableToList<DiseaseDef>(table);
		}
	}
}
