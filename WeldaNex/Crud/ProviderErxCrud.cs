using System.Collections.Generic;
using DataConnectionBase;

namespace WeldaNex.Crud {
	public class ProviderErxCrud {
		///<summary>The rows the command selects.</summary>
		public static List<ProviderErx> SelectMany(string command,params OdSqlParameter[] parameters) {
			return RowCrud.TableToList<ProviderErx>(DataCore.GetTable(command,parameters));
		}
	}
}
