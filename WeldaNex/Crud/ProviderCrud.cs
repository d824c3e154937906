using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace WeldaNex.Crud {
	public class ProviderCrud {
		///<summary>The row with the key, or null.</summary>
		public static Provider SelectOne(long providerNum) {
			return RowCrud.SelectOne<Provider>(providerNum);
		}

		///<summary>The rows the command selects.</summary>
		public static List<Provider> SelectMany(string command) {
			return TableToList(DataCore.GetTable(command));
		}

		///<summary>One row object per row of the table, in row order.</summary>
		public static List<Provider> TableToList(DataTable table) {
			return RowCrud.TableToList<Provider>(table);
		}
	}
}
