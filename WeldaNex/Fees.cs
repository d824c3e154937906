using System.Linq;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads rows of the fee table.</summary>
	public class Fees {
		///<summary>The fee of the procedure code in the fee schedule for no clinic and no provider, or null.</summary>
		public static Fee GetFee(long codeNum,long feeSchedNum) {
			return RowCrud.SelectMany<Fee>("CodeNum="+DbHelper.ParamChar+"CodeNum AND FeeSched="+DbHelper.ParamChar+"FeeSched AND ClinicNum=0 AND ProvNum=0",
				new OdSqlParameter("CodeNum",OdDbType.Text,codeNum.ToString()),new OdSqlParameter("FeeSched",OdDbType.Text,feeSchedNum.ToString())).FirstOrDefault();
		}
	}
}
