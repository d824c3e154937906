using CalmeFen.TableTypes;
using System.Collections.Generic;
using DataConnectionBase;
using System;
using System.Linq;
using System.Data;
using WeldaNex;
namespace CalmeFen.Crud{
	/// <summary>
	/// Maps the smsaccount table to SMSAccount objects and back. DateTimeInitial is stamped by the
	/// database on insert and is never written by either update.
	/// </summary>
	public class SMSAccountCrud {
		///<summary>Gets one SMSAccount object from the database using the primary key.  Returns null if not found.</summary>
		public static SMSAccount SelectOne(long sMSAccountNum){
			string command="SELECT * FROM smsaccount "
				+"WHERE SMSAccountNum = "+SOut.Long(sMSAccountNum);
			List<SMSAccount> list=TableToList(WeldaNex.DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets one SMSAccount object from the database using a query.</summary>
		public static SMSAccount SelectOne(string command){
			// Raw SQL from the caller is refused when running as the web server role, so that role
			// can only use the keyed methods whose SQL is built here.
			if(WeldaNex.RemotingClient.RemotingRole==WeldaNex.RemotingRole.ServerWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query: "+command);
			}
			List<SMSAccount> list=TableToList(WeldaNex.DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets a list of SMSAccount objects from the database using a query.</summary>
		public static List<SMSAccount> SelectMany(string command){
			if(WeldaNex.RemotingClient.RemotingRole==WeldaNex.RemotingRole.ServerWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query: "+command);
			}
			return TableToList(WeldaNex.DataCore.GetTable(command));
		}

		/// <summary>
		/// Builds a table whose column names match those TableToList reads, so the output can be
		/// turned back into objects; an empty or null name falls back to "SMSAccount".
		/// </summary>
		public static DataTable ListToTable(List<SMSAccount> listSMSAccounts,string tableName="") {
			if(string.IsNullOrEmpty(tableName)) {
				tableName="SMSAccount";
			}
			DataTable table=new DataTable(tableName);
			table.Columns.Add("SMSAccountNum");
			table.Columns.Add("RegistrationKeyNum");
			table.Columns.Add("CustPatNum");
			table.Columns.Add("DateTimeInitial");
			table.Columns.Add("DateInactive");
			table.Columns.Add("ReasonInactive");
			foreach(SMSAccount sMSAccount in listSMSAccounts) {
				table.Rows.Add(new object[] {
					SOut.Long  (sMSAccount.SMSAccountNum),
					SOut.Long  (sMSAccount.RegistrationKeyNum),
					SOut.Long  (sMSAccount.CustPatNum),
					SOut.DateT (sMSAccount.DateTimeInitial),
					SOut.DateT (sMSAccount.DateInactive),
					            sMSAccount.ReasonInactive,
				});
			}
			return table;
		}

		///<summary>Converts a DataTable to a list of objects.</summary>
		public static List<SMSAccount> TableToList(DataTable table){
			List<SMSAccount> retVal=new List<SMSAccount>();
			SMSAccount sMSAccount;
			// An empty table gives an empty list, never null, which is why both SelectOne
			// overloads test Count before indexing.
			for(int i=0;i<table.Rows.Count;i++) {
				sMSAccount=new SMSAccount();
				sMSAccount.SMSAccountNum     = SIn.Long  (table.Rows[i]["SMSAccountNum"].ToString());
				sMSAccount.RegistrationKeyNum= SIn.Long  (table.Rows[i]["RegistrationKeyNum"].ToString());
				sMSAccount.CustPatNum        = SIn.Long  (table.Rows[i]["CustPatNum"].ToString());
				sMSAccount.DateTimeInitial   = SIn.DateT (table.Rows[i]["DateTimeInitial"].ToString());
				sMSAccount.DateInactive      = SIn.DateT (table.Rows[i]["DateInactive"].ToString());
				sMSAccount.ReasonInactive    = SIn.String(table.Rows[i]["ReasonInactive"].ToString());
				retVal.Add(sMSAccount);
			}
			return retVal;
		}

		///<summary>Inserts one SMSAccount into the database.  Returns the new priKey.</summary>
		public static long Insert(SMSAccount sMSAccount){
			return Insert(sMSAccount,false);
		}

		///<summary>Inserts one SMSAccount into the database.  Returns the new priKey.</summary>
		public static long Insert(SMSAccount sMSAccount,bool useExistingPK){
			string command="INSERT INTO smsaccount (";
			if(useExistingPK) {
				command+="SMSAccountNum,";
			}
			command+="RegistrationKeyNum,CustPatNum,DateTimeInitial,DateInactive,ReasonInactive) VALUES(";
			if(useExistingPK) {
				command+=SOut.Long(sMSAccount.SMSAccountNum)+",";
			}
			command+=
				     SOut.Long(sMSAccount.RegistrationKeyNum)+","
				+    SOut.Long(sMSAccount.CustPatNum)+","
				+    DbHelper.Now()+","
				//DateTimeInitial can only be set by the server
				+    SOut.DateT(sMSAccount.DateInactive)+","
				+    DbHelper.ParamChar+"ReasonInactive)";
			// ReasonInactive is normalized to "" on the caller's object as well as in the row, so
			// after insert the object never holds null there.
			if(sMSAccount.ReasonInactive==null) {
				sMSAccount.ReasonInactive="";
			}
			OdSqlParameter paramReasonInactive=new OdSqlParameter("ReasonInactive",OdDbType.Text,sMSAccount.ReasonInactive);
			// With an existing key the caller's SMSAccountNum is written as given and returned
			// unchanged; otherwise NonQ's generated key is stored back on the object.
			if(useExistingPK) 
			{
				WeldaNex.DataCore.NonQ(command,paramReasonInactive);
			}
			else {
				sMSAccount.SMSAccountNum=WeldaNex.DataCore.NonQ(command,true,paramReasonInactive);
			}
			return sMSAccount.SMSAccountNum;
		}

		///<summary>Updates one SMSAccount in the database.</summary>
		public static void Update(SMSAccount sMSAccount){
			string command="UPDATE smsaccount SET "
				+"RegistrationKeyNum = "  +SOut.Long  (sMSAccount.RegistrationKeyNum)+", "
				+"CustPatNum         = "  +SOut.Long  (sMSAccount.CustPatNum)+", "
				//DateTimeInitial cannot be directly updated by a client computer.
				+"DateInactive       = "  +SOut.DateT (sMSAccount.DateInactive)+", "
				+"ReasonInactive     = "   +DbHelper.ParamChar+"ReasonInactive "
				+"WHERE SMSAccountNum = "+SOut.Long(sMSAccount.SMSAccountNum);
			// The same null-to-"" rule as Insert, so a full update never stores null in
			// ReasonInactive.
			if(sMSAccount.ReasonInactive==null) {
				sMSAccount.ReasonInactive="";
			}
			OdSqlParameter paramReasonInactive=new OdSqlParameter("ReasonInactive",OdDbType.Text,sMSAccount.ReasonInactive);
			// Every column but DateTimeInitial is overwritten, so unlike the two-object Update
			// this can replace changes another writer made.
			WeldaNex.DataCore.NonQ(command,paramReasonInactive);
		}

		///<summary>Updates one SMSAccount in the database.  Uses an old object to compare to, and only alters changed fields.  This prevents collisions and concurrency problems in heavily used tables.  Returns true if an update occurred.</summary>
		public static bool Update(SMSAccount sMSAccount,SMSAccount oldSMSAccount){
			string command="";
			if(sMSAccount.RegistrationKeyNum != oldSMSAccount.RegistrationKeyNum) {
				if(command!="") {command+=",";}
				command+="RegistrationKeyNum = "+SOut.Long(sMSAccount.RegistrationKeyNum)+"";
			}
			if(sMSAccount.CustPatNum != oldSMSAccount.CustPatNum) {
				if(command!="") {command+=",";}
				command+="CustPatNum = "+SOut.Long(sMSAccount.CustPatNum)+"";
			}
			//DateTimeInitial cannot be directly updated by a client computer.
			if(sMSAccount.DateInactive != oldSMSAccount.DateInactive) {
				if(command!="") {command+=",";}
				command+="DateInactive = "+SOut.DateT(sMSAccount.DateInactive)+"";
			}
			// Comparison is by string value, so null and "" count as different and produce a write
			// of "".
			if(sMSAccount.ReasonInactive != oldSMSAccount.ReasonInactive) {
				if(command!="") {command+=",";}
				command+="ReasonInactive = "+DbHelper.ParamChar+"ReasonInactive";
			}
			// No changed fields means no UPDATE is sent at all, and false tells the caller nothing
			// was written.
			if(command==""){
				return false;
			}
			// The null check sits after the comparison so a null ReasonInactive is still seen as a
			// change; it then becomes "" on the object and in the column.
			if(sMSAccount.ReasonInactive==null) {
				sMSAccount.ReasonInactive="";
			}
			// The parameter is always built, even when ReasonInactive did not change and the SQL
			// has no placeholder for it.
			OdSqlParameter paramReasonInactive=new OdSqlParameter("ReasonInactive",OdDbType.Text,sMSAccount.ReasonInactive);
			command="UPDATE smsaccount SET "+command
				+" WHERE SMSAccountNum = "+SOut.Long(sMSAccount.SMSAccountNum);
			WeldaNex.DataCore.NonQ(command,paramReasonInactive);
			return true;
		}

		/// <summary>Deletes one SMSAccount from the database.</summary>
		public static void Delete(long sMSAccountNum){
			string command="DELETE FROM smsaccount "
				+"WHERE SMSAccountNum = "+SOut.Long(sMSAccountNum);
			WeldaNex.DataCore.NonQ(command);
		}

	}
}
