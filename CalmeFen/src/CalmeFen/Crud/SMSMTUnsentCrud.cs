/*
 * Maps rows of the smsmtunsent table to SMSMTUnsent objects and back, and builds the SQL to read,
 * insert, update and delete them. Reads run a query through DataCore.GetTable and hand the
 * resulting DataTable to TableToList. Writes build a SQL string from values formatted by SOut,
 * except MsgText and DebugError, which are passed as Text parameters named in the string. The
 * two-argument Update compares a new copy with an old one and sets only the differing columns. The
 * class is static and holds no state between calls.
 */
using WeldaNex;
using CalmeFen.TableTypes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DataConnectionBase;

namespace CalmeFen.Crud {
	public class SMSMTUnsentCrud {
		///<summary>Gets one SMSMTUnsent object from the database using the primary key.  Returns null if not found.</summary>
		public static SMSMTUnsent SelectOne(long sMSMTUnsentNum){
			// The key is numeric, so it is concatenated unquoted after SOut.Long formatting.
			string command="SELECT * FROM smsmtunsent "
				+"WHERE SMSMTUnsentNum = "+SOut.Long(sMSMTUnsentNum);
			List<SMSMTUnsent> list=TableToList(WeldaNex.DataCore.GetTable(command));
				// No matching row gives null; if the query returned several rows only the first
				// would be used.
				if(list.Count==0){
				return null;
			}
			return list[0];
		}

		///<summary>Gets one SMSMTUnsent object from the database using a query.</summary>
		public static SMSMTUnsent SelectOne(string command){
				// Caller-supplied SQL is refused with an exception, including the command text,
				// when the role is ClientWeb; the primary-key overload above has no such check.
				if(WeldaNex.RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly: "+command);
			}
			List<SMSMTUnsent> list=TableToList(WeldaNex.DataCore.GetTable(command));
				if(list.Count==0){
				return null;
			}
			return list[0];
		}

		///<summary>Gets a list of SMSMTUnsent objects from the database using a query.</summary>
		public static List<SMSMTUnsent> SelectMany(string command){
			// Same ClientWeb guard as the single-row query, but every row is returned and an empty
			// result gives an empty list rather than null.
			if(WeldaNex.RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly: "+command);
			}
			return TableToList(WeldaNex.DataCore.GetTable(command));
		}

		///<summary>Converts a DataTable to a list of objects.</summary>
		public static List<SMSMTUnsent> TableToList(DataTable table){
			// Columns are looked up by name, so the table must contain every column read below or
			// the DataRow indexer throws; extra columns are ignored.
			List<SMSMTUnsent> retVal=new List<SMSMTUnsent>();
			SMSMTUnsent sMSMTUnsent;
			for(int i=0;i<table.Rows.Count;i++) {
				sMSMTUnsent=new SMSMTUnsent();
				// Every value is read through its string form and parsed by the matching SIn
				// method.
				sMSMTUnsent.SMSMTUnsentNum = SIn.Long  (table.Rows[i]["SMSMTUnsentNum"].ToString(),true);
				sMSMTUnsent.GuidMessage    = SIn.String(table.Rows[i]["GuidMessage"].ToString());
				sMSMTUnsent.GuidBatch      = SIn.String(table.Rows[i]["GuidBatch"].ToString());
				sMSMTUnsent.RegistrationKeyNum= SIn.Long  (table.Rows[i]["RegistrationKeyNum"].ToString(),true);
				sMSMTUnsent.CustPatNum     = SIn.Long  (table.Rows[i]["CustPatNum"].ToString(),true);
				sMSMTUnsent.ClinicNum      = SIn.Long  (table.Rows[i]["ClinicNum"].ToString(),true);
				sMSMTUnsent.IsTimeSensitive= SIn.Bool  (table.Rows[i]["IsTimeSensitive"].ToString());
				// The stored integer is cast to SmsMessageSource without a range check, so an
				// integer with no named member still becomes an enum value.
				sMSMTUnsent.MsgType        =(WeldaNex.SmsMessageSource)SIn.Int(table.Rows[i]["MsgType"].ToString(),true);
				sMSMTUnsent.CustSenderIP   = SIn.String(table.Rows[i]["CustSenderIP"].ToString());
				sMSMTUnsent.PhonePat       = SIn.String(table.Rows[i]["PhonePat"].ToString());
				sMSMTUnsent.MsgText        = SIn.String(table.Rows[i]["MsgText"].ToString());
				sMSMTUnsent.DateTimeEntry  = SIn.DateT(table.Rows[i]["DateTimeEntry"].ToString());
				sMSMTUnsent.DateTimeLastSendAttempt= SIn.DateT(table.Rows[i]["DateTimeLastSendAttempt"].ToString());
				sMSMTUnsent.RetryAttempts  = SIn.Int(table.Rows[i]["RetryAttempts"].ToString(),true);
				sMSMTUnsent.DebugError     = SIn.String(table.Rows[i]["DebugError"].ToString());
				retVal.Add(sMSMTUnsent);
			}
			return retVal;
		}

