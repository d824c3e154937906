/*
 * Maps rows of the smsmoarchive table to and from CalmeFen.TableTypes.SMSMOArchive objects,
 * building each SQL statement as a string and running it through WeldaNex.DataCore. Reads pass a
 * DataTable through TableToList, which every Select method shares, while ListToTable goes the
 * other way for callers that need a DataTable. Insert, the two Update overloads and Delete each
 * write a single row keyed by SMSMOArchiveNum. Sync combines them: it pairs two lists by primary
 * key, then runs all inserts, then all updates, then all deletes.
 */
namespace CalmeFen.Crud {
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Text;

/// <summary>
/// Holds no state: every member is static, and each call builds and sends its own command.
/// </summary>
public class SMSMOArchiveCrud {
		/// <summary>
		/// Gets one SMSMOArchive object from the database using the primary key.  Returns null if not found.
		/// </summary>
	public static CalmeFen.TableTypes.SMSMOArchive SelectOne(long sMSMOArchiveNum){
				// The primary key filter should match at most one row, so only the first mapped
				// object is returned.
				string command="SELECT * FROM smsmoarchive "
			+"WHERE SMSMOArchiveNum = "+DataConnectionBase.SOut.Long(sMSMOArchiveNum);
		List<CalmeFen.TableTypes.SMSMOArchive> list=TableToList(WeldaNex.DataCore.GetTable(command));
		// No matching row gives an empty list, which this method turns into null rather than an
		// exception.
		if(list.Count==0) {
			return null;
		}
		return list[0];
	}

		///<summary>Gets one SMSMOArchive object from the database using a query.</summary>
	public static CalmeFen.TableTypes.SMSMOArchive SelectOne(string command){
		// The ClientWeb check comes before any query is sent, so raw SQL from that role is refused
		// without reaching DataCore.
		if(WeldaNex.RemotingClient.RemotingRole==WeldaNex.RemotingRole.ClientWeb){
			throw new ApplicationException("Not allowed to send sql directly. Rewrite the calling class to not use this query: "+command);//OK
		}
		List<CalmeFen.TableTypes.SMSMOArchive> list=TableToList(WeldaNex.DataCore.GetTable(command));
		if(list.Count==0) {
			return null;
		}
		return list[0];
	}

		///<summary>Gets a list of SMSMOArchive objects from the database using a query.</summary>
	public static List<CalmeFen.TableTypes.SMSMOArchive> SelectMany(string command) {
		// Same ClientWeb guard as SelectOne(string): the exception is thrown before the command
		// runs and carries the command text.
		if(WeldaNex.RemotingClient.RemotingRole==WeldaNex.RemotingRole.ClientWeb){
			throw new ApplicationException("Not allowed to send sql directly. Rewrite the calling class to not use this query: "+command);//OK
		}
		return TableToList(WeldaNex.DataCore.GetTable(command));
	}
	
