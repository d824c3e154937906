/*
 * Maps rows of the websched_reminder table to WebSchedReminder objects and back, and runs the
 * single-row select, insert, update and delete commands for that table. Reads go through
 * DataCore.GetTable and then TableToList, so every select returns objects built the same way;
 * writes build SQL text by hand and send the seven free-text columns as named parameters to
 * DataCore.NonQ. Every member is static and no state is kept between calls. The two Update
 * overloads differ in scope: one rewrites every editable column, the other writes only the columns
 * whose values differ from a supplied earlier copy.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Linq;
using CalmeFen.TableTypes;
using MySql.Data.MySqlClient;
using DataConnectionBase;
using WeldaNex;

#endregion

namespace CalmeFen.Crud{
	/// <summary>
	/// Every member is static and no field is kept, so calls need no instance and share nothing
	/// except what the database and the DataCore, SOut, SIn and DbHelper helpers hold.
	/// </summary>
	public class WebSchedReminderCrud {
		public WebSchedReminderCrud() {
		}

		/// <summary>
		/// Looks a row up by its primary key and returns the first mapped object, or null when no
		/// row has that key; the key is turned into SQL text by SOut.Long rather than passed as a
		/// parameter.
		/// </summary>
		public static WebSchedReminder SelectOne(long webSchedReminderNum){
			string command="SELECT * FROM websched_reminder "
				+"WHERE WebSchedReminderNum = "+SOut.Long(webSchedReminderNum);
			List<WebSchedReminder> list=TableToList(DataCore.GetTable(command));
			// An empty result is reported as null, not as an exception, so callers must check
			// before using the value.
			if(list.Count==0){
				return null;
			}
			return list[0];
		}

		/// <summary>
		/// Runs a caller-built query and keeps only its first row; when the query matches several
		/// rows, the rest are mapped by TableToList and then dropped.
		/// </summary>
		public static WebSchedReminder SelectOne(string command){
			// The role check comes before any database work, so a ClientWeb caller gets the
			// exception and no query is run.
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb){
				throw new ApplicationException("Not allowed to send sql directly.  Rework code to not use this function. Command:"+command);
			}
			List<WebSchedReminder> list=TableToList(DataCore.GetTable(command));
			if(list.Count==0){
				return null;
			}
			return list[0];
		}

		/// <summary>
		/// Same guard as SelectOne(string), but every returned row is kept; an empty result gives
		/// an empty list, not null.
		/// </summary>
		public static List<WebSchedReminder> SelectMany(string command){
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb){
				throw new ApplicationException("Not allowed to send sql directly.  Rework code to not use this function. Command:"+command);
			}
			else {
				return TableToList(DataCore.GetTable(command));
			}
		}

		/// <summary>
		/// Builds an in-memory DataTable with one row per object, using the table name
		/// "WebSchedReminder" when none or an empty one is given.
		/// </summary>
		public static DataTable ListToTable(List<WebSchedReminder> listWebSchedReminders,string tableName="") {
			if(string.IsNullOrEmpty(tableName)) {
				tableName = "WebSchedReminder";
			}
			DataTable table=new DataTable(tableName);
			// Columns are added by name only, so each one keeps the DataColumn default type of
			// string. The order of these Add calls must match the order of values in the object
			// array below, because Rows.Add fills columns by position.
			table.Columns.Add("WebSchedReminderNum");
			table.Columns.Add("RegistrationKeyNum");
			table.Columns.Add("ClinicNum");
			table.Columns.Add("IsForSms");
			table.Columns.Add("IsForEmail");
			table.Columns.Add("RecallNum");
			table.Columns.Add("PhonePat");
			table.Columns.Add("EmailPat");
			table.Columns.Add("ShortGUID");
			table.Columns.Add("MsgTextToMobileTemplate");
			table.Columns.Add("MsgTextToMobile");
			table.Columns.Add("EmailSubjTemplate");
			table.Columns.Add("EmailSubj");
			table.Columns.Add("EmailTextTemplate");
			table.Columns.Add("EmailText");
			table.Columns.Add("DateTimeEntryHQ");
			table.Columns.Add("DateTimeRSVP");
			table.Columns.Add("RSVPStatus");
			table.Columns.Add("ResponseDescript");
			table.Columns.Add("DateTimeFirstVisited");
			// Numbers, flags and dates go through the SOut converters, and RSVPStatus is stored as
			// its int value. Plain string fields are copied as they are, so a null string field
			// gives a null cell. An empty input list yields a table with all twenty columns and no
			// rows.
			foreach(WebSchedReminder webSchedReminder in listWebSchedReminders) {
				table.Rows.Add(new object[] {
					SOut.Long  (webSchedReminder.WebSchedReminderNum),
					SOut.Long  (webSchedReminder.RegistrationKeyNum),
					SOut.Long  (webSchedReminder.ClinicNum),
					SOut.Bool  (webSchedReminder.IsForSms),
					SOut.Bool  (webSchedReminder.IsForEmail),
					SOut.Long  (webSchedReminder.RecallNum),
					            webSchedReminder.PhonePat,
					            webSchedReminder.EmailPat,
					            webSchedReminder.ShortGUID,
					            webSchedReminder.MsgTextToMobileTemplate,
					            webSchedReminder.MsgTextToMobile,
					            webSchedReminder.EmailSubjTemplate,
					            webSchedReminder.EmailSubj,
					            webSchedReminder.EmailTextTemplate,
					            webSchedReminder.EmailText,
					SOut.DateT (webSchedReminder.DateTimeEntryHQ),
					SOut.DateT (webSchedReminder.DateTimeRSVP),
					SOut.Int   ((int)webSchedReminder.RSVPStatus),
					            webSchedReminder.ResponseDescript,
					SOut.DateT (webSchedReminder.DateTimeFirstVisited),
				});
			}
			// Columns stay in the order added above, which is the order TableToList reads them by
			// name, so a table from here can be fed back to TableToList.
			return table;
		}

		/// <summary>
		/// Reads each row by column name, so column order in the source table does not matter, but
		/// every one of the twenty names must be present or the DataRow indexer throws. Each cell
		/// is turned into text with ToString and then parsed by the matching SIn converter.
		/// </summary>
		public static List<WebSchedReminder> TableToList(DataTable table){
			List<WebSchedReminder> listWebSchedReminders=new List<WebSchedReminder>();
			WebSchedReminder webSchedReminder;
			// One new object is made per row, so the list keeps the row order of the table and an
			// empty table gives an empty list.
			for(int i=0;i<table.Rows.Count;i++) {
				webSchedReminder=new WebSchedReminder();
				webSchedReminder.WebSchedReminderNum= SIn.Long  (table.Rows[i]["WebSchedReminderNum"].ToString(),true);
				webSchedReminder.RegistrationKeyNum = SIn.Long  (table.Rows[i]["RegistrationKeyNum"].ToString(),true);
				webSchedReminder.ClinicNum          = SIn.Long  (table.Rows[i]["ClinicNum"].ToString(),true);
				webSchedReminder.IsForSms           = SIn.Bool  (table.Rows[i]["IsForSms"].ToString());
				webSchedReminder.IsForEmail         = SIn.Bool  (table.Rows[i]["IsForEmail"].ToString());
				webSchedReminder.RecallNum          = SIn.Long  (table.Rows[i]["RecallNum"].ToString(),true);
				webSchedReminder.PhonePat           = SIn.String(table.Rows[i]["PhonePat"].ToString());
				webSchedReminder.EmailPat           = SIn.String(table.Rows[i]["EmailPat"].ToString());
				webSchedReminder.ShortGUID          = SIn.String(table.Rows[i]["ShortGUID"].ToString());
				webSchedReminder.MsgTextToMobileTemplate= SIn.String(table.Rows[i]["MsgTextToMobileTemplate"].ToString());
				webSchedReminder.MsgTextToMobile    = SIn.String(table.Rows[i]["MsgTextToMobile"].ToString());
				webSchedReminder.EmailSubjTemplate  = SIn.String(table.Rows[i]["EmailSubjTemplate"].ToString());
				webSchedReminder.EmailSubj          = SIn.String(table.Rows[i]["EmailSubj"].ToString());
				webSchedReminder.EmailTextTemplate  = SIn.String(table.Rows[i]["EmailTextTemplate"].ToString());
				webSchedReminder.EmailText          = SIn.String(table.Rows[i]["EmailText"].ToString());
				webSchedReminder.DateTimeEntryHQ    = SIn.DateT(table.Rows[i]["DateTimeEntryHQ"].ToString());
				webSchedReminder.DateTimeRSVP       = SIn.DateT(table.Rows[i]["DateTimeRSVP"].ToString());
				// The stored int is cast straight to RSVPStatusCodes; a C# enum cast does not
				// check range, so a number with no named member still gives a value.
				webSchedReminder.RSVPStatus         = (RSVPStatusCodes)SIn.Int(table.Rows[i]["RSVPStatus"].ToString(),true);
				webSchedReminder.ResponseDescript   = SIn.String(table.Rows[i]["ResponseDescript"].ToString());
				webSchedReminder.DateTimeFirstVisited= SIn.DateT(table.Rows[i]["DateTimeFirstVisited"].ToString());
				listWebSchedReminders.Add(webSchedReminder);
			}
			return listWebSchedReminders;
		}

		///<summary>Inserts one WebSchedReminder into the database.  Returns the new priKey.</summary>
		public static long Insert(WebSchedReminder webSchedReminder){
			// Uses useExistingPK false, so the database picks the key and the new key is written
			// back into the passed object.
			return Insert(webSchedReminder,false);
		}

		///<summary>Inserts one WebSchedReminder into the database.  Provides option to use the existing priKey.</summary>
		public static long Insert(WebSchedReminder webSchedReminder,bool useExistingPK){
			// The column list and the VALUES list are built in the same order and must stay
			// aligned. When useExistingPK is true, WebSchedReminderNum is put first in both lists,
			// so the caller's key is stored as it is.
			string command="INSERT INTO websched_reminder (";
			if(useExistingPK) {
				command+="WebSchedReminderNum,";
			}
			command+="RegistrationKeyNum,ClinicNum,IsForSms,IsForEmail,RecallNum,PhonePat,EmailPat,ShortGUID,MsgTextToMobileTemplate,MsgTextToMobile,EmailSubjTemplate,EmailSubj,EmailTextTemplate,EmailText,DateTimeEntryHQ,DateTimeRSVP,RSVPStatus,ResponseDescript,DateTimeFirstVisited) VALUES(";
			if(useExistingPK) {
				command+=SOut.Long(webSchedReminder.WebSchedReminderNum)+",";
			}
			// DateTimeEntryHQ takes DbHelper.Now() here, not the object's own value, and the
			// object's field is not changed to match after the insert. Numbers, flags and dates
			// are written into the SQL text. The three short strings are written quoted, and the
			// seven longer text fields appear only as named placeholders filled by the parameters
			// below.
			command+=
				     SOut.Long  (webSchedReminder.RegistrationKeyNum)+","
				+    SOut.Long  (webSchedReminder.ClinicNum)+","
				+    SOut.Bool  (webSchedReminder.IsForSms)+","
				+    SOut.Bool  (webSchedReminder.IsForEmail)+","
				+    SOut.Long  (webSchedReminder.RecallNum)+","
				+"'"+SOut.String(webSchedReminder.PhonePat)+"',"
				+"'"+SOut.String(webSchedReminder.EmailPat)+"',"
				+"'"+SOut.String(webSchedReminder.ShortGUID)+"',"
				+    DbHelper.ParamChar+"paramMsgTextToMobileTemplate,"
				+    DbHelper.ParamChar+"paramMsgTextToMobile,"
				+    DbHelper.ParamChar+"paramEmailSubjTemplate,"
				+    DbHelper.ParamChar+"paramEmailSubj,"
				+    DbHelper.ParamChar+"paramEmailTextTemplate,"
				+    DbHelper.ParamChar+"paramEmailText,"
				+    DbHelper.Now()+","
				+    SOut.DateT (webSchedReminder.DateTimeRSVP)+","
				+    SOut.Int   ((int)webSchedReminder.RSVPStatus)+","
				+    DbHelper.ParamChar+"paramResponseDescript,"
				+    SOut.DateT (webSchedReminder.DateTimeFirstVisited)+")";
			// Each text field that is null is set to an empty string on the caller's object before
			// its parameter is built, so an insert stores empty text rather than NULL and the
			// caller sees the change.
			if(webSchedReminder.MsgTextToMobileTemplate==null) {
				webSchedReminder.MsgTextToMobileTemplate="";
			}
			OdSqlParameter paramMsgTextToMobileTemplate=new OdSqlParameter("paramMsgTextToMobileTemplate",OdDbType.Text,webSchedReminder.MsgTextToMobileTemplate);
			if(webSchedReminder.MsgTextToMobile==null) {
				webSchedReminder.MsgTextToMobile="";
			}
			OdSqlParameter paramMsgTextToMobile = new OdSqlParameter("paramMsgTextToMobile",OdDbType.Text,webSchedReminder.MsgTextToMobile);
			if(webSchedReminder.EmailSubjTemplate==null) {
				webSchedReminder.EmailSubjTemplate="";
			}
			OdSqlParameter paramEmailSubjTemplate = new OdSqlParameter("paramEmailSubjTemplate",OdDbType.Text,webSchedReminder.EmailSubjTemplate);
			if(webSchedReminder.EmailSubj==null) {
				webSchedReminder.EmailSubj="";
			}
			OdSqlParameter paramEmailSubj = new OdSqlParameter("paramEmailSubj",OdDbType.Text,webSchedReminder.EmailSubj);
			if(webSchedReminder.EmailTextTemplate==null) {
				webSchedReminder.EmailTextTemplate="";
			}
			OdSqlParameter paramEmailTextTemplate = new OdSqlParameter("paramEmailTextTemplate",OdDbType.Text,webSchedReminder.EmailTextTemplate);
			if(webSchedReminder.EmailText==null) {
				webSchedReminder.EmailText="";
			}
			OdSqlParameter paramEmailText = new OdSqlParameter("paramEmailText",OdDbType.Text,webSchedReminder.EmailText);
			if(webSchedReminder.ResponseDescript==null) {
				webSchedReminder.ResponseDescript="";
			}
			OdSqlParameter paramResponseDescript = new OdSqlParameter("paramResponseDescript",OdDbType.Text,webSchedReminder.ResponseDescript);
			// With an existing key the command is just run. Otherwise NonQ is called with true,
			// and its return value is stored as the object's key. This assignment happens before
			// the return, so both branches return WebSchedReminderNum.
			if(useExistingPK) {
				DataCore.NonQ(command,paramMsgTextToMobileTemplate,
					paramMsgTextToMobile,paramEmailSubjTemplate,paramEmailSubj
					,paramEmailTextTemplate,paramEmailText,paramResponseDescript);
			}
			else {
				webSchedReminder.WebSchedReminderNum=DataCore.NonQ(command,true,paramMsgTextToMobileTemplate,
					paramMsgTextToMobile,paramEmailSubjTemplate,paramEmailSubj
					,paramEmailTextTemplate,paramEmailText,paramResponseDescript);
			}
			return webSchedReminder.WebSchedReminderNum;
		}

		///<summary>Updates one WebSchedReminder in the database.</summary>
		public static void Update(WebSchedReminder webSchedReminder){
			// Rewrites every editable column of the row whose key matches the object, whatever its
			// current contents. WebSchedReminderNum and DateTimeEntryHQ are never set here, so the
			// entry time written on insert is kept. If no row has that key the statement changes
			// nothing, and no error is raised by this method.
			string command="UPDATE websched_reminder SET "
					+"RegistrationKeyNum = "+SOut.Long  (webSchedReminder.RegistrationKeyNum)+", "
					+"ClinicNum          = "+SOut.Long  (webSchedReminder.ClinicNum)+", "
					+"IsForSms           = "+SOut.Bool  (webSchedReminder.IsForSms)+", "
					+"IsForEmail         = "+SOut.Bool  (webSchedReminder.IsForEmail)+", "
					+"RecallNum          = "+SOut.Long  (webSchedReminder.RecallNum)+", "
					+"PhonePat           = '"+SOut.String(webSchedReminder.PhonePat)+"', "
					+"EmailPat           = '"+SOut.String(webSchedReminder.EmailPat)+"', "
					+"ShortGUID          = '"+SOut.String(webSchedReminder.ShortGUID)+"', "
					+"MsgTextToMobileTemplate= "+DbHelper.ParamChar+"paramMsgTextToMobileTemplate, "
					+"MsgTextToMobile    = "+DbHelper.ParamChar+"paramMsgTextToMobile, "
					+"EmailSubjTemplate  = "+DbHelper.ParamChar+"paramEmailSubjTemplate, "
					+"EmailSubj          = "+DbHelper.ParamChar+"paramEmailSubj, "
					+"EmailTextTemplate  = "+DbHelper.ParamChar+"paramEmailTextTemplate, "
					+"EmailText          = "+DbHelper.ParamChar+"paramEmailText, "
					+"DateTimeRSVP       = "+SOut.DateT (webSchedReminder.DateTimeRSVP)+", "
					+"RSVPStatus         = "+SOut.Int   ((int)webSchedReminder.RSVPStatus)+", "
					+"ResponseDescript   = "+DbHelper.ParamChar+"paramResponseDescript, "
					+"DateTimeFirstVisited= "+SOut.DateT (webSchedReminder.DateTimeFirstVisited)+" "
					+"WHERE WebSchedReminderNum = "+SOut.Long(webSchedReminder.WebSchedReminderNum);
			// Same null-to-empty step as in Insert, so saved text is never NULL and the caller's
			// object is changed in place.
			if(webSchedReminder.MsgTextToMobileTemplate==null) {
				webSchedReminder.MsgTextToMobileTemplate="";
			}
			OdSqlParameter paramMsgTextToMobileTemplate=new OdSqlParameter("paramMsgTextToMobileTemplate",OdDbType.Text,webSchedReminder.MsgTextToMobileTemplate);
			if(webSchedReminder.MsgTextToMobile==null) {
				webSchedReminder.MsgTextToMobile="";
			}
			OdSqlParameter paramMsgTextToMobile = new OdSqlParameter("paramMsgTextToMobile",OdDbType.Text,webSchedReminder.MsgTextToMobile);
			if(webSchedReminder.EmailSubjTemplate==null) {
				webSchedReminder.EmailSubjTemplate="";
			}
			OdSqlParameter paramEmailSubjTemplate = new OdSqlParameter("paramEmailSubjTemplate",OdDbType.Text,webSchedReminder.EmailSubjTemplate);
			if(webSchedReminder.EmailSubj==null) {
				webSchedReminder.EmailSubj="";
			}
			OdSqlParameter paramEmailSubj = new OdSqlParameter("paramEmailSubj",OdDbType.Text,webSchedReminder.EmailSubj);
			if(webSchedReminder.EmailTextTemplate==null) {
				webSchedReminder.EmailTextTemplate="";
			}
			OdSqlParameter paramEmailTextTemplate = new OdSqlParameter("paramEmailTextTemplate",OdDbType.Text,webSchedReminder.EmailTextTemplate);
			if(webSchedReminder.EmailText==null) {
				webSchedReminder.EmailText="";
			}
			OdSqlParameter paramEmailText = new OdSqlParameter("paramEmailText",OdDbType.Text,webSchedReminder.EmailText);
			if(webSchedReminder.ResponseDescript==null) {
				webSchedReminder.ResponseDescript="";
			}
			OdSqlParameter paramResponseDescript = new OdSqlParameter("paramResponseDescript",OdDbType.Text,webSchedReminder.ResponseDescript);
			// All seven named parameters are always sent, matching the seven placeholders that the
			// full SET list always contains.
			DataCore.NonQ(command,paramMsgTextToMobileTemplate,
				paramMsgTextToMobile,paramEmailSubjTemplate,paramEmailSubj
				,paramEmailTextTemplate,paramEmailText,paramResponseDescript);
		}

		///<summary>Updates one WebSchedReminder in the database.  Uses an old object to compare to, and only alters changed fields.  This prevents collisions and concurrency issues where columns that have not changed are overwritten.  Returns true if an update occurred.</summary>
		public static bool Update(WebSchedReminder webSchedReminder,WebSchedReminder oldWebSchedReminder){
			// Each field whose value differs from the old copy adds one assignment, with a comma
			// before every entry after the first. For example, if only EmailSubj and RSVPStatus
			// differ, the list becomes the EmailSubj assignment using the paramEmailSubj
			// placeholder, then a comma, then "RSVPStatus = " followed by the new status as an
			// int.
			string command="";
			if(webSchedReminder.RegistrationKeyNum != oldWebSchedReminder.RegistrationKeyNum) {
				if(command!=""){ command+=",";}
				command+="RegistrationKeyNum = "+SOut.Long(webSchedReminder.RegistrationKeyNum)+"";
			}
			if(webSchedReminder.ClinicNum != oldWebSchedReminder.ClinicNum) {
				if(command!=""){ command+=",";}
				command+="ClinicNum = "+SOut.Long(webSchedReminder.ClinicNum)+"";
			}
			if(webSchedReminder.IsForSms != oldWebSchedReminder.IsForSms) {
				if(command!=""){ command+=",";}
				command+="IsForSms = "+SOut.Bool(webSchedReminder.IsForSms)+"";
			}
			if(webSchedReminder.IsForEmail != oldWebSchedReminder.IsForEmail) {
				if(command!=""){ command+=",";}
				command+="IsForEmail = "+SOut.Bool(webSchedReminder.IsForEmail)+"";
			}
			if(webSchedReminder.RecallNum != oldWebSchedReminder.RecallNum) {
				if(command!=""){ command+=",";}
				command+="RecallNum = "+SOut.Long(webSchedReminder.RecallNum)+"";
			}
			// String fields are compared with !=, which compares values and treats null as
			// different from an empty string, so a change from null to "" counts as a difference
			// and is written.
			if(webSchedReminder.PhonePat != oldWebSchedReminder.PhonePat) {
				if(command!=""){ command+=",";}
				command+="PhonePat = '"+SOut.String(webSchedReminder.PhonePat)+"'";
			}
			if(webSchedReminder.EmailPat != oldWebSchedReminder.EmailPat) {
				if(command!=""){ command+=",";}
				command+="EmailPat = '"+SOut.String(webSchedReminder.EmailPat)+"'";
			}
			if(webSchedReminder.ShortGUID != oldWebSchedReminder.ShortGUID) {
				if(command!=""){ command+=",";}
				command+="ShortGUID = '"+SOut.String(webSchedReminder.ShortGUID)+"'";
			}
			if(webSchedReminder.MsgTextToMobileTemplate != oldWebSchedReminder.MsgTextToMobileTemplate) {
				if(command!=""){ command+=",";}
				command+="MsgTextToMobileTemplate = "+DbHelper.ParamChar+"paramMsgTextToMobileTemplate";
			}
			if(webSchedReminder.MsgTextToMobile != oldWebSchedReminder.MsgTextToMobile) {
				if(command!=""){ command+=",";}
				command+="MsgTextToMobile = "+DbHelper.ParamChar+"paramMsgTextToMobile";
			}
			if(webSchedReminder.EmailSubjTemplate != oldWebSchedReminder.EmailSubjTemplate) {
				if(command!=""){ command+=",";}
				command+="EmailSubjTemplate = "+DbHelper.ParamChar+"paramEmailSubjTemplate";
			}
			if(webSchedReminder.EmailSubj != oldWebSchedReminder.EmailSubj) {
				if(command!=""){ command+=",";}
				command+="EmailSubj = "+DbHelper.ParamChar+"paramEmailSubj";
			}
			if(webSchedReminder.EmailTextTemplate != oldWebSchedReminder.EmailTextTemplate) {
				if(command!=""){ command+=",";}
				command+="EmailTextTemplate = "+DbHelper.ParamChar+"paramEmailTextTemplate";
			}
			if(webSchedReminder.EmailText != oldWebSchedReminder.EmailText) {
				if(command!=""){ command+=",";}
				command+="EmailText = "+DbHelper.ParamChar+"paramEmailText";
			}
			if(webSchedReminder.DateTimeRSVP != oldWebSchedReminder.DateTimeRSVP) {
				if(command!=""){ command+=",";}
				command+="DateTimeRSVP = "+SOut.DateT(webSchedReminder.DateTimeRSVP)+"";
			}
			if(webSchedReminder.RSVPStatus != oldWebSchedReminder.RSVPStatus) {
				if(command!=""){ command+=",";}
				command+="RSVPStatus = "+SOut.Int   ((int)webSchedReminder.RSVPStatus)+"";
			}
			if(webSchedReminder.ResponseDescript != oldWebSchedReminder.ResponseDescript) {
				if(command!=""){ command+=",";}
				command+="ResponseDescript = "+DbHelper.ParamChar+"paramResponseDescript";
			}
			// DateTimeEntryHQ and the key are not compared, so a change to either on the object is
			// never written by this overload.
			if(webSchedReminder.DateTimeFirstVisited != oldWebSchedReminder.DateTimeFirstVisited) {
				if(command!=""){ command+=",";}
				command+="DateTimeFirstVisited = "+SOut.DateT(webSchedReminder.DateTimeFirstVisited)+"";
			}
			// When nothing differs, no command is sent and false is returned. This check is made
			// before the null-to-empty step below, so a call with no changes leaves the caller's
			// object untouched.
			if(command=="") {
				return false;
			}
			// The nulls are replaced only after the comparisons above, so the comparisons saw the
			// caller's original values. As in the other writes, a changed text field is saved as
			// empty text, not NULL.
			if(webSchedReminder.MsgTextToMobileTemplate==null) {
				webSchedReminder.MsgTextToMobileTemplate="";
			}
			OdSqlParameter paramMsgTextToMobileTemplate=new OdSqlParameter("paramMsgTextToMobileTemplate",OdDbType.Text,webSchedReminder.MsgTextToMobileTemplate);
			if(webSchedReminder.MsgTextToMobile==null) {
				webSchedReminder.MsgTextToMobile="";
			}
			OdSqlParameter paramMsgTextToMobile = new OdSqlParameter("paramMsgTextToMobile",OdDbType.Text,webSchedReminder.MsgTextToMobile);
			if(webSchedReminder.EmailSubjTemplate==null) {
				webSchedReminder.EmailSubjTemplate="";
			}
			OdSqlParameter paramEmailSubjTemplate = new OdSqlParameter("paramEmailSubjTemplate",OdDbType.Text,webSchedReminder.EmailSubjTemplate);
			if(webSchedReminder.EmailSubj==null) {
				webSchedReminder.EmailSubj="";
			}
			OdSqlParameter paramEmailSubj = new OdSqlParameter("paramEmailSubj",OdDbType.Text,webSchedReminder.EmailSubj);
			if(webSchedReminder.EmailTextTemplate==null) {
				webSchedReminder.EmailTextTemplate="";
			}
			OdSqlParameter paramEmailTextTemplate = new OdSqlParameter("paramEmailTextTemplate",OdDbType.Text,webSchedReminder.EmailTextTemplate);
			if(webSchedReminder.EmailText==null) {
				webSchedReminder.EmailText="";
			}
			OdSqlParameter paramEmailText = new OdSqlParameter("paramEmailText",OdDbType.Text,webSchedReminder.EmailText);
			if(webSchedReminder.ResponseDescript==null) {
				webSchedReminder.ResponseDescript="";
			}
			OdSqlParameter paramResponseDescript = new OdSqlParameter("paramResponseDescript",OdDbType.Text,webSchedReminder.ResponseDescript);
			// The SET list is wrapped into the full statement only now, after the empty check, so
			// an empty list never reaches the database.
			command="UPDATE websched_reminder SET "+command
				+" WHERE WebSchedReminderNum = "+SOut.Long(webSchedReminder.WebSchedReminderNum);
			// All seven parameters are passed even when only some placeholders appear in the SET
			// list. True is returned once the command has been sent, whether or not a row with
			// that key existed.
			DataCore.NonQ(command,paramMsgTextToMobileTemplate,
				paramMsgTextToMobile,paramEmailSubjTemplate,paramEmailSubj
				,paramEmailTextTemplate,paramEmailText,paramResponseDescript);
			return true;
		}

		///<summary>Deletes one WebSchedReminder from the database.</summary>
		public static void Delete(long webSchedReminderNum){
			// Removes the row with that key; a key that matches no row deletes nothing, and no
			// error is raised by this method.
			string command="DELETE FROM websched_reminder "
				+"WHERE WebSchedReminderNum = "+SOut.Long(webSchedReminderNum);
			DataCore.NonQ(command);
		}
	}
}
