using DataConnectionBase;

namespace WeldaNex {
	public class ReplicationServers {
		///<summary>True if a row of the table already has the key in the column.</summary>
		public static bool KeyInUse(string tableName,string columnName,long key) {
			return SIn.Long(DataCore.GetScalar("SELECT COUNT(*) FROM "+tableName+" WHERE "+columnName+"="+DbHelper.ParamChar+"key",
				new OdSqlParameter("key",OdDbType.Text,SOut.Long(key))),false)>0;
		}
	}
}