		///<summary>Converts a list of SMSMOArchive into a DataTable.</summary>
	public static DataTable ListToTable(List<CalmeFen.TableTypes.SMSMOArchive> listSMSMOArchives,string tableName="") {
		// Both null and "" fall back to the default table name.
		if(string.IsNullOrEmpty(tableName)) {
			tableName="SMSMOArchive";
		}
		DataTable table=new DataTable(tableName);
		// The columns are added without a type, so a DataTable gives each one the string type, and
		// the values below are the SOut-formatted forms, not the raw fields.
		table.Columns.Add("SMSMOArchiveNum");
		table.Columns.Add("DateTimeArchive");
		table.Columns.Add("SMSMOTerminatedNum");
		table.Columns.Add("CustPatNum");
		table.Columns.Add("PhonePat");
		table.Columns.Add("PhoneProv");
		table.Columns.Add("DateTimeVendorSent");
		table.Columns.Add("DateTimeODRcv");
		table.Columns.Add("MsgRefID");
		table.Columns.Add("MsgPart");
		table.Columns.Add("MsgTotal");
		table.Columns.Add("GuidMessage");
		table.Columns.Add("RegistrationKeyNum");
		table.Columns.Add("DateTimeTransmit");
		table.Columns.Add("DateTimeExpired");
		foreach(CalmeFen.TableTypes.SMSMOArchive smsmoArchive in listSMSMOArchives) {
			// The array's order must match the order in which the columns were added above,
			// because Rows.Add assigns values by position; adding a field means changing both
			// places together.
			table.Rows.Add(new object[] {
				DataConnectionBase.SOut.Long(smsmoArchive.SMSMOArchiveNum),
				DataConnectionBase.SOut.DateT(smsmoArchive.DateTimeArchive),
				DataConnectionBase.SOut.Long(smsmoArchive.SMSMOTerminatedNum),
				DataConnectionBase.SOut.Long(smsmoArchive.CustPatNum),
				smsmoArchive.PhonePat,
				smsmoArchive.PhoneProv,
				DataConnectionBase.SOut.DateT(smsmoArchive.DateTimeVendorSent),
				DataConnectionBase.SOut.DateT(smsmoArchive.DateTimeODRcv),
				smsmoArchive.MsgRefID,
				DataConnectionBase.SOut.Int(smsmoArchive.MsgPart),
				DataConnectionBase.SOut.Int(smsmoArchive.MsgTotal),
				smsmoArchive.GuidMessage,
				DataConnectionBase.SOut.Long(smsmoArchive.RegistrationKeyNum),
				DataConnectionBase.SOut.DateT(smsmoArchive.DateTimeTransmit),
				DataConnectionBase.SOut.DateT(smsmoArchive.DateTimeExpired),
			});
		}
		return table;
	}

		///<summary>Converts a DataTable to a list of objects.</summary>
	public static List<CalmeFen.TableTypes.SMSMOArchive> TableToList(DataTable table){
		List<CalmeFen.TableTypes.SMSMOArchive> retVal=new List<CalmeFen.TableTypes.SMSMOArchive>();
		CalmeFen.TableTypes.SMSMOArchive smsmoArchive;
		// Every column named below must exist in the table, or the DataRow indexer throws; a query
		// that selects only some columns cannot be passed here.
		foreach(DataRow row in table.Rows) {
			smsmoArchive=new CalmeFen.TableTypes.SMSMOArchive();
			smsmoArchive.SMSMOArchiveNum= DataConnectionBase.SIn.Long   (row["SMSMOArchiveNum"].ToString(),true);
			smsmoArchive.DateTimeArchive= DataConnectionBase.SIn.DateT   (row["DateTimeArchive"].ToString());
			smsmoArchive.SMSMOTerminatedNum= DataConnectionBase.SIn.Long   (row["SMSMOTerminatedNum"].ToString(),true);
			smsmoArchive.CustPatNum= DataConnectionBase.SIn.Long   (row["CustPatNum"].ToString(),true);
			smsmoArchive.PhonePat    = DataConnectionBase.SIn.String (row["PhonePat"].ToString());
			smsmoArchive.PhoneProv   = DataConnectionBase.SIn.String (row["PhoneProv"].ToString());
			smsmoArchive.DateTimeVendorSent= DataConnectionBase.SIn.DateT   (row["DateTimeVendorSent"].ToString());
			smsmoArchive.DateTimeODRcv= DataConnectionBase.SIn.DateT   (row["DateTimeODRcv"].ToString());
			smsmoArchive.MsgRefID    = DataConnectionBase.SIn.String (row["MsgRefID"].ToString());
			smsmoArchive.MsgPart     = DataConnectionBase.SIn.Int    (row["MsgPart"].ToString(),true);
			smsmoArchive.MsgTotal    = DataConnectionBase.SIn.Int    (row["MsgTotal"].ToString(),true);
			smsmoArchive.GuidMessage = DataConnectionBase.SIn.String (row["GuidMessage"].ToString());
			smsmoArchive.RegistrationKeyNum= DataConnectionBase.SIn.Long   (row["RegistrationKeyNum"].ToString(),true);
			smsmoArchive.DateTimeTransmit= DataConnectionBase.SIn.DateT   (row["DateTimeTransmit"].ToString());
			// Each row becomes a new object, so the returned list keeps the table's row order and
			// is empty for an empty table.
			smsmoArchive.DateTimeExpired= DataConnectionBase.SIn.DateT   (row["DateTimeExpired"].ToString());
			retVal.Add(smsmoArchive);
		}
		return retVal;
	}

