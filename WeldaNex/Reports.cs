using System.Data;

namespace WeldaNex {
	///<summary>Runs the queries of reports.</summary>
	public class Reports {
		///<summary>The result of the report's query, run as given on the current database.</summary>
		public static DataTable GetTable(string command) {
			return DataCore.GetTable(command);
		}
	}
}
