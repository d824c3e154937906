using System.Collections.Generic;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads rows of the referral table.</summary>
	public class Referrals {
		///<summary>The referrals whose email address is the given one, ignoring surrounding spaces (and case, by the table's collation).</summary>
		public static List<Referral> GetEmailMatch(string email) {
			return RowCrud.SelectMany<Referral>("TRIM(EMail)="+DbHelper.ParamChar+"email",new OdSqlParameter("email",OdDbType.Text,(email??"").Trim()));
		}
	}
}
