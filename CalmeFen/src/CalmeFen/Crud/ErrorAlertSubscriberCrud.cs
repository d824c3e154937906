/*
 * Maps rows of the erroralertsubscriber table to ErrorAlertSubscriber objects and back, and sends
 * the SQL that reads, inserts, updates and deletes them. Reads go through DataCore.GetTable and
 * then TableToList, which builds one object per row from four named columns. Writes build a SQL
 * string from the object's fields with SOut and pass it to DataCore.NonQ. Both selectors that take
 * raw SQL throw under the ClientWeb remoting role. Insert without a flag lets the database choose
 * the key and writes that key back onto the passed object, so the caller's object holds it
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using DataConnectionBase;
using WeldaNex;
using CalmeFen.TableTypes;

namespace CalmeFen.Crud{
	public class ErrorAlertSubscriberCrud {
		///<summary>Gets one ErrorAlertSubscriber object from the database using the primary key.  Returns null if not found.</summary>
		public static ErrorAlertSubscriber SelectOne(long errorAlertSubscriberNum) {
			// The key goes straight into the WHERE clause, so at most the first matching row is
			// used; when nothing matches, the list is empty and null is returned.
			string command="SELECT * FROM erroralertsubscriber "
				+"WHERE ErrorAlertSubscriberNum = "+SOut.Long(errorAlertSubscriberNum);
			List<ErrorAlertSubscriber> list=TableToList(DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets one ErrorAlertSubscriber object from the database using a query.</summary>
		public static ErrorAlertSubscriber SelectOne(string command) {
			// Caller-supplied SQL is rejected under the ClientWeb role before any query runs, and
			// the exception message includes the rejected text.
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query: "+command);
			}
			List<ErrorAlertSubscriber> list=TableToList(DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets a list of ErrorAlertSubscriber objects from the database using a query.</summary>
		public static List<ErrorAlertSubscriber> SelectMany(string command) {
			// This uses the same ClientWeb check as SelectOne(string); a query that matches
			// nothing gives an empty list, not null.
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query: "+command);
			}
			return TableToList(DataCore.GetTable(command));
		}

		///<summary>Converts a list of ErrorAlertSubscriber into a DataTable.</summary>
		public static DataTable ListToTable(List<ErrorAlertSubscriber> listErrorAlertSubscribers,string tableName="") {
			// Null and "" both fall back to the type name, so ListToTable(list) gives a table
			// named ErrorAlertSubscriber.
			if(string.IsNullOrEmpty(tableName)) {
				tableName="ErrorAlertSubscriber";
			}
			DataTable table=new DataTable(tableName);
			// The columns are untyped, and each row's values must follow the order of these Add
			// calls; SeverityLevel goes in as the enum's integer, so a level whose value is 2 is
			// stored as SOut.Int(2).
			table.Columns.Add("ErrorAlertSubscriberNum");
			table.Columns.Add("SubscriberName");
			table.Columns.Add("SubscriberEmail");
			table.Columns.Add("SeverityLevel");
			foreach(ErrorAlertSubscriber errorAlertSubscriber in listErrorAlertSubscribers) {
				table.Rows.Add(new object[] {
					SOut.Long   (errorAlertSubscriber.ErrorAlertSubscriberNum),
					            errorAlertSubscriber.SubscriberName,
					            errorAlertSubscriber.SubscriberEmail,
					SOut.Int    ((int)errorAlertSubscriber.SeverityLevel),
				});
			}
			return table;
		}

		///<summary>Converts a DataTable to a list of objects.</summary>
		public static List<ErrorAlertSubscriber> TableToList(DataTable table) {
			List<ErrorAlertSubscriber> retVal=new List<ErrorAlertSubscriber>();
			ErrorAlertSubscriber errorAlertSubscriber;
			// Columns are looked up by name, so a query given to SelectOne(string) or SelectMany
			// must return columns with all four of these names, or the DataRow indexer throws.
			for(int i=0;i<table.Rows.Count;i++) {
				errorAlertSubscriber=new ErrorAlertSubscriber();
				errorAlertSubscriber.ErrorAlertSubscriberNum= SIn.Long   (table.Rows[i]["ErrorAlertSubscriberNum"].ToString(),true);
				errorAlertSubscriber.SubscriberName         = SIn.String (table.Rows[i]["SubscriberName"].ToString());
				errorAlertSubscriber.SubscriberEmail        = SIn.String (table.Rows[i]["SubscriberEmail"].ToString());
				// The stored integer is cast back to eServiceSignalSeverity with no range check,
				// so a number that matches no member still becomes an enum value.
				errorAlertSubscriber.SeverityLevel          = (eServiceSignalSeverity)SIn.Int(table.Rows[i]["SeverityLevel"].ToString(),true);
				retVal.Add(errorAlertSubscriber);
			}
			return retVal;
		}

		///<summary>Inserts one ErrorAlertSubscriber into the database.  Returns the new priKey.</summary>
		public static long Insert(ErrorAlertSubscriber errorAlertSubscriber) {
			// Passing false leaves the key column out of the INSERT so the database assigns it.
			return Insert(errorAlertSubscriber,false);
		}

		///<summary>Inserts one ErrorAlertSubscriber into the database.  Provides option to use the existing priKey.</summary>
		public static long Insert(ErrorAlertSubscriber errorAlertSubscriber,bool useExistingPK){
			StringBuilder strbuild=new StringBuilder();
			strbuild.Append("INSERT INTO erroralertsubscriber (");
			// The key column and its value are added under the same flag, so the column list and
			// the VALUES list stay in step.
			if(useExistingPK) {
				strbuild.Append("ErrorAlertSubscriberNum,");
			}
			strbuild.Append("SubscriberName,");
			strbuild.Append("SubscriberEmail,");
			strbuild.Append("SeverityLevel) VALUES(");
			if(useExistingPK) {
				strbuild.Append(SOut.Long(errorAlertSubscriber.ErrorAlertSubscriberNum)+",");
			}
			// The two text fields are wrapped in single quotes, and the severity is written
			// unquoted as an integer.
			strbuild.Append("'"+SOut.String(errorAlertSubscriber.SubscriberName)+"',");
			strbuild.Append("'"+SOut.String(errorAlertSubscriber.SubscriberEmail)+"',");
			strbuild.Append(SOut.Int   ((int)errorAlertSubscriber.SeverityLevel)+")");
			// With an existing key the object is left unchanged; otherwise the value returned by
			// NonQ called with true is stored as the object's new key before it is returned.
			if(useExistingPK) {
				DataCore.NonQ(strbuild.ToString());
			}
			else {
				errorAlertSubscriber.ErrorAlertSubscriberNum=DataCore.NonQ(strbuild.ToString(),true);
			}
			return errorAlertSubscriber.ErrorAlertSubscriberNum;
		}

		///<summary>Updates one ErrorAlertSubscriber in the database.</summary>
		public static void Update(ErrorAlertSubscriber errorAlertSubscriber){
			// Every non-key column is written whether or not it changed, and the row is matched on
			// the object's key; if no row has that key, no row is altered.
			string command="UPDATE erroralertsubscriber SET "
				+"SubscriberName       = '"+SOut.String(errorAlertSubscriber.SubscriberName)+"', "
				+"SubscriberEmail      = '"+SOut.String(errorAlertSubscriber.SubscriberEmail)+"', "
				+"SeverityLevel        =  "+SOut.Int   ((int)errorAlertSubscriber.SeverityLevel)+" "
				+"WHERE ErrorAlertSubscriberNum = "+SOut.Long(errorAlertSubscriber.ErrorAlertSubscriberNum);
			DataCore.NonQ(command);
		}

		///<summary>Updates one ErrorAlertSubscriber in the database.  Uses an old object to compare to, and only alters changed fields.  This prevents collisions and concurrency issues.</summary>
		public static bool Update(ErrorAlertSubscriber errorAlertSubscriber,ErrorAlertSubscriber oldErrorAlertSubscriber) {
			string command="";
			// Each differing field adds one assignment, with a comma only when command already
			// holds one; if only the email and severity differ, command becomes "SubscriberEmail =
			// '...',SeverityLevel = 3".
			if(errorAlertSubscriber.SubscriberName != oldErrorAlertSubscriber.SubscriberName) {
				if(command!="") { command+=",";}
				command+="SubscriberName = '"+SOut.String(errorAlertSubscriber.SubscriberName)+"'";
			}
			if(errorAlertSubscriber.SubscriberEmail != oldErrorAlertSubscriber.SubscriberEmail) {
				if(command!="") { command+=",";}
				command+="SubscriberEmail = '"+SOut.String(errorAlertSubscriber.SubscriberEmail)+"'";
			}
			if(errorAlertSubscriber.SeverityLevel != oldErrorAlertSubscriber.SeverityLevel) {
				if(command!="") { command+=",";}
				command+="SeverityLevel = "+SOut.Int   ((int)errorAlertSubscriber.SeverityLevel)+"";
			}
			// With no differences no query is sent, and false tells the caller nothing was
			// written.
			if(command=="") {
				return false;
			}
			command="UPDATE erroralertsubscriber SET "+command
				+" WHERE ErrorAlertSubscriberNum = "+SOut.Long(errorAlertSubscriber.ErrorAlertSubscriberNum);
			DataCore.NonQ(command);
			return true;
		}

		///<summary>Deletes one ErrorAlertSubscriber from the database.</summary>
		public static void Delete(long errorAlertSubscriberNum) {
			// Only the row with this key is removed; a key that matches nothing deletes nothing.
			string command="DELETE FROM erroralertsubscriber "
				+"WHERE ErrorAlertSubscriberNum = "+SOut.Long(errorAlertSubscriberNum);
			DataCore.NonQ(command);
		}

	}
}
