/*
 * Maps rows of the sms_clinic table to SMSClinic objects and back, and runs the select, insert,
 * update and delete statements for that table. Every select passes its DataTable through
 * TableToList, which parses each named column with SIn, while ListToTable goes the other way with
 * SOut. Insert and both Update overloads build SQL text from SOut-formatted values but bind
 * ReasonInactive as a text parameter, first turning a null into an empty string on the caller's
 * object. DateTimeInitial comes from the database clock on insert and is never written by either
 * update.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DataConnectionBase;
using WeldaNex;
using CalmeFen.TableTypes;

namespace CalmeFen.Crud {
	public class SMSClinicCrud {
		///<summary>Gets one SmsClinic object from the database using the primary key.  Returns null if not found.</summary>
		public static SMSClinic SelectOne(long sMSClinicNum){
			// The key is formatted with SOut.Long into the query text; an empty result gives null,
			// otherwise the first parsed row is returned.
			List<SMSClinic> list=TableToList(DataCore.GetTable("SELECT * FROM sms_clinic WHERE SMSClinicNum = "+SOut.Long(sMSClinicNum)));
			if(list.Count==0){
				return null;
			}
			return list[0];
		}

		///<summary>Gets one SmsClinic object from the database using a query.</summary>
		public static SMSClinic SelectOne(string command){
			// Web clients may not run caller-supplied SQL; the thrown message carries the command
			// text.
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send arbitrary commands. Use the specific methods in each Cl."+command);
			}
 			// When the query yields several rows, all are parsed but only the first is returned.
 			List<SMSClinic> list=TableToList(DataCore.GetTable(command));
			if(list.Count==0){
				return null;
			}
			return list[0];
		}

		///<summary>Gets a list of SmsClinic objects from the database using a query.</summary>
		public static List<SMSClinic> SelectMany(string command){
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send arbitrary commands. Use the specific methods in each Cl."+command);
			}
 			return TableToList(DataCore.GetTable(command));
		}
	
		///<summary>Converts a list of SmsClinic objects to a DataTable.</summary>
		public static DataTable ListToTable(List<SMSClinic> listSMSClinics,string tableName="") {
			// Both null and "" fall back to the default name.
			if(string.IsNullOrEmpty(tableName)) {
				tableName="SMSClinic";
			}
			DataTable table=new DataTable(tableName);
			// Rows.Add below fills cells by position, so this column order must match the object
			// array order exactly or values land under the wrong headers.
			table.Columns.Add("SMSClinicNum");
			table.Columns.Add("RegistrationKeyNum");
			table.Columns.Add("ClinicNum");
			table.Columns.Add("SmsMonthlyLimit");
			table.Columns.Add("CountryCode");
			table.Columns.Add("DateTimeInitial");
			table.Columns.Add("DateTimeInactive");
			table.Columns.Add("ReasonInactive");
			table.Columns.Add("MaxActiveVLNs");
			table.Columns.Add("SmsMonthlyUsage");
			table.Columns.Add("DateTimeUsageUpdated");
			// Numeric and date values are stored as SOut-formatted strings, while CountryCode and
			// ReasonInactive go in as they are.
			foreach(SMSClinic smsClinic in listSMSClinics) {
				table.Rows.Add(new object[] {
					SOut.Long(smsClinic.SMSClinicNum),
					SOut.Long(smsClinic.RegistrationKeyNum),
					SOut.Long(smsClinic.ClinicNum),
					SOut.Float(smsClinic.SmsMonthlyLimit),
					    smsClinic.CountryCode,
					SOut.DateT(smsClinic.DateTimeInitial),
					SOut.DateT(smsClinic.DateTimeInactive),
					    smsClinic.ReasonInactive,
					SOut.Int(smsClinic.MaxActiveVLNs),
					SOut.Float(smsClinic.SmsMonthlyUsage),
					SOut.DateT(smsClinic.DateTimeUsageUpdated),
				});
			}
			return table;
		}

		///<summary>Converts a DataTable to a list of objects.</summary>
		public static List<SMSClinic> TableToList(DataTable table){
			List<SMSClinic> retVal=new List<SMSClinic>();
			SMSClinic smsClinic;
			// Columns are read by name, so the source table must contain every one of these
			// columns, or the DataRow indexer throws.
			for(int i=0;i<table.Rows.Count;i++) {
				smsClinic=new SMSClinic();
				smsClinic.SMSClinicNum       = SIn.Long  (table.Rows[i]["SMSClinicNum"].ToString(),true);
				smsClinic.RegistrationKeyNum = SIn.Long  (table.Rows[i]["RegistrationKeyNum"].ToString(),true);
				smsClinic.ClinicNum          = SIn.Long  (table.Rows[i]["ClinicNum"].ToString(),true);
				smsClinic.SmsMonthlyLimit    = SIn.Float (table.Rows[i]["SmsMonthlyLimit"].ToString());
				smsClinic.CountryCode        = SIn.String(table.Rows[i]["CountryCode"].ToString());
				smsClinic.DateTimeInitial    = SIn.DateT (table.Rows[i]["DateTimeInitial"].ToString());
				smsClinic.DateTimeInactive   = SIn.DateT (table.Rows[i]["DateTimeInactive"].ToString());
				smsClinic.ReasonInactive     = SIn.String(table.Rows[i]["ReasonInactive"].ToString());
				smsClinic.MaxActiveVLNs      = SIn.Int   (table.Rows[i]["MaxActiveVLNs"].ToString(),true);
				smsClinic.SmsMonthlyUsage    = SIn.Float (table.Rows[i]["SmsMonthlyUsage"].ToString());
				smsClinic.DateTimeUsageUpdated=SIn.DateT (table.Rows[i]["DateTimeUsageUpdated"].ToString());
				retVal.Add(smsClinic);
			}
			return retVal;
		}

		///<summary>Inserts one SmsClinic into the database.  Returns the new priKey.</summary>
		public static long Insert(SMSClinic sMSClinic){
			// Passing false lets the database assign the key, which the two-argument overload
			// writes back onto the object.
			return Insert(sMSClinic,false);
		}

		///<summary>Inserts one SmsClinic into the database.  Provides option to use the existing priKey.</summary>
		public static long Insert(SMSClinic sMSClinic,bool useExistingPK){
			// SMSClinicNum is added to both the column list and the values list under the same
			// flag, which keeps the two lists aligned.
			string command="INSERT INTO sms_clinic (";
			if(useExistingPK) {
				command+="SMSClinicNum,";
			}
			command+="RegistrationKeyNum,ClinicNum,SmsMonthlyLimit,CountryCode,DateTimeInitial,DateTimeInactive,ReasonInactive,MaxActiveVLNs,SmsMonthlyUsage,DateTimeUsageUpdated) VALUES(";
			if(useExistingPK) {
				command+=SOut.Long(sMSClinic.SMSClinicNum)+",";
			}
			// The object's DateTimeInitial is ignored here; DbHelper.Now() supplies it from the
			// database instead.
			command+=
				     SOut.Long(sMSClinic.RegistrationKeyNum)+","
				+    SOut.Long(sMSClinic.ClinicNum)+","
				+    SOut.Float(sMSClinic.SmsMonthlyLimit)+","
				+"'"+SOut.String(sMSClinic.CountryCode)+"',"
				+    DbHelper.Now()+","
				+    SOut.DateT(sMSClinic.DateTimeInactive)+","
				+    DbHelper.ParamChar+"paramReasonInactive,"
				+    SOut.Int(sMSClinic.MaxActiveVLNs)+","
				+    SOut.Float(sMSClinic.SmsMonthlyUsage)+","
				+    SOut.DateT(sMSClinic.DateTimeUsageUpdated)+")";
			// This changes the caller's object, so a null ReasonInactive reads as "" after the
			// insert.
			if(sMSClinic.ReasonInactive==null) {
				sMSClinic.ReasonInactive="";
			}
			OdSqlParameter paramReasonInactive=new OdSqlParameter("paramReasonInactive",OdDbType.Text,sMSClinic.ReasonInactive);
			// With an existing key, the NonQ result is ignored and the object's own key is
			// returned; otherwise the key NonQ returns is stored on the object first.
			if(useExistingPK){
				DataCore.NonQ(command,paramReasonInactive);
			}
			else {
				sMSClinic.SMSClinicNum=DataCore.NonQ(command,true, paramReasonInactive);
			}
			return sMSClinic.SMSClinicNum;
		}

		///<summary>Updates one SmsClinic in the database.</summary>
		public static void Update(SMSClinic sMSClinic){
			// Every column except DateTimeInitial is rewritten, whether or not its value changed.
			string command="UPDATE sms_clinic SET "
				+"RegistrationKeyNum       =  "+SOut.Long  (sMSClinic.RegistrationKeyNum)+", "
				+"ClinicNum                =  "+SOut.Long  (sMSClinic.ClinicNum)+", "
				+"SmsMonthlyLimit          =  "+SOut.Float (sMSClinic.SmsMonthlyLimit)+", "
				+"CountryCode              = '"+SOut.String(sMSClinic.CountryCode)+"', "
				//DateTimeInitial not allowed to change
				+"DateTimeInactive         =  "+SOut.DateT (sMSClinic.DateTimeInactive)+", "
				+"ReasonInactive           =  "+DbHelper.ParamChar+"paramReasonInactive, "
				+"MaxActiveVLNs            =  "+SOut.Int   (sMSClinic.MaxActiveVLNs)+", "
				+"SmsMonthlyUsage          =  "+SOut.Float (sMSClinic.SmsMonthlyUsage)+", "
				+"DateTimeUsageUpdated     =  "+SOut.DateT (sMSClinic.DateTimeUsageUpdated)+" "
				+"WHERE SMSClinicNum = "+SOut.Long(sMSClinic.SMSClinicNum);
			if(sMSClinic.ReasonInactive==null) {
				sMSClinic.ReasonInactive="";
			}
			OdSqlParameter paramReasonInactive=new OdSqlParameter("paramReasonInactive",OdDbType.Text,sMSClinic.ReasonInactive);
			DataCore.NonQ(command,paramReasonInactive);
		}

		///<summary>Updates one SmsClinic in the database.  Uses an old object to compare to, and only alters changed fields.  This prevents collisions and concurrency problems in heavily used tables.  Returns true if an update occurred.</summary>
		public static bool Update(SMSClinic sMSClinic,SMSClinic oldSMSClinic) {
			// Changed fields are appended as SET clauses, with a comma before each one after the
			// first; for example, if only ClinicNum (now 5) and MaxActiveVLNs (now 3) differ,
			// command becomes "ClinicNum = 5,MaxActiveVLNs = 3".
			string command="";
			if(sMSClinic.RegistrationKeyNum!=oldSMSClinic.RegistrationKeyNum) {
				if(command!="") { command+=",";}
				command+="RegistrationKeyNum = "+SOut.Long(sMSClinic.RegistrationKeyNum)+"";
			}
			if(sMSClinic.ClinicNum!=oldSMSClinic.ClinicNum) {
				if(command!="") { command+=",";}
				command+="ClinicNum = "+SOut.Long(sMSClinic.ClinicNum)+"";
			}
			if(sMSClinic.SmsMonthlyLimit!=oldSMSClinic.SmsMonthlyLimit) {
				if(command!="") { command+=",";}
				command+="SmsMonthlyLimit = "+SOut.Float(sMSClinic.SmsMonthlyLimit)+"";
			}
			if(sMSClinic.CountryCode!=oldSMSClinic.CountryCode) {
				if(command!="") { command+=",";}
				command+="CountryCode = '"+SOut.String(sMSClinic.CountryCode)+"'";
			}
			//DateTimeInitial not allowed to change
			if(sMSClinic.DateTimeInactive!=oldSMSClinic.DateTimeInactive) {
				if(command!="") { command+=",";}
				command+="DateTimeInactive = "+SOut.DateT(sMSClinic.DateTimeInactive)+"";
			}
			// String inequality compares content, so a null and an empty ReasonInactive count as a
			// change.
			if(sMSClinic.ReasonInactive!=oldSMSClinic.ReasonInactive) {
				if(command!="") { command+=",";}
				command+="ReasonInactive = "+DbHelper.ParamChar+"paramReasonInactive";
			}
			if(sMSClinic.MaxActiveVLNs!=oldSMSClinic.MaxActiveVLNs) {
				if(command!="") { command+=",";}
				command+="MaxActiveVLNs = "+SOut.Int(sMSClinic.MaxActiveVLNs)+"";
			}
			if(sMSClinic.SmsMonthlyUsage!=oldSMSClinic.SmsMonthlyUsage) {
				if(command!="") { command+=",";}
				command+="SmsMonthlyUsage = "+SOut.Float(sMSClinic.SmsMonthlyUsage)+"";
			}
			if(sMSClinic.DateTimeUsageUpdated!=oldSMSClinic.DateTimeUsageUpdated) {
				if(command!="") { command+=",";}
				command+="DateTimeUsageUpdated = "+SOut.DateT(sMSClinic.DateTimeUsageUpdated)+"";
			}
			// No differing field means no statement is sent and the method returns false.
			if(command=="") {
				return false;
			}
			// The null is replaced only after the comparison, so an object with no changes is left
			// untouched. The parameter is still bound when ReasonInactive did not change, even
			// though the command then has no placeholder for it.
			if(sMSClinic.ReasonInactive==null) {
				sMSClinic.ReasonInactive="";
			}
			OdSqlParameter paramReasonInactive=new OdSqlParameter("paramReasonInactive",OdDbType.Text,sMSClinic.ReasonInactive);
			command="UPDATE sms_clinic SET "+command
				+" WHERE SMSClinicNum = "+SOut.Long(sMSClinic.SMSClinicNum);
			DataCore.NonQ(command,paramReasonInactive);
			return true;
		}

		///<summary>Deletes one SmsClinic from the database.</summary>
		public static void Delete(long sMSClinicNum){
			// Deletes by key alone; the number of rows removed is not checked, so a missing key
			// passes silently.
			string command="DELETE FROM sms_clinic WHERE SMSClinicNum = "+SOut.Long(sMSClinicNum);
			DataCore.NonQ(command);
		}
	}
}
