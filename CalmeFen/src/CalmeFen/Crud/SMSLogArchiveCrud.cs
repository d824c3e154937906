/*
 * Reads and writes rows of the smslogarchive table as SMSLogArchive objects, building SQL text
 * with the SOut helpers and running it through DataCore. Every read path ends in TableToList,
 * which maps each DataTable row to a new object by column name, and ListToTable goes the other way
 * for callers that need a DataTable. Inserts and updates put TagString in a named parameter rather
 * than in the SQL text, and turn a null TagString into an empty string on the object first. Sync
 * compares a caller's list against a database list by primary key and then calls Insert, the
 * two-argument Update and Delete.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DataConnectionBase;
using WeldaNex;
using CalmeFen;
using CalmeFen.TableTypes;

namespace CalmeFen.Crud{
	public class SMSLogArchiveCrud {
		///<summary>Gets one SMSLogArchive from the db.</summary>
		public static SMSLogArchive SelectOne(long sMSLogArchiveNum) {
			// The key goes through SOut.Long straight into the SQL text, so this overload needs no
			// caller-written SQL and has no ClientWeb check.
			string command="SELECT * FROM smslogarchive "
				+"WHERE SMSLogArchiveNum = "+SOut.Long(sMSLogArchiveNum);
			List<SMSLogArchive> list=TableToList(DataCore.GetTable(command));
			// No matching row gives null rather than an exception, so callers must check the
			// result.
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets one SMSLogArchive from the db.</summary>
		public static SMSLogArchive SelectOne(string command) {
			// Callers running as ClientWeb may not pass raw SQL, so this overload throws for them
			// before anything reaches the database.
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use Crud and instead use one of the other method overloads.  The sql was:  "+command);
			}
			List<SMSLogArchive> list=TableToList(DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets a list of SMSLogArchives from the db.</summary>
		public static List<SMSLogArchive> SelectMany(string command) {
			// Same ClientWeb guard as SelectOne(string); an empty result gives an empty list, not
			// null.
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use Crud and instead use one of the other method overloads.  The sql was:  "+command);
			}
			return TableToList(DataCore.GetTable(command));
		}

		///<summary>Converts a list of SMSLogArchives into a DataTable.</summary>
		public static DataTable ListToTable(List<SMSLogArchive> listSMSLogArchives,string tableName="") {
			// Both null and an empty string fall back to the default table name.
			if(string.IsNullOrEmpty(tableName)) {
				tableName="SMSLogArchive";
			}
			DataTable table=new DataTable(tableName);
			table.Columns.Add("SMSLogArchiveNum");
			table.Columns.Add("DateTimeArchive");
			table.Columns.Add("SMSLogNum");
			table.Columns.Add("GuidMessage");
			table.Columns.Add("DateTimeEntry");
			table.Columns.Add("LogCode");
			table.Columns.Add("OriginatedFrom");
			table.Columns.Add("TagLong");
			table.Columns.Add("TagString");
			// The order of values in each row array must match the column order added above,
			// because DataRowCollection.Add fills columns by position.
			foreach(SMSLogArchive sMSLogArchive in listSMSLogArchives) {
				table.Rows.Add(new object[] {
					SOut.Long(sMSLogArchive.SMSLogArchiveNum),
					SOut.DateT(sMSLogArchive.DateTimeArchive),
					SOut.Long   (sMSLogArchive.SMSLogNum),
					             sMSLogArchive.GuidMessage,
					SOut.DateT  (sMSLogArchive.DateTimeEntry),
					SOut.Int   ((int)sMSLogArchive.LogCode),
					SOut.Int   ((int)sMSLogArchive.OriginatedFrom),
					SOut.Long   (sMSLogArchive.TagLong),
					             sMSLogArchive.TagString,
				});
			}
			return table;
		}

		///<summary>Converts a DataTable to a list of objects.</summary>
		public static List<SMSLogArchive> TableToList(DataTable table) {
			List<SMSLogArchive> retVal=new List<SMSLogArchive>();
			SMSLogArchive sMSLogArchive;
			// Each row becomes a new object; cells are read by column name and turned into text
			// with ToString before being parsed by the SIn helpers.
			for(int i=0;i<table.Rows.Count;i++) {
				sMSLogArchive=new SMSLogArchive();
				sMSLogArchive.SMSLogArchiveNum = SIn.Long  (table.Rows[i]["SMSLogArchiveNum"].ToString(),true);
				sMSLogArchive.DateTimeArchive  = SIn.DateT (table.Rows[i]["DateTimeArchive"].ToString());
				sMSLogArchive.SMSLogNum        = SIn.Long  (table.Rows[i]["SMSLogNum"].ToString(),true);
				sMSLogArchive.GuidMessage      = SIn.String(table.Rows[i]["GuidMessage"].ToString());
				sMSLogArchive.DateTimeEntry    = SIn.DateT (table.Rows[i]["DateTimeEntry"].ToString());
				// The stored integers are cast straight to the enums, so a number with no named
				// member still yields an enum value.
				sMSLogArchive.LogCode          =(LogCodes)             SIn.Int(table.Rows[i]["LogCode"].ToString(),true);
				sMSLogArchive.OriginatedFrom   =(BroadcasterThreadDefs)SIn.Int(table.Rows[i]["OriginatedFrom"].ToString(),true);
				sMSLogArchive.TagLong          = SIn.Long  (table.Rows[i]["TagLong"].ToString(),true);
				sMSLogArchive.TagString        = SIn.String(table.Rows[i]["TagString"].ToString());
				retVal.Add(sMSLogArchive);
			}
			return retVal;
		}

		///<summary>Inserts one SMSLogArchive into the db.  Returns the new priKey.</summary>
		public static long Insert(SMSLogArchive sMSLogArchive) {
			// Lets the database assign the key; the new key is written back onto the object and
			// returned.
			return Insert(sMSLogArchive,false);
		}

		///<summary>Inserts one SMSLogArchive into the db.  Provides option to use the existing priKey.</summary>
		public static long Insert(SMSLogArchive sMSLogArchive,bool useExistingPK) {
			string command="INSERT INTO smslogarchive (";
			// With useExistingPK the caller's SMSLogArchiveNum is sent as the key, and the column
			// list and value list must both include or both leave out the key so they stay
			// aligned.
			if(useExistingPK) {
				command+="SMSLogArchiveNum,";
			}
			command+="DateTimeArchive,SMSLogNum,GuidMessage,DateTimeEntry,LogCode,OriginatedFrom,TagLong,TagString) VALUES(";
			if(useExistingPK) {
				command+=SOut.Long(sMSLogArchive.SMSLogArchiveNum)+",";
			}
			// DateTimeArchive comes from DbHelper.Now() here, so any value already on the object
			// is ignored at insert.
			command+=
				 DbHelper.Now()+","
				+SOut.Long   (sMSLogArchive.SMSLogNum)+","
				+"'"+SOut.String(sMSLogArchive.GuidMessage)+"',"
				+SOut.DateT  (sMSLogArchive.DateTimeEntry)+","
				+SOut.Int   ((int)sMSLogArchive.LogCode)+","
				+SOut.Int   ((int)sMSLogArchive.OriginatedFrom)+","
				+SOut.Long   (sMSLogArchive.TagLong)+","
				+DbHelper.ParamChar+"paramTagString)";
			// A null TagString is changed to an empty string on the caller's object before it is
			// sent as the parameter value.
			if(sMSLogArchive.TagString==null) {
				sMSLogArchive.TagString="";
			}
			OdSqlParameter paramTagString=new OdSqlParameter("paramTagString",OdDbType.Text,sMSLogArchive.TagString);
			if(useExistingPK) {
				DataCore.NonQ(command,paramTagString);
			}
			else {
				// The true argument asks NonQ for the new key, which is stored back on the object
				// so the caller sees it.
				sMSLogArchive.SMSLogArchiveNum=DataCore.NonQ(command,true,paramTagString);
			}
			return sMSLogArchive.SMSLogArchiveNum;
		}

		///<summary>Updates one SMSLogArchive in the db.</summary>
		public static void Update(SMSLogArchive sMSLogArchive){
			// All columns except the key and DateTimeArchive are overwritten, whether or not they
			// changed; DateTimeArchive keeps its inserted value.
			string command="UPDATE smslogarchive SET "
				+"SMSLogNum        =  "+SOut.Long  (sMSLogArchive.SMSLogNum)+", "
				+"GuidMessage      = '"+SOut.String(sMSLogArchive.GuidMessage)+"', "
				+"DateTimeEntry    =  "+SOut.DateT (sMSLogArchive.DateTimeEntry)+", "
				+"LogCode          =  "+SOut.Int   ((int)sMSLogArchive.LogCode)+", "
				+"OriginatedFrom   =  "+SOut.Int   ((int)sMSLogArchive.OriginatedFrom)+", "
				+"TagLong          =  "+SOut.Long  (sMSLogArchive.TagLong)+", "
				+"TagString        =  "+DbHelper.ParamChar+"paramTagString "
				+"WHERE SMSLogArchiveNum = "+SOut.Long(sMSLogArchive.SMSLogArchiveNum);
			if(sMSLogArchive.TagString==null) {
				sMSLogArchive.TagString="";
			}
			OdSqlParameter paramTagString=new OdSqlParameter("paramTagString",OdDbType.Text,sMSLogArchive.TagString);
			DataCore.NonQ(command,paramTagString);
		}

		///<summary>Updates one SMSLogArchive in the db.  Uses an old object to compare to, and only alters changed fields.  This prevents collisions and concurrency problems in heavily used tables.  Returns true if an update occurred.</summary>
		public static bool Update(SMSLogArchive sMSLogArchive,SMSLogArchive oldSMSLogArchive) {
			string command="";
			// Each changed field adds one assignment, with a comma in front if an earlier one was
			// added. For example, if only LogCode and TagLong differ, the SET list is "LogCode =
			// n,TagLong = m".
			if(sMSLogArchive.SMSLogNum != oldSMSLogArchive.SMSLogNum) {
				if(command!="") {
					command+=",";
				}
				command+="SMSLogNum = "+SOut.Long(sMSLogArchive.SMSLogNum)+"";
			}
			if(sMSLogArchive.GuidMessage != oldSMSLogArchive.GuidMessage) {
				if(command!="") {
					command+=",";
				}
				command+="GuidMessage = '"+SOut.String(sMSLogArchive.GuidMessage)+"'";
			}
			if(sMSLogArchive.DateTimeEntry != oldSMSLogArchive.DateTimeEntry) {
				if(command!="") {
					command+=",";
				}
				command+="DateTimeEntry = "+SOut.DateT(sMSLogArchive.DateTimeEntry)+"";
			}
			if(sMSLogArchive.LogCode != oldSMSLogArchive.LogCode) {
				if(command!="") {
					command+=",";
				}
				command+="LogCode = "+SOut.Int   ((int)sMSLogArchive.LogCode)+"";
			}
			if(sMSLogArchive.OriginatedFrom != oldSMSLogArchive.OriginatedFrom) {
				if(command!="") {
					command+=",";
				}
				command+="OriginatedFrom = "+SOut.Int   ((int)sMSLogArchive.OriginatedFrom)+"";
			}
			if(sMSLogArchive.TagLong != oldSMSLogArchive.TagLong) {
				if(command!="") {
					command+=",";
				}
				command+="TagLong = "+SOut.Long(sMSLogArchive.TagLong)+"";
			}
			// String != compares values, so null against an empty string counts as a change.
			if(sMSLogArchive.TagString != oldSMSLogArchive.TagString) {
				if(command!="") {
					command+=",";
				}
				command+="TagString = "+DbHelper.ParamChar+"paramTagString";
			}
			if(command=="") {
				return false;
			}
			if(sMSLogArchive.TagString==null) {
				sMSLogArchive.TagString="";
			}
			OdSqlParameter paramTagString=new OdSqlParameter("paramTagString",OdDbType.Text,sMSLogArchive.TagString);
			// The WHERE clause uses the key from the new object, not from oldSMSLogArchive.
			command="UPDATE smslogarchive SET "+command
				+" WHERE SMSLogArchiveNum = "+SOut.Long(sMSLogArchive.SMSLogArchiveNum);
			DataCore.NonQ(command,paramTagString);
			return true;
		}

		///<summary>Deletes one SMSLogArchive from the db.</summary>
		public static void Delete(long sMSLogArchiveNum) {
			string command="DELETE FROM smslogarchive "
				+"WHERE SMSLogArchiveNum = "+SOut.Long(sMSLogArchiveNum);
			// Deleting a key with no row affects nothing and raises no error from this code.
			DataCore.NonQ(command);
		}
		
		///<summary>Synchronizes objects from one list to another list.  Values are Inserted, Updated, or Deleted to the DB as needed.</summary>
		public static void Sync(List<SMSLogArchive> listNew,List<SMSLogArchive> listDB) {
			List<SMSLogArchive> listIns=new List<SMSLogArchive>();
			List<SMSLogArchive> listUpdNew=new List<SMSLogArchive>();
			List<SMSLogArchive> listUpdDB=new List<SMSLogArchive>();
			List<SMSLogArchive> listDel=new List<SMSLogArchive>();
			// Both lists are sorted in place by key, so the caller's lists come back reordered;
			// the sort lets one forward pass pair up equal keys.
			listNew.Sort((SMSLogArchive x,SMSLogArchive y) => {return x.SMSLogArchiveNum.CompareTo(y.SMSLogArchiveNum);});
			listDB.Sort((SMSLogArchive x,SMSLogArchive y) => {return x.SMSLogArchiveNum.CompareTo(y.SMSLogArchiveNum);});
			int idxNew=0;
			int idxDB=0;
			// Merge walk: a smaller new key means insert, a smaller database key means delete,
			// equal keys mean update. For example, new keys [0,3,5] against database keys [3,4]
			// give insert 0, update 3, delete 4, insert 5.
			while(idxNew<listNew.Count || idxDB<listDB.Count) {
				SMSLogArchive sMSLogArchiveNew=null;
				if(idxNew<listNew.Count) {
					sMSLogArchiveNew=listNew[idxNew];
				}
				SMSLogArchive sMSLogArchiveDB=null;
				if(idxDB<listDB.Count) {
					sMSLogArchiveDB=listDB[idxDB];
				}
				//Add "new" objects to the Db.
				if(sMSLogArchiveDB==null && sMSLogArchiveNew!=null) {
					listIns.Add(sMSLogArchiveNew);
					idxNew++;
					continue;
				}
				//remove "deleted" objects from the Db.
				if(sMSLogArchiveNew==null && sMSLogArchiveDB!=null) {
					listDel.Add(sMSLogArchiveDB);
					idxDB++;
					continue;
				}
				//"new" Id less than "old" Id.
				//Insert the new object that was added to the list and increment the new list index.
				if(sMSLogArchiveNew.SMSLogArchiveNum<sMSLogArchiveDB.SMSLogArchiveNum) {
					listIns.Add(sMSLogArchiveNew);
					idxNew++;
					continue;
				}
				//remove "deleted" objects from the Db.
				if(sMSLogArchiveNew.SMSLogArchiveNum>sMSLogArchiveDB.SMSLogArchiveNum) {
					listDel.Add(sMSLogArchiveDB);
					idxDB++;
					continue;
				}
				//If the id's are the same, decide whether to update or not.
				if(sMSLogArchiveNew.SMSLogArchiveNum==sMSLogArchiveDB.SMSLogArchiveNum) {
					listUpdNew.Add(sMSLogArchiveNew);
					listUpdDB.Add(sMSLogArchiveDB);
					idxNew++;
					idxDB++;
					continue;
				}				
			}
			//Commit changes to DB
			for(int i=0;i<listIns.Count;i++) {
				Insert(listIns[i]);
			}
			for(int i=0;i<listUpdNew.Count;i++) {
				// listUpdNew and listUpdDB were filled together, so index i pairs each new object
				// with the database object that has the same key.
				Update(listUpdNew[i],listUpdDB[i]);
			}
			for(int i=0;i<listDel.Count;i++) {
				Delete(listDel[i].SMSLogArchiveNum);
			}
		}
	}
}