		///<summary>Converts a list of SMSMTUnsent into a DataTable.</summary>
		public static DataTable ListToTable(List<SMSMTUnsent> listSMSMTUnsents,string tableName="") {
			// A null or empty name falls back to "SMSMTUnsent".
			if(string.IsNullOrEmpty(tableName)) {
				tableName="SMSMTUnsent";
			}
			DataTable table=new DataTable(tableName);
			// Columns are added without a type, so DataTable makes them string columns and each
			// value below goes in as text.
			table.Columns.Add("SMSMTUnsentNum");
			table.Columns.Add("GuidMessage");
			table.Columns.Add("GuidBatch");
			table.Columns.Add("RegistrationKeyNum");
			table.Columns.Add("CustPatNum");
			table.Columns.Add("ClinicNum");
			table.Columns.Add("IsTimeSensitive");
			table.Columns.Add("MsgType");
			table.Columns.Add("CustSenderIP");
			table.Columns.Add("PhonePat");
			table.Columns.Add("MsgText");
			table.Columns.Add("DateTimeEntry");
			table.Columns.Add("DateTimeLastSendAttempt");
			table.Columns.Add("RetryAttempts");
			table.Columns.Add("DebugError");
			foreach(SMSMTUnsent sMSMTUnsent in listSMSMTUnsents) {
				// The array order must match the order the columns were added above, since rows
				// are filled by position.
				table.Rows.Add(new object[] {
					SOut.Long(sMSMTUnsent.SMSMTUnsentNum),
					                sMSMTUnsent.GuidMessage,
					                sMSMTUnsent.GuidBatch,
					SOut.Long(sMSMTUnsent.RegistrationKeyNum),
					SOut.Long(sMSMTUnsent.CustPatNum),
					SOut.Long(sMSMTUnsent.ClinicNum),
					SOut.Bool(sMSMTUnsent.IsTimeSensitive),
					SOut.Int((int)sMSMTUnsent.MsgType),
					                sMSMTUnsent.CustSenderIP,
					                sMSMTUnsent.PhonePat,
					                sMSMTUnsent.MsgText,
					SOut.DateT(sMSMTUnsent.DateTimeEntry),
					SOut.DateT(sMSMTUnsent.DateTimeLastSendAttempt),
					SOut.Int(sMSMTUnsent.RetryAttempts),
					                sMSMTUnsent.DebugError,
				});
			}
			return table;
		}

		///<summary>Inserts one SMSMTUnsent into the database.  Returns the new priKey.</summary>
		public static long Insert(SMSMTUnsent sMSMTUnsent){
			// Passing false lets the database assign the key, which is then written back into the
			// object.
			return Insert(sMSMTUnsent,false);
		}

