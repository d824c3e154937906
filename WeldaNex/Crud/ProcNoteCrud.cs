/*
 * Maps each row a command selects to a ProcNote; columns the type lacks are skipped.
 */
using System.Collections.Generic;

namespace WeldaNex.Crud {
	public class ProcNoteCrud {
		///<summary>The notes the command selects.</summary>
		public static List<ProcNote> SelectMany(string command) {
			return RowCrud.TableToList<ProcNote>(DataCore.GetTable(command));
		}
	}
}
