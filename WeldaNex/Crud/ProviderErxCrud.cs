using System.Collections.Generic;
using DataConnectionBase;

namespace WeldaNex.Crud {
	public class ProviderErxCrud {
		///<summary>The rows the command selects.</summary>
		public static List<ProviderErx> SelectMany(string command,params OdSqlParameter[] parameters) {
			return RowCrud.TableToList<ProviderErx>(DataCore.GetTable(command,parameters));
		}

		///<summary>The first row the command selects, or null.</summary>
		public static ProviderErx SelectOne(string command,params OdSqlParameter[] parameters) {
			List<ProviderErx> list=SelectMany(command,parameters);
			return list.Count==0 ? null : list[0];
		}
	}
}