		///<summary>Inserts one SMSMTUnsent into the database.  Provides option to use the existing priKey.</summary>
		public static long Insert(SMSMTUnsent sMSMTUnsent,bool useExistingPK){
			// The column list and the VALUES list are built in step; the key column and its value
			// are added only together, keeping the two lists the same length.
			string command="INSERT INTO smsmtunsent (";
			if(useExistingPK) {
				command+="SMSMTUnsentNum,";
			}
			command+="GuidMessage,GuidBatch,RegistrationKeyNum,CustPatNum,ClinicNum,IsTimeSensitive,MsgType,CustSenderIP,PhonePat,MsgText,DateTimeEntry,DateTimeLastSendAttempt,RetryAttempts,DebugError) VALUES(";
			if(useExistingPK) {
				command+=SOut.Long(sMSMTUnsent.SMSMTUnsentNum)+",";
			}
			// Text fields are wrapped in single quotes around SOut.String output; the two long
			// text fields are placeholders bound to the parameters created below.
			command+=
				 "'"+SOut.String(sMSMTUnsent.GuidMessage)+"',"
				+"'"+SOut.String(sMSMTUnsent.GuidBatch)+"',"
				+    SOut.Long  (sMSMTUnsent.RegistrationKeyNum)+","
				+    SOut.Long  (sMSMTUnsent.CustPatNum)+","
				+    SOut.Long  (sMSMTUnsent.ClinicNum)+","
				+    SOut.Bool  (sMSMTUnsent.IsTimeSensitive)+","
				+    SOut.Int   ((int)sMSMTUnsent.MsgType)+","
				+"'"+SOut.String(sMSMTUnsent.CustSenderIP)+"',"
				+"'"+SOut.String(sMSMTUnsent.PhonePat)+"',"
				+DbHelper.ParamChar+"paramSMSMS,"
				+    SOut.DateT(sMSMTUnsent.DateTimeEntry)+","
				+    SOut.DateT(sMSMTUnsent.DateTimeLastSendAttempt)+","
				+    SOut.Int(sMSMTUnsent.RetryAttempts)+","
				+DbHelper.ParamChar+"paramDebugError)";
				// A null MsgText is replaced with an empty string on the caller's object itself,
				// so after the call the object holds "" rather than null; DebugError is treated
				// the same way.
				if (sMSMTUnsent.MsgText == null) {
					sMSMTUnsent.MsgText = "";
				}
				OdSqlParameter paramSMSMS = new OdSqlParameter("paramSMSMS",OdDbType.Text,sMSMTUnsent.MsgText);
				if (sMSMTUnsent.DebugError == null) {
					sMSMTUnsent.DebugError = "";
				}
				OdSqlParameter paramDebugError = new OdSqlParameter("paramDebugError",OdDbType.Text,sMSMTUnsent.DebugError);
			// With an existing key the return value of NonQ is not used and the caller's key is
			// returned; otherwise the value from NonQ is stored as the new key.
			if(useExistingPK) {
				WeldaNex.DataCore.NonQ(command, paramSMSMS, paramDebugError);
			}
			else {
				sMSMTUnsent.SMSMTUnsentNum=WeldaNex.DataCore.NonQ(command,true, paramSMSMS, paramDebugError);
			}
			return sMSMTUnsent.SMSMTUnsentNum;
		}

