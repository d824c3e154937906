/*
 * Maps rows of the smsmtarchive table to SMSMTArchive objects and back, building each SQL
 * statement as text. Reads go through DataCore.GetTable and then TableToList, which is the single
 * place a result row becomes an object; ListToTable goes the other way for callers that need a
 * DataTable. Writes build INSERT, UPDATE or DELETE text and run it through DataCore.NonQ.
 * DebugError and CustErrorText are passed as Text parameters, while every other value is formatted
 * inline by SOut. Sync ties these together: it pairs two lists by primary key, then calls Insert,
 * the diffing Update and Delete in that order.
 */
#region Using Directives
using WeldaNex;
using System;
using System.Collections.Generic;
using System.Data;
using DataConnectionBase;
using WeldaNex.WebTypes;
using CalmeFen.TableTypes;
#endregion Using Directives

namespace CalmeFen.Crud {
	public class SMSMTArchiveCrud {
		/// <summary>
		/// Fetches a record by primary key. The key is formatted into the WHERE clause, and the
		/// first row, if any, is mapped through TableToList. Returns null rather than throwing when
		/// no row has that key, so callers must check.
		/// </summary>
		public static SMSMTArchive SelectOne(long sMSMTArchiveNum) {
			string command="SELECT * FROM smsmtarchive "
				+"WHERE SMSMTArchiveNum = "+SOut.Long(sMSMTArchiveNum);
			List<SMSMTArchive> listSMSMTArchives=TableToList(DataCore.GetTable(command));
			if(listSMSMTArchives.Count==0) {
				return null;
			}
			return listSMSMTArchives[0];
		}

		/// <summary>
		/// Runs caller-supplied SQL and keeps only the first mapped row, so the command's own
		/// ordering decides which record is returned when several match; returns null when none do.
		/// The command must select every column that TableToList reads by name.
		/// </summary>
		public static SMSMTArchive SelectOne(string command) {
			// Under the ClientWeb remoting role, raw SQL is refused before any query runs, and the
			// exception text carries the rejected command.
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query:\r\n"+command);
			}
			List<SMSMTArchive> listSMSMTArchives=TableToList(DataCore.GetTable(command));
			if(listSMSMTArchives.Count==0) {
				return null;
			}
			return listSMSMTArchives[0];
		}

