using System.Linq;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads rows of the reseller table.</summary>
	public class Resellers {
		///<summary>The reseller with the user name, or null.</summary>
		public static Reseller GetOneByUsername(string userName) {
			return RowCrud.SelectMany<Reseller>("UserName="+DbHelper.ParamChar+"UserName",new OdSqlParameter("UserName",OdDbType.Text,userName)).FirstOrDefault();
		}
	}
}
