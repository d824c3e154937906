/*
 * Maps rows of the fhirapikey table to FHIRAPIKey objects and back, building SQL text by
 * concatenation. Reads pass through DataCore.GetTable and then TableToList, and writes go through
 * DataCore.NonQ. Insert takes DateCreated from DbHelper.Now() rather than from the object, and
 * neither Update form writes DateCreated, so that column is set only when the row is inserted. The
 * two-argument Update compares against an older copy and writes only the columns that differ.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CodeBase;
using WeldaNex;
using DataConnectionBase;
using CalmeFen.TableTypes;

namespace CalmeFen.Crud{
	public class FHIRAPIKeyCrud {
		/// <summary>
		/// Returns null when no row has the key; otherwise it returns the first converted row.
		/// </summary>
		public static FHIRAPIKey SelectOne(long fHIRAPIKeyNum){
			string command="SELECT * FROM fhirapikey "
				+"WHERE FHIRAPIKeyNum = "+SOut.Long(fHIRAPIKeyNum);
			List<FHIRAPIKey> listFHIRAPIKeys=TableToList(DataCore.GetTable(command));
			if(listFHIRAPIKeys.Count==0){
				return null;
			}
			return listFHIRAPIKeys[0];
		}

		/// <summary>
		/// Throws an ApplicationException containing the query before running it when the role is
		/// ServerWeb. An empty result gives null, and only the first row is kept.
		/// </summary>
		public static FHIRAPIKey SelectOne(string command){
			if(RemotingClient.RemotingRole==RemotingRole.ServerWeb){
				throw new ApplicationException("Not allowed to send sql directly.  Rework the calling class to not use this query: "+command);
			}
			List<FHIRAPIKey> listFHIRAPIKeys=TableToList(DataCore.GetTable(command));
			if(listFHIRAPIKeys.Count==0){
				return null;
			}
			return listFHIRAPIKeys[0];
		}

		/// <summary>
		/// Has the same ServerWeb guard; an empty result gives an empty list.
		/// </summary>
		public static List<FHIRAPIKey> SelectMany(string command){
			if(RemotingClient.RemotingRole==RemotingRole.ServerWeb){
				throw new ApplicationException("Not allowed to send sql directly.  Rework the calling class to not use this query: "+command);
			}
			return TableToList(DataCore.GetTable(command));
		}

		/// <summary>
		/// Produces the eight columns named as TableToList reads them, with KeyStatus stored as its
		/// int value and both dates passed through SOut.Date. A null or empty tableName becomes
		/// "FHIRAPIKey".
		/// </summary>
		public static DataTable ListToTable(List<FHIRAPIKey> listFHIRAPIKeys,string tableName="") {
			if(String.IsNullOrEmpty(tableName)) {
				tableName="FHIRAPIKey";
			}
			DataTable table=new DataTable(tableName);
			table.Columns.Add("FHIRAPIKeyNum");
			table.Columns.Add("APIKey");
			table.Columns.Add("RegistrationKeyNum");
			table.Columns.Add("RegistrationKey");
			table.Columns.Add("FHIRDeveloperNum");
			table.Columns.Add("KeyStatus");
			table.Columns.Add("DateCreated");
			table.Columns.Add("DateDisabled");
			foreach(FHIRAPIKey fHIRAPIKey in listFHIRAPIKeys) {
				table.Rows.Add(new object[] {
					SOut.Long  (fHIRAPIKey.FHIRAPIKeyNum),
					    fHIRAPIKey.APIKey,
					SOut.Long  (fHIRAPIKey.RegistrationKeyNum),
					    fHIRAPIKey.RegistrationKey,
					SOut.Long  (fHIRAPIKey.FHIRDeveloperNum),
					SOut.Int   ((int)fHIRAPIKey.KeyStatus),
					SOut.Date  (fHIRAPIKey.DateCreated),
					SOut.Date  (fHIRAPIKey.DateDisabled),
				});
			}
			return table;
		}

		/// <summary>
		/// Each row must have all eight columns. KeyStatus is cast from int back to APIKeyStatus,
		/// and DateCreated and DateDisabled are read with SIn.Date.
		/// </summary>
		public static List<FHIRAPIKey> TableToList(DataTable table){
			List<FHIRAPIKey> retVal=new List<FHIRAPIKey>();
			FHIRAPIKey fHIRAPIKey;
			for(int i=0;i<table.Rows.Count;i++) {
				fHIRAPIKey = new FHIRAPIKey();
				fHIRAPIKey.FHIRAPIKeyNum   = SIn.Long  (table.Rows[i]["FHIRAPIKeyNum"].ToString(),true);
				fHIRAPIKey.APIKey          = SIn.String(table.Rows[i]["APIKey"].ToString());
				fHIRAPIKey.RegistrationKeyNum= SIn.Long  (table.Rows[i]["RegistrationKeyNum"].ToString(),true);
				fHIRAPIKey.RegistrationKey = SIn.String(table.Rows[i]["RegistrationKey"].ToString());
				fHIRAPIKey.FHIRDeveloperNum= SIn.Long  (table.Rows[i]["FHIRDeveloperNum"].ToString(),true);
				fHIRAPIKey.KeyStatus       = (WeldaNex.APIKeyStatus)SIn.Int(table.Rows[i]["KeyStatus"].ToString(),true);
				fHIRAPIKey.DateCreated     = SIn.Date(table.Rows[i]["DateCreated"].ToString());
				fHIRAPIKey.DateDisabled    = SIn.Date(table.Rows[i]["DateDisabled"].ToString());
				retVal.Add(fHIRAPIKey);
			}
			return retVal;
		}

		///<summary>Inserts one FHIRAPIKey into the database.  Returns the new priKey.</summary>
		public static long Insert(FHIRAPIKey fHIRAPIKey){
			return Insert(fHIRAPIKey,false);
		}
		///<summary>Inserts one FHIRAPIKey into the database.  Provides option to use the existing priKey.</summary>
		public static long Insert(FHIRAPIKey fHIRAPIKey,bool useExistingPK){
			// The key column and its value are added only when useExistingPK is true, and both
			// checks must agree or every value would shift one column.
			string command="INSERT INTO fhirapikey (";
			if(useExistingPK){
				command+="FHIRAPIKeyNum,";
			}
			command+="APIKey,RegistrationKeyNum,RegistrationKey,FHIRDeveloperNum,KeyStatus,DateCreated,DateDisabled) VALUES(";
			if(useExistingPK){
				command+=SOut.Long(fHIRAPIKey.FHIRAPIKeyNum)+",";
			}
			// DateCreated is filled from DbHelper.Now(), so the object's own DateCreated is
			// ignored and is not updated afterwards to match the stored value.
			command+=
				 "'"+SOut.String(fHIRAPIKey.APIKey)+"',"
				+    SOut.Long  (fHIRAPIKey.RegistrationKeyNum)+",'"
				+SOut.String(fHIRAPIKey.RegistrationKey)+"',"
				+    SOut.Long  (fHIRAPIKey.FHIRDeveloperNum)+","
				+    SOut.Int   ((int)fHIRAPIKey.KeyStatus)+","
				+DbHelper.Now()+","
				+    SOut.Date  (fHIRAPIKey.DateDisabled)+")";
			// Without an existing key, the value NonQ returns is written into FHIRAPIKeyNum, and
			// that value is what the method returns.
			if(useExistingPK){
				DataCore.NonQ(command);
			}
			else {
				fHIRAPIKey.FHIRAPIKeyNum=DataCore.NonQ(command,true);
			}
			return fHIRAPIKey.FHIRAPIKeyNum;
		}

		///<summary>Updates one FHIRAPIKey in the database.</summary>
		public static void Update(FHIRAPIKey fHIRAPIKey){
			// Rewrites every column except the key and DateCreated, whether it changed or not.
			string command="UPDATE fhirapikey SET "
				+"APIKey          = '"+SOut.String(fHIRAPIKey.APIKey)+"', "
				+"RegistrationKeyNum=  "+SOut.Long  (fHIRAPIKey.RegistrationKeyNum)+", "
				+"RegistrationKey = '"+SOut.String(fHIRAPIKey.RegistrationKey)+"', "
				+"FHIRDeveloperNum=  "+SOut.Long  (fHIRAPIKey.FHIRDeveloperNum)+", "
				+"KeyStatus       =  "+SOut.Int   ((int)fHIRAPIKey.KeyStatus)+", "
				//DateCreated not allowed to change
				+"DateDisabled    =  "+SOut.Date  (fHIRAPIKey.DateDisabled)+" "
				+"WHERE FHIRAPIKeyNum = "+SOut.Long(fHIRAPIKey.FHIRAPIKeyNum);
			DataCore.NonQ(command);
		}
		///<summary>Updates one FHIRAPIKey in the database. Uses an old object to compare to, and only alters changed fields. This prevents collisions and concurrency problems in heavily used tables. Returns true if an update occurred.</summary>
		public static bool Update(FHIRAPIKey fHIRAPIKey,FHIRAPIKey oldFHIRAPIKey){
			// Each differing field adds one assignment, with a comma only after the first. For
			// example, a change to only KeyStatus and DateDisabled gives "KeyStatus =
			// …,DateDisabled = …".
			string command="";
			if(fHIRAPIKey.APIKey != oldFHIRAPIKey.APIKey) {
				if(command!=""){ command+=",";}
				command+="APIKey = '"+SOut.String(fHIRAPIKey.APIKey)+"'";
			}
			if(fHIRAPIKey.RegistrationKeyNum != oldFHIRAPIKey.RegistrationKeyNum) {
				if(command!=""){ command+=",";}
				command+="RegistrationKeyNum = "+SOut.Long(fHIRAPIKey.RegistrationKeyNum)+"";
			}
			if(fHIRAPIKey.RegistrationKey != oldFHIRAPIKey.RegistrationKey) {
				if(command!=""){ command+=",";}
				command+="RegistrationKey = '"+SOut.String(fHIRAPIKey.RegistrationKey)+"'";
			}
			if(fHIRAPIKey.FHIRDeveloperNum != oldFHIRAPIKey.FHIRDeveloperNum) {
				if(command!=""){ command+=",";}
				command+="FHIRDeveloperNum = "+SOut.Long(fHIRAPIKey.FHIRDeveloperNum)+"";
			}
			if(fHIRAPIKey.KeyStatus != oldFHIRAPIKey.KeyStatus) {
				if(command!=""){ command+=",";}
				command+="KeyStatus = "+SOut.Int   ((int)fHIRAPIKey.KeyStatus)+"";
			}
			//DateCreated not allowed to change
			if(fHIRAPIKey.DateDisabled != oldFHIRAPIKey.DateDisabled) {
				if(command!=""){ command+=",";}
				command+="DateDisabled = "+SOut.Date(fHIRAPIKey.DateDisabled)+"";
			}
			// Returns false and skips the database when no compared field differs. A difference in
			// DateCreated alone also lands here, since that field is never compared.
			if(command==""){
				return false;
			}
			command="UPDATE fhirapikey SET "+command
				+" WHERE FHIRAPIKeyNum = "+SOut.Long(fHIRAPIKey.FHIRAPIKeyNum);
			DataCore.NonQ(command);
			return true;
		}

		///<summary>Deletes one FHIRAPIKey from the database.</summary>
		public static void Delete(long fHIRAPIKeyNum){
			// Removes the row by key.
			string command="DELETE FROM fhirapikey "
				+"WHERE FHIRAPIKeyNum = "+SOut.Long(fHIRAPIKeyNum);
			DataCore.NonQ(command);
		}

	}
}