		///<summary>Updates one SMSMTUnsent in the database.</summary>
		public static void Update(SMSMTUnsent sMSMTUnsent){
			// Every column is written, overwriting any change made by others since this object was
			// read; if no row has this key nothing changes and no error is raised here.
			string command="UPDATE smsmtunsent SET "
				+"GuidMessage =  '"+SOut.String(sMSMTUnsent.GuidMessage)+"', "
				+"GuidBatch   =  '"+SOut.String(sMSMTUnsent.GuidBatch)+"', "
				+"RegistrationKeyNum=  "+SOut.Long(sMSMTUnsent.RegistrationKeyNum)+", "
				+"CustPatNum  =  "+SOut.Long(sMSMTUnsent.CustPatNum)+", "
				+"ClinicNum   =  "+SOut.Long(sMSMTUnsent.ClinicNum)+", "
				+"IsTimeSensitive=  "+SOut.Bool(sMSMTUnsent.IsTimeSensitive)+", "
				+"MsgType     =  "+SOut.Int   ((int)sMSMTUnsent.MsgType)+", "
				+"CustSenderIP=  '"+SOut.String(sMSMTUnsent.CustSenderIP)+"', "
				+"PhonePat    =  '"+SOut.String(sMSMTUnsent.PhonePat)+"', "
				+"MsgText     =  "+DbHelper.ParamChar+"paramSMSMS, "
				+"DateTimeEntry=  "+SOut.DateT(sMSMTUnsent.DateTimeEntry)+", "
				+"DateTimeLastSendAttempt=  "+SOut.DateT(sMSMTUnsent.DateTimeLastSendAttempt)+", "
				+"RetryAttempts=  "+SOut.Int(sMSMTUnsent.RetryAttempts)+", "
				+"DebugError  =  "+DbHelper.ParamChar+"paramDebugError "
				+"WHERE SMSMTUnsentNum = "+SOut.Long(sMSMTUnsent.SMSMTUnsentNum);
				// Same null-to-empty replacement as in Insert, done before the parameters are
				// bound.
				if (sMSMTUnsent.MsgText == null) {
					sMSMTUnsent.MsgText = "";
				}
				OdSqlParameter paramSMSMS = new OdSqlParameter("paramSMSMS",OdDbType.Text,sMSMTUnsent.MsgText);
				if (sMSMTUnsent.DebugError == null) {
					sMSMTUnsent.DebugError = "";
				}
				OdSqlParameter paramDebugError = new OdSqlParameter("paramDebugError",OdDbType.Text,sMSMTUnsent.DebugError);
				WeldaNex.DataCore.NonQ(command, paramSMSMS, paramDebugError);
		}

