/*
 * Maps rows of the erroralertsubscription table to ErrorAlertSubscription objects and back. Each
 * row pairs an ErrorAlertSubscriberNum value with a BroadcasterErrorCodes value. Reads run a query
 * through DataCore.GetTable and convert every row with TableToList, and writes build SQL text from
 * the object's fields and run it through DataCore.NonQ. The ErrorAlertSubscriberNum column has the
 * same name as the key of the erroralertsubscriber table, and it is read and written here as a
 * plain long. Raw-text queries are refused under the ClientWeb remoting role, and an insert
 * without a given key stores the generated key on the passed object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using DataConnectionBase;
using WeldaNex;
using CalmeFen.TableTypes;

namespace CalmeFen.Crud{
	public class ErrorAlertSubscriptionCrud {
		///<summary>Gets one ErrorAlertSubscription object from the database using the primary key.  Returns null if not found.</summary>
		public static ErrorAlertSubscription SelectOne(long errorAlertSubscriptionNum) {
			// The key is put into the WHERE clause as a number; when no row matches, the empty
			// list leads to a null result.
			string command="SELECT * FROM erroralertsubscription "
				+"WHERE ErrorAlertSubscriptionNum = "+SOut.Long(errorAlertSubscriptionNum);
			List<ErrorAlertSubscription> list=TableToList(DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets one ErrorAlertSubscription object from the database using a query.</summary>
		public static ErrorAlertSubscription SelectOne(string command) {
			// Caller-supplied SQL is refused under the ClientWeb role, and the thrown message
			// repeats the query text.
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query: "+command);
			}
			List<ErrorAlertSubscription> list=TableToList(DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets a list of ErrorAlertSubscription objects from the database using a query.</summary>
		public static List<ErrorAlertSubscription> SelectMany(string command) {
			// This uses the same ClientWeb guard; when no row matches, the result is an empty
			// list.
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query: "+command);
			}
			return TableToList(DataCore.GetTable(command));
		}

		///<summary>Converts a list of ErrorAlertSubscription into a DataTable.</summary>
		public static DataTable ListToTable(List<ErrorAlertSubscription> listErrorAlertSubscriptions,string tableName="") {
			// A null or empty name falls back to "ErrorAlertSubscription".
			if(string.IsNullOrEmpty(tableName)) {
				tableName="ErrorAlertSubscription";
			}
			DataTable table=new DataTable(tableName);
			// Both number columns and the error code are stored through SOut, and the code goes in
			// as its enum integer, in the same order as these Add calls.
			table.Columns.Add("ErrorAlertSubscriptionNum");
			table.Columns.Add("ErrorAlertSubscriberNum");
			table.Columns.Add("BroadcasterErrorCode");
			foreach(ErrorAlertSubscription errorAlertSubscription in listErrorAlertSubscriptions) {
				table.Rows.Add(new object[] {
					SOut.Long   (errorAlertSubscription.ErrorAlertSubscriptionNum),
					SOut.Long   (errorAlertSubscription.ErrorAlertSubscriberNum),
					SOut.Int    ((int)errorAlertSubscription.BroadcasterErrorCode),
				});
			}
			return table;
		}

		///<summary>Converts a DataTable to a list of objects.</summary>
		public static List<ErrorAlertSubscription> TableToList(DataTable table) {
			List<ErrorAlertSubscription> retVal=new List<ErrorAlertSubscription>();
			ErrorAlertSubscription errorAlertSubscription;
			// Each row must carry these three column names, so a query passed to SelectMany has to
			// return them or the lookup throws.
			for(int i=0;i<table.Rows.Count;i++) {
				errorAlertSubscription=new ErrorAlertSubscription();
				errorAlertSubscription.ErrorAlertSubscriptionNum= SIn.Long   (table.Rows[i]["ErrorAlertSubscriptionNum"].ToString(),true);
				errorAlertSubscription.ErrorAlertSubscriberNum  = SIn.Long   (table.Rows[i]["ErrorAlertSubscriberNum"].ToString(),true);
				// The integer is cast to BroadcasterErrorCodes without checking that it names a
				// defined member.
				errorAlertSubscription.BroadcasterErrorCode     = (BroadcasterErrorCodes)SIn.Int(table.Rows[i]["BroadcasterErrorCode"].ToString(),true);
				retVal.Add(errorAlertSubscription);
			}
			return retVal;
		}

		///<summary>Inserts one ErrorAlertSubscription into the database.  Returns the new priKey.</summary>
		public static long Insert(ErrorAlertSubscription errorAlertSubscription) {
			// Passing false lets the database assign the key.
			return Insert(errorAlertSubscription,false);
		}

		///<summary>Inserts one ErrorAlertSubscription into the database.  Provides option to use the existing priKey.</summary>
		public static long Insert(ErrorAlertSubscription errorAlertSubscription,bool useExistingPK){
			StringBuilder strbuild=new StringBuilder();
			strbuild.Append("INSERT INTO erroralertsubscription (");
			// The key column and its value are both controlled by useExistingPK, so the column and
			// value lists match position for position.
			if(useExistingPK) {
				strbuild.Append("ErrorAlertSubscriptionNum,");
			}
			strbuild.Append("ErrorAlertSubscriberNum,");
			strbuild.Append("BroadcasterErrorCode) VALUES(");
			if(useExistingPK) {
				strbuild.Append(SOut.Long(errorAlertSubscription.ErrorAlertSubscriptionNum)+",");
			}
			// Both values are numeric, so neither is quoted.
			strbuild.Append(SOut.Long   (errorAlertSubscription.ErrorAlertSubscriberNum)+",");
			strbuild.Append(SOut.Int    ((int)errorAlertSubscription.BroadcasterErrorCode)+")");
			// When the database assigns the key, NonQ called with true returns it and it is
			// written onto the passed object; with an existing key the object keeps the caller's
			// value.
			if(useExistingPK) {
				DataCore.NonQ(strbuild.ToString());
			}
			else {
				errorAlertSubscription.ErrorAlertSubscriptionNum=DataCore.NonQ(strbuild.ToString(),true);
			}
			return errorAlertSubscription.ErrorAlertSubscriptionNum;
		}

		///<summary>Updates one ErrorAlertSubscription in the database.</summary>
		public static void Update(ErrorAlertSubscription errorAlertSubscription){
			// This overwrites both non-key columns on the row with this object's key, whether or
			// not they changed.
			string command="UPDATE erroralertsubscription SET "
				+"ErrorAlertSubscriberNum  =  "+SOut.Long(errorAlertSubscription.ErrorAlertSubscriberNum)+", "
				+"BroadcasterErrorCode     =  "+SOut.Int   ((int)errorAlertSubscription.BroadcasterErrorCode)+" "
				+"WHERE ErrorAlertSubscriptionNum = "+SOut.Long(errorAlertSubscription.ErrorAlertSubscriptionNum);
			DataCore.NonQ(command);
		}

		///<summary>Updates one ErrorAlertSubscription in the database.  Uses an old object to compare to, and only alters changed fields.  This prevents collisions and concurrency issues.</summary>
		public static bool Update(ErrorAlertSubscription errorAlertSubscription,ErrorAlertSubscription oldErrorAlertSubscription) {
			string command="";
			// A comma goes in only before a second assignment; if both fields differ, command
			// becomes "ErrorAlertSubscriberNum = 5,BroadcasterErrorCode = 2".
			if(errorAlertSubscription.ErrorAlertSubscriberNum != oldErrorAlertSubscription.ErrorAlertSubscriberNum) {
				if(command!="") { command+=",";}
				command+="ErrorAlertSubscriberNum = "+SOut.Long(errorAlertSubscription.ErrorAlertSubscriberNum)+"";
			}
			if(errorAlertSubscription.BroadcasterErrorCode != oldErrorAlertSubscription.BroadcasterErrorCode) {
				if(command!="") { command+=",";}
				command+="BroadcasterErrorCode = "+SOut.Int   ((int)errorAlertSubscription.BroadcasterErrorCode)+"";
			}
			// If neither field differs, nothing is sent and false is returned, so callers can tell
			// whether a write happened.
			if(command=="") {
				return false;
			}
			command="UPDATE erroralertsubscription SET "+command
				+" WHERE ErrorAlertSubscriptionNum = "+SOut.Long(errorAlertSubscription.ErrorAlertSubscriptionNum);
			DataCore.NonQ(command);
			return true;
		}

		///<summary>Deletes one ErrorAlertSubscription from the database.</summary>
		public static void Delete(long errorAlertSubscriptionNum) {
			// Only the row whose key matches is deleted; rows in other tables are not touched
			// here.
			string command="DELETE FROM erroralertsubscription "
				+"WHERE ErrorAlertSubscriptionNum = "+SOut.Long(errorAlertSubscriptionNum);
			DataCore.NonQ(command);
		}

	}
}
