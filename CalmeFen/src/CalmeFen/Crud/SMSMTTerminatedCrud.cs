/*
 * Maps rows of the smsmtterminated table to SMSMTTerminated objects and back, and runs the select,
 * insert, update and delete statements for that table. Every select path builds a query, hands it
 * to DataCore.GetTable and turns the resulting DataTable into objects through TableToList, so all
 * reads share one column-to-field mapping. Writes build SQL text by concatenating values formatted
 * with SOut, except DebugError and CustErrorText, which are bound as named Text parameters.
 * ListToTable runs the mapping the other way, producing a DataTable with the same column names
 * TableToList reads. The class holds no state, so its methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DataConnectionBase;
using WeldaNex;
using CalmeFen.TableTypes;

namespace CalmeFen.Crud {
	/// <summary>
	/// Static methods only, with no fields; each call builds its own command text and passes it to
	/// DataCore.
	/// </summary>
	public class SMSMTTerminatedCrud {
		///<summary>Gets one SMSMTTerminated object from the database using the primary key.  Returns null if not found.</summary>
		public static SMSMTTerminated SelectOne(long sMSMTTerminatedNum){

			// The key is formatted with SOut.Long and written into the SQL text rather than bound
			// as a parameter. Because SMSMTTerminatedNum is the primary key, at most one row can
			// match.
			string command="SELECT * FROM smsmtterminated "
				+"WHERE SMSMTTerminatedNum = "+SOut.Long(sMSMTTerminatedNum);
			List<SMSMTTerminated> listSMSMTTerminateds=TableToList(DataCore.GetTable(command));
			// A missing row gives null rather than an exception, so callers must check for null
			// before using the result.
			if(listSMSMTTerminateds.Count==0) {
				return null;
			}
			return listSMSMTTerminateds[0];
		}

		///<summary>Gets one SMSMTTerminated object from the database using a query.</summary>
		public static SMSMTTerminated SelectOne(string command){
			// Raw SQL is refused when the remoting role is ClientWeb, and the exception message
			// carries the rejected command text. Every other role runs the command as given.
			if(RemotingClient.RemotingRole == RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use S-Class.  Command:"+command);
			}
			// The caller's query must return every column TableToList reads by name, such as
			// SMSMTTerminatedNum and GuidMessage. If one is missing, the DataRow indexer throws
			// instead of filling a default.
			List<SMSMTTerminated> listSMSMTTerminateds=TableToList(DataCore.GetTable(command));
			if(listSMSMTTerminateds.Count==0) {
				return null;
			}
			// When the query yields several rows, only the first is returned, so which object
			// comes back depends on the caller's ORDER BY.
			return listSMSMTTerminateds[0];
		}

		///<summary>Gets a list of SMSMTTerminated objects from the database using a query.</summary>
		public static List<SMSMTTerminated> SelectMany(string command){
			// This is the same ClientWeb guard as in SelectOne(string), so raw queries are blocked
			// the same way for single and multiple results.
			if(RemotingClient.RemotingRole == RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use S-Class.  Command:"+command);
			}
			// No matching rows gives an empty list, not null, because TableToList always creates a
			// new list.
			return TableToList(DataCore.GetTable(command));
		}

		///<summary>Converts a list of SMSMTTerminated into a DataTable.</summary>
		public static DataTable ListToTable(List<SMSMTTerminated> listSMSMTTerminateds,string tableName="") {
			// A null or empty name falls back to "SMSMTTerminated", so a call that uses the
			// default argument still gets a named table.
			if(string.IsNullOrEmpty(tableName)){ 
				tableName="SMSMTTerminated";
			}
			DataTable table=new DataTable(tableName);
			// Columns are added with no type, so they take the default string type and every value
			// in a row is stored as text. The order of these Add calls must match the order of the
			// object array below, because Rows.Add assigns values by position.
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
			// An empty list gives a table that has all 25 columns but no rows.
			foreach(SMSMTTerminated sMSMTTerminated in listSMSMTTerminateds) {
				// The enum fields MsgType and MsgStatusCust are written as their int values. This
				// matches the int casts that TableToList applies when it reads them back.
				table.Rows.Add(new object[] {
					SOut.Long   (sMSMTTerminated.SMSMTTerminatedNum),
					            sMSMTTerminated.GuidMessage,
					            sMSMTTerminated.GuidBatch,
					SOut.Long   (sMSMTTerminated.CustPatNum),
					SOut.Long   (sMSMTTerminated.ClinicNum),
					SOut.Bool   (sMSMTTerminated.IsTimeSensitive),
					SOut.Int    ((int)sMSMTTerminated.MsgType),
					            sMSMTTerminated.CustSenderIP,
					            sMSMTTerminated.PhonePat,
					            sMSMTTerminated.PhoneProv,
					SOut.Int    (sMSMTTerminated.MsgParts),
					SOut.Float  (sMSMTTerminated.MsgCostEuro),
					SOut.Float  (sMSMTTerminated.MsgChargeUSD),
					SOut.DateT  (sMSMTTerminated.DateTimeEntry),
					SOut.DateT  (sMSMTTerminated.DateTimeSendAttempt),
					SOut.DateT  (sMSMTTerminated.DateTimeTerminated),
					SOut.Int    (sMSMTTerminated.StatusCodeForSend),
					SOut.Int    (sMSMTTerminated.StatusCodeForReceipt),
					SOut.Int    ((int)sMSMTTerminated.MsgStatusCust),
					            sMSMTTerminated.DebugError,
					            sMSMTTerminated.CustErrorText,
					SOut.Float  (sMSMTTerminated.MsgDiscountUSD),
					SOut.Long   (sMSMTTerminated.RegistrationKeyNum),
					SOut.DateT  (sMSMTTerminated.DateTimeTransmit),
					SOut.DateT  (sMSMTTerminated.DateTimeExpired),
				});
			}
			return table;
		}

		///<summary>Converts a DataTable to a list of objects.</summary>
		public static List<SMSMTTerminated> TableToList(DataTable table) {
			List<SMSMTTerminated> listSMSMTTerminateds=new List<SMSMTTerminated>();
			SMSMTTerminated sMSMTTerminated;
			// Each row becomes a new object. Fields are read by column name, so column order in
			// the table does not matter, but every named column must exist.
			for(int i=0;i<table.Rows.Count;i++) {
				sMSMTTerminated=new SMSMTTerminated();
				// Each cell is passed through ToString before SIn parses it. A DBNull cell
				// therefore reaches SIn as an empty string, and SIn's handling of that input
				// decides the field value.
				sMSMTTerminated.SMSMTTerminatedNum= SIn.Long  (table.Rows[i]["SMSMTTerminatedNum"].ToString(),true);
				sMSMTTerminated.GuidMessage       = SIn.String(table.Rows[i]["GuidMessage"].ToString());
				sMSMTTerminated.GuidBatch         = SIn.String(table.Rows[i]["GuidBatch"].ToString());
				sMSMTTerminated.CustPatNum        = SIn.Long  (table.Rows[i]["CustPatNum"].ToString(),true);
				sMSMTTerminated.ClinicNum         = SIn.Long  (table.Rows[i]["ClinicNum"].ToString(),true);
				sMSMTTerminated.IsTimeSensitive   = SIn.Bool  (table.Rows[i]["IsTimeSensitive"].ToString());
				// The parsed int is cast to SmsMessageSource with no range check. A stored number
				// that matches no named member still casts and gives an unnamed enum value.
				sMSMTTerminated.MsgType           = (WeldaNex.SmsMessageSource)SIn.Int(table.Rows[i]["MsgType"].ToString(),true);
				sMSMTTerminated.CustSenderIP      = SIn.String(table.Rows[i]["CustSenderIP"].ToString());
				sMSMTTerminated.PhonePat          = SIn.String(table.Rows[i]["PhonePat"].ToString());
				sMSMTTerminated.PhoneProv         = SIn.String(table.Rows[i]["PhoneProv"].ToString());
				sMSMTTerminated.MsgParts          = SIn.Int   (table.Rows[i]["MsgParts"].ToString(),true);
				sMSMTTerminated.MsgCostEuro       = SIn.Float (table.Rows[i]["MsgCostEuro"].ToString());
				sMSMTTerminated.MsgChargeUSD      = SIn.Float (table.Rows[i]["MsgChargeUSD"].ToString());
				sMSMTTerminated.DateTimeEntry     = SIn.DateT (table.Rows[i]["DateTimeEntry"].ToString());
				sMSMTTerminated.DateTimeSendAttempt= SIn.DateT(table.Rows[i]["DateTimeSendAttempt"].ToString());
				sMSMTTerminated.DateTimeTerminated= SIn.DateT (table.Rows[i]["DateTimeTerminated"].ToString());
				sMSMTTerminated.StatusCodeForSend = SIn.Int   (table.Rows[i]["StatusCodeForSend"].ToString(),true);
				sMSMTTerminated.StatusCodeForReceipt= SIn.Int (table.Rows[i]["StatusCodeForReceipt"].ToString(),true);
				// The same unchecked cast applies here, so an unknown status number becomes an
				// unnamed SmsDeliveryStatus value.
				sMSMTTerminated.MsgStatusCust     = (WeldaNex.SmsDeliveryStatus)SIn.Int(table.Rows[i]["MsgStatusCust"].ToString(),true);
				sMSMTTerminated.DebugError        = SIn.String(table.Rows[i]["DebugError"].ToString());
				sMSMTTerminated.CustErrorText     = SIn.String(table.Rows[i]["CustErrorText"].ToString());
				sMSMTTerminated.MsgDiscountUSD    = SIn.Float (table.Rows[i]["MsgDiscountUSD"].ToString());
				sMSMTTerminated.RegistrationKeyNum= SIn.Long  (table.Rows[i]["RegistrationKeyNum"].ToString(),true);
				sMSMTTerminated.DateTimeTransmit  = SIn.DateT (table.Rows[i]["DateTimeTransmit"].ToString());
				sMSMTTerminated.DateTimeExpired   = SIn.DateT (table.Rows[i]["DateTimeExpired"].ToString());
				listSMSMTTerminateds.Add(sMSMTTerminated);
			}
			return listSMSMTTerminateds;
		}

		///<summary>Inserts one SMSMTTerminated into the database.  Returns the new priKey.</summary>
		public static long Insert(SMSMTTerminated sMSMTTerminated){
			// Delegates with useExistingPK false, so the database assigns the key. The new key is
			// written back into the object and returned.
			return Insert(sMSMTTerminated,false);
		}

		///<summary>Inserts one SMSMTTerminated into the database.  Provides option to use the existing priKey.</summary>
		public static long Insert(SMSMTTerminated sMSMTTerminated,bool useExistingPK){
			string command="INSERT INTO smsmtterminated (";
			// With useExistingPK, the key column leads both the column list and the VALUES list.
			// This check and the one below must stay in step, or every column lines up with the
			// wrong value.
			if(useExistingPK) {
				command+="SMSMTTerminatedNum,";
			}
			// The column list names every field except the key in a fixed order, and the values
			// concatenated below must follow exactly the same order.
			command+="GuidMessage,GuidBatch,CustPatNum,ClinicNum,IsTimeSensitive,MsgType,CustSenderIP,PhonePat,PhoneProv,MsgParts,MsgCostEuro,MsgChargeUSD,DateTimeEntry,DateTimeSendAttempt,DateTimeTerminated,StatusCodeForSend,StatusCodeForReceipt,MsgStatusCust,DebugError,CustErrorText,MsgDiscountUSD,RegistrationKeyNum,DateTimeTransmit,DateTimeExpired) VALUES(";
			if(useExistingPK) {
				command+=SOut.Long(sMSMTTerminated.SMSMTTerminatedNum)+",";
			}
			// Text fields are wrapped in single quotes around SOut.String output, while numbers,
			// bools, floats and dates go in with no added quotes, so any quoting they need comes
			// from SOut. DebugError and CustErrorText appear only as ParamChar placeholders whose
			// names match the OdSqlParameter objects created below.
			command+=
				     "'"+SOut.String(sMSMTTerminated.GuidMessage)+"',"
				+"'"+SOut.String(sMSMTTerminated.GuidBatch)+"',"
				+    SOut.Long(sMSMTTerminated.CustPatNum)+","
				+    SOut.Long(sMSMTTerminated.ClinicNum)+","
				+    SOut.Bool(sMSMTTerminated.IsTimeSensitive)+","
				+    SOut.Int   ((int)sMSMTTerminated.MsgType)+","
				+"'"+SOut.String(sMSMTTerminated.CustSenderIP)+"',"
				+"'"+SOut.String(sMSMTTerminated.PhonePat)+"',"
				+"'"+SOut.String(sMSMTTerminated.PhoneProv)+"',"
				+    SOut.Int(sMSMTTerminated.MsgParts)+","
				+    SOut.Float  (sMSMTTerminated.MsgCostEuro)+","
				+    SOut.Float  (sMSMTTerminated.MsgChargeUSD)+","
				+    SOut.DateT  (sMSMTTerminated.DateTimeEntry)+","
				+    SOut.DateT  (sMSMTTerminated.DateTimeSendAttempt)+","
				+    SOut.DateT  (sMSMTTerminated.DateTimeTerminated)+","
				+    SOut.Int(sMSMTTerminated.StatusCodeForSend)+","
				+    SOut.Int(sMSMTTerminated.StatusCodeForReceipt)+","
				+    SOut.Int   ((int)sMSMTTerminated.MsgStatusCust)+","
				+    DbHelper.ParamChar+"paramDebugError,"
				+    DbHelper.ParamChar+"paramCustErrorText,"
				+    SOut.Float  (sMSMTTerminated.MsgDiscountUSD)+","
				+    SOut.Long(sMSMTTerminated.RegistrationKeyNum)+","
				+    SOut.DateT  (sMSMTTerminated.DateTimeTransmit)+","
				+    SOut.DateT  (sMSMTTerminated.DateTimeExpired)+")";
			// Null is replaced on the caller's object itself, so after Insert the object holds an
			// empty string where it held null.
			if(sMSMTTerminated.DebugError==null) {
				sMSMTTerminated.DebugError="";
			}
			// The parameter name is the placeholder text without the ParamChar prefix, and the
			// same name is used in the command above.
			OdSqlParameter paramDebugError=new OdSqlParameter("paramDebugError",OdDbType.Text,sMSMTTerminated.DebugError);
			if(sMSMTTerminated.CustErrorText==null) {
				sMSMTTerminated.CustErrorText="";
			}
			OdSqlParameter paramCustErrorText=new OdSqlParameter("paramCustErrorText",OdDbType.Text,sMSMTTerminated.CustErrorText);
			// With an existing key, NonQ is called without the bool and its result is ignored. The
			// object's current key is returned unchanged.
			if(useExistingPK) {
				DataCore.NonQ(command,paramDebugError,paramCustErrorText);
			}
			else {
				// Passing true makes NonQ return a value that is stored as the object's key before
				// the method returns it.
				sMSMTTerminated.SMSMTTerminatedNum=DataCore.NonQ(command,true,paramDebugError,paramCustErrorText);
			}
			return sMSMTTerminated.SMSMTTerminatedNum;
		}

		///<summary>Updates one SMSMTTerminated in the database.</summary>
		public static void Update(SMSMTTerminated sMSMTTerminated){
			// Writes every column whether it changed or not, matching the row by
			// SMSMTTerminatedNum, and never puts the key itself in the SET list. This method does
			// not check whether any row matched.
			string command="UPDATE smsmtterminated SET "
				+"GuidMessage       = '"+SOut.String(sMSMTTerminated.GuidMessage)+"', "
				+"GuidBatch         = '"+SOut.String(sMSMTTerminated.GuidBatch)+"', "
				+"CustPatNum        =  "+SOut.Long(sMSMTTerminated.CustPatNum)+", "
				+"ClinicNum         =  "+SOut.Long(sMSMTTerminated.ClinicNum)+", "
				+"IsTimeSensitive   =  "+SOut.Bool(sMSMTTerminated.IsTimeSensitive)+", "
				+"MsgType           =  "+SOut.Int   ((int)sMSMTTerminated.MsgType)+", "
				+"CustSenderIP      = '"+SOut.String(sMSMTTerminated.CustSenderIP)+"', "
				+"PhonePat          = '"+SOut.String(sMSMTTerminated.PhonePat)+"', "
				+"PhoneProv         = '"+SOut.String(sMSMTTerminated.PhoneProv)+"', "
				+"MsgParts          =  "+SOut.Int(sMSMTTerminated.MsgParts)+", "
				+"MsgCostEuro       =  "+SOut.Float  (sMSMTTerminated.MsgCostEuro)+", "
				+"MsgChargeUSD      =  "+SOut.Float  (sMSMTTerminated.MsgChargeUSD)+", "
				+"DateTimeEntry     =  "+SOut.DateT  (sMSMTTerminated.DateTimeEntry)+", "
				+"DateTimeSendAttempt= "+SOut.DateT  (sMSMTTerminated.DateTimeSendAttempt)+", "
				+"DateTimeTerminated=  "+SOut.DateT  (sMSMTTerminated.DateTimeTerminated)+", "
				+"StatusCodeForSend =  "+SOut.Int(sMSMTTerminated.StatusCodeForSend)+", "
				+"StatusCodeForReceipt=  "+SOut.Int(sMSMTTerminated.StatusCodeForReceipt)+", "
				+"MsgStatusCust     =  "+SOut.Int   ((int)sMSMTTerminated.MsgStatusCust)+", "
				+"DebugError        = "+DbHelper.ParamChar+"paramDebugError, "
				+"CustErrorText     = "+DbHelper.ParamChar+"paramCustErrorText, "
				+"MsgDiscountUSD    =  "+SOut.Float  (sMSMTTerminated.MsgDiscountUSD)+", "
				+"RegistrationKeyNum=  "+SOut.Long(sMSMTTerminated.RegistrationKeyNum)+", "
				+"DateTimeTransmit  =  "+SOut.DateT  (sMSMTTerminated.DateTimeTransmit)+", "
				+"DateTimeExpired   =  "+SOut.DateT  (sMSMTTerminated.DateTimeExpired)+" "
				+"WHERE SMSMTTerminatedNum = "+SOut.Long(sMSMTTerminated.SMSMTTerminatedNum);
			// Nulls are normalized on the object before the parameters are built, as Insert does,
			// so the object is changed as a side effect.
			if(sMSMTTerminated.DebugError==null) {
				sMSMTTerminated.DebugError="";
			}
			OdSqlParameter paramDebugError=new OdSqlParameter("paramDebugError",OdDbType.Text,sMSMTTerminated.DebugError);
			if(sMSMTTerminated.CustErrorText==null) {
				sMSMTTerminated.CustErrorText="";
			}
			OdSqlParameter paramCustErrorText=new OdSqlParameter("paramCustErrorText",OdDbType.Text,sMSMTTerminated.CustErrorText);
			DataCore.NonQ(command,paramDebugError,paramCustErrorText);
		}

		///<summary>Updates one SMSMTTerminated in the database.  Uses an old object to compare to, and only alters changed fields.  This prevents collisions and concurrency problems in heavily used tables.  Returns true if an update was necessary.</summary>
		public static bool Update(SMSMTTerminated sMSMTTerminated,SMSMTTerminated oldSMSMTTerminated){
			// Builds a SET list only from fields that differ between the two objects, so columns
			// this caller did not touch are left as stored. For example, if only PhonePat and
			// MsgParts (1 to 3) changed, the command becomes UPDATE smsmtterminated SET PhonePat =
			// '...',MsgParts = 3 WHERE SMSMTTerminatedNum = key.
			string command="";
			// Strings are compared by value with the != operator, so a null on one side and an
			// empty string on the other count as a change and trigger a write.
			if(sMSMTTerminated.GuidMessage != oldSMSMTTerminated.GuidMessage) {
				// A comma is added only when something is already in the list, so the first
				// changed field has no leading comma.
				if(command!="") { command+=",";}
				command+="GuidMessage = '"+SOut.String(sMSMTTerminated.GuidMessage)+"'";
			}
			if(sMSMTTerminated.GuidBatch != oldSMSMTTerminated.GuidBatch) {
				if(command!="") { command+=",";}
				command+="GuidBatch = '"+SOut.String(sMSMTTerminated.GuidBatch)+"'";
			}
			if(sMSMTTerminated.CustPatNum != oldSMSMTTerminated.CustPatNum) {
				if(command!="") { command+=",";}
				command+="CustPatNum = "+SOut.Long(sMSMTTerminated.CustPatNum)+"";
			}
			if(sMSMTTerminated.ClinicNum != oldSMSMTTerminated.ClinicNum) {
				if(command!="") { command+=",";}
				command+="ClinicNum = "+SOut.Long(sMSMTTerminated.ClinicNum)+"";
			}
			if(sMSMTTerminated.IsTimeSensitive != oldSMSMTTerminated.IsTimeSensitive) {
				if(command!="") { command+=",";}
				command+="IsTimeSensitive = "+SOut.Bool(sMSMTTerminated.IsTimeSensitive)+"";
			}
			if(sMSMTTerminated.MsgType != oldSMSMTTerminated.MsgType) {
				if(command!="") { command+=",";}
				command+="MsgType = "+SOut.Int   ((int)sMSMTTerminated.MsgType)+"";
			}
			if(sMSMTTerminated.CustSenderIP != oldSMSMTTerminated.CustSenderIP) {
				if(command!="") { command+=",";}
				command+="CustSenderIP = '"+SOut.String(sMSMTTerminated.CustSenderIP)+"'";
			}
			if(sMSMTTerminated.PhonePat != oldSMSMTTerminated.PhonePat) {
				if(command!="") { command+=",";}
				command+="PhonePat = '"+SOut.String(sMSMTTerminated.PhonePat)+"'";
			}
			if(sMSMTTerminated.PhoneProv != oldSMSMTTerminated.PhoneProv) {
				if(command!="") { command+=",";}
				command+="PhoneProv = '"+SOut.String(sMSMTTerminated.PhoneProv)+"'";
			}
			if(sMSMTTerminated.MsgParts != oldSMSMTTerminated.MsgParts) {
				if(command!="") { command+=",";}
				command+="MsgParts = "+SOut.Int(sMSMTTerminated.MsgParts)+"";
			}
			// Floats are compared exactly, so any difference in the stored value, however small,
			// counts as a change.
			if(sMSMTTerminated.MsgCostEuro != oldSMSMTTerminated.MsgCostEuro) {
				if(command!="") { command+=",";}
				command+="MsgCostEuro = "+SOut.Float(sMSMTTerminated.MsgCostEuro)+"";
			}
			if(sMSMTTerminated.MsgChargeUSD != oldSMSMTTerminated.MsgChargeUSD) {
				if(command!="") { command+=",";}
				command+="MsgChargeUSD = "+SOut.Float(sMSMTTerminated.MsgChargeUSD)+"";
			}
			if(sMSMTTerminated.DateTimeEntry != oldSMSMTTerminated.DateTimeEntry) {
				if(command!="") { command+=",";}
				command+="DateTimeEntry = "+SOut.DateT(sMSMTTerminated.DateTimeEntry)+"";
			}
			if(sMSMTTerminated.DateTimeSendAttempt != oldSMSMTTerminated.DateTimeSendAttempt) {
				if(command!="") { command+=",";}
				command+="DateTimeSendAttempt = "+SOut.DateT(sMSMTTerminated.DateTimeSendAttempt)+"";
			}
			if(sMSMTTerminated.DateTimeTerminated != oldSMSMTTerminated.DateTimeTerminated) {
				if(command!="") { command+=",";}
				command+="DateTimeTerminated = "+SOut.DateT(sMSMTTerminated.DateTimeTerminated)+"";
			}
			if(sMSMTTerminated.StatusCodeForSend != oldSMSMTTerminated.StatusCodeForSend) {
				if(command!="") { command+=",";}
				command+="StatusCodeForSend = "+SOut.Int(sMSMTTerminated.StatusCodeForSend)+"";
			}
			if(sMSMTTerminated.StatusCodeForReceipt != oldSMSMTTerminated.StatusCodeForReceipt) {
				if(command!="") { command+=",";}
				command+="StatusCodeForReceipt = "+SOut.Int(sMSMTTerminated.StatusCodeForReceipt)+"";
			}
			if(sMSMTTerminated.MsgStatusCust != oldSMSMTTerminated.MsgStatusCust) {
				if(command!="") { command+=",";}
				command+="MsgStatusCust = "+SOut.Int   ((int)sMSMTTerminated.MsgStatusCust)+"";
			}
			// Only the placeholder enters the SET list here. The parameter objects holding the
			// actual text are created after the empty check below.
			if(sMSMTTerminated.DebugError != oldSMSMTTerminated.DebugError) {
				if(command!="") { command+=",";}
				command+="DebugError = "+DbHelper.ParamChar+"paramDebugError";
			}
			if(sMSMTTerminated.CustErrorText != oldSMSMTTerminated.CustErrorText) {
				if(command!="") { command+=",";}
				command+="CustErrorText = "+DbHelper.ParamChar+"paramCustErrorText";
			}
			if(sMSMTTerminated.MsgDiscountUSD != oldSMSMTTerminated.MsgDiscountUSD) {
				if(command!="") { command+=",";}
				command+="MsgDiscountUSD = "+SOut.Float(sMSMTTerminated.MsgDiscountUSD)+"";
			}
			if(sMSMTTerminated.RegistrationKeyNum != oldSMSMTTerminated.RegistrationKeyNum) {
				if(command!="") { command+=",";}
				command+="RegistrationKeyNum = "+SOut.Long(sMSMTTerminated.RegistrationKeyNum)+"";
			}
			if(sMSMTTerminated.DateTimeTransmit != oldSMSMTTerminated.DateTimeTransmit) {
				if(command!="") { command+=",";}
				command+="DateTimeTransmit = "+SOut.DateT(sMSMTTerminated.DateTimeTransmit)+"";
			}
			if(sMSMTTerminated.DateTimeExpired != oldSMSMTTerminated.DateTimeExpired) {
				if(command!="") { command+=",";}
				command+="DateTimeExpired = "+SOut.DateT(sMSMTTerminated.DateTimeExpired)+"";
			}
			// If nothing differs, no statement is sent and false is returned. The null-to-empty
			// normalization below is then skipped as well, so the object keeps any null strings.
			if(command=="") {
				return false;
			}
			// Both parameters are built and passed every time, even when only one placeholder, or
			// neither, appears in the command.
			if(sMSMTTerminated.DebugError==null) {
				sMSMTTerminated.DebugError="";
			}
			OdSqlParameter paramDebugError=new OdSqlParameter("paramDebugError",OdDbType.Text,sMSMTTerminated.DebugError);
			if(sMSMTTerminated.CustErrorText==null) {
				sMSMTTerminated.CustErrorText="";
			}
			OdSqlParameter paramCustErrorText=new OdSqlParameter("paramCustErrorText",OdDbType.Text,sMSMTTerminated.CustErrorText);
			// The key comes from the new object, and oldSMSMTTerminated is used only for the
			// comparison. Both objects must therefore describe the same row.
			command="UPDATE smsmtterminated SET "+command
				+" WHERE SMSMTTerminatedNum = "+SOut.Long(sMSMTTerminated.SMSMTTerminatedNum);
			DataCore.NonQ(command,paramDebugError,paramCustErrorText);
			// True means a statement was sent, not that a row with this key was found.
			return true;
		}

		///<summary>Deletes one SMSMTTerminated from the database.</summary>
		public static void Delete(long sMSMTTerminatedNum){
			// Deletes by key only. A key with no matching row removes nothing, and the method
			// returns nothing to show that.
			string command="DELETE FROM smsmtterminated "
				+"WHERE SMSMTTerminatedNum = "+SOut.Long(sMSMTTerminatedNum);
			DataCore.NonQ(command);
		}

	}
}
