using System.Collections.Generic;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads rows of the resellerservice table: the services a reseller sells, each with its fee.</summary>
	public class ResellerServices {
		public static List<ResellerService> GetServicesForReseller(long resellerNum) {
			return RowCrud.SelectMany<ResellerService>("ResellerNum="+DbHelper.ParamChar+"ResellerNum",new OdSqlParameter("ResellerNum",OdDbType.Text,resellerNum.ToString()));
		}
	}
}
