/*
 * Maps ProxyConnectionAttempt records to and from the proxyconnectionattempt table. Reads run SQL
 * through DataCore.GetTable and turn the rows into objects with TableToList, while writes build
 * INSERT, UPDATE or DELETE text and pass it to DataCore.NonQ. Every value, including the IP string
 * and the timestamp, is formatted by SOut straight into the SQL text, so no parameters are created
 * and no null replacement happens before a write. ListToTable produces the same four column names
 * that TableToList reads, so the two act as inverse shapes of one table.
 */
using DataConnectionBase;
using WeldaNex;
using CalmeFen.TableTypes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace CalmeFen.Crud {
	/// <summary>
	/// Has no explicit constructor and no fields; all the work is done in static methods.
	/// </summary>
	public class ProxyConnectionAttemptCrud {

		///<summary>Gets one ProxyConnectionAttempt from the db.</summary>
		public static ProxyConnectionAttempt SelectOne(long proxyConnectionAttemptNum) {
			// The key is formatted by SOut into the WHERE clause; the method returns null when no
			// row has it and otherwise the first row read.
			string command="SELECT * FROM proxyconnectionattempt "
				+"WHERE ProxyConnectionAttemptNum = "+SOut.Long(proxyConnectionAttemptNum);
			List<ProxyConnectionAttempt> listProxyConnectionAttempts=ProxyConnectionAttemptCrud.TableToList(DataCore.GetTable(command));
			if(listProxyConnectionAttempts.Count==0) {
				return null;
			}
			return listProxyConnectionAttempts[0];
		}

		///<summary>Gets one ProxyConnectionAttempt object from the database using the command provided.</summary>
		public static ProxyConnectionAttempt SelectOne(string command) {
			// Raw SQL is refused for the ClientWeb remoting role, and the exception message
			// carries the rejected command text.
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query: " + command);
			}
			List<ProxyConnectionAttempt> proxyConnectionAttemptList=ProxyConnectionAttemptCrud.TableToList(DataCore.GetTable(command));
			if(proxyConnectionAttemptList.Count==0) {
				return null;//not considered an error.
			}
			return proxyConnectionAttemptList[0];
		}

		///<summary>Gets a list of ProxyConnectionAttempt objects from the database using the command provided.</summary>
		public static List<ProxyConnectionAttempt> SelectMany(string command) {
			// Same ClientWeb restriction as SelectOne(string); an empty result yields an empty
			// list rather than null.
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query: " + command);
			}
			return ProxyConnectionAttemptCrud.TableToList(DataCore.GetTable(command));
		}

		///<summary>Converts a list of ProxyConnectionAttempt into a DataTable.</summary>
		public static DataTable ListToTable(List<ProxyConnectionAttempt> listProxyConnectionAttempts,string tableName="") {
			// A null or empty tableName falls back to "ProxyConnectionAttempt".
			if(string.IsNullOrEmpty(tableName)) {
				tableName="ProxyConnectionAttempt";
			}
			DataTable table=new DataTable(tableName);
			table.Columns.Add("ProxyConnectionAttemptNum");
			table.Columns.Add("EConnectorIP");
			table.Columns.Add("ProxyInstanceNum");
			table.Columns.Add("DateTimeAttempt");
			foreach(ProxyConnectionAttempt proxyConnectionAttempt in listProxyConnectionAttempts) {
				// The key, the instance number and the timestamp go through SOut before being
				// stored, while EConnectorIP is stored as it is.
				table.Rows.Add(new object[] {
					SOut.Long   (proxyConnectionAttempt.ProxyConnectionAttemptNum),
					            proxyConnectionAttempt.EConnectorIP,
					SOut.Long   (proxyConnectionAttempt.ProxyInstanceNum),
					SOut.DateT  (proxyConnectionAttempt.DateTimeAttempt),
				});
			}
			return table;
		}

		///<summary>Converts a DataTable to a list of objects.</summary>
		public static List<ProxyConnectionAttempt> TableToList(DataTable table) {
			List<ProxyConnectionAttempt> listProxyConnectionAttempts=new List<ProxyConnectionAttempt>();
			ProxyConnectionAttempt proxyConnectionAttempt;
			for(int i=0;i<table.Rows.Count;i++) {
				proxyConnectionAttempt=new ProxyConnectionAttempt();
				// ProxyInstanceNum is parsed with the same SIn.Long call as the key, and
				// DateTimeAttempt goes through SIn.DateT; every value is read from its cell's
				// string form by column name.
				proxyConnectionAttempt.ProxyConnectionAttemptNum= SIn.Long   (table.Rows[i]["ProxyConnectionAttemptNum"].ToString(),true);
				proxyConnectionAttempt.EConnectorIP             = SIn.String (table.Rows[i]["EConnectorIP"].ToString());
				proxyConnectionAttempt.ProxyInstanceNum         = SIn.Long   (table.Rows[i]["ProxyInstanceNum"].ToString(),true);
				proxyConnectionAttempt.DateTimeAttempt          = SIn.DateT  (table.Rows[i]["DateTimeAttempt"].ToString());
				listProxyConnectionAttempts.Add(proxyConnectionAttempt);
			}
			return listProxyConnectionAttempts;
		}

		///<summary>Inserts one ProxyConnectionAttempt into the database.  Returns the new priKey.</summary>
		public static long Insert(ProxyConnectionAttempt proxyConnectionAttempt) {
			// Delegates with useExistingPK set to false, so the key is taken from NonQ.
			return Insert(proxyConnectionAttempt,false);
		}

		///<summary>Inserts one ProxyConnectionAttempt into the database.  Provides option to use the existing priKey.</summary>
		public static long Insert(ProxyConnectionAttempt proxyConnectionAttempt,bool useExistingPK) {
			StringBuilder stringBuilderCommand;
			stringBuilderCommand=new StringBuilder("INSERT INTO proxyconnectionattempt (");
			// This check and the one below add the key column and its value together, keeping the
			// column list and the VALUES list the same length.
			if(useExistingPK) {
				stringBuilderCommand.Append("ProxyConnectionAttemptNum,");
			}
			stringBuilderCommand.Append("EConnectorIP,ProxyInstanceNum,DateTimeAttempt) VALUES(");
			if(useExistingPK) {
				stringBuilderCommand.Append(SOut.Long(proxyConnectionAttempt.ProxyConnectionAttemptNum)+",");
			}
			stringBuilderCommand.Append(
				 SOut.String   (proxyConnectionAttempt.EConnectorIP)+","
				+SOut.Long     (proxyConnectionAttempt.ProxyInstanceNum)+","
				+SOut.DateT    (proxyConnectionAttempt.DateTimeAttempt)+")");
			// No parameters are passed to NonQ because every value is already in the command text.
			if(useExistingPK) {
				DataCore.NonQ(stringBuilderCommand.ToString());
			}
			else {
				// The key column is left out, NonQ is called with true, and its return value
				// becomes the object's key, which is also returned.
				proxyConnectionAttempt.ProxyConnectionAttemptNum=DataCore.NonQ(stringBuilderCommand.ToString(),true);
			}
			return proxyConnectionAttempt.ProxyConnectionAttemptNum;
		}

		///<summary>Updates one ProxyConnectionAttempt in the database.</summary>
		public static void Update(ProxyConnectionAttempt proxyConnectionAttempt) {
			// All three non-key columns are overwritten even when they are unchanged, unlike the
			// two-argument overload.
			string command="UPDATE proxyconnectionattempt SET "
				+"EConnectorIP      =  "+SOut.String(proxyConnectionAttempt.EConnectorIP)+", "
				+"ProxyInstanceNum  =  "+SOut.Long(proxyConnectionAttempt.ProxyInstanceNum)+", "
				+"DateTimeAttempt   =  "+SOut.DateT(proxyConnectionAttempt.DateTimeAttempt)+" "
				+"WHERE ProxyConnectionAttemptNum = "+SOut.Long(proxyConnectionAttempt.ProxyConnectionAttemptNum);
			DataCore.NonQ(command);
		}

		///<summary>Updates one ProxyConnectionAttempt in the database.  Uses an old object to compare to, and only alters changed fields.  This prevents collisions and concurrency problems in heavily used tables.  Returns true if an update occurred.</summary>
		public static bool Update(ProxyConnectionAttempt proxyConnectionAttempt,ProxyConnectionAttempt oldProxyConnectionAttempt) {
			string command="";
			// Each differing field adds one assignment, joined by commas. Example: if only
			// DateTimeAttempt changed, the SQL becomes UPDATE proxyconnectionattempt SET
			// DateTimeAttempt = (SOut.DateT value) WHERE ProxyConnectionAttemptNum = (key).
			// EConnectorIP is compared by string value, and DateTimeAttempt by ticks, so a
			// difference in the time of day alone counts as a change.
			if(proxyConnectionAttempt.EConnectorIP != oldProxyConnectionAttempt.EConnectorIP) {
				if(command!="") { command+=",";}
				command+="EConnectorIP = "+SOut.String(proxyConnectionAttempt.EConnectorIP)+"";
			}
			if(proxyConnectionAttempt.ProxyInstanceNum != oldProxyConnectionAttempt.ProxyInstanceNum) {
				if(command!="") { command+=",";}
				command+="ProxyInstanceNum = "+SOut.Long(proxyConnectionAttempt.ProxyInstanceNum)+"";
			}
			if(proxyConnectionAttempt.DateTimeAttempt != oldProxyConnectionAttempt.DateTimeAttempt) {
				if(command!="") { command+=",";}
				command+="DateTimeAttempt = "+SOut.DateT(proxyConnectionAttempt.DateTimeAttempt)+"";
			}
			// When no field differs, no SQL is sent and the method returns false.
			if(command=="") {
				return false;
			}
			// The row is chosen by the new object's key, so both objects must refer to the same
			// record.
			command="UPDATE proxyconnectionattempt SET "+command
				+" WHERE ProxyConnectionAttemptNum = "+SOut.Long(proxyConnectionAttempt.ProxyConnectionAttemptNum);
			DataCore.NonQ(command);
			return true;
		}

		///<summary>Deletes one ProxyConnectionAttempt from the database.</summary>
		public static void Delete(long proxyConnectionAttemptNum) {
			// Removes at most the single row with this key; an unknown key changes nothing.
			string command="DELETE FROM proxyconnectionattempt "
				+"WHERE ProxyConnectionAttemptNum = "+SOut.Long(proxyConnectionAttemptNum);
			DataCore.NonQ(command);
		}

	}
}
