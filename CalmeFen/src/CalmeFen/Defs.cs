/*
 * Returns the ItemName column of definition rows in one category; the credentials are accepted but
 * not used.
 */
using System.Data;
using DataConnectionBase;
using WeldaNex;

namespace CalmeFen {
	public class Defs {
		public static DataTable GetDefsInCategory(Credentials credentials,DefCat category) {
			return DataCore.GetTable("SELECT ItemName FROM definition WHERE Category = "+SOut.Int((int)category));
		}
	}
}
