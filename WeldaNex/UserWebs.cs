using System.Linq;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads and writes rows of the userweb table.</summary>
	public class UserWebs {
		///<summary>The login of the type with the user name, or null. User names are compared as the database compares text, without regard to case.</summary>
		public static UserWeb GetByUserName(string userName,UserWebFKeyType fKeyType) {
			return RowCrud.SelectMany<UserWeb>("UserName="+DbHelper.ParamChar+"userName AND FKeyType="+SOut.Int((int)fKeyType),
				new OdSqlParameter("userName",OdDbType.Text,userName)).FirstOrDefault();
		}

		///<summary>The login with the user name and the password reset code it was sent, or null.</summary>
		public static UserWeb GetByUserNameAndResetCode(string userName,string resetCode,UserWebFKeyType fKeyType) {
			return RowCrud.SelectMany<UserWeb>("UserName="+DbHelper.ParamChar+"userName AND PasswordResetCode="+DbHelper.ParamChar+"resetCode AND FKeyType="+SOut.Int((int)fKeyType),
				new OdSqlParameter("userName",OdDbType.Text,userName),new OdSqlParameter("resetCode",OdDbType.Text,resetCode)).FirstOrDefault();
		}

		public static bool UserNameExists(string userName,UserWebFKeyType fKeyType) {
			return GetByUserName(userName,fKeyType)!=null;
		}

		///<summary>Writes the columns that differ from the stored row.</summary>
		public static void Update(UserWeb userWeb) {
			RowCrud.Update(userWeb,RowCrud.SelectOne<UserWeb>(userWeb.UserWebNum));
		}

		///<summary>Writes the columns that differ from userWebOld.</summary>
		public static bool Update(UserWeb userWeb,UserWeb userWebOld) {
			return RowCrud.Update(userWeb,userWebOld);
		}
	}
}
