using System.Collections.Generic;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads rows of the userodpref table.</summary>
	public class UserOdPrefs {
		///<summary>The user's settings of the kind, by UserOdPrefNum.</summary>
		public static List<UserOdPref> GetByUserAndFkeyType(long userNum,UserOdFkeyType fkeyType) {
			return RowCrud.TableToList<UserOdPref>(DataCore.GetTable("SELECT * FROM userodpref WHERE UserNum="+SOut.Long(userNum)
				+" AND FkeyType="+SOut.Int((int)fkeyType)+" ORDER BY UserOdPrefNum"));
		}
	}
}
