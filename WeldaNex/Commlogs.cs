using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads and writes rows of the commlog table.</summary>
	public class Commlogs {
		public static long Insert(Commlog commlog) {
			return RowCrud.Insert(commlog);
		}

		///<summary>The first shown commlog type, in list order, whose ItemValue is the automatic type; 0 when there is none.</summary>
		public static long GetTypeAuto(CommItemTypeAuto typeAuto) {
			return SIn.Long(DataCore.GetScalar("SELECT DefNum FROM definition WHERE Category="+SOut.Int((int)DefCat.CommLogTypes)
				+" AND IsHidden=0 AND ItemValue="+DbHelper.ParamChar+"itemValue ORDER BY ItemOrder LIMIT 1",new OdSqlParameter("itemValue",OdDbType.Text,typeAuto.ToString())));
		}
	}
}
