/*
 * Runs a command with named parameters through DataCore and maps each row it returns to a
 * ClinicErx.
 */
using System.Collections.Generic;
using DataConnectionBase;

namespace WeldaNex.Crud {
	public class ClinicErxCrud {
		///<summary>The rows the command selects.</summary>
		public static List<ClinicErx> SelectMany(string command,params OdSqlParameter[] parameters) {
			return RowCrud.TableToList<ClinicErx>(DataCore.GetTable(command,parameters));
		}
	}
}
