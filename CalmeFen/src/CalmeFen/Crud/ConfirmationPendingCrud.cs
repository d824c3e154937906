/*
 * Maps ConfirmationPending objects to and from rows of the confirmationpending table, and runs the
 * SQL that reads, inserts, updates and deletes them. Reads go through WeldaNex.DataCore.GetTable
 * and then TableToList, which turns each row into an object by looking up columns by name;
 * ListToTable does the reverse to build an in-memory DataTable. Writes build SQL text in which
 * numbers, flags, dates and three short strings are inlined through DataConnectionBase.SOut. Eight
 * longer text columns are instead sent as OdSqlParameter values, whose names must match the
 * placeholders in the command. The write methods replace null text fields on the passed object
 * with empty strings, and the two-argument Update writes only the columns whose values differ from
 * an older copy of the same row.
 */
using System.Collections.Generic;
using System.Data;
using WeldaNex;

namespace CalmeFen.Crud{
	/// <summary>
	/// Every member is static and the class holds no state, so each call stands alone and works
	/// only through DataCore and the SIn and SOut conversion helpers.
	/// </summary>
	public class ConfirmationPendingCrud {
		///<summary>Gets one ConfirmationPending from the db.</summary>
		public static CalmeFen.TableTypes.ConfirmationPending SelectOne(long confirmationPendingNum){
			// The key is inlined into the WHERE clause and only the first row is used. Unlike the
			// string overloads below, this overload runs its query whatever the RemotingRole is.
			List<CalmeFen.TableTypes.ConfirmationPending> list=TableToList(WeldaNex.DataCore.GetTable("SELECT * FROM confirmationpending "
				+"WHERE ConfirmationPendingNum = "+DataConnectionBase.SOut.Long(confirmationPendingNum)));
			// An unmatched key yields an empty list and so null, not an exception, which means
			// callers must check the result for null before using it.
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets one ConfirmationPending object from the database using a query.  Returns null if not found.</summary>
		public static CalmeFen.TableTypes.ConfirmationPending SelectOne(string command){
			// Raw SQL from the caller is refused when the process runs as a web client, and the
			// exception message carries the whole query text.
			if(WeldaNex.RemotingClient.RemotingRole == WeldaNex.RemotingRole.ClientWeb) {
				throw new System.ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query: "+command); 
			}
			List<CalmeFen.TableTypes.ConfirmationPending> list=TableToList(WeldaNex.DataCore.GetTable(command));
			// If the query returns several rows, only the first is kept and the rest are dropped
			// without notice, so the command itself decides which row wins, for example through
			// its ORDER BY.
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets a list of ConfirmationPending objects from the database using the command that is passed in.</summary>
		public static List<CalmeFen.TableTypes.ConfirmationPending> SelectMany(string command){
			if(WeldaNex.RemotingClient.RemotingRole == WeldaNex.RemotingRole.ClientWeb) {
				throw new System.ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query: "+command); 
			}
			// An empty result gives an empty list rather than null, unlike SelectOne.
			return TableToList(WeldaNex.DataCore.GetTable(command));
		}

		///<summary>Converts a list of objects into a DataTable.</summary>
		public static DataTable ListToTable(List<CalmeFen.TableTypes.ConfirmationPending> listConfirmationPendings,string tableName="") {
			// Null and empty names both fall back to the default, so passing an empty string gives
			// the same table name as leaving the argument out.
			if(string.IsNullOrEmpty(tableName)) {
				tableName="ConfirmationPending";
			}
			DataTable table=new DataTable(tableName);
			// Columns are added by name only, which makes them string columns, and the values
			// written below are the SOut forms, not the raw typed values. The order of these Add
			// calls must match the order of the object array in the loop, because Rows.Add places
			// each value by position.
			table.Columns.Add("ConfirmationPendingNum");
			table.Columns.Add("RegistrationKeyNum");
			table.Columns.Add("ClinicNum");
			table.Columns.Add("IsForSms");
			table.Columns.Add("IsForEmail");
			table.Columns.Add("ApptNum");
			table.Columns.Add("PhonePat");
			table.Columns.Add("DateTimeConfirmExpire");
			table.Columns.Add("SecondsFromEntryToExpire");
			table.Columns.Add("ShortGUID");
			table.Columns.Add("ConfirmCode");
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
			table.Columns.Add("GuidMessageToMobile");
			foreach(CalmeFen.TableTypes.ConfirmationPending confirmationPending in listConfirmationPendings) {
				// PhonePat and the text fields are stored as they are, while numbers, flags, dates
				// and the enum go through SOut first. RSVPStatus is cast to its underlying int, so
				// a status whose value is 2 lands in the row as the SOut form of 2.
				table.Rows.Add(new object[] {
					DataConnectionBase.SOut.Long(confirmationPending.ConfirmationPendingNum),
					DataConnectionBase.SOut.Long(confirmationPending.RegistrationKeyNum),
					DataConnectionBase.SOut.Long(confirmationPending.ClinicNum),
					DataConnectionBase.SOut.Bool(confirmationPending.IsForSms),
					DataConnectionBase.SOut.Bool(confirmationPending.IsForEmail),
					DataConnectionBase.SOut.Long(confirmationPending.ApptNum),
					              confirmationPending.PhonePat,
					DataConnectionBase.SOut.DateT(confirmationPending.DateTimeConfirmExpire),
					DataConnectionBase.SOut.Int(confirmationPending.SecondsFromEntryToExpire),
					              confirmationPending.ShortGUID,
					              confirmationPending.ConfirmCode,
					              confirmationPending.MsgTextToMobileTemplate,
					              confirmationPending.MsgTextToMobile,
					              confirmationPending.EmailSubjTemplate,
					              confirmationPending.EmailSubj,
					              confirmationPending.EmailTextTemplate,
					              confirmationPending.EmailText,
					DataConnectionBase.SOut.DateT(confirmationPending.DateTimeEntryHQ),
					DataConnectionBase.SOut.DateT(confirmationPending.DateTimeRSVP),
					DataConnectionBase.SOut.Int   ((int)confirmationPending.RSVPStatus),
					              confirmationPending.ResponseDescript,
					              confirmationPending.GuidMessageToMobile,
				});
			}
			return table;
		}

		///<summary>Converts a DataTable to a list of objects.</summary>
		public static List<CalmeFen.TableTypes.ConfirmationPending> TableToList(DataTable table) {
			// Each row becomes a new object, and an empty table gives an empty list.
			List<CalmeFen.TableTypes.ConfirmationPending> listConfirmationPendings=new List<CalmeFen.TableTypes.ConfirmationPending>();
			CalmeFen.TableTypes.ConfirmationPending confirmationPending;
			for (int i=0;i<table.Rows.Count;i++) {
				confirmationPending=new CalmeFen.TableTypes.ConfirmationPending();
				// Each cell is read by column name and turned into text with ToString before SIn
				// parses it. The table must therefore have every one of these columns, or the
				// DataRow indexer throws; a missing column is not treated as a default.
				confirmationPending.ConfirmationPendingNum= DataConnectionBase.SIn.Long  (table.Rows[i]["ConfirmationPendingNum"].ToString(),true);
				confirmationPending.RegistrationKeyNum    = DataConnectionBase.SIn.Long  (table.Rows[i]["RegistrationKeyNum"].ToString(),true);
				confirmationPending.ClinicNum             = DataConnectionBase.SIn.Long  (table.Rows[i]["ClinicNum"].ToString(),true);
				confirmationPending.IsForSms              = DataConnectionBase.SIn.Bool  (table.Rows[i]["IsForSms"].ToString());
				confirmationPending.IsForEmail            = DataConnectionBase.SIn.Bool  (table.Rows[i]["IsForEmail"].ToString());
				confirmationPending.ApptNum               = DataConnectionBase.SIn.Long  (table.Rows[i]["ApptNum"].ToString(),true);
				confirmationPending.PhonePat              = DataConnectionBase.SIn.String(table.Rows[i]["PhonePat"].ToString());
				confirmationPending.DateTimeConfirmExpire = DataConnectionBase.SIn.DateT (table.Rows[i]["DateTimeConfirmExpire"].ToString());
				confirmationPending.SecondsFromEntryToExpire= DataConnectionBase.SIn.Int   (table.Rows[i]["SecondsFromEntryToExpire"].ToString(),true);
				confirmationPending.ShortGUID             = DataConnectionBase.SIn.String(table.Rows[i]["ShortGUID"].ToString());
				confirmationPending.ConfirmCode           = DataConnectionBase.SIn.String(table.Rows[i]["ConfirmCode"].ToString());
				confirmationPending.MsgTextToMobileTemplate= DataConnectionBase.SIn.String(table.Rows[i]["MsgTextToMobileTemplate"].ToString());
				confirmationPending.MsgTextToMobile       = DataConnectionBase.SIn.String(table.Rows[i]["MsgTextToMobile"].ToString());
				confirmationPending.EmailSubjTemplate     = DataConnectionBase.SIn.String(table.Rows[i]["EmailSubjTemplate"].ToString());
				confirmationPending.EmailSubj             = DataConnectionBase.SIn.String(table.Rows[i]["EmailSubj"].ToString());
				confirmationPending.EmailTextTemplate     = DataConnectionBase.SIn.String(table.Rows[i]["EmailTextTemplate"].ToString());
				confirmationPending.EmailText             = DataConnectionBase.SIn.String(table.Rows[i]["EmailText"].ToString());
				confirmationPending.DateTimeEntryHQ       = DataConnectionBase.SIn.DateT (table.Rows[i]["DateTimeEntryHQ"].ToString());
				confirmationPending.DateTimeRSVP          = DataConnectionBase.SIn.DateT (table.Rows[i]["DateTimeRSVP"].ToString());
				// The stored integer is cast straight to RSVPStatusCodes. A C# enum cast accepts
				// any int, so a value with no named member still yields an object rather than an
				// error.
				confirmationPending.RSVPStatus            = (WeldaNex.RSVPStatusCodes)DataConnectionBase.SIn.Int   (table.Rows[i]["RSVPStatus"].ToString(),true);
				confirmationPending.ResponseDescript      = DataConnectionBase.SIn.String(table.Rows[i]["ResponseDescript"].ToString());
				confirmationPending.GuidMessageToMobile   = DataConnectionBase.SIn.String(table.Rows[i]["GuidMessageToMobile"].ToString());
				listConfirmationPendings.Add(confirmationPending);
			}
			return listConfirmationPendings;
		}

		///<summary>Inserts one ConfirmationPending into the database.  Returns the new priKey.</summary>
		public static long Insert(CalmeFen.TableTypes.ConfirmationPending confirmationPending){
			// Passes useExistingPK as false, so the key comes back from the database and is also
			// written into the object.
			return Insert(confirmationPending,false);
		}

		///<summary>Inserts one ConfirmationPending into the database.  Provides option to use the existing priKey.</summary>
		public static long Insert(CalmeFen.TableTypes.ConfirmationPending confirmationPending,bool useExistingPK){
			string command="INSERT INTO confirmationpending (";
			// The key column and its value are added under the same flag, which keeps the column
			// list and the VALUES list the same length and in the same order.
			if(useExistingPK){
				command+="ConfirmationPendingNum,";
			}
			command+="RegistrationKeyNum,ClinicNum,IsForSms,IsForEmail,ApptNum,PhonePat,DateTimeConfirmExpire,SecondsFromEntryToExpire,ShortGUID,ConfirmCode,MsgTextToMobileTemplate,MsgTextToMobile,EmailSubjTemplate,EmailSubj,EmailTextTemplate,EmailText,DateTimeEntryHQ,DateTimeRSVP,RSVPStatus,ResponseDescript,GuidMessageToMobile) VALUES(";
			if(useExistingPK){
				command+=DataConnectionBase.SOut.Long(confirmationPending.ConfirmationPendingNum)+",";
			}
			// Values follow the column list position by position, so adding or moving a column
			// means editing both strings in step. PhonePat, ShortGUID and ConfirmCode are inlined
			// between quotes after SOut.String, while the other text columns refer to the named
			// parameters built below. DateTimeEntryHQ is filled from DbHelper.Now() rather than
			// from the object, so whatever the caller set in that field is not stored.
			command+=
				     DataConnectionBase.SOut.Long(confirmationPending.RegistrationKeyNum)+","
				+    DataConnectionBase.SOut.Long(confirmationPending.ClinicNum)+","
				+    DataConnectionBase.SOut.Bool(confirmationPending.IsForSms)+","
				+    DataConnectionBase.SOut.Bool(confirmationPending.IsForEmail)+","
				+    DataConnectionBase.SOut.Long(confirmationPending.ApptNum)+","
				+"'"+DataConnectionBase.SOut.String(confirmationPending.PhonePat)+"',"
				+    DataConnectionBase.SOut.DateT(confirmationPending.DateTimeConfirmExpire)+","
				+    DataConnectionBase.SOut.Int(confirmationPending.SecondsFromEntryToExpire)+","
				+"'"+DataConnectionBase.SOut.String(confirmationPending.ShortGUID)+"',"
				+"'"+DataConnectionBase.SOut.String(confirmationPending.ConfirmCode)+"',"
				+DbHelper.ParamChar+"paramMsgTextToMobileTemplate,"
				+DbHelper.ParamChar+"paramMsgTextToMobile,"
				+DbHelper.ParamChar+"paramEmailSubjTemplate,"
				+DbHelper.ParamChar+"paramEmailSubj,"
				+DbHelper.ParamChar+"paramEmailTextTemplate,"
				+DbHelper.ParamChar+"paramEmailText,"
				+DbHelper.Now()+","
				+    DataConnectionBase.SOut.DateT(confirmationPending.DateTimeRSVP)+","
				+    DataConnectionBase.SOut.Int(((int)confirmationPending.RSVPStatus))+","
				+DbHelper.ParamChar+"paramResponseDescript,"
				+DbHelper.ParamChar+"paramGuidMessageToMobile)";
			// Null text fields are replaced with empty strings on the caller's own object before
			// each parameter is made, so after Insert these fields are never null. Each parameter
			// name must match its placeholder in the command exactly.
			if(confirmationPending.MsgTextToMobileTemplate==null) {
				confirmationPending.MsgTextToMobileTemplate="";
			}
			WeldaNex.OdSqlParameter paramMsgTextToMobileTemplate=new WeldaNex.OdSqlParameter("paramMsgTextToMobileTemplate",WeldaNex.OdDbType.Text,confirmationPending.MsgTextToMobileTemplate);
			if(confirmationPending.MsgTextToMobile==null) {
				confirmationPending.MsgTextToMobile="";
			}
			WeldaNex.OdSqlParameter paramMsgTextToMobile=new WeldaNex.OdSqlParameter("paramMsgTextToMobile",WeldaNex.OdDbType.Text,confirmationPending.MsgTextToMobile);
			if(confirmationPending.EmailSubjTemplate==null) {
				confirmationPending.EmailSubjTemplate="";
			}
			WeldaNex.OdSqlParameter paramEmailSubjTemplate=new WeldaNex.OdSqlParameter("paramEmailSubjTemplate",WeldaNex.OdDbType.Text,confirmationPending.EmailSubjTemplate);
			if(confirmationPending.EmailSubj==null) {
				confirmationPending.EmailSubj="";
			}
			WeldaNex.OdSqlParameter paramEmailSubj=new WeldaNex.OdSqlParameter("paramEmailSubj",WeldaNex.OdDbType.Text,confirmationPending.EmailSubj);
			if(confirmationPending.EmailTextTemplate==null) {
				confirmationPending.EmailTextTemplate="";
			}
			WeldaNex.OdSqlParameter paramEmailTextTemplate=new WeldaNex.OdSqlParameter("paramEmailTextTemplate",WeldaNex.OdDbType.Text,confirmationPending.EmailTextTemplate);
			if(confirmationPending.EmailText==null) {
				confirmationPending.EmailText="";
			}
			WeldaNex.OdSqlParameter paramEmailText=new WeldaNex.OdSqlParameter("paramEmailText",WeldaNex.OdDbType.Text,confirmationPending.EmailText);
			if(confirmationPending.ResponseDescript==null) {
				confirmationPending.ResponseDescript="";
			}
			WeldaNex.OdSqlParameter paramResponseDescript=new WeldaNex.OdSqlParameter("paramResponseDescript",WeldaNex.OdDbType.Text,confirmationPending.ResponseDescript);
			if(confirmationPending.GuidMessageToMobile==null) {
				confirmationPending.GuidMessageToMobile="";
			}
			WeldaNex.OdSqlParameter paramGuidMessageToMobile=new WeldaNex.OdSqlParameter("paramGuidMessageToMobile",WeldaNex.OdDbType.Text,confirmationPending.GuidMessageToMobile);
			// With an existing key the command already carries that key, so the result of NonQ is
			// not used and the object's own key is returned.
			if(useExistingPK) {
				WeldaNex.DataCore.NonQ(command,paramMsgTextToMobileTemplate,paramMsgTextToMobile,paramEmailSubjTemplate,paramEmailSubj,paramEmailTextTemplate,paramEmailText,paramResponseDescript,paramGuidMessageToMobile);
			} else {
				// Otherwise the value NonQ returns is written back into the object as its new key,
				// so the same object can be updated or deleted straight after.
				confirmationPending.ConfirmationPendingNum=WeldaNex.DataCore.NonQ(command,true,paramMsgTextToMobileTemplate,paramMsgTextToMobile,paramEmailSubjTemplate,paramEmailSubj,paramEmailTextTemplate,paramEmailText,paramResponseDescript,paramGuidMessageToMobile);
			}
			return confirmationPending.ConfirmationPendingNum;
		}

		///<summary>Updates one ConfirmationPending in the database.</summary>
		public static void Update(CalmeFen.TableTypes.ConfirmationPending confirmationPending){
			// Every column except the key and DateTimeEntryHQ is overwritten from the object, so
			// the stored entry time stays as Insert set it. The row is matched by
			// ConfirmationPendingNum, and this method does not check whether any row matched.
			string command="UPDATE confirmationpending SET "
				+"RegistrationKeyNum    =  "+DataConnectionBase.SOut.Long(confirmationPending.RegistrationKeyNum)+", "
				+"ClinicNum             =  "+DataConnectionBase.SOut.Long(confirmationPending.ClinicNum)+", "
				+"IsForSms              =  "+DataConnectionBase.SOut.Bool(confirmationPending.IsForSms)+", "
				+"IsForEmail            =  "+DataConnectionBase.SOut.Bool(confirmationPending.IsForEmail)+", "
				+"ApptNum               =  "+DataConnectionBase.SOut.Long(confirmationPending.ApptNum)+", "
				+"PhonePat              = '"+DataConnectionBase.SOut.String(confirmationPending.PhonePat)+"', "
				+"DateTimeConfirmExpire =  "+DataConnectionBase.SOut.DateT(confirmationPending.DateTimeConfirmExpire)+", "
				+"SecondsFromEntryToExpire=  "+DataConnectionBase.SOut.Int(confirmationPending.SecondsFromEntryToExpire)+", "
				+"ShortGUID             = '"+DataConnectionBase.SOut.String(confirmationPending.ShortGUID)+"', "
				+"ConfirmCode           = '"+DataConnectionBase.SOut.String(confirmationPending.ConfirmCode)+"', "
				+"MsgTextToMobileTemplate= "+DbHelper.ParamChar+"paramMsgTextToMobileTemplate, "
				+"MsgTextToMobile       = "+DbHelper.ParamChar+"paramMsgTextToMobile, "
				+"EmailSubjTemplate     = "+DbHelper.ParamChar+"paramEmailSubjTemplate, "
				+"EmailSubj             = "+DbHelper.ParamChar+"paramEmailSubj, "
				+"EmailTextTemplate     = "+DbHelper.ParamChar+"paramEmailTextTemplate, "
				+"EmailText             = "+DbHelper.ParamChar+"paramEmailText, "
				+"DateTimeRSVP          =  "+DataConnectionBase.SOut.DateT(confirmationPending.DateTimeRSVP)+", "
				+"RSVPStatus            =  "+DataConnectionBase.SOut.Int   ((int)confirmationPending.RSVPStatus)+", "
				+"ResponseDescript      = "+DbHelper.ParamChar+"paramResponseDescript, "
				+"GuidMessageToMobile   = "+DbHelper.ParamChar+"paramGuidMessageToMobile "
				+"WHERE ConfirmationPendingNum = "+DataConnectionBase.SOut.Long(confirmationPending.ConfirmationPendingNum);
			// This is the same null-to-empty step as in Insert, and it again changes the passed
			// object.
			if(confirmationPending.MsgTextToMobileTemplate==null) {
				confirmationPending.MsgTextToMobileTemplate="";
			}
			WeldaNex.OdSqlParameter paramMsgTextToMobileTemplate=new WeldaNex.OdSqlParameter("paramMsgTextToMobileTemplate",WeldaNex.OdDbType.Text,confirmationPending.MsgTextToMobileTemplate);
			if(confirmationPending.MsgTextToMobile==null) {
				confirmationPending.MsgTextToMobile="";
			}
			WeldaNex.OdSqlParameter paramMsgTextToMobile=new WeldaNex.OdSqlParameter("paramMsgTextToMobile",WeldaNex.OdDbType.Text,confirmationPending.MsgTextToMobile);
			if(confirmationPending.EmailSubjTemplate==null) {
				confirmationPending.EmailSubjTemplate="";
			}
			WeldaNex.OdSqlParameter paramEmailSubjTemplate=new WeldaNex.OdSqlParameter("paramEmailSubjTemplate",WeldaNex.OdDbType.Text,confirmationPending.EmailSubjTemplate);
			if(confirmationPending.EmailSubj==null) {
				confirmationPending.EmailSubj="";
			}
			WeldaNex.OdSqlParameter paramEmailSubj=new WeldaNex.OdSqlParameter("paramEmailSubj",WeldaNex.OdDbType.Text,confirmationPending.EmailSubj);
			if(confirmationPending.EmailTextTemplate==null) {
				confirmationPending.EmailTextTemplate="";
			}
			WeldaNex.OdSqlParameter paramEmailTextTemplate=new WeldaNex.OdSqlParameter("paramEmailTextTemplate",WeldaNex.OdDbType.Text,confirmationPending.EmailTextTemplate);
			if(confirmationPending.EmailText==null) {
				confirmationPending.EmailText="";
			}
			WeldaNex.OdSqlParameter paramEmailText=new WeldaNex.OdSqlParameter("paramEmailText",WeldaNex.OdDbType.Text,confirmationPending.EmailText);
			if(confirmationPending.ResponseDescript==null) {
				confirmationPending.ResponseDescript="";
			}
			WeldaNex.OdSqlParameter paramResponseDescript=new WeldaNex.OdSqlParameter("paramResponseDescript",WeldaNex.OdDbType.Text,confirmationPending.ResponseDescript);
			if(confirmationPending.GuidMessageToMobile==null) {
				confirmationPending.GuidMessageToMobile="";
			}
			WeldaNex.OdSqlParameter paramGuidMessageToMobile=new WeldaNex.OdSqlParameter("paramGuidMessageToMobile",WeldaNex.OdDbType.Text,confirmationPending.GuidMessageToMobile);
			// All eight parameters are passed, one for each placeholder in the SET list.
			WeldaNex.DataCore.NonQ(command,paramMsgTextToMobileTemplate,paramMsgTextToMobile,paramEmailSubjTemplate,paramEmailSubj,paramEmailTextTemplate,paramEmailText,paramResponseDescript,paramGuidMessageToMobile);
		}

		///<summary>Updates one ConfirmationPending in the database.  Uses an old object to compare to, and only alters changed fields.  This prevents collisions and concurrency problems in heavily used tables.  Returns true if an update occurred.</summary>
		public static bool Update(CalmeFen.TableTypes.ConfirmationPending confirmationPending,CalmeFen.TableTypes.ConfirmationPending oldConfirmationPending){
			// The SET list is built from field-by-field comparisons with the old copy. A comma is
			// placed before each piece except the first, so if only RegistrationKeyNum and
			// ClinicNum changed, the list is those two assignments joined by one comma.
			string command="";
			if(confirmationPending.RegistrationKeyNum != oldConfirmationPending.RegistrationKeyNum) {
				if(command!="") { command+=",";}
				command+="RegistrationKeyNum = "+DataConnectionBase.SOut.Long(confirmationPending.RegistrationKeyNum)+"";
			}
			if(confirmationPending.ClinicNum != oldConfirmationPending.ClinicNum) {
				if(command!="") { command+=",";}
				command+="ClinicNum = "+DataConnectionBase.SOut.Long(confirmationPending.ClinicNum)+"";
			}
			if(confirmationPending.IsForSms != oldConfirmationPending.IsForSms) {
				if(command!="") { command+=",";}
				command+="IsForSms = "+DataConnectionBase.SOut.Bool(confirmationPending.IsForSms)+"";
			}
			if(confirmationPending.IsForEmail != oldConfirmationPending.IsForEmail) {
				if(command!="") { command+=",";}
				command+="IsForEmail = "+DataConnectionBase.SOut.Bool(confirmationPending.IsForEmail)+"";
			}
			if(confirmationPending.ApptNum != oldConfirmationPending.ApptNum) {
				if(command!="") { command+=",";}
				command+="ApptNum = "+DataConnectionBase.SOut.Long(confirmationPending.ApptNum)+"";
			}
			// String fields are compared with C# string equality, which compares by value, so only
			// a real change of text adds the column; a null against an empty string counts as a
			// change.
			if(confirmationPending.PhonePat != oldConfirmationPending.PhonePat) {
				if(command!="") { command+=",";}
				command+="PhonePat = '"+DataConnectionBase.SOut.String(confirmationPending.PhonePat)+"'";
			}
			// DateTime values are compared by their full tick count, so any difference at all,
			// however small, adds the column.
			if(confirmationPending.DateTimeConfirmExpire != oldConfirmationPending.DateTimeConfirmExpire) {
				if(command!="") { command+=",";}
				command+="DateTimeConfirmExpire = "+DataConnectionBase.SOut.DateT(confirmationPending.DateTimeConfirmExpire)+"";
			}
			if(confirmationPending.SecondsFromEntryToExpire != oldConfirmationPending.SecondsFromEntryToExpire) {
				if(command!="") { command+=",";}
				command+="SecondsFromEntryToExpire = "+DataConnectionBase.SOut.Int(confirmationPending.SecondsFromEntryToExpire)+"";
			}
			if(confirmationPending.ShortGUID != oldConfirmationPending.ShortGUID) {
				if(command!="") { command+=",";}
				command+="ShortGUID = '"+DataConnectionBase.SOut.String(confirmationPending.ShortGUID)+"'";
			}
			if(confirmationPending.ConfirmCode != oldConfirmationPending.ConfirmCode) {
				if(command!="") { command+=",";}
				command+="ConfirmCode = '"+DataConnectionBase.SOut.String(confirmationPending.ConfirmCode)+"'";
			}
			// Text columns sent as parameters are compared before the null-to-empty step below. If
			// the new value is null and the old one is empty, they differ, the column is included,
			// and it is written as an empty string.
			if(confirmationPending.MsgTextToMobileTemplate != oldConfirmationPending.MsgTextToMobileTemplate) {
				if(command!="") { command+=",";}
				command+="MsgTextToMobileTemplate = "+DbHelper.ParamChar+"paramMsgTextToMobileTemplate";
			}
			if(confirmationPending.MsgTextToMobile != oldConfirmationPending.MsgTextToMobile) {
				if(command!="") { command+=",";}
				command+="MsgTextToMobile = "+DbHelper.ParamChar+"paramMsgTextToMobile";
			}
			if(confirmationPending.EmailSubjTemplate != oldConfirmationPending.EmailSubjTemplate) {
				if(command!="") { command+=",";}
				command+="EmailSubjTemplate = "+DbHelper.ParamChar+"paramEmailSubjTemplate";
			}
			if(confirmationPending.EmailSubj != oldConfirmationPending.EmailSubj) {
				if(command!="") { command+=",";}
				command+="EmailSubj = "+DbHelper.ParamChar+"paramEmailSubj";
			}
			if(confirmationPending.EmailTextTemplate != oldConfirmationPending.EmailTextTemplate) {
				if(command!="") { command+=",";}
				command+="EmailTextTemplate = "+DbHelper.ParamChar+"paramEmailTextTemplate";
			}
			if(confirmationPending.EmailText != oldConfirmationPending.EmailText) {
				if(command!="") { command+=",";}
				command+="EmailText = "+DbHelper.ParamChar+"paramEmailText";
			}
			// DateTimeEntryHQ is never compared here, so this method, like the full Update, never
			// changes it.
			if(confirmationPending.DateTimeRSVP != oldConfirmationPending.DateTimeRSVP) {
				if(command!="") { command+=",";}
				command+="DateTimeRSVP = "+DataConnectionBase.SOut.DateT(confirmationPending.DateTimeRSVP)+"";
			}
			if(confirmationPending.RSVPStatus != oldConfirmationPending.RSVPStatus) {
				if(command!="") { command+=",";}
				command+="RSVPStatus = "+DataConnectionBase.SOut.Int   ((int)confirmationPending.RSVPStatus)+"";
			}
			if(confirmationPending.ResponseDescript != oldConfirmationPending.ResponseDescript) {
				if(command!="") { command+=",";}
				command+="ResponseDescript = "+DbHelper.ParamChar+"paramResponseDescript";
			}
			if(confirmationPending.GuidMessageToMobile != oldConfirmationPending.GuidMessageToMobile) {
				if(command!="") { command+=",";}
				command+="GuidMessageToMobile = "+DbHelper.ParamChar+"paramGuidMessageToMobile";
			}
			// When no field differs, no SQL is sent and false is returned, so an unchanged object
			// costs no database call.
			if(command=="") {
				return false;
			}
			// All eight parameters are built and passed even when the SET list names only some of
			// them.
			if(confirmationPending.MsgTextToMobileTemplate==null) {
				confirmationPending.MsgTextToMobileTemplate="";
			}
			WeldaNex.OdSqlParameter paramMsgTextToMobileTemplate=new WeldaNex.OdSqlParameter("paramMsgTextToMobileTemplate",WeldaNex.OdDbType.Text,confirmationPending.MsgTextToMobileTemplate);
			if(confirmationPending.MsgTextToMobile==null) {
				confirmationPending.MsgTextToMobile="";
			}
			WeldaNex.OdSqlParameter paramMsgTextToMobile=new WeldaNex.OdSqlParameter("paramMsgTextToMobile",WeldaNex.OdDbType.Text,confirmationPending.MsgTextToMobile);
			if(confirmationPending.EmailSubjTemplate==null) {
				confirmationPending.EmailSubjTemplate="";
			}
			WeldaNex.OdSqlParameter paramEmailSubjTemplate=new WeldaNex.OdSqlParameter("paramEmailSubjTemplate",WeldaNex.OdDbType.Text,confirmationPending.EmailSubjTemplate);
			if(confirmationPending.EmailSubj==null) {
				confirmationPending.EmailSubj="";
			}
			WeldaNex.OdSqlParameter paramEmailSubj=new WeldaNex.OdSqlParameter("paramEmailSubj",WeldaNex.OdDbType.Text,confirmationPending.EmailSubj);
			if(confirmationPending.EmailTextTemplate==null) {
				confirmationPending.EmailTextTemplate="";
			}
			WeldaNex.OdSqlParameter paramEmailTextTemplate=new WeldaNex.OdSqlParameter("paramEmailTextTemplate",WeldaNex.OdDbType.Text,confirmationPending.EmailTextTemplate);
			if(confirmationPending.EmailText==null) {
				confirmationPending.EmailText="";
			}
			WeldaNex.OdSqlParameter paramEmailText=new WeldaNex.OdSqlParameter("paramEmailText",WeldaNex.OdDbType.Text,confirmationPending.EmailText);
			if(confirmationPending.ResponseDescript==null) {
				confirmationPending.ResponseDescript="";
			}
			WeldaNex.OdSqlParameter paramResponseDescript=new WeldaNex.OdSqlParameter("paramResponseDescript",WeldaNex.OdDbType.Text,confirmationPending.ResponseDescript);
			if(confirmationPending.GuidMessageToMobile==null) {
				confirmationPending.GuidMessageToMobile="";
			}
			WeldaNex.OdSqlParameter paramGuidMessageToMobile=new WeldaNex.OdSqlParameter("paramGuidMessageToMobile",WeldaNex.OdDbType.Text,confirmationPending.GuidMessageToMobile);
			// The WHERE clause uses the new object's key and never reads the old object's key, so
			// both objects are taken to describe the same row.
			command="UPDATE confirmationpending SET "+command
				+" WHERE ConfirmationPendingNum = "+DataConnectionBase.SOut.Long(confirmationPending.ConfirmationPendingNum);
			WeldaNex.DataCore.NonQ(command,paramMsgTextToMobileTemplate,paramMsgTextToMobile,paramEmailSubjTemplate,paramEmailSubj,paramEmailTextTemplate,paramEmailText,paramResponseDescript,paramGuidMessageToMobile);
			// The true result comes from the SET list being non-empty, not from any count of rows
			// changed.
			return true;
		}

		///<summary>Deletes one ConfirmationPending from the database.</summary>
		public static void Delete(long confirmationPendingNum){
			// The row is deleted by key only, and this method does not check whether any row was
			// removed.
			string command="DELETE FROM confirmationpending "
				+"WHERE ConfirmationPendingNum = "+DataConnectionBase.SOut.Long(confirmationPendingNum);
			WeldaNex.DataCore.NonQ(command);
		}

	}
}