		///<summary>Inserts one SMSMOArchive into the database.</summary>
	public static long Insert(CalmeFen.TableTypes.SMSMOArchive sMSMOArchive) {
		// Defaults to letting the database assign the key.
		return Insert(sMSMOArchive,false);
	}

		///<summary>Inserts one SMSMOArchive into the database.  Provides option to use the existing priKey.</summary>
	public static long Insert(CalmeFen.TableTypes.SMSMOArchive sMSMOArchive,bool  useExistingPK){
		StringBuilder strBuild=new StringBuilder();
		strBuild.Append("INSERT INTO smsmoarchive (");

		// The key column is named only when the caller supplies the key, so the column list and
		// the VALUES list stay the same length in both cases.
		if(useExistingPK) {
			strBuild.Append("SMSMOArchiveNum,");
		}

		strBuild.Append("DateTimeArchive,");
		strBuild.Append("SMSMOTerminatedNum,");
		strBuild.Append("CustPatNum,");
		strBuild.Append("PhonePat,");
		strBuild.Append("PhoneProv,");
		strBuild.Append("DateTimeVendorSent,");
		strBuild.Append("DateTimeODRcv,");
		strBuild.Append("MsgRefID,");
		strBuild.Append("MsgPart,");
		strBuild.Append("MsgTotal,");
		strBuild.Append("GuidMessage,");
		strBuild.Append("RegistrationKeyNum,");
		strBuild.Append("DateTimeTransmit,");
		strBuild.Append("DateTimeExpired");
		strBuild.Append(") VALUES(");

		if(useExistingPK) {
			strBuild.Append(DataConnectionBase.SOut.Long(sMSMOArchive.SMSMOArchiveNum)+", ");
		}

		// DateTimeArchive always comes from the database's current time through DbHelper.Now();
		// any value already set on the object is not written.
		strBuild.Append(WeldaNex.DbHelper.Now()+", ");
		strBuild.Append(DataConnectionBase.SOut.Long(sMSMOArchive.SMSMOTerminatedNum)+", ");
		strBuild.Append(DataConnectionBase.SOut.Long(sMSMOArchive.CustPatNum)+", ");
		strBuild.Append("'"+DataConnectionBase.SOut.String(sMSMOArchive.PhonePat)+"', ");
		strBuild.Append("'"+DataConnectionBase.SOut.String(sMSMOArchive.PhoneProv)+"', ");
		strBuild.Append(DataConnectionBase.SOut.DateT(sMSMOArchive.DateTimeVendorSent)+", ");
		strBuild.Append(DataConnectionBase.SOut.DateT(sMSMOArchive.DateTimeODRcv)+", ");
		strBuild.Append("'"+DataConnectionBase.SOut.String(sMSMOArchive.MsgRefID)+"', ");
		strBuild.Append(DataConnectionBase.SOut.Int(sMSMOArchive.MsgPart)+", ");
		strBuild.Append(DataConnectionBase.SOut.Int(sMSMOArchive.MsgTotal)+", ");
		strBuild.Append("'"+DataConnectionBase.SOut.String(sMSMOArchive.GuidMessage)+"', ");
		strBuild.Append(DataConnectionBase.SOut.Long(sMSMOArchive.RegistrationKeyNum)+", ");
		strBuild.Append(DataConnectionBase.SOut.DateT(sMSMOArchive.DateTimeTransmit)+", ");
		// The last value closes the VALUES list without a trailing comma, matching
		// DateTimeExpired, which is appended without one above.
		strBuild.Append(DataConnectionBase.SOut.DateT(sMSMOArchive.DateTimeExpired)+")");
		// With an existing key the result of NonQ is not used, and the object's own key is
		// returned unchanged.
		if(useExistingPK) {
			WeldaNex.DataCore.NonQ(strBuild.ToString());
		}
		else {
			// Otherwise the new key returned by NonQ is written back into the caller's object, so
			// the object passed in changes as well as being returned.
			sMSMOArchive.SMSMOArchiveNum=WeldaNex.DataCore.NonQ(strBuild.ToString(),true);
		}
		return sMSMOArchive.SMSMOArchiveNum;
	}