		/// <summary>
		/// Uses the same guard as the single-row overload. An empty result yields an empty list,
		/// never null.
		/// </summary>
		public static List<SMSMTArchive> SelectMany(string command) {
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query:\r\n"+command);
			}
			List<SMSMTArchive> listSMSMTArchives=TableToList(DataCore.GetTable(command));
			return listSMSMTArchives;
		}

		/// <summary>
		/// Builds an untyped DataTable whose columns take the default string type, so numbers,
		/// flags and dates are added already formatted by SOut, while the guid, phone, IP and error
		/// text fields go in unchanged. An empty or null name falls back to SMSMTArchive. An empty
		/// list gives a table with all 27 columns but no rows.
		/// </summary>
		public static DataTable ListToTable(List<SMSMTArchive> listSMSMTArchives,string tableName="") {
			if(string.IsNullOrEmpty(tableName)) {
				tableName="SMSMTArchive";
			}
			DataTable table=new DataTable(tableName);
			table.Columns.Add("SMSMTArchiveNum");
			table.Columns.Add("DateTimeArchive");
			table.Columns.Add("SMSMTTerminatedNum");
			table.Columns.Add("GuidMessage");
			table.Columns.Add("GuidBatch");
			table.Columns.Add("CustPatNum");
			table.Columns.Add("ClinicNum");
			table.Columns.Add("IsTimeSensitive");
			table.Columns.Add("MsgType");
			table.Columns.Add("CustSenderIP");
			table.Columns.Add("PhonePat");
			table.Columns.Add("PhoneProv");
			table.Columns.Add("MsgParts");
			table.Columns.Add("MsgCostEuro");
			table.Columns.Add("MsgChargeUSD");
			table.Columns.Add("DateTimeEntry");
			table.Columns.Add("DateTimeSendAttempt");
			table.Columns.Add("DateTimeTerminated");
			table.Columns.Add("StatusCodeForSend");
			table.Columns.Add("StatusCodeForReceipt");
			table.Columns.Add("MsgStatusCust");
			table.Columns.Add("DebugError");
			table.Columns.Add("CustErrorText");
			table.Columns.Add("MsgDiscountUSD");
			table.Columns.Add("RegistrationKeyNum");
			table.Columns.Add("DateTimeTransmit");
			table.Columns.Add("DateTimeExpired");
			// The object array is positional: its order must match the Columns.Add calls above
			// exactly, so adding or moving a field means editing both places together. The two
			// enum fields are stored as their integer values.
			foreach(SMSMTArchive sMSMTArchive in listSMSMTArchives) {
				table.Rows.Add(new object[] {
					SOut.Long(sMSMTArchive.SMSMTArchiveNum),
					SOut.DateT(sMSMTArchive.DateTimeArchive),
					SOut.Long(sMSMTArchive.SMSMTTerminatedNum),
					sMSMTArchive.GuidMessage,
					sMSMTArchive.GuidBatch,
					SOut.Long(sMSMTArchive.CustPatNum),
					SOut.Long(sMSMTArchive.ClinicNum),
					SOut.Bool(sMSMTArchive.IsTimeSensitive),
					SOut.Int((int)sMSMTArchive.MsgType),
					sMSMTArchive.CustSenderIP,
					sMSMTArchive.PhonePat,
					sMSMTArchive.PhoneProv,
					SOut.Int(sMSMTArchive.MsgParts),
					SOut.Float(sMSMTArchive.MsgCostEuro),
					SOut.Float(sMSMTArchive.MsgChargeUSD),
					SOut.DateT(sMSMTArchive.DateTimeEntry),
					SOut.DateT(sMSMTArchive.DateTimeSendAttempt),
					SOut.DateT(sMSMTArchive.DateTimeTerminated),
					SOut.Int(sMSMTArchive.StatusCodeForSend),
					SOut.Int(sMSMTArchive.StatusCodeForReceipt),
					SOut.Int((int)sMSMTArchive.MsgStatusCust),
					sMSMTArchive.DebugError,
					sMSMTArchive.CustErrorText,
					SOut.Float(sMSMTArchive.MsgDiscountUSD),
					SOut.Long(sMSMTArchive.RegistrationKeyNum),
					SOut.DateT(sMSMTArchive.DateTimeTransmit),
					SOut.DateT(sMSMTArchive.DateTimeExpired),
				});
			}
			return table;
		}

		/// <summary>
		/// Reads each column by name, so a table missing any of the 27 columns makes the DataRow
		/// indexer throw; extra columns are ignored. ToString turns a DBNull cell into an empty
		/// string before SIn parses it. Rows keep their table order, and an empty table gives an
		/// empty list.
		/// </summary>
		public static List<SMSMTArchive> TableToList(DataTable table){
			List<SMSMTArchive> listSMSMTArchives=new List<SMSMTArchive>();
			SMSMTArchive sMSMTArchive;
			for(int i=0;i<table.Rows.Count;i++) {
				sMSMTArchive=new SMSMTArchive();
				sMSMTArchive.SMSMTArchiveNum  = SIn.Long  (table.Rows[i]["SMSMTArchiveNum"].ToString(),true);
				sMSMTArchive.DateTimeArchive  = SIn.DateT (table.Rows[i]["DateTimeArchive"].ToString());
				sMSMTArchive.SMSMTTerminatedNum= SIn.Long  (table.Rows[i]["SMSMTTerminatedNum"].ToString(),true);
				sMSMTArchive.GuidMessage      = SIn.String(table.Rows[i]["GuidMessage"].ToString());
				sMSMTArchive.GuidBatch        = SIn.String(table.Rows[i]["GuidBatch"].ToString());
				sMSMTArchive.CustPatNum       = SIn.Long  (table.Rows[i]["CustPatNum"].ToString(),true);
				sMSMTArchive.ClinicNum        = SIn.Long  (table.Rows[i]["ClinicNum"].ToString(),true);
				sMSMTArchive.IsTimeSensitive  = SIn.Bool  (table.Rows[i]["IsTimeSensitive"].ToString());
				// MsgType here, and MsgStatusCust below, are cast straight from the stored
				// integer, so a number with no matching enum member still loads as that number.
				sMSMTArchive.MsgType          = (WeldaNex.SmsMessageSource)SIn.Int(table.Rows[i]["MsgType"].ToString(),true);
				sMSMTArchive.CustSenderIP     = SIn.String(table.Rows[i]["CustSenderIP"].ToString());
				sMSMTArchive.PhonePat         = SIn.String(table.Rows[i]["PhonePat"].ToString());
				sMSMTArchive.PhoneProv        = SIn.String(table.Rows[i]["PhoneProv"].ToString());
				sMSMTArchive.MsgParts         = SIn.Int   (table.Rows[i]["MsgParts"].ToString(),true);
				sMSMTArchive.MsgCostEuro      = SIn.Float (table.Rows[i]["MsgCostEuro"].ToString());
				sMSMTArchive.MsgChargeUSD     = SIn.Float (table.Rows[i]["MsgChargeUSD"].ToString());
				sMSMTArchive.DateTimeEntry    = SIn.DateT (table.Rows[i]["DateTimeEntry"].ToString());
				sMSMTArchive.DateTimeSendAttempt= SIn.DateT (table.Rows[i]["DateTimeSendAttempt"].ToString());
				sMSMTArchive.DateTimeTerminated= SIn.DateT (table.Rows[i]["DateTimeTerminated"].ToString());
				sMSMTArchive.StatusCodeForSend= SIn.Int   (table.Rows[i]["StatusCodeForSend"].ToString(),true);
				sMSMTArchive.StatusCodeForReceipt= SIn.Int   (table.Rows[i]["StatusCodeForReceipt"].ToString(),true);
				sMSMTArchive.MsgStatusCust    = (WeldaNex.SmsDeliveryStatus)SIn.Int(table.Rows[i]["MsgStatusCust"].ToString(),true);
				sMSMTArchive.DebugError       = SIn.String(table.Rows[i]["DebugError"].ToString());
				sMSMTArchive.CustErrorText    = SIn.String(table.Rows[i]["CustErrorText"].ToString());
				sMSMTArchive.MsgDiscountUSD   = SIn.Float (table.Rows[i]["MsgDiscountUSD"].ToString());
				sMSMTArchive.RegistrationKeyNum= SIn.Long  (table.Rows[i]["RegistrationKeyNum"].ToString(),true);
				sMSMTArchive.DateTimeTransmit = SIn.DateT (table.Rows[i]["DateTimeTransmit"].ToString());
				sMSMTArchive.DateTimeExpired  = SIn.DateT (table.Rows[i]["DateTimeExpired"].ToString());
				listSMSMTArchives.Add(sMSMTArchive);
			}
			return listSMSMTArchives;
		}

		/// <summary>
		/// Lets the database assign the key; the caller's SMSMTArchiveNum is overwritten with the
		/// result.
		/// </summary>
		public static long Insert(SMSMTArchive sMSMTArchive) {
			return Insert(sMSMTArchive,false);
		}

		/// <summary>
		/// With useExistingPK set, the caller's SMSMTArchiveNum is written as the key column, so
		/// that key must not already be in the table. Otherwise the key column is left out of the
		/// statement, and the value NonQ returns when given true becomes the record's key. Either
		/// way the method returns the object's SMSMTArchiveNum afterwards.
		/// </summary>
		public static long Insert(SMSMTArchive sMSMTArchive,bool useExistingPK) {
			string command="INSERT INTO smsmtarchive (";
			if(useExistingPK) {
				command+="SMSMTArchiveNum,";
			}
			// The column list here and the value list below are matched by position.
			// DateTimeArchive comes first in both, right after the optional key, so any edit must
			// keep the two lists aligned.
			command+="DateTimeArchive,SMSMTTerminatedNum,GuidMessage,GuidBatch,CustPatNum,ClinicNum,IsTimeSensitive,MsgType,CustSenderIP,PhonePat,PhoneProv,MsgParts,MsgCostEuro,MsgChargeUSD,DateTimeEntry,DateTimeSendAttempt,DateTimeTerminated,StatusCodeForSend,StatusCodeForReceipt,MsgStatusCust,DebugError,CustErrorText,MsgDiscountUSD,RegistrationKeyNum,DateTimeTransmit,DateTimeExpired) VALUES(";
			if(useExistingPK) {
				command+=SOut.Long(sMSMTArchive.SMSMTArchiveNum)+",";
			}
			// DateTimeArchive is taken from DbHelper.Now() rather than from the object. Any value
			// the caller set there is not stored, and the object is not refreshed with the stored
			// time.
			command+=
				     DbHelper.Now()+","
				+    SOut.Long(sMSMTArchive.SMSMTTerminatedNum)+","
				+"'"+SOut.String(sMSMTArchive.GuidMessage)+"',"
				+"'"+SOut.String(sMSMTArchive.GuidBatch)+"',"
				+    SOut.Long(sMSMTArchive.CustPatNum)+","
				+    SOut.Long(sMSMTArchive.ClinicNum)+","
				+    SOut.Bool(sMSMTArchive.IsTimeSensitive)+","
				+    SOut.Int((int)sMSMTArchive.MsgType)+","
				+"'"+SOut.String(sMSMTArchive.CustSenderIP)+"',"
				+"'"+SOut.String(sMSMTArchive.PhonePat)+"',"
				+"'"+SOut.String(sMSMTArchive.PhoneProv)+"',"
				+    SOut.Int(sMSMTArchive.MsgParts)+","
				+    SOut.Float(sMSMTArchive.MsgCostEuro)+","
				+    SOut.Float(sMSMTArchive.MsgChargeUSD)+","
				+    SOut.DateT(sMSMTArchive.DateTimeEntry)+","
				+    SOut.DateT(sMSMTArchive.DateTimeSendAttempt)+","
				+    SOut.DateT(sMSMTArchive.DateTimeTerminated)+","
				+    SOut.Int(sMSMTArchive.StatusCodeForSend)+","
				+    SOut.Int(sMSMTArchive.StatusCodeForReceipt)+","
				+    SOut.Int((int)sMSMTArchive.MsgStatusCust)+","
				+    DbHelper.ParamChar+"paramDebugError,"
				+    DbHelper.ParamChar+"paramCustErrorText,"
				+    SOut.Float(sMSMTArchive.MsgDiscountUSD)+","
				+    SOut.Long(sMSMTArchive.RegistrationKeyNum)+","
				+    SOut.DateT(sMSMTArchive.DateTimeTransmit)+","
				+    SOut.DateT(sMSMTArchive.DateTimeExpired)+")";
			// The two text fields travel as parameters named by the ParamChar placeholders above.
			// A null is swapped for an empty string on the caller's own object before the
			// parameter is built, so the object changes as a side effect.
			if(sMSMTArchive.DebugError==null) {
				sMSMTArchive.DebugError="";
			}
			OdSqlParameter paramDebugError=new OdSqlParameter("paramDebugError",OdDbType.Text,sMSMTArchive.DebugError);
			if(sMSMTArchive.CustErrorText==null) {
				sMSMTArchive.CustErrorText="";
			}
			OdSqlParameter paramCustErrorText=new OdSqlParameter("paramCustErrorText",OdDbType.Text,sMSMTArchive.CustErrorText);
			// Only the generated-key path writes back to the object's key; with an existing key
			// the object is left as it was.
			if(useExistingPK) {
				DataCore.NonQ(command,paramDebugError,paramCustErrorText);
			}
			else {
				sMSMTArchive.SMSMTArchiveNum=DataCore.NonQ(command,true,paramDebugError,paramCustErrorText);
			}
			return sMSMTArchive.SMSMTArchiveNum;
		}

		/// <summary>
		/// Writes every column except the key and DateTimeArchive for the row whose key matches,
		/// whether or not any value changed. A key with no matching row updates nothing and raises
		/// no error here.
		/// </summary>
		public static void Update(SMSMTArchive sMSMTArchive) {
			string command="UPDATE smsmtarchive SET "
				+"SMSMTTerminatedNum=    "+SOut.Long(sMSMTArchive.SMSMTTerminatedNum)+", "
				+"GuidMessage        =    '"+SOut.String(sMSMTArchive.GuidMessage)+"', "
				+"GuidBatch          =    '"+SOut.String(sMSMTArchive.GuidBatch)+"', "
				+"CustPatNum         =    "+SOut.Long(sMSMTArchive.CustPatNum)+", "
				+"ClinicNum          =    "+SOut.Long(sMSMTArchive.ClinicNum)+", "
				+"IsTimeSensitive    =    "+SOut.Bool(sMSMTArchive.IsTimeSensitive)+", "
				+"MsgType            =    "+SOut.Int((int)sMSMTArchive.MsgType)+", "
				+"CustSenderIP       =    '"+SOut.String(sMSMTArchive.CustSenderIP)+"', "
				+"PhonePat           =    '"+SOut.String(sMSMTArchive.PhonePat)+"', "
				+"PhoneProv          =    '"+SOut.String(sMSMTArchive.PhoneProv)+"', "
				+"MsgParts           =    "+SOut.Int(sMSMTArchive.MsgParts)+", "
				+"MsgCostEuro        =    "+SOut.Float(sMSMTArchive.MsgCostEuro)+", "
				+"MsgChargeUSD       =    "+SOut.Float(sMSMTArchive.MsgChargeUSD)+", "
				+"DateTimeEntry      =    "+SOut.DateT(sMSMTArchive.DateTimeEntry)+", "
				+"DateTimeSendAttempt=    "+SOut.DateT(sMSMTArchive.DateTimeSendAttempt)+", "
				+"DateTimeTerminated=    "+SOut.DateT(sMSMTArchive.DateTimeTerminated)+", "
				+"StatusCodeForSend  =    "+SOut.Int(sMSMTArchive.StatusCodeForSend)+", "
				+"StatusCodeForReceipt=    "+SOut.Int(sMSMTArchive.StatusCodeForReceipt)+", "
				+"MsgStatusCust      =    "+SOut.Int((int)sMSMTArchive.MsgStatusCust)+", "
				+"DebugError         =    "+DbHelper.ParamChar+"paramDebugError, "
				+"CustErrorText      =    "+DbHelper.ParamChar+"paramCustErrorText, "
				+"MsgDiscountUSD     =    "+SOut.Float(sMSMTArchive.MsgDiscountUSD)+", "
				+"RegistrationKeyNum =    "+SOut.Long(sMSMTArchive.RegistrationKeyNum)+", "
				+"DateTimeTransmit   =    "+SOut.DateT(sMSMTArchive.DateTimeTransmit)+", "
				+"DateTimeExpired    =    "+SOut.DateT(sMSMTArchive.DateTimeExpired)+" "
				+"WHERE SMSMTArchiveNum = "+SOut.Long(sMSMTArchive.SMSMTArchiveNum);
			// The parameter names must match the placeholders in the SET clause above, or the text
			// fields will not bind.
			if(sMSMTArchive.DebugError==null) {
				sMSMTArchive.DebugError="";
			}
			OdSqlParameter paramDebugError=new OdSqlParameter("paramDebugError",OdDbType.Text,sMSMTArchive.DebugError);
			if(sMSMTArchive.CustErrorText==null) {
				sMSMTArchive.CustErrorText="";
			}
			OdSqlParameter paramCustErrorText=new OdSqlParameter("paramCustErrorText",OdDbType.Text,sMSMTArchive.CustErrorText);
			DataCore.NonQ(command,paramDebugError,paramCustErrorText);
		}

		/// <summary>
		/// Builds a SET clause from only the fields that differ between the two objects, and
		/// returns false without touching the database when none differ. The key is taken from the
		/// new object and is not compared, and DateTimeArchive is never written. Strings compare by
		/// value, so a null on one side and an empty string on the other count as a difference.
		/// </summary>
		public static bool Update(SMSMTArchive sMSMTArchive,SMSMTArchive oldSMSMTArchive) {
			string command="";
			if(sMSMTArchive.SMSMTTerminatedNum != oldSMSMTArchive.SMSMTTerminatedNum) {
				// Each changed field adds a comma only when a clause already exists, so the list
				// has no leading or trailing comma. For example, if only PhonePat and MsgParts
				// differ, the clause becomes PhonePat = '<text>',MsgParts = 3.
				if(command!="") { command+=",";}
				command+="SMSMTTerminatedNum = "+SOut.Long(sMSMTArchive.SMSMTTerminatedNum)+"";
			}
			if(sMSMTArchive.GuidMessage != oldSMSMTArchive.GuidMessage) {
				if(command!="") { command+=",";}
				command+="GuidMessage = '"+SOut.String(sMSMTArchive.GuidMessage)+"'";
			}
			if(sMSMTArchive.GuidBatch != oldSMSMTArchive.GuidBatch) {
				if(command!="") { command+=",";}
				command+="GuidBatch = '"+SOut.String(sMSMTArchive.GuidBatch)+"'";
			}
			if(sMSMTArchive.CustPatNum != oldSMSMTArchive.CustPatNum) {
				if(command!="") { command+=",";}
				command+="CustPatNum = "+SOut.Long(sMSMTArchive.CustPatNum)+"";
			}
			if(sMSMTArchive.ClinicNum != oldSMSMTArchive.ClinicNum) {
				if(command!="") { command+=",";}
				command+="ClinicNum = "+SOut.Long(sMSMTArchive.ClinicNum)+"";
			}
			if(sMSMTArchive.IsTimeSensitive != oldSMSMTArchive.IsTimeSensitive) {
				if(command!="") { command+=",";}
				command+="IsTimeSensitive = "+SOut.Bool(sMSMTArchive.IsTimeSensitive)+"";
			}
			if(sMSMTArchive.MsgType != oldSMSMTArchive.MsgType) {
				if(command!="") { command+=",";}
				command+="MsgType = "+SOut.Int((int)sMSMTArchive.MsgType)+"";
			}
			if(sMSMTArchive.CustSenderIP != oldSMSMTArchive.CustSenderIP) {
				if(command!="") { command+=",";}
				command+="CustSenderIP = '"+SOut.String(sMSMTArchive.CustSenderIP)+"'";
			}
			if(sMSMTArchive.PhonePat != oldSMSMTArchive.PhonePat) {
				if(command!="") { command+=",";}
				command+="PhonePat = '"+SOut.String(sMSMTArchive.PhonePat)+"'";
			}
			if(sMSMTArchive.PhoneProv != oldSMSMTArchive.PhoneProv) {
				if(command!="") { command+=",";}
				command+="PhoneProv = '"+SOut.String(sMSMTArchive.PhoneProv)+"'";
			}
			if(sMSMTArchive.MsgParts != oldSMSMTArchive.MsgParts) {
				if(command!="") { command+=",";}
				command+="MsgParts = "+SOut.Int(sMSMTArchive.MsgParts)+"";
			}
			if(sMSMTArchive.MsgCostEuro != oldSMSMTArchive.MsgCostEuro) {
				if(command!="") { command+=",";}
				command+="MsgCostEuro = "+SOut.Float(sMSMTArchive.MsgCostEuro)+"";
			}
			if(sMSMTArchive.MsgChargeUSD != oldSMSMTArchive.MsgChargeUSD) {
				if(command!="") { command+=",";}
				command+="MsgChargeUSD = "+SOut.Float(sMSMTArchive.MsgChargeUSD)+"";
			}
			if(sMSMTArchive.DateTimeEntry != oldSMSMTArchive.DateTimeEntry) {
				if(command!="") { command+=",";}
				command+="DateTimeEntry = "+SOut.DateT(sMSMTArchive.DateTimeEntry)+"";
			}
			if(sMSMTArchive.DateTimeSendAttempt != oldSMSMTArchive.DateTimeSendAttempt) {
				if(command!="") { command+=",";}
				command+="DateTimeSendAttempt = "+SOut.DateT(sMSMTArchive.DateTimeSendAttempt)+"";
			}
			if(sMSMTArchive.DateTimeTerminated != oldSMSMTArchive.DateTimeTerminated) {
				if(command!="") { command+=",";}
				command+="DateTimeTerminated = "+SOut.DateT(sMSMTArchive.DateTimeTerminated)+"";
			}
			if(sMSMTArchive.StatusCodeForSend != oldSMSMTArchive.StatusCodeForSend) {
				if(command!="") { command+=",";}
				command+="StatusCodeForSend = "+SOut.Int(sMSMTArchive.StatusCodeForSend)+"";
			}
			if(sMSMTArchive.StatusCodeForReceipt != oldSMSMTArchive.StatusCodeForReceipt) {
				if(command!="") { command+=",";}
				command+="StatusCodeForReceipt = "+SOut.Int(sMSMTArchive.StatusCodeForReceipt)+"";
			}
			if(sMSMTArchive.MsgStatusCust != oldSMSMTArchive.MsgStatusCust) {
				if(command!="") { command+=",";}
				command+="MsgStatusCust = "+SOut.Int((int)sMSMTArchive.MsgStatusCust)+"";
			}
			// These two fields add only a placeholder to the clause. Their values reach the
			// database through the parameters built after the diff.
			if(sMSMTArchive.DebugError != oldSMSMTArchive.DebugError) {
				if(command!="") { command+=",";}
				command+="DebugError = "+DbHelper.ParamChar+"paramDebugError";
			}
			if(sMSMTArchive.CustErrorText != oldSMSMTArchive.CustErrorText) {
				if(command!="") { command+=",";}
				command+="CustErrorText = "+DbHelper.ParamChar+"paramCustErrorText";
			}
			if(sMSMTArchive.MsgDiscountUSD != oldSMSMTArchive.MsgDiscountUSD) {
				if(command!="") { command+=",";}
				command+="MsgDiscountUSD = "+SOut.Float(sMSMTArchive.MsgDiscountUSD)+"";
			}
			if(sMSMTArchive.RegistrationKeyNum != oldSMSMTArchive.RegistrationKeyNum) {
				if(command!="") { command+=",";}
				command+="RegistrationKeyNum = "+SOut.Long(sMSMTArchive.RegistrationKeyNum)+"";
			}
			if(sMSMTArchive.DateTimeTransmit != oldSMSMTArchive.DateTimeTransmit) {
				if(command!="") { command+=",";}
				command+="DateTimeTransmit = "+SOut.DateT(sMSMTArchive.DateTimeTransmit)+"";
			}
			if(sMSMTArchive.DateTimeExpired != oldSMSMTArchive.DateTimeExpired) {
				if(command!="") { command+=",";}
				command+="DateTimeExpired = "+SOut.DateT(sMSMTArchive.DateTimeExpired)+"";
			}
			if(command=="") {
				return false;
			}
			// Both parameters are built whenever any field changed, even if only one placeholder
			// is in the statement. The null-to-empty swap runs after the comparison, so it has no
			// effect on which fields were judged changed.
			if(sMSMTArchive.DebugError==null) {
				sMSMTArchive.DebugError="";
			}
			OdSqlParameter paramDebugError=new OdSqlParameter("paramDebugError",OdDbType.Text,sMSMTArchive.DebugError);
			if(sMSMTArchive.CustErrorText==null) {
				sMSMTArchive.CustErrorText="";
			}
			OdSqlParameter paramCustErrorText=new OdSqlParameter("paramCustErrorText",OdDbType.Text,sMSMTArchive.CustErrorText);
			// The UPDATE prefix and key filter are added only once the clause is known to be
			// non-empty.
			command="UPDATE smsmtarchive SET "+command
				+" WHERE SMSMTArchiveNum = "+SOut.Long(sMSMTArchive.SMSMTArchiveNum);
			DataCore.NonQ(command,paramDebugError,paramCustErrorText);
			return true;
		}

		/// <summary>
		/// Removes the row with this key. A key that matches nothing removes no rows.
		/// </summary>
		public static void Delete(long sMSMTArchiveNum) {
			string command= "DELETE FROM smsmtarchive "
				+"WHERE SMSMTArchiveNum = "+SOut.Long(sMSMTArchiveNum);
			DataCore.NonQ(command);
		}

		///<summary>Syncs the supplied list with the db.</summary>
		public static void Sync(List<SMSMTArchive> listNew,List<SMSMTArchive> listDB) {
			//Adding items to lists changes the order of operation. All inserts are completed first, then updates, then deletes.
			List<SMSMTArchive> listIns=new List<SMSMTArchive>();
			List<SMSMTArchive> listUpdNew=new List<SMSMTArchive>();
			List<SMSMTArchive> listUpdDB=new List<SMSMTArchive>();
			List<SMSMTArchive> listDel=new List<SMSMTArchive>();
			// Both lists are sorted in place by key, so the caller sees its lists reordered
			// afterwards. The walk below needs ascending order to pair equal keys in one pass, and
			// new items that still have key 0 sort to the front.
			listNew.Sort((SMSMTArchive x,SMSMTArchive y) => { return x.SMSMTArchiveNum.CompareTo(y.SMSMTArchiveNum); });//Anonymous function (delegate) used to sort by primary key.
			listDB.Sort((SMSMTArchive x,SMSMTArchive y) => { return x.SMSMTArchiveNum.CompareTo(y.SMSMTArchiveNum); });//Anonymous function (delegate) used to sort by primary key.
			int idxNew=0;
			int idxDB=0;
			// A merge walk: at each step the smaller key is consumed alone, and equal keys advance
			// both sides together. For example, new keys [0,5,7] against DB keys [5,6] give: 0<5,
			// insert 0; 5=5, update the pair; 7>6, delete 6; DB exhausted, insert 7. The loop ends
			// only when both lists are used up, so at least one of fNew and fDB is non-null inside
			// it.
			while(idxNew<listNew.Count || idxDB<listDB.Count) {
				SMSMTArchive fNew=null;
				//pull the next SMSMTArchive from the New list
				if(idxNew<listNew.Count) {
					fNew=listNew[idxNew];
				}
				SMSMTArchive fDB=null;
				//pull the next SMSMTArchive from the DB list
				if(idxDB<listDB.Count) {
					fDB=listDB[idxDB];
				}
				//New items are sorted first in the list, followed by items that have been modified/deleted.
				//DB items can have crossovers where the New list has no current corresponding item in the DB list.
				//Compare the New list to the DB list until a corresponding item is found.
				if(fNew!=null && fDB==null) {//listDB has run out of items to compare. All other listNew items should be added.
					listIns.Add(fNew);
					idxNew++;
					continue;
				}
				else if(fNew==null && fDB!=null) {//listNew has run out of items to compare. All other listDB items should be deleted.
					listDel.Add(fDB);
					idxDB++;
					continue;
				}
				else if(fNew.SMSMTArchiveNum<fDB.SMSMTArchiveNum) {//listNew has a primary key not contained in listDB
					listIns.Add(fNew);
					idxNew++;
					continue;
				}
				else if(fNew.SMSMTArchiveNum>fDB.SMSMTArchiveNum) {//listDB has an extra primary key not contained in listNew
					listDel.Add(fDB);
					idxDB++;
					continue;
				}
				//if code hits this point, item is contained in both lists, so add to listupdnew and listupddb.
				listUpdNew.Add(fNew);
				listUpdDB.Add(fDB);
				idxNew++;
				idxDB++;
			}
			//Commit all changes to DB-----------------------------------------------------------------------------------------------
			for(int i=0;i<listIns.Count;i++) {
				Insert(listIns[i]);
			}
			for(int i=0;i<listUpdNew.Count;i++) {
				// Each pair goes through the diffing Update, so a record with no changed fields
				// issues no statement.
				Update(listUpdNew[i],listUpdDB[i]);
			}
			// Deletes run last, after all inserts and updates. Every DB record whose key was
			// absent from the new list is removed.
			for(int i=0;i<listDel.Count;i++) {
				Delete(listDel[i].SMSMTArchiveNum);
			}
		}
	}
}
