/*
 * Moves rows of the smsmounsent table to and from SMSMOUnsent objects and runs single-row writes
 * against that table. Reads run SQL through WeldaNex.DataCore.GetTable and pass the resulting
 * DataTable to TableToList, which builds one object per row. ListToTable goes the other way,
 * producing an in-memory table. Insert, both Update overloads and Delete build SQL text with SOut
 * formatting and hand it to DataCore.NonQ. Message is sent as a Text parameter rather than spliced
 * into the text, and a null Message is first replaced with an empty string on the passed object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using DataConnectionBase;
using WeldaNex;
using CalmeFen.TableTypes;

namespace CalmeFen.Crud{
	public class SMSMOUnsentCrud {
		///<summary>Gets one SMSMOUnsent object from the database using the primary key.</summary>
		public static SMSMOUnsent SelectOne(long sMSMOUnsentNum){
			// The key is formatted by SOut.Long into the WHERE clause. An unmatched key gives an
			// empty list and so null; if several rows came back, only the first would be returned.
			List<SMSMOUnsent> list=TableToList(WeldaNex.DataCore.GetTable("SELECT * FROM smsmounsent WHERE SMSMOUnsentNum = "+SOut.Long(sMSMOUnsentNum)));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets one SMSMOUnsent object from the database using a query.</summary>
		public static SMSMOUnsent SelectOne(string command){
			// Raw SQL is refused when the remoting role is ClientWeb, and the exception message
			// carries the command text. SelectOne(string) and SelectMany make this check;
			// SelectOne(long) does not.
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query: "+command);
			}
			// Returns the first row the command yields, or null when it yields none.
			List<SMSMOUnsent> list=TableToList(WeldaNex.DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets a list of SMSMOUnsent objects from the database using a command as opposed to just the primary key.  Only used in special cases.</summary>
		public static List<SMSMOUnsent> SelectMany(string command){
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query: "+command);
			}
			return TableToList(WeldaNex.DataCore.GetTable(command));
		}

		///<summary>Converts a list of SMSMOUnsent into a DataTable.</summary>
		public static DataTable ListToTable(List<SMSMOUnsent> listSMSMOUnsents,string tableName="") {
			// A null or empty tableName both fall back to "SMSMOUnsent".
			if(String.IsNullOrEmpty(tableName)) {
				tableName="SMSMOUnsent";
			}
			DataTable table=new DataTable(tableName);
			// Columns added with only a name get the DataTable default type of string, so numbers
			// and dates are stored as their SOut text forms.
			table.Columns.Add("SMSMOUnsentNum");
			table.Columns.Add("PhonePat");
			table.Columns.Add("PhoneProv");
			table.Columns.Add("Message");
			table.Columns.Add("DateTimeVendorSent");
			table.Columns.Add("DateTimeODRcv");
			table.Columns.Add("MsgRefID");
			table.Columns.Add("MsgPart");
			table.Columns.Add("MsgTotal");
			foreach(SMSMOUnsent smsMOUnsent in listSMSMOUnsents) {
				// The value order here must match the column order added above, since Rows.Add
				// assigns by position.
				table.Rows.Add(new object[] { SOut.Long(smsMOUnsent.SMSMOUnsentNum),smsMOUnsent.PhonePat,smsMOUnsent.PhoneProv,smsMOUnsent.Message,SOut.DateT(smsMOUnsent.DateTimeVendorSent),SOut.DateT(smsMOUnsent.DateTimeODRcv),smsMOUnsent.MsgRefID,SOut.Int(smsMOUnsent.MsgPart),SOut.Int(smsMOUnsent.MsgTotal) });
			}
			return table;
		}

		///<summary>Converts a DataTable to a list of objects.</summary>
		public static List<SMSMOUnsent> TableToList(DataTable table){
			List<SMSMOUnsent> retVal=new List<SMSMOUnsent>();
			SMSMOUnsent smsMOUnsent;
			for(int i=0;i<table.Rows.Count;i++) {
				smsMOUnsent=new SMSMOUnsent();
				// Columns are looked up by name, so the source table must contain all nine names
				// or the indexer throws.
				smsMOUnsent.SMSMOUnsentNum = SIn.Long (table.Rows[i]["SMSMOUnsentNum"].ToString(),true);
				smsMOUnsent.PhonePat       = SIn.String(table.Rows[i]["PhonePat"].ToString());
				smsMOUnsent.PhoneProv      = SIn.String(table.Rows[i]["PhoneProv"].ToString());
				smsMOUnsent.Message        = SIn.String(table.Rows[i]["Message"].ToString());
				smsMOUnsent.DateTimeVendorSent= SIn.DateT(table.Rows[i]["DateTimeVendorSent"].ToString());
				smsMOUnsent.DateTimeODRcv  = SIn.DateT(table.Rows[i]["DateTimeODRcv"].ToString());
				smsMOUnsent.MsgRefID       = SIn.String(table.Rows[i]["MsgRefID"].ToString());
				smsMOUnsent.MsgPart        = SIn.Int    (table.Rows[i]["MsgPart"].ToString(),true);
				smsMOUnsent.MsgTotal       = SIn.Int    (table.Rows[i]["MsgTotal"].ToString(),true);
				retVal.Add(smsMOUnsent);
			}
			return retVal;
		}

		///<summary>Inserts one SMSMOUnsent into the database.  Returns the new priKey.</summary>
		public static long Insert(SMSMOUnsent sMSMOUnsent){
			// Lets the database assign the key.
			return Insert(sMSMOUnsent,false);
		}

		///<summary>Inserts one SMSMOUnsent into the database.  Provides option to use the existing priKey.</summary>
		public static long Insert(SMSMOUnsent sMSMOUnsent,bool useExistingPK) {
			string command="INSERT INTO smsmounsent (";
			// With useExistingPK, the caller's SMSMOUnsentNum is written as the first column and
			// first value. Otherwise it is left out of both lists, so the column and value lists
			// stay in matching order.
			if(useExistingPK) {
				command+="SMSMOUnsentNum,";
			}
			command+="PhonePat,PhoneProv,Message,DateTimeVendorSent,DateTimeODRcv,MsgRefID,MsgPart,MsgTotal) VALUES(";
			if(useExistingPK) {
				command+=SOut.Long(sMSMOUnsent.SMSMOUnsentNum)+",";
			}
			// Strings are quoted, while dates and ints are not. Message is a placeholder named
			// paramMessage, prefixed by DbHelper.ParamChar and filled by the OdSqlParameter below.
			command+=
				 "'"+SOut.String(sMSMOUnsent.PhonePat)+"',"
				+"'"+SOut.String(sMSMOUnsent.PhoneProv)+"',"
				+DbHelper.ParamChar+"paramMessage,"
				+    SOut.DateT  (sMSMOUnsent.DateTimeVendorSent)+","
				+    SOut.DateT  (sMSMOUnsent.DateTimeODRcv)+","
				+"'"+SOut.String(sMSMOUnsent.MsgRefID)+"',"
				+    SOut.Int    (sMSMOUnsent.MsgPart)+","
				+    SOut.Int    (sMSMOUnsent.MsgTotal)+")";
			// The null is replaced on the caller's object itself, so the object is changed by this
			// call.
			if(sMSMOUnsent.Message==null) {
				sMSMOUnsent.Message="";
			}
			OdSqlParameter paramMessage=new OdSqlParameter("paramMessage",OdDbType.Text,sMSMOUnsent.Message);
			// With an existing key, NonQ just runs the command. Otherwise the overload taking true
			// returns the new key, which is stored back on the object so the return below yields
			// it in both cases.
			if(useExistingPK) {
				DataCore.NonQ(command,paramMessage);
			}
			else {
				sMSMOUnsent.SMSMOUnsentNum=DataCore.NonQ(command,true,paramMessage);
			}
			return sMSMOUnsent.SMSMOUnsentNum;
		}
		

		///<summary>Updates one SMSMOUnsent in the database.</summary>
		public static void Update(SMSMOUnsent sMSMOUnsent){
			// All eight non-key columns are overwritten regardless of whether they changed, and
			// the row is matched by SMSMOUnsentNum.
			string command="UPDATE smsmounsent SET "
				+"PhonePat         = '"+SOut.String(sMSMOUnsent.PhonePat)+"', "
				+"PhoneProv        = '"+SOut.String(sMSMOUnsent.PhoneProv)+"', "
				+"Message          =  "+DbHelper.ParamChar+"paramMessage, "
				+"DateTimeVendorSent=  "+SOut.DateT  (sMSMOUnsent.DateTimeVendorSent)+", "
				+"DateTimeODRcv    =  "+SOut.DateT  (sMSMOUnsent.DateTimeODRcv)+", "
				+"MsgRefID         = '"+SOut.String(sMSMOUnsent.MsgRefID)+"', "
				+"MsgPart          =  "+SOut.Int    (sMSMOUnsent.MsgPart)+", "
				+"MsgTotal         =  "+SOut.Int    (sMSMOUnsent.MsgTotal)+" "
				+"WHERE SMSMOUnsentNum = "+SOut.Long(sMSMOUnsent.SMSMOUnsentNum);
			if(sMSMOUnsent.Message==null) {
				sMSMOUnsent.Message="";
			}
			OdSqlParameter paramMessage=new OdSqlParameter("paramMessage",OdDbType.Text,sMSMOUnsent.Message);
			DataCore.NonQ(command,paramMessage);
		}

		/// <summary>Updates one SMSMOUnsent in the database.  Uses an old object to compare to, and only alters changed fields.  This prevents collisions and concurrency problems in heavily used tables.  Returns true if an update occurred.</summary>
		public static bool Update(SMSMOUnsent sMSMOUnsent,SMSMOUnsent oldSMSMOUnsent){
			// Builds a comma-separated SET list of only the fields that differ from the old
			// object. For example, if only MsgPart went from 1 to 2, the list is "MsgPart = " plus
			// SOut.Int(2), and the WHERE clause is added later.
			string command="";
			if(sMSMOUnsent.PhonePat != oldSMSMOUnsent.PhonePat) {
				if(command!=""){ command+=",";}
				command+="PhonePat = '"+SOut.String(sMSMOUnsent.PhonePat)+"'";
			}
			if(sMSMOUnsent.PhoneProv != oldSMSMOUnsent.PhoneProv) {
				if(command!=""){ command+=",";}
				command+="PhoneProv = '"+SOut.String(sMSMOUnsent.PhoneProv)+"'";
			}
			// String != compares values, so a change from null to "" still counts as a change and
			// adds the Message placeholder.
			if(sMSMOUnsent.Message != oldSMSMOUnsent.Message) {
				if(command!="") {
					command+=",";
				}
				command+="Message = "+DbHelper.ParamChar+"paramMessage";
			}
			if(sMSMOUnsent.DateTimeVendorSent != oldSMSMOUnsent.DateTimeVendorSent) {
				if(command!=""){ command+=",";}
				command+="DateTimeVendorSent = "+SOut.DateT(sMSMOUnsent.DateTimeVendorSent)+"";
			}
			if(sMSMOUnsent.DateTimeODRcv != oldSMSMOUnsent.DateTimeODRcv) {
				if(command!=""){ command+=",";}
				command+="DateTimeODRcv = "+SOut.DateT(sMSMOUnsent.DateTimeODRcv)+"";
			}
			if(sMSMOUnsent.MsgRefID != oldSMSMOUnsent.MsgRefID) {
				if(command!=""){ command+=",";}
				command+="MsgRefID = '"+SOut.String(sMSMOUnsent.MsgRefID)+"'";
			}
			if(sMSMOUnsent.MsgPart != oldSMSMOUnsent.MsgPart) {
				if(command!=""){ command+=",";}
				command+="MsgPart = "+SOut.Int(sMSMOUnsent.MsgPart)+"";
			}
			if(sMSMOUnsent.MsgTotal != oldSMSMOUnsent.MsgTotal) {
				if(command!=""){ command+=",";}
				command+="MsgTotal = "+SOut.Int(sMSMOUnsent.MsgTotal)+"";
			}
			// When nothing differs, no database call is made and the method returns false.
			if(command=="") {
				return false;
			}
			// This step is reached only when some field changed. The parameter is built even when
			// Message is unchanged and the SET list holds no placeholder for it.
			if(sMSMOUnsent.Message==null) {
				sMSMOUnsent.Message="";
			}
			OdSqlParameter paramMessage=new OdSqlParameter("paramMessage",OdDbType.Text,sMSMOUnsent.Message);
			// The WHERE clause is appended only after the SET list is known to be non-empty, so
			// the statement never has an empty SET.
			command="UPDATE smsmounsent SET "+command
				+" WHERE SMSMOUnsentNum = "+SOut.Long(sMSMOUnsent.SMSMOUnsentNum);
			DataCore.NonQ(command,paramMessage);
			return true;
		}

		///<summary>Deletes one SMSMOUnsent from the database.</summary>
		public static void Delete(long sMSMOUnsentNum){
			// Matches rows by SMSMOUnsentNum only.
			string command="DELETE FROM smsmounsent WHERE SMSMOUnsentNum = "+SOut.Long(sMSMOUnsentNum);
			DataCore.NonQ(command);
		}

	}
}