		///<summary>Updates one SMSMOArchive in the database.</summary>
	public static void Update(CalmeFen.TableTypes.SMSMOArchive sMSMOArchive) {
		// Writes every column but the key and DateTimeArchive, whether or not they changed, so
		// DateTimeArchive keeps the value set at insert time.
		string command="UPDATE smsmoarchive SET "
			+"SMSMOTerminatedNum = "     +DataConnectionBase.SOut.Long   (sMSMOArchive.SMSMOTerminatedNum)+", "
			+"CustPatNum = "             +DataConnectionBase.SOut.Long   (sMSMOArchive.CustPatNum)+", "
			+"PhonePat = '"              +DataConnectionBase.SOut.String (sMSMOArchive.PhonePat)+"', "
			+"PhoneProv = '"             +DataConnectionBase.SOut.String (sMSMOArchive.PhoneProv)+"', "
			+"DateTimeVendorSent = "     +DataConnectionBase.SOut.DateT(sMSMOArchive.DateTimeVendorSent)+", "
			+"DateTimeODRcv = "          +DataConnectionBase.SOut.DateT(sMSMOArchive.DateTimeODRcv)+", "
			+"MsgRefID = '"              +DataConnectionBase.SOut.String (sMSMOArchive.MsgRefID)+"', "
			+"MsgPart = "                +DataConnectionBase.SOut.Int    (sMSMOArchive.MsgPart)+", "
			+"MsgTotal = "               +DataConnectionBase.SOut.Int    (sMSMOArchive.MsgTotal)+", "
			+"GuidMessage = '"           +DataConnectionBase.SOut.String (sMSMOArchive.GuidMessage)+"', "
			+"RegistrationKeyNum = "     +DataConnectionBase.SOut.Long   (sMSMOArchive.RegistrationKeyNum)+", "
			+"DateTimeTransmit = "       +DataConnectionBase.SOut.DateT(sMSMOArchive.DateTimeTransmit)+", "
			+"DateTimeExpired = "        +DataConnectionBase.SOut.DateT(sMSMOArchive.DateTimeExpired)+" "
			+"WHERE SMSMOArchiveNum = "   +DataConnectionBase.SOut.Long(sMSMOArchive.SMSMOArchiveNum);
		// A key that matches no row is not detected here, since the command's result is not
		// checked.
		WeldaNex.DataCore.NonQ(command);
	}

