using System.Linq;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads rows of the reseller table.</summary>
	public class Resellers {
		///<summary>The reseller with the user name, or null.</summary>
		public static Reseller GetOneByUsername(string userName) {
			return RowCrud.SelectMany<Reseller>("UserName="+DbHelper.ParamChar+"UserName",new OdSqlParameter("UserName",OdDbType.Text,userName)).FirstOrDefault();
		}

		///<summary>The reseller whose customer record (patient) is the given one, or null.</summary>
		public static Reseller GetOneByPatNum(long patNum) {
			return RowCrud.SelectMany<Reseller>("PatNum="+DbHelper.ParamChar+"PatNum",new OdSqlParameter("PatNum",OdDbType.Text,patNum.ToString())).FirstOrDefault();
		}
	}
}
