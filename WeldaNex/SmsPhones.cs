using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads and writes rows of the smsphone table: the texting numbers of the office's clinics.</summary>
	public class SmsPhones {
		public static long Insert(SmsPhone smsPhone) {
			return RowCrud.Insert(smsPhone);
		}

		///<summary>Marks the active number vln inactive as of now (HQ has taken it away).</summary>
		public static void UpdateToInactive(string vln) {
			DataCore.NonQ("UPDATE smsphone SET DateTimeInactive="+DbHelper.Now()+" WHERE PhoneNumber="+DbHelper.ParamChar+"vln AND DateTimeInactive<'1880-01-01'",
				new OdSqlParameter("vln",OdDbType.Text,vln));
		}
	}
}
