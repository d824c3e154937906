using System.Collections.Generic;
using WeldaNex;
using DataConnectionBase;

namespace CalmeFen {
	public class Documents {
		#region Statements
		/// <summary>
		/// Passes straight through to WeldaNex; credentials are accepted but not used here.
		/// </summary>
		public static List<Document> GetStatementsForPat(Credentials credentials,long patNum,List<long> listDependents) {
			return WeldaNex.Documents.GetStatementsForPat(patNum,listDependents);
		}
		#endregion Statements

		/// <summary>
		/// Same pass-through as GetStatementsForPat, credentials unused.
		/// </summary>
		public static List<Document> GetPatientPortalDocsForPat(Credentials credentials,long patNum,List<long> listDependents) {
			return WeldaNex.Documents.GetPatientPortalDocsForPat(patNum,listDependents);
		}
	}
}
