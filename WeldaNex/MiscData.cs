using System;
using DataConnectionBase;

namespace WeldaNex {
	public class MiscData {
		///<summary>The current date and time of the database server.</summary>
		public static DateTime GetNowDateTime() {
			return SIn.DateT(DataCore.GetScalar("SELECT NOW()"));
		}
	}
}
