/*
 * Maps rows of the smsmtreceipt table to SMSMTReceipt objects and back, and builds the SQL text to
 * select, insert, update and delete them. Reads go through TableToList, which turns each row of a
 * DataTable from DataCore.GetTable into an object, and ListToTable does the reverse for an
 * in-memory table. Writes build SQL strings with values formatted by SOut, except DebugError,
 * which is sent to DataCore.NonQ as a named text parameter. The two overloads that take raw SQL
 * refuse to run when the remoting role is ClientWeb. All members are static and the class holds no
 * shared state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using CalmeFen.TableTypes;
using WeldaNex;//so that all the data classes will be found.
using DataConnectionBase;

using CodeBase;

namespace CalmeFen.Crud{
	public class SMSMTReceiptCrud {
		///<summary>Gets one SMSMTReceipt object from the database using the primary key.  Returns null if not found.</summary>
		public static SMSMTReceipt SelectOne(long sMSMTReceiptNum){
			// This overload builds its own query from the key and applies no remoting-role check,
			// unlike the overloads that take a query string.
			string command="SELECT * FROM smsmtreceipt "
				+"WHERE SMSMTReceiptNum = "+SOut.Long(sMSMTReceiptNum);
			List<SMSMTReceipt> tableList=TableToList(DataCore.GetTable(command));
			// A missing key gives an empty list and so null; matching on the primary key gives at
			// most one row.
			if(tableList.Count==0){
				return null;
			}
			return tableList[0];
		}

		///<summary>Gets one SMSMTReceipt object from the database using a query.</summary>
		public static SMSMTReceipt SelectOne(string command){
			// Caller-supplied SQL is rejected for the ClientWeb role, and the exception message
			// includes the query text so the calling code can be found.
			if(RemotingClient.RemotingRole == RemotingRole.ClientWeb){
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query: "+command);
			}
			List<SMSMTReceipt> tableList=TableToList(DataCore.GetTable(command));
			// When the query returns several rows, only the first is kept; with no rows, null is
			// returned.
			if(tableList.Count==0){
				return null;
			}
			return tableList[0];
		}

		///<summary>Gets a list of SMSMTReceipt objects from the database using a query.</summary>
		public static List<SMSMTReceipt> SelectMany(string command){
			if(RemotingClient.RemotingRole == RemotingRole.ClientWeb){
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query: "+command);
			}
			// An empty result gives an empty list, not null.
			return TableToList(DataCore.GetTable(command));
		}

		///<summary>Converts a DataTable to a list of objects.</summary>
		public static List<SMSMTReceipt> TableToList(DataTable table){
			List<SMSMTReceipt> retVal=new List<SMSMTReceipt>();
			SMSMTReceipt smsMTReceipt;
			// Columns are read by name, so the query must return every one of them, as SELECT *
			// does; each value is turned into a string and parsed by the matching SIn helper.
			for(int i=0;i<table.Rows.Count;i++) {
				smsMTReceipt=new SMSMTReceipt();
				smsMTReceipt.SMSMTReceiptNum     = SIn.Long  (table.Rows[i]["SMSMTReceiptNum"].ToString(),true);
				smsMTReceipt.GuidMessage         = SIn.String(table.Rows[i]["GuidMessage"].ToString());
				smsMTReceipt.PhonePat            = SIn.String(table.Rows[i]["PhonePat"].ToString());
				smsMTReceipt.PhoneProv           = SIn.String(table.Rows[i]["PhoneProv"].ToString());
				smsMTReceipt.DateTimePatRcv      = SIn.DateT (table.Rows[i]["DateTimePatRcv"].ToString());
				smsMTReceipt.DateTimeVendorSent  = SIn.DateT (table.Rows[i]["DateTimeVendorSent"].ToString());
				smsMTReceipt.MsgCostEuro         = SIn.Float (table.Rows[i]["MsgCostEuro"].ToString());
				smsMTReceipt.Status              = SIn.String(table.Rows[i]["Status"].ToString());
				smsMTReceipt.StatusCodeForReceipt= SIn.Int   (table.Rows[i]["StatusCodeForReceipt"].ToString(),true);
				smsMTReceipt.DebugError          = SIn.String(table.Rows[i]["DebugError"].ToString());
				// VendorPlatform is read as text and matched to the enum by name.
				string vendorPlatform            = table.Rows[i]["VendorPlatform"].ToString();
				// The Nexmo text is matched directly, without calling Enum.Parse.
				if(vendorPlatform=="Nexmo") {
					smsMTReceipt.VendorPlatform=SMSVendor.Nexmo;
				}
				else{
					// Other text goes through Enum.Parse, which accepts a member name or a numeric
					// string; anything else throws, and the catch sets Nexmo so one bad row does
					// not fail the whole read.
					try { smsMTReceipt.VendorPlatform=(SMSVendor)Enum.Parse(typeof(SMSVendor),vendorPlatform); } catch {smsMTReceipt.VendorPlatform=SMSVendor.Nexmo; }			
				}
				retVal.Add(smsMTReceipt);
			}
			return retVal;
		}

		///<summary>Converts a list of SMSMTReceipt into a DataTable.</summary>
		public static DataTable ListToTable(List<SMSMTReceipt> listSMSMTReceipts,string tableName="") {
			// A null or empty name falls back to SMSMTReceipt.
			if(string.IsNullOrEmpty(tableName)) {
				tableName="SMSMTReceipt";
			}
			DataTable table=new DataTable(tableName);
			// Columns are added as string columns in the same order as the row arrays below,
			// because Rows.Add fills cells by position.
			table.Columns.Add("SMSMTReceiptNum");
			table.Columns.Add("GuidMessage");
			table.Columns.Add("PhonePat");
			table.Columns.Add("PhoneProv");
			table.Columns.Add("DateTimePatRcv");
			table.Columns.Add("DateTimeVendorSent");
			table.Columns.Add("MsgCostEuro");
			table.Columns.Add("Status");
			table.Columns.Add("StatusCodeForReceipt");
			table.Columns.Add("DebugError");
			table.Columns.Add("VendorPlatform");
			foreach(SMSMTReceipt smsMTReceipt in listSMSMTReceipts) {
				// Numbers and dates are formatted with SOut, string fields are stored as they are,
				// and VendorPlatform is written as its integer value.
				table.Rows.Add(new object[] {
					SOut.Long    (smsMTReceipt.SMSMTReceiptNum),
					            smsMTReceipt.GuidMessage,
					            smsMTReceipt.PhonePat,
					            smsMTReceipt.PhoneProv,
					SOut.DateT  (smsMTReceipt.DateTimePatRcv),
					SOut.DateT  (smsMTReceipt.DateTimeVendorSent),
					SOut.Float  (smsMTReceipt.MsgCostEuro),
					            smsMTReceipt.Status,
					SOut.Int    (smsMTReceipt.StatusCodeForReceipt),
					            smsMTReceipt.DebugError,
					SOut.Int    ((int)smsMTReceipt.VendorPlatform),
				});
			}
			return table;
		}

		///<summary>Inserts one SMSMTReceipt into the database.  Returns the new priKey.</summary>
		public static long Insert(SMSMTReceipt sMSMTReceipt){
			// Passes useExistingPK false so the database assigns the key.
			return Insert(sMSMTReceipt,false);
		}

		///<summary>Inserts one SMSMTReceipt into the database.  Provides option to use the existing priKey.</summary>
		public static long Insert(SMSMTReceipt sMSMTReceipt,bool useExistingPK){
			string command="INSERT INTO smsmtreceipt (";
			// With useExistingPK, the key column and its value are added at the front of both
			// lists, which must stay in the same order.
			if(useExistingPK) {
				command+="SMSMTReceiptNum,";
			}
			command+="GuidMessage,PhonePat,PhoneProv,DateTimePatRcv,DateTimeVendorSent,MsgCostEuro,Status,StatusCodeForReceipt,"
				+"DebugError,VendorPlatform) VALUES(";
			if(useExistingPK) {
				command+=SOut.Long(sMSMTReceipt.SMSMTReceiptNum)+",";
			}
			// String fields are quoted around SOut.String output, while DebugError is left as a
			// placeholder that is bound to a text parameter.
			command+="'"+SOut.String(sMSMTReceipt.GuidMessage)+"',"
				+"'"+SOut.String(sMSMTReceipt.PhonePat)+"',"
				+"'"+SOut.String(sMSMTReceipt.PhoneProv)+"',"
				+SOut.DateT(sMSMTReceipt.DateTimePatRcv)+","
				+SOut.DateT(sMSMTReceipt.DateTimeVendorSent)+","
				+SOut.Float(sMSMTReceipt.MsgCostEuro)+","
				+"'"+SOut.String(sMSMTReceipt.Status)+"',"
				+SOut.Int(sMSMTReceipt.StatusCodeForReceipt)+","
				+DbHelper.ParamChar+"paramDebugError,"
				+"'"+SOut.String(sMSMTReceipt.VendorPlatform.ToString())+"')";
			// A null DebugError is replaced with an empty string on the caller's object before the
			// parameter is created.
			if(sMSMTReceipt.DebugError==null) {
				sMSMTReceipt.DebugError="";
			}
			OdSqlParameter paramDebugError=new OdSqlParameter("paramDebugError",OdDbType.Text,sMSMTReceipt.DebugError);
			if(useExistingPK) {
				DataCore.NonQ(command,paramDebugError);
			}
			else {
				// NonQ with true returns the generated key, which is written back to the object so
				// the caller's object and the return value match.
				sMSMTReceipt.SMSMTReceiptNum=DataCore.NonQ(command,true,paramDebugError);
			}
			// With useExistingPK, the returned value is the key that was passed in.
			return sMSMTReceipt.SMSMTReceiptNum;
		}

		///<summary>Updates one SMSMTReceipt in the database.</summary>
		public static void Update(SMSMTReceipt sMSMTReceipt){
			// Replacing null first keeps the parameter value non-null, and this changes the object
			// that was passed in.
			if(sMSMTReceipt.DebugError==null) {
				sMSMTReceipt.DebugError="";
			}
			// Every column is rewritten, whether or not it changed; the row is matched on
			// SMSMTReceiptNum.
			string command="UPDATE smsmtreceipt SET "
				+"GuidMessage         = '"+SOut.String(sMSMTReceipt.GuidMessage)+"', "
				+"PhonePat            = '"+SOut.String(sMSMTReceipt.PhonePat)+"', "
				+"PhoneProv           = '"+SOut.String(sMSMTReceipt.PhoneProv)+"', "
				+"DateTimePatRcv      =  "+SOut.DateT(sMSMTReceipt.DateTimePatRcv)+", "
				+"DateTimeVendorSent  =  "+SOut.DateT(sMSMTReceipt.DateTimeVendorSent)+", "
				+"MsgCostEuro         =  "+SOut.Float(sMSMTReceipt.MsgCostEuro)+", "
				+"Status              = '"+SOut.String(sMSMTReceipt.Status)+"', "
				+"StatusCodeForReceipt=  "+SOut.Int(sMSMTReceipt.StatusCodeForReceipt)+", "
				+"DebugError          =  "+DbHelper.ParamChar+"paramDebugError, "
				+"VendorPlatform      = '"+SOut.String(sMSMTReceipt.VendorPlatform.ToString())+"' "
				+"WHERE SMSMTReceiptNum = "+SOut.Long(sMSMTReceipt.SMSMTReceiptNum);
			OdSqlParameter paramDebugError=new OdSqlParameter("paramDebugError",OdDbType.Text,sMSMTReceipt.DebugError);
			DataCore.NonQ(command,paramDebugError);
		}

		///<summary>Updates one SMSMTReceipt in the database.  Uses an old object to compare to, and only alters changed fields.  This prevents collisions and concurrency problems in heavily used tables.  Returns true if an update occurred.</summary>
		public static bool Update(SMSMTReceipt sMSMTReceipt,SMSMTReceipt oldSMSMTReceipt){
			string command="";
			// Each changed field appends one assignment, with a comma before it unless it is the
			// first. For example, if only MsgCostEuro and Status change, the list is "MsgCostEuro
			// = ...,Status = '...'", in field order.
			if(sMSMTReceipt.GuidMessage != oldSMSMTReceipt.GuidMessage) {
				if(command!=""){ command+=",";}
				command+="GuidMessage = '"+SOut.String(sMSMTReceipt.GuidMessage)+"'";
			}
			if(sMSMTReceipt.PhonePat != oldSMSMTReceipt.PhonePat) {
				if(command!=""){ command+=",";}
				command+="PhonePat = '"+SOut.String(sMSMTReceipt.PhonePat)+"'";
			}
			if(sMSMTReceipt.PhoneProv != oldSMSMTReceipt.PhoneProv) {
				if(command!=""){ command+=",";}
				command+="PhoneProv = '"+SOut.String(sMSMTReceipt.PhoneProv)+"'";
			}
			if(sMSMTReceipt.DateTimePatRcv != oldSMSMTReceipt.DateTimePatRcv) {
				if(command!=""){ command+=",";}
				command+="DateTimePatRcv = "+SOut.DateT(sMSMTReceipt.DateTimePatRcv)+"";
			}
			if(sMSMTReceipt.DateTimeVendorSent != oldSMSMTReceipt.DateTimeVendorSent) {
				if(command!=""){ command+=",";}
				command+="DateTimeVendorSent = "+SOut.DateT(sMSMTReceipt.DateTimeVendorSent);
			}
			if(sMSMTReceipt.MsgCostEuro != oldSMSMTReceipt.MsgCostEuro) {
				if(command!=""){ command+=",";}
				command+="MsgCostEuro = "+SOut.Float(sMSMTReceipt.MsgCostEuro);
			}
			if(sMSMTReceipt.Status != oldSMSMTReceipt.Status) {
				if(command!=""){ command+=",";}
				command+="Status = '"+SOut.String(sMSMTReceipt.Status)+"'";
			}
			if(sMSMTReceipt.StatusCodeForReceipt != oldSMSMTReceipt.StatusCodeForReceipt) {
				if(command!=""){ command+=",";}
				command+="StatusCodeForReceipt = "+SOut.Int(sMSMTReceipt.StatusCodeForReceipt);
			}
			// DebugError is compared before null is replaced, so null against an empty string
			// counts as a change.
			if(sMSMTReceipt.DebugError != oldSMSMTReceipt.DebugError) {
				if(command!=""){ command+=",";}
				command+="DebugError = "+DbHelper.ParamChar+"paramDebugError";
			}
			if(sMSMTReceipt.VendorPlatform != oldSMSMTReceipt.VendorPlatform) {
				if(command!=""){ command+=",";}
				command+="VendorPlatform = '"+SOut.String(sMSMTReceipt.VendorPlatform.ToString())+"'";
			}
			// If no field differs, no query runs, and false tells the caller that nothing was
			// written.
			if(command==""){
				return false;
			}
			if(sMSMTReceipt.DebugError==null) {
				sMSMTReceipt.DebugError="";
			}
			// The parameter is passed even when DebugError is not in the SET list.
			OdSqlParameter paramDebugError=new OdSqlParameter("paramDebugError",OdDbType.Text,sMSMTReceipt.DebugError);
			command="UPDATE smsmtreceipt SET "+command
				+" WHERE SMSMTReceiptNum = "+SOut.Long(sMSMTReceipt.SMSMTReceiptNum);
			DataCore.NonQ(command,paramDebugError);
			return true;
		}

		///<summary>Deletes one SMSMTReceipt from the database.</summary>
		public static void Delete(long sMSMTReceiptNum){
			// If no row has that key, the statement affects no rows.
			string command="DELETE FROM smsmtreceipt "
				+"WHERE SMSMTReceiptNum = "+SOut.Long(sMSMTReceiptNum);
			DataCore.NonQ(command);
		}
		
	}
}
