/*
 * Inserts one registration key row with a hand-built command: numbers, dates and flags go into the
 * SQL as literals, and the two free-text fields go as parameters.
 */
using DataConnectionBase;

namespace WeldaNex.Crud {
	public class RegistrationKeyCrud {
		///<summary>Inserts one RegistrationKey into the database and sets its new key, which it returns.</summary>
		public static long Insert(RegistrationKey registrationKey) {
			string command="INSERT INTO registrationkey (PatNum,RegKey,Note,DateStarted,DateDisabled,DateEnded,IsForeign,UsesServerVersion,IsFreeVersion,IsOnlyForTesting"
				+",VotesAllotted,IsResellerCustomer,HasEarlyAccess) VALUES("
				+SOut.Long(registrationKey.PatNum)+","
				+DbHelper.ParamChar+"paramRegKey,"
				+DbHelper.ParamChar+"paramNote,"
				+SOut.Date(registrationKey.DateStarted)+","
				+SOut.Date(registrationKey.DateDisabled)+","
				+SOut.Date(registrationKey.DateEnded)+","
				+SOut.Bool(registrationKey.IsForeign)+","
				+SOut.Bool(registrationKey.UsesServerVersion)+","
				+SOut.Bool(registrationKey.IsFreeVersion)+","
				+SOut.Bool(registrationKey.IsOnlyForTesting)+","
				+SOut.Int(registrationKey.VotesAllotted)+","
				+SOut.Bool(registrationKey.IsResellerCustomer)+","
				+SOut.Bool(registrationKey.HasEarlyAccess)+")";
			// A null RegKey or Note is sent as empty text, so neither parameter is null.
			OdSqlParameter paramRegKey=new OdSqlParameter("paramRegKey",OdDbType.Text,registrationKey.RegKey??"");
			OdSqlParameter paramNote=new OdSqlParameter("paramNote",OdDbType.Text,registrationKey.Note??"");
			// Passing true makes NonQ return the key the database made for the row instead of a
			// row count, and that key is stored back on the object.
			registrationKey.RegistrationKeyNum=DataCore.NonQ(command,true,paramRegKey,paramNote);
			return registrationKey.RegistrationKeyNum;
		}
	}
}