		///<summary>Updates one SMSMTUnsent in the database.  Uses an old object to compare to, and only alters changed fields.  This prevents collisions and concurrency problems in heavily used tables.  Returns true if an update was made.</summary>
		public static bool Update(SMSMTUnsent sMSMTUnsent,SMSMTUnsent oldSMSMTUnsent){
			// Each differing field appends one assignment, with a comma only when something is
			// already in the string; for example, if only RetryAttempts went from 2 to 3, the
			// result is the single assignment RetryAttempts = 3 with no leading comma.
			string command="";
			if(sMSMTUnsent.GuidMessage != oldSMSMTUnsent.GuidMessage) {
				if(command!="") { command+=",";}
				command+="GuidMessage = '"+SOut.String(sMSMTUnsent.GuidMessage)+"'";
			}
			if(sMSMTUnsent.GuidBatch != oldSMSMTUnsent.GuidBatch) {
				if(command!="") { command+=",";}
				command+="GuidBatch = '"+SOut.String(sMSMTUnsent.GuidBatch)+"'";
			}
			if(sMSMTUnsent.RegistrationKeyNum != oldSMSMTUnsent.RegistrationKeyNum) {
				if(command!="") { command+=",";}
				command+="RegistrationKeyNum = "+SOut.Long(sMSMTUnsent.RegistrationKeyNum)+"";
			}
			if(sMSMTUnsent.CustPatNum != oldSMSMTUnsent.CustPatNum) {
				if(command!="") { command+=",";}
				command+="CustPatNum = "+SOut.Long(sMSMTUnsent.CustPatNum)+"";
			}
			if(sMSMTUnsent.ClinicNum != oldSMSMTUnsent.ClinicNum) {
				if(command!="") { command+=",";}
				command+="ClinicNum = "+SOut.Long(sMSMTUnsent.ClinicNum)+"";
			}
			if(sMSMTUnsent.IsTimeSensitive != oldSMSMTUnsent.IsTimeSensitive) {
				if(command!="") { command+=",";}
				command+="IsTimeSensitive = "+SOut.Bool(sMSMTUnsent.IsTimeSensitive)+"";
			}
			if(sMSMTUnsent.MsgType != oldSMSMTUnsent.MsgType) {
				if(command!="") { command+=",";}
				command+="MsgType = "+SOut.Int   ((int)sMSMTUnsent.MsgType)+"";
			}
			if(sMSMTUnsent.CustSenderIP != oldSMSMTUnsent.CustSenderIP) {
				if(command!="") { command+=",";}
				command+="CustSenderIP = '"+SOut.String(sMSMTUnsent.CustSenderIP)+"'";
			}
			if(sMSMTUnsent.PhonePat != oldSMSMTUnsent.PhonePat) {
				if(command!="") { command+=",";}
				command+="PhonePat = '"+SOut.String(sMSMTUnsent.PhonePat)+"'";
			}
			// Strings compare by value, so null against "" counts as a change.
			if(sMSMTUnsent.MsgText != oldSMSMTUnsent.MsgText) {
				if(command!="") { command+=",";}
				command+="MsgText = "+DbHelper.ParamChar+"paramSMSMS";
			}
			// DateTime values compare exactly, so a difference of a single tick produces an
			// assignment.
			if(sMSMTUnsent.DateTimeEntry != oldSMSMTUnsent.DateTimeEntry) {
				if(command!="") { command+=",";}
				command+="DateTimeEntry = "+SOut.DateT(sMSMTUnsent.DateTimeEntry);
			}
			if(sMSMTUnsent.DateTimeLastSendAttempt != oldSMSMTUnsent.DateTimeLastSendAttempt) {
				if(command!="") { command+=",";}
				command+="DateTimeLastSendAttempt = "+SOut.DateT(sMSMTUnsent.DateTimeLastSendAttempt);
			}
			if(sMSMTUnsent.RetryAttempts != oldSMSMTUnsent.RetryAttempts) {
				if(command!="") { command+=",";}
				command+="RetryAttempts = "+SOut.Int(sMSMTUnsent.RetryAttempts)+"";
			}
			if(sMSMTUnsent.DebugError != oldSMSMTUnsent.DebugError) {
				if(command!="") { command+=",";}
				command+="DebugError = "+DbHelper.ParamChar+"paramDebugError";
			}
			// With nothing differing, no query is sent and false is returned.
			if(command==""){
				return false;
			}
				// Null replacement happens after the comparison, so a null MsgText against an old
				// "" still emits an assignment and then writes "".
				if (sMSMTUnsent.MsgText == null) {
					sMSMTUnsent.MsgText = "";
				}
				OdSqlParameter paramSMSMS = new OdSqlParameter("paramSMSMS",OdDbType.Text,sMSMTUnsent.MsgText);
				if (sMSMTUnsent.DebugError == null) {
					sMSMTUnsent.DebugError = "";
				}
				OdSqlParameter paramDebugError = new OdSqlParameter("paramDebugError",OdDbType.Text,sMSMTUnsent.DebugError);
			// The key comes from the new object and is never compared, so it cannot be changed
			// through this method.
			command="UPDATE smsmtunsent SET "+command
				+" WHERE SMSMTUnsentNum = "+SOut.Long(sMSMTUnsent.SMSMTUnsentNum);
			WeldaNex.DataCore.NonQ(command, paramSMSMS, paramDebugError);
			return true;
		}

		///<summary>Deletes one SMSMTUnsent from the database.</summary>
		public static void Delete(long sMSMTUnsentNum){
			// No check is made that a row existed, so a missing key leaves the table unchanged
			// without error.
			string command="DELETE FROM smsmtunsent "
				+"WHERE SMSMTUnsentNum = "+SOut.Long(sMSMTUnsentNum);
			WeldaNex.DataCore.NonQ(command);
		}

	}
}