		///<summary>Updates one SMSMOArchive in the database.  Uses an old object to compare to, and only alters changed fields.This prevents collisions and concurrency problems in heavily used tables.  Returns true if an update occurred.</summary>
	public static bool Update(CalmeFen.TableTypes.SMSMOArchive sMSMOArchive,CalmeFen.TableTypes.SMSMOArchive oldSMSMOArchive)  {
		// Collects only the assignments for fields that differ from the old copy; the comma goes
		// in before each assignment except the first. For example, if only PhonePat and MsgTotal
		// differ, the result is "PhonePat = '...',MsgTotal = ...".
		string command="";
		if(sMSMOArchive.SMSMOTerminatedNum != oldSMSMOArchive.SMSMOTerminatedNum) {
			if(command!=""){ command+=",";}
			command+="SMSMOTerminatedNum = "+DataConnectionBase.SOut.Long(sMSMOArchive.SMSMOTerminatedNum)+"";
		}
		if(sMSMOArchive.CustPatNum != oldSMSMOArchive.CustPatNum) {
			if(command!=""){ command+=",";}
			command+="CustPatNum = "+DataConnectionBase.SOut.Long(sMSMOArchive.CustPatNum)+"";
		}
		// The != on strings compares their values, so equal text held in two separate string
		// objects counts as unchanged.
		if(sMSMOArchive.PhonePat != oldSMSMOArchive.PhonePat) {
			if(command!=""){ command+=",";}
			command+="PhonePat = '"+DataConnectionBase.SOut.String(sMSMOArchive.PhonePat)+"'";
		}
		if(sMSMOArchive.PhoneProv != oldSMSMOArchive.PhoneProv) {
			if(command!=""){ command+=",";}
			command+="PhoneProv = '"+DataConnectionBase.SOut.String(sMSMOArchive.PhoneProv)+"'";
		}
		if(sMSMOArchive.DateTimeVendorSent != oldSMSMOArchive.DateTimeVendorSent) {
			if(command!=""){ command+=",";}
			command+="DateTimeVendorSent = "+DataConnectionBase.SOut.DateT(sMSMOArchive.DateTimeVendorSent)+"";
		}
		if(sMSMOArchive.DateTimeODRcv != oldSMSMOArchive.DateTimeODRcv) {
			if(command!=""){ command+=",";}
			command+="DateTimeODRcv = "+DataConnectionBase.SOut.DateT(sMSMOArchive.DateTimeODRcv)+"";
		}
		if(sMSMOArchive.MsgRefID != oldSMSMOArchive.MsgRefID) {
			if(command!=""){ command+=",";}
			command+="MsgRefID = '"+DataConnectionBase.SOut.String(sMSMOArchive.MsgRefID)+"'";
		}
		if(sMSMOArchive.MsgPart != oldSMSMOArchive.MsgPart) {
			if(command!=""){ command+=",";}
			command+="MsgPart = "+DataConnectionBase.SOut.Int(sMSMOArchive.MsgPart)+"";
		}
		if(sMSMOArchive.MsgTotal != oldSMSMOArchive.MsgTotal) {
			if(command!=""){ command+=",";}
			command+="MsgTotal = "+DataConnectionBase.SOut.Int(sMSMOArchive.MsgTotal)+"";
		}
		if(sMSMOArchive.GuidMessage != oldSMSMOArchive.GuidMessage) {
			if(command!=""){ command+=",";}
			command+="GuidMessage = '"+DataConnectionBase.SOut.String(sMSMOArchive.GuidMessage)+"'";
		}
		if(sMSMOArchive.RegistrationKeyNum != oldSMSMOArchive.RegistrationKeyNum) {
			if(command!=""){ command+=",";}
			command+="RegistrationKeyNum = "+DataConnectionBase.SOut.Long(sMSMOArchive.RegistrationKeyNum)+"";
		}
		if(sMSMOArchive.DateTimeTransmit != oldSMSMOArchive.DateTimeTransmit) {
			if(command!=""){ command+=",";}
			command+="DateTimeTransmit = "+DataConnectionBase.SOut.DateT(sMSMOArchive.DateTimeTransmit)+"";
		}
		if(sMSMOArchive.DateTimeExpired != oldSMSMOArchive.DateTimeExpired) {
			if(command!=""){ command+=",";}
			command+="DateTimeExpired = "+DataConnectionBase.SOut.DateT(sMSMOArchive.DateTimeExpired)+"";
		}
		// With no differences, nothing is sent to the database and false is returned.
		if(command=="") {
			return false;
		}
		// The row is chosen by the new object's key; the old object's key is not used.
		command="UPDATE smsmoarchive SET "+command
			+" WHERE SMSMOArchiveNum = "+DataConnectionBase.SOut.Long(sMSMOArchive.SMSMOArchiveNum);
		WeldaNex.DataCore.NonQ(command);
		return true;
	}

		///<summary>Deletes one SMSMOArchive from the database.</summary>
	public static void Delete(long sMSMOArchiveNum) {
		string command="DELETE FROM smsmoarchive "
			+"WHERE SMSMOArchiveNum = "+DataConnectionBase.SOut.Long(sMSMOArchiveNum);
		// A key with no row deletes nothing and raises no error at this level.
		WeldaNex.DataCore.NonQ(command);
	}

