/*
 * Moves MonitoredStatus records between the monitoredstatus table, DataTables and object lists by
 * building SQL text from each field with SOut and parsing result rows back with SIn. Every read,
 * whether by key or by caller-supplied query, funnels through TableToList. Every write is sent
 * with DataCore.NonQ. Enum fields are written to SQL as their names but put into a DataTable as
 * integers, and TableToList accepts either form. A key-less Insert writes the generated key back
 * onto the passed object, so later Update or Delete calls on that object target the new row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using DataConnectionBase;
using CalmeFen.TableTypes;
using WeldaNex;

namespace CalmeFen.Crud{
	public class MonitoredStatusCrud {
		///<summary>Gets one MonitoredStatus object from the database using the primary key.  Returns null if not found.</summary>
		public static MonitoredStatus SelectOne(long monitoredStatuseNum){
			string command="SELECT * FROM monitoredstatus "
				+"WHERE MonitoredStatuseNum = "+SOut.Long(monitoredStatuseNum);
			// The query filters on the primary key, so at most one row is expected; an empty
			// result gives null rather than an exception.
			List<MonitoredStatus> list=TableToList(DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets one MonitoredStatus object from the database using a query.</summary>
		public static MonitoredStatus SelectOne(string command){
			// Both raw-query methods refuse to run when the remoting role is ClientWeb, and the
			// thrown message carries the rejected query text.
			if(RemotingClient.RemotingRole == RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query: "+command);
			}
			List<MonitoredStatus> list=TableToList(DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets a list of MonitoredStatus objects from the database using a query.</summary>
		public static List<MonitoredStatus> SelectMany(string command){
			if(RemotingClient.RemotingRole == RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query: "+command);
			}
			return TableToList(DataCore.GetTable(command));
		}

		///<summary>Converts a list of objects to a DataTable.  tableName is used as a fall back if no table name is given.</summary>
		public static DataTable ListToTable(List<MonitoredStatus> listMonitoredStatuss,string tableName="") {
			// Both null and an empty string fall back to the default name.
			if(String.IsNullOrEmpty(tableName)) {
				tableName="MonitoredStatus";
			}
			DataTable table=new DataTable(tableName);			
			// These column names are the same keys TableToList reads, so a table built here can be
			// turned back into objects.
			table.Columns.Add("MonitoredStatuseNum");
			table.Columns.Add("FKey");
			table.Columns.Add("FKeyType");
			table.Columns.Add("Status");
			table.Columns.Add("StatusCode");
			table.Columns.Add("ErrorDesc");
			table.Columns.Add("DateTimeStatus");
			foreach(MonitoredStatus monitoredStatus in listMonitoredStatuss) {
				// FKeyType and Status are added as their integer values here. TableToList can
				// still read them because Enum.Parse accepts a numeric string as well as a member
				// name.
				table.Rows.Add(new object[] {
					SOut.Long   (monitoredStatus.MonitoredStatuseNum),
					SOut.Long   (monitoredStatus.FKey),
					SOut.Int    ((int)monitoredStatus.FKeyType),
					SOut.Int    ((int)monitoredStatus.Status),
					SOut.Int    (monitoredStatus.StatusCode),
					            monitoredStatus.ErrorDesc,
					SOut.DateT  (monitoredStatus.DateTimeStatus),
				});
			}
			return table;
		}

		///<summary>Converts a DataTable to a list of objects.</summary>
		public static List<MonitoredStatus> TableToList(DataTable table){
			List<MonitoredStatus> retVal=new List<MonitoredStatus>();
			MonitoredStatus monitoredStatus;
			for(int i=0;i<table.Rows.Count;i++) {
				monitoredStatus=new MonitoredStatus();
				monitoredStatus.MonitoredStatuseNum= SIn.Long  (table.Rows[i]["MonitoredStatuseNum"].ToString(),true);
				monitoredStatus.FKey               = SIn.Long  (table.Rows[i]["FKey"].ToString(),true);
				// FKeyType is read as text. The literal "Office" is set to Device, and so is any
				// text Enum.Parse rejects, such as an empty string, so one bad value never aborts
				// the whole conversion.
				string fKeyType                    = table.Rows[i]["FKeyType"].ToString();
				if(fKeyType=="Office"){
					monitoredStatus.FKeyType       =FKeyTypeHM.Device;
				}
				else{
					try{
						monitoredStatus.FKeyType   = (FKeyTypeHM)Enum.Parse(typeof(FKeyTypeHM),fKeyType);
					}
					catch{
						monitoredStatus.FKeyType   =FKeyTypeHM.Device;
					}
				}
				// Status follows the same pattern as FKeyType. The literal "Warn" and any text
				// Enum.Parse rejects both become Good.
				string status                      = table.Rows[i]["Status"].ToString();
				if(status=="Warn"){
					monitoredStatus.Status         = MonitoredStatusEnum.Good;
				}
				else{
					try{
						monitoredStatus.Status     = (MonitoredStatusEnum)Enum.Parse(typeof(MonitoredStatusEnum),status);
					}
					catch{
						monitoredStatus.Status     = MonitoredStatusEnum.Good;
					}
				}
				monitoredStatus.StatusCode         = SIn.Int   (table.Rows[i]["StatusCode"].ToString(),true);
				monitoredStatus.ErrorDesc          = SIn.String(table.Rows[i]["ErrorDesc"].ToString());
				monitoredStatus.DateTimeStatus     = SIn.DateT (table.Rows[i]["DateTimeStatus"].ToString());
				retVal.Add(monitoredStatus);
			}
			return retVal;
		}

		///<summary>Inserts one MonitoredStatus into the database.  Returns the new priKey.</summary>
		public static long Insert(MonitoredStatus monitoredStatus){
			return Insert(monitoredStatus,false);
		}

		///<summary>Inserts one MonitoredStatus into the database.  Provides option to use the existing priKey.</summary>
		public static long Insert(MonitoredStatus monitoredStatus,bool useExistingPK){
			StringBuilder command=new StringBuilder();
			command.Append("INSERT INTO monitoredstatus (");
			// When useExistingPK is true, the key column and its value are both added in first
			// position, which keeps the column list and the VALUES list aligned.
			if(useExistingPK) {
				command.Append("MonitoredStatuseNum,");
			}
			command.Append("FKey,FKeyType,Status,StatusCode,ErrorDesc,DateTimeStatus) VALUES(");
			if(useExistingPK) {
				command.Append(SOut.Long(monitoredStatus.MonitoredStatuseNum)+",");
			}
			// The enum fields are stored as their quoted names, not their numbers.
			command.Append(
				     SOut.Long   (monitoredStatus.FKey)+","
				+"'"+SOut.String (monitoredStatus.FKeyType.ToString())+"',"
				+"'"+SOut.String (monitoredStatus.Status.ToString())+"',"
				+    SOut.Int    (monitoredStatus.StatusCode)+","
				+"'"+SOut.String (monitoredStatus.ErrorDesc)+"',"
				+    SOut.DateT  (monitoredStatus.DateTimeStatus)+")");
			// With an existing key, the return value of NonQ is ignored and the key already on the
			// object is returned. Otherwise NonQ is asked for the generated key, which is stored
			// on the object before being returned.
			if(useExistingPK){
				DataCore.NonQ(command.ToString());
			}
			else {
				monitoredStatus.MonitoredStatuseNum=DataCore.NonQ(command.ToString(),true);
			}
			return monitoredStatus.MonitoredStatuseNum;
		}

		///<summary>Inserts many MonitoredStatuss into the database.</summary>
		public static void InsertMany(List<MonitoredStatus> listMonitoredStatuss) {
			InsertMany(listMonitoredStatuss,false);
		}

		///<summary>Inserts many MonitoredStatuss into the database.  Provides an option to use the existing priKey.</summary>
		public static void InsertMany(List<MonitoredStatus> listMonitoredStatuss,bool useExistingPK) {
			// A null builder means a new INSERT statement, with its column header, has to be
			// started for the next row.
			StringBuilder sbCommandInsert=null;
			MonitoredStatus monitoredStatus;
			// i is advanced only after a row is added to the statement. A row that does not fit is
			// therefore built again on the next pass and put into a fresh statement.
			for(int i=0;i<listMonitoredStatuss.Count;) {
				monitoredStatus=listMonitoredStatuss[i];
				StringBuilder sbRow=new StringBuilder("(");
				bool hasComma=false;
				if(sbCommandInsert==null) {
					sbCommandInsert=new StringBuilder();
					sbCommandInsert.Append("INSERT INTO monitoredstatus (");
					if(useExistingPK){
						sbCommandInsert.Append("MonitoredStatuseNum,");
					}
					sbCommandInsert.Append("FKey,FKeyType,Status,StatusCode,ErrorDesc,DateTimeStatus) VALUES");
				}
				else {
					// Any row after the first in the same statement needs a comma before it.
					hasComma=true;
				}
				if(useExistingPK){
					sbRow.Append(SOut.Long(monitoredStatus.MonitoredStatuseNum)); sbRow.Append(",");
				}
				sbRow.Append(SOut.Long   (monitoredStatus.FKey)); sbRow.Append(",");
				sbRow.Append("'"+SOut.String(monitoredStatus.FKeyType.ToString())+"'"); sbRow.Append(",");
				sbRow.Append("'"+SOut.String(monitoredStatus.Status.ToString())+"'"); sbRow.Append(",");
				sbRow.Append(SOut.Int    (monitoredStatus.StatusCode)); sbRow.Append(",");
				sbRow.Append("'"+SOut.String(monitoredStatus.ErrorDesc)+"'"); sbRow.Append(",");
				sbRow.Append(SOut.DateT  (monitoredStatus.DateTimeStatus)); sbRow.Append(")");
				// The extra 1 counts the separating comma. For example, if the statement holds 990
				// characters, the row holds 20 and the limit is 1000, then 1011 is over the limit.
				// The current statement is sent, the builder is cleared, and the same row starts
				// the next statement.
				if (sbCommandInsert.Length + sbRow.Length + 1 > TableBase.MaxAllowedPacketCount)  {
					DataCore.NonQ(sbCommandInsert.ToString());
					sbCommandInsert=null;
				}
				else {
					if(hasComma) {
						sbCommandInsert.Append(",");
					}
					sbCommandInsert.Append(sbRow);
					// Only the final row triggers a send on this branch, so every earlier
					// statement is sent only by the overflow branch. An empty list sends no SQL at
					// all.
					if(i == listMonitoredStatuss.Count-1) {//last item in the list, insert.
						DataCore.NonQ(sbCommandInsert.ToString());
					}
					i++;
				}				
			}
		}

		///<summary>Updates one MonitoredStatus in the database.</summary>
		public static void Update(MonitoredStatus monitoredStatus){
			// Every non-key column is overwritten, whether it changed or not. The primary key is
			// used only to pick the row.
			DataCore.NonQ("UPDATE monitoredstatus SET "
				+"FKey         =  "+SOut.Long   (monitoredStatus.FKey)+", "
				+"FKeyType     = '"+SOut.String (monitoredStatus.FKeyType.ToString())+"', "
				+"Status       = '"+SOut.String (monitoredStatus.Status.ToString())+"', "
				+"StatusCode   =  "+SOut.Int    (monitoredStatus.StatusCode)+", "
				+"ErrorDesc    = '"+SOut.String (monitoredStatus.ErrorDesc)+"', "
				+"DateTimeStatus="+SOut.DateT  (monitoredStatus.DateTimeStatus)+" "
				+"WHERE MonitoredStatuseNum = "+SOut.Long(monitoredStatus.MonitoredStatuseNum));
		}

		///<summary>Updates one MonitoredStatus in the database.  Uses an old object to compare to, and only alters changed fields.  This prevents collisions and concurrency problems in heavily used tables.  Returns true if an update occurred.</summary>
		public static bool Update(MonitoredStatus monitoredStatus,MonitoredStatus oldMonitoredStatus){
			// Each field that differs from the old copy adds one "Column = value" pair. For
			// example, if only StatusCode changed from 0 to 5, the SET clause holds just the
			// StatusCode pair.
			string command="";
			if(monitoredStatus.FKey != oldMonitoredStatus.FKey) {
				if(command!=""){ command+=",";}
				command+="FKey = "+SOut.Long(monitoredStatus.FKey);
			}
			if(monitoredStatus.FKeyType != oldMonitoredStatus.FKeyType) {
				if(command!=""){ command+=",";}
				command+="FKeyType = '"+SOut.String(monitoredStatus.FKeyType.ToString())+"'";
			}
			if(monitoredStatus.Status != oldMonitoredStatus.Status) {
				if(command!=""){ command+=",";}
				command+="Status = '"+SOut.String(monitoredStatus.Status.ToString())+"'";
			}
			if(monitoredStatus.StatusCode != oldMonitoredStatus.StatusCode) {
				if(command!=""){ command+=",";}
				command+="StatusCode = "+SOut.Int(monitoredStatus.StatusCode);
			}
			// ErrorDesc is compared with the string equality operator, so a change between null
			// and empty counts as a difference.
			if(monitoredStatus.ErrorDesc != oldMonitoredStatus.ErrorDesc) {
				if(command!=""){ command+=",";}
				command+="ErrorDesc = '"+SOut.String(monitoredStatus.ErrorDesc)+"'";
			}
			if(monitoredStatus.DateTimeStatus != oldMonitoredStatus.DateTimeStatus) {
				if(command!=""){ command+=",";}
				command+="DateTimeStatus = "+SOut.DateT(monitoredStatus.DateTimeStatus);
			}
			// When no field differs, no query is sent and false tells the caller that nothing was
			// written.
			if(command==""){
				return false;
			}
			command="UPDATE monitoredstatus SET "+command
				+" WHERE MonitoredStatuseNum = "+SOut.Long(monitoredStatus.MonitoredStatuseNum);
			DataCore.NonQ(command);
			return true;
		}

		///<summary>Deletes one MonitoredStatus from the database.</summary>
		public static void Delete(long monitoredStatuseNum){
			// The row is matched by primary key only. A key with no matching row simply deletes
			// nothing.
			DataCore.NonQ("DELETE from monitoredstatus WHERE MonitoredStatuseNum = "+SOut.Long(monitoredStatuseNum));
		}

	}
}
