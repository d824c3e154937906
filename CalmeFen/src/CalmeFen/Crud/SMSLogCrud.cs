/*
 * Maps rows of the smslog table to SMSLog objects and back, and builds the SQL that reads,
 * inserts, updates and deletes them. Reads run a query through DataCore.GetTable and hand the
 * result to TableToList, which both SelectOne overloads and SelectMany share. Writes put each
 * column into the SQL text through SOut formatting, except TagString, which goes in as a parameter
 * named with DbHelper.ParamChar. Before building that parameter, Insert and both Update methods
 * replace a null TagString with an empty string, which changes the caller's object. Delete needs
 * only the key.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WeldaNex;
using CodeBase;
using CalmeFen.TableTypes;
using DataConnectionBase;

namespace CalmeFen.Crud {
	public class SMSLogCrud {
		///<summary>Gets one SMSLog object from the database using the primary key.  Returns null if not found.</summary>
		public static SMSLog SelectOne(long sMSLogNum) {
			// The key is formatted into the SQL by SOut.Long; when no row matches, the list is
			// empty and null is returned.
			string command="SELECT * FROM smslog "
				+"WHERE SMSLogNum = "+SOut.Long(sMSLogNum);
			List<SMSLog> list=TableToList(DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets one SMSLog object from the database using a query.</summary>
		public static SMSLog SelectOne(string command){
			// The overloads that take a raw query refuse to run when this process acts as
			// ServerWeb, and the exception message includes the rejected query.
			if(RemotingClient.RemotingRole==RemotingRole.ServerWeb){
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query: "+command);
			}
			List<SMSLog> list=TableToList(DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets a list of SMSLog objects from the database using a query.</summary>
		public static List<SMSLog> SelectMany(string command){
			if(RemotingClient.RemotingRole==RemotingRole.ServerWeb){
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query: "+command);
			}
			List<SMSLog> list=TableToList(DataCore.GetTable(command));
			return list;
		}

		///<summary>Converts a DataTable to a list of objects.</summary>
		public static List<SMSLog> TableToList(DataTable table){
			List<SMSLog> retVal=new List<SMSLog>();
			SMSLog smsLog;
			for(int i=0;i<table.Rows.Count;i++) {
				smsLog=new SMSLog();
				smsLog.SMSLogNum      = SIn.Long  (table.Rows[i]["SMSLogNum"].ToString(),true);
				smsLog.GuidMessage    = SIn.String(table.Rows[i]["GuidMessage"].ToString());
				smsLog.DateTimeEntry  = SIn.DateT (table.Rows[i]["DateTimeEntry"].ToString());
				// LogCode and OriginatedFrom are stored as integers and cast straight to their
				// enum types, so a stored integer with no matching enum member still produces a
				// value.
				smsLog.LogCode        = (LogCodes)SIn.Int(table.Rows[i]["LogCode"].ToString(),true);
				smsLog.OriginatedFrom = (BroadcasterThreadDefs)SIn.Int(table.Rows[i]["OriginatedFrom"].ToString(),true);
				smsLog.TagLong        = SIn.Long  (table.Rows[i]["TagLong"].ToString(),true);
				smsLog.TagString      = SIn.String(table.Rows[i]["TagString"].ToString());
				retVal.Add(smsLog);
			}
			return retVal;
		}

		///<summary>Converts a list of SMSLog into a DataTable.</summary>
		public static DataTable ListToTable(List<SMSLog> listSMSLogs,string tableName="") {
			// A null or empty tableName falls back to "SMSLog".
			if(string.IsNullOrEmpty(tableName)) {
				tableName="SMSLog";
			}
			DataTable table=new DataTable(tableName);
			table.Columns.Add("SMSLogNum");
			table.Columns.Add("GuidMessage");
			table.Columns.Add("DateTimeEntry");
			table.Columns.Add("LogCode");
			table.Columns.Add("OriginatedFrom");
			table.Columns.Add("TagLong");
			table.Columns.Add("TagString");
			foreach(SMSLog smsLog in listSMSLogs) {
				// Enums are written as their integer values under the same column names that
				// TableToList reads, so the table can be turned back into objects.
				table.Rows.Add(new object[] {SOut.Long(smsLog.SMSLogNum),smsLog.GuidMessage,SOut.DateT(smsLog.DateTimeEntry),SOut.Int((int)smsLog.LogCode),SOut.Int((int)smsLog.OriginatedFrom),SOut.Long(smsLog.TagLong),smsLog.TagString,});
			}
			return table;
		}

		///<summary>Inserts one SMSLog into the database.  Returns the new priKey.</summary>
		public static long Insert(SMSLog sMSLog) {
			return Insert(sMSLog,false);
		}

		///<summary>Inserts one SMSLog into the database.  Provides option to use the existing priKey.</summary>
		public static long Insert(SMSLog sMSLog,bool useExistingPK) {
			string command="INSERT INTO smslog (";
			// The key column and its value are added only together, which keeps the column list
			// and the VALUES list aligned; without them the database supplies the key.
			if(useExistingPK) {
				command+="SMSLogNum,";
			}
			command+="GuidMessage,DateTimeEntry,LogCode,OriginatedFrom,TagLong,TagString) VALUES(";
			if(useExistingPK) {
				command+=SOut.Long(sMSLog.SMSLogNum)+", ";
			}
			command+=
				 "'"+SOut.String(sMSLog.GuidMessage)+"', "
				+SOut.DateT(sMSLog.DateTimeEntry)+", "
				+SOut.Int((int)sMSLog.LogCode)+", "
				+SOut.Int((int)sMSLog.OriginatedFrom)+", "
				+SOut.Long(sMSLog.TagLong)+", "
				+DbHelper.ParamChar+"tagString)";
			// Setting the caller's null TagString to "" means the parameter is never null.
			if(sMSLog.TagString==null) {
				sMSLog.TagString="";
			}
			OdSqlParameter paramTagString=new OdSqlParameter("tagString",OdDbType.Text,sMSLog.TagString);
			if(useExistingPK) {
				DataCore.NonQ(command,paramTagString);
			}
			else {
				// The NonQ overload called with true returns the new key, which is written back
				// into the object; with useExistingPK, the object's own key is returned unchanged.
				sMSLog.SMSLogNum=DataCore.NonQ(command,true,paramTagString);
			}
			return sMSLog.SMSLogNum;
		}

		///<summary>Updates one SMSLog in the database.</summary>
		public static void Update(SMSLog sMSLog) {
			// Writes every column whether or not it changed, matching the row by SMSLogNum.
			string command="UPDATE smslog SET "
				+"GuidMessage    =  '"+SOut.String(sMSLog.GuidMessage)+"', "
				+"DateTimeEntry  =   "+SOut.DateT(sMSLog.DateTimeEntry)+", "
				+"LogCode        =   "+SOut.Int((int)sMSLog.LogCode)+", "
				+"OriginatedFrom =   "+SOut.Int((int)sMSLog.OriginatedFrom)+", "
				+"TagLong        =   "+SOut.Long(sMSLog.TagLong)+", "
				+"TagString      =   "+DbHelper.ParamChar+"tagString "
				+"WHERE SMSLogNum = "+SOut.Long(sMSLog.SMSLogNum);
			if(sMSLog.TagString==null) {
				sMSLog.TagString="";
			}
			OdSqlParameter paramTagString=new OdSqlParameter("tagString",OdDbType.Text,sMSLog.TagString);
			DataCore.NonQ(command,paramTagString);
		}

		///<summary>Updates one SMSLog in the database.  Uses an old object to compare to, and only alters changed fields.  Returns true if an update occurred.</summary>
		public static bool Update(SMSLog sMSLog,SMSLog oldSMSLog) {
			// A comma is added only when an earlier clause exists, so if only TagLong changes from
			// 5 to 7 the result is just "TagLong = 7".
			string updateFields="";
			if(sMSLog.GuidMessage!=oldSMSLog.GuidMessage) {
				if(updateFields!="") {
					updateFields+=",";
				}
				updateFields+="GuidMessage = '"+SOut.String(sMSLog.GuidMessage)+"'";
			}
			if(sMSLog.DateTimeEntry!=oldSMSLog.DateTimeEntry) {
				if(updateFields!="") {
					updateFields+=",";
				}
				updateFields+="DateTimeEntry = "+SOut.DateT(sMSLog.DateTimeEntry);
			}
			if(sMSLog.LogCode!=oldSMSLog.LogCode) {
				if(updateFields!="") {
					updateFields+=",";
				}
				updateFields+="LogCode = "+SOut.Int((int)sMSLog.LogCode);
			}
			if(sMSLog.OriginatedFrom!=oldSMSLog.OriginatedFrom) {
				if(updateFields!="") {
					updateFields+=",";
				}
				updateFields+="OriginatedFrom = "+SOut.Int((int)sMSLog.OriginatedFrom);
			}
			if(sMSLog.TagLong!=oldSMSLog.TagLong) {
				if(updateFields!="") {
					updateFields+=",";
				}
				updateFields+="TagLong = "+SOut.Long(sMSLog.TagLong);
			}
			// String != compares values, so null against "" counts as a change, and the parameter
			// then sends "".
			if(sMSLog.TagString!=oldSMSLog.TagString) {
				if(updateFields!="") {
					updateFields+=",";
				}
				updateFields+="TagString = "+DbHelper.ParamChar+"tagString";
			}
			// When no field differs, no query is sent and false is returned.
			if(updateFields=="") {
				return false;
			}
			if(sMSLog.TagString==null) {
				sMSLog.TagString="";
			}
			// The parameter is built even when TagString is unchanged; in that case the command
			// text does not reference it.
			OdSqlParameter paramTagString=new OdSqlParameter("tagString",OdDbType.Text,sMSLog.TagString);
			string command="UPDATE smslog SET "+updateFields+" WHERE SMSLogNum = "+SOut.Long(sMSLog.SMSLogNum);
			DataCore.NonQ(command,paramTagString);
			return true;
		}

		///<summary>Deletes one SMSLog from the database.</summary>
		public static void Delete(long sMSLogNum) {
			// Removes the row whose key matches; nothing is read back or returned.
			string command="DELETE FROM smslog "
				+"WHERE SMSLogNum = "+SOut.Long(sMSLogNum);
			DataCore.NonQ(command);
		}

	}
}