	///<summary>Synchronizes the given list with the database.  Items only in listNew are inserted, items in both lists are updated, and items only in listDB are deleted.</summary>
	public static void Sync(List<CalmeFen.TableTypes.SMSMOArchive> listNew,List<CalmeFen.TableTypes.SMSMOArchive> listDB) {
		//Adding items to lists changes the order of operation. All inserts are completed first, then updates, then deletes.
		List<CalmeFen.TableTypes.SMSMOArchive> listIns    =new List<CalmeFen.TableTypes.SMSMOArchive>();
		// listUpdNew and listUpdDB are filled in step, so the same index in each holds the new and
		// database copies of one row.
		List<CalmeFen.TableTypes.SMSMOArchive> listUpdNew =new List<CalmeFen.TableTypes.SMSMOArchive>();
		List<CalmeFen.TableTypes.SMSMOArchive> listUpdDB  =new List<CalmeFen.TableTypes.SMSMOArchive>();
		List<CalmeFen.TableTypes.SMSMOArchive> listDel    =new List<CalmeFen.TableTypes.SMSMOArchive>();
		// Both sorts happen in place, so the caller's lists are left reordered by SMSMOArchiveNum.
		listNew.Sort((CalmeFen.TableTypes.SMSMOArchive x,CalmeFen.TableTypes.SMSMOArchive y) => { return x.SMSMOArchiveNum.CompareTo(y.SMSMOArchiveNum); });//Anonymous function, sorts by PK
		listDB.Sort((CalmeFen.TableTypes.SMSMOArchive x,CalmeFen.TableTypes.SMSMOArchive y) => { return x.SMSMOArchiveNum.CompareTo(y.SMSMOArchiveNum); });//Anonymous function, sorts by PK
		int idxNew=0;
		int idxDB=0;
		//Because both lists have been sorted by PK, the following loop will line up matching items as it compares both lists.
		while(idxNew<listNew.Count || idxDB<listDB.Count) {
			CalmeFen.TableTypes.SMSMOArchive fieldNew=listNew.Count>idxNew?listNew[idxNew]:null;
			CalmeFen.TableTypes.SMSMOArchive fieldDB =listDB.Count >idxDB ?listDB[idxDB]:null;
			//begin compare
			if(fieldNew!=null && fieldDB==null) {//listNew has more items, listDB finished.
				listIns.Add(fieldNew); idxNew++; continue;
			}
			else if(fieldNew==null && fieldDB!=null) {//listDB has more items, listNew finished.
				listDel.Add(fieldDB); idxDB++; continue;
			}
			else if(fieldNew.SMSMOArchiveNum<fieldDB.SMSMOArchiveNum) {//newPK less than dbPK, newItem is 'next'
				// An item with a key that has no database match, such as 0 for an unsaved item, is
				// sent to the insert list.
				listIns.Add(fieldNew); idxNew++; continue;
			}
			else if(fieldNew.SMSMOArchiveNum>fieldDB.SMSMOArchiveNum) {//dbPK less than newPK, dbItem is 'next'
				listDel.Add(fieldDB); idxDB++; continue;
			}
			//Both lists contain the 'same' item.
			listUpdNew.Add(fieldNew);
			listUpdDB.Add(fieldDB);
			idxNew++;
			idxDB++;
		}
		//Commit changes to DB
		for(int i=0;i<listIns.Count;i++) {
			// Inserts use Insert(item), which takes a fresh key from the database and overwrites
			// the item's current key, including a nonzero one like 5 in the example above.
			Insert(listIns[i]);
		}
		for(int i=0;i<listUpdNew.Count;i++) {
			// The pairwise Update sends a command only for rows whose fields actually changed.
			Update(listUpdNew[i],listUpdDB[i]);
		}
		for(int i=0;i<listDel.Count;i++) {
			// Deletes run last, after every insert and update has been applied.
			Delete(listDel[i].SMSMOArchiveNum);
		}
	}
	}
}
