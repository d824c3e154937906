/*
 * Maps ConfirmationArchive objects to and from rows of the confirmationarchive table. The select
 * methods run a query through DataCore.GetTable and turn the result into objects with TableToList,
 * and ListToTable does the reverse, turning objects into an in-memory DataTable. Insert and both
 * Update overloads build SQL text by concatenation. Ten long text columns are not spliced into
 * that text but bound as named OdSqlParameter values. Sync compares a desired list with a list
 * read from the database by primary key and then calls Insert, Update and Delete. All members are
 * static and keep no state between calls.
 */
namespace CalmeFen.Crud{
	using System;
	using System.Data;
	using System.Collections.Generic;
	using DataConnectionBase;
	using WeldaNex;
	using WeldaNex.Crud;
	using CalmeFen.TableTypes;

	/// <summary>
	/// Static CRUD helper; every method works on the single table confirmationarchive and
	/// identifies rows only by the ConfirmationArchiveNum column.
	/// </summary>
	public class ConfirmationArchiveCrud {
		///<summary>Gets one ConfirmationArchive object from the database using the primary key.  Returns null if not found.</summary>
		public static CalmeFen.TableTypes.ConfirmationArchive SelectOne(long confirmationArchiveNum){
			// The key is formatted by SOut.Long and concatenated straight into the WHERE clause,
			// so no parameter objects are used for this lookup.
			string command="SELECT * FROM confirmationarchive "
				+"WHERE ConfirmationArchiveNum = "+SOut.Long(confirmationArchiveNum);
			// The whole result table goes through TableToList, so each returned object has every
			// column read back, not only the key.
			List<ConfirmationArchive> list=TableToList(DataCore.GetTable(command));
			// No matching row gives an empty list and therefore a null result; callers must check
			// for null before using the object.
			if(list.Count==0) {
				return null;
			}
			// If more than one row came back, only the first in the order the database returned is
			// used and the rest are dropped.
			return list[0];
		}

		///<summary>Gets one ConfirmationArchive object from the database using a query.</summary>
		public static ConfirmationArchive SelectOne(string command){
			// Unlike the key-based overload above, this one refuses raw SQL when the remoting role
			// is ClientWeb, throwing before any query is sent; the message includes the full
			// command text.
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly: "+command);
			}
			// The caller's command must return columns named as TableToList expects, because every
			// column is read by name; a missing column makes the row lookup throw.
			List<ConfirmationArchive> list=TableToList(DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets a list of ConfirmationArchive objects from the database using a query.</summary>
		public static List<ConfirmationArchive> SelectMany(string command){
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly: "+command);
			}
			// Same ClientWeb guard as SelectOne(string); an empty result gives an empty list,
			// never null.
			return TableToList(DataCore.GetTable(command));
		}

		///<summary>Converts a list of ConfirmationArchive into a DataTable.</summary>
		public static DataTable ListToTable(List<ConfirmationArchive> listConfirmationArchives,string tableName="") {
			// Null or empty both fall back to the default table name, so passing "" and passing
			// nothing behave the same.
			if(string.IsNullOrEmpty(tableName)) {
				tableName="ConfirmationArchive";
			}
			// Columns are added by name only, so each one takes the DataTable default type of
			// string; the values below are the formatted outputs of SOut or raw strings.
			DataTable table=new DataTable(tableName);
			// The order of these Columns.Add calls must match the order of values in the object
			// array below; Rows.Add fills columns by position, so reordering one side without the
			// other would put values under the wrong headings.
			table.Columns.Add("ConfirmationArchiveNum");
			table.Columns.Add("DateTimeArchive");
			table.Columns.Add("ConfirmationTerminatedNum");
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
			table.Columns.Add("DateTimePendingEntryHQ");
			table.Columns.Add("DateTimeRSVP");
			table.Columns.Add("RSVPStatus");
			table.Columns.Add("ResponseDescript");
			table.Columns.Add("GuidMessageToMobile");
			table.Columns.Add("EmailSubjTemplate");
			table.Columns.Add("EmailSubj");
			table.Columns.Add("EmailTextTemplate");
			table.Columns.Add("EmailText");
			table.Columns.Add("GuidMessageFromMobile");
			table.Columns.Add("DateTimeTerminatedEntryHQ");
			table.Columns.Add("MsgTextFromMobile");
			table.Columns.Add("RegistrationKeyNum");
			table.Columns.Add("DateTimeTransmit");
			table.Columns.Add("DateTimeExpired");
			// An empty input list still yields a table with all columns and zero rows.
			foreach(ConfirmationArchive confirmationArchive in listConfirmationArchives) {
				// Numbers, booleans and dates pass through SOut formatters, and RSVPStatus is
				// stored as its integer value. The plain text fields are placed as they are, so a
				// null string there becomes a null cell.
				table.Rows.Add(new object[] {
					SOut.Long  (confirmationArchive.ConfirmationArchiveNum),
					SOut.DateT (confirmationArchive.DateTimeArchive),
					SOut.Long  (confirmationArchive.ConfirmationTerminatedNum),
					SOut.Long  (confirmationArchive.ClinicNum),
					SOut.Bool  (confirmationArchive.IsForSms),
					SOut.Bool  (confirmationArchive.IsForEmail),
					SOut.Long  (confirmationArchive.ApptNum),
					            confirmationArchive.PhonePat,
					SOut.DateT (confirmationArchive.DateTimeConfirmExpire),
					SOut.Int   (confirmationArchive.SecondsFromEntryToExpire),
					            confirmationArchive.ShortGUID,
					            confirmationArchive.ConfirmCode,
					            confirmationArchive.MsgTextToMobileTemplate,
					            confirmationArchive.MsgTextToMobile,
					SOut.DateT (confirmationArchive.DateTimePendingEntryHQ),
					SOut.DateT (confirmationArchive.DateTimeRSVP),
					SOut.Int   ((int)confirmationArchive.RSVPStatus),
					            confirmationArchive.ResponseDescript,
					            confirmationArchive.GuidMessageToMobile,
					            confirmationArchive.EmailSubjTemplate,
					            confirmationArchive.EmailSubj,
					            confirmationArchive.EmailTextTemplate,
					            confirmationArchive.EmailText,
					            confirmationArchive.GuidMessageFromMobile,
					SOut.DateT (confirmationArchive.DateTimeTerminatedEntryHQ),
					            confirmationArchive.MsgTextFromMobile,
					SOut.Long  (confirmationArchive.RegistrationKeyNum),
					SOut.DateT (confirmationArchive.DateTimeTransmit),
					SOut.DateT (confirmationArchive.DateTimeExpired),
				});
			}
			// The returned table is detached from the database; changing it does not write
			// anything back.
			return table;
		}

		///<summary>Converts a DataTable to a list of objects.</summary>
		public static List<ConfirmationArchive> TableToList(DataTable table){
			// An empty table gives an empty list, so SelectOne's Count check is how it detects
			// "not found".
			List<ConfirmationArchive> retVal=new List<ConfirmationArchive>();
			ConfirmationArchive confirmationArchive;
			// One new object is built per row, in row order, so the list keeps the order the query
			// returned.
			for(int i=0;i<table.Rows.Count;i++) {
				confirmationArchive=new ConfirmationArchive();
				// Every field is read by column name after ToString() on the cell, then parsed by
				// the matching SIn function; the column names here must match those in the SELECT
				// results and in ListToTable.
				confirmationArchive.ConfirmationArchiveNum           = SIn.Long  (table.Rows[i]["ConfirmationArchiveNum"].ToString(),true);
				confirmationArchive.DateTimeArchive                  = SIn.DateT (table.Rows[i]["DateTimeArchive"].ToString());
				confirmationArchive.ConfirmationTerminatedNum        = SIn.Long  (table.Rows[i]["ConfirmationTerminatedNum"].ToString(),true);
				confirmationArchive.ClinicNum                        = SIn.Long  (table.Rows[i]["ClinicNum"].ToString(),true);
				// Booleans come back through SIn.Bool from the cell's string form, the inverse of
				// the SOut.Bool used when writing.
				confirmationArchive.IsForSms                         = SIn.Bool  (table.Rows[i]["IsForSms"].ToString());
				confirmationArchive.IsForEmail                       = SIn.Bool  (table.Rows[i]["IsForEmail"].ToString());
				confirmationArchive.ApptNum                          = SIn.Long  (table.Rows[i]["ApptNum"].ToString(),true);
				confirmationArchive.PhonePat                         = SIn.String(table.Rows[i]["PhonePat"].ToString());
				confirmationArchive.DateTimeConfirmExpire            = SIn.DateT (table.Rows[i]["DateTimeConfirmExpire"].ToString());
				confirmationArchive.SecondsFromEntryToExpire         = SIn.Int   (table.Rows[i]["SecondsFromEntryToExpire"].ToString(),true);
				confirmationArchive.ShortGUID                        = SIn.String(table.Rows[i]["ShortGUID"].ToString());
				confirmationArchive.ConfirmCode                      = SIn.String(table.Rows[i]["ConfirmCode"].ToString());
				confirmationArchive.MsgTextToMobileTemplate          = SIn.String(table.Rows[i]["MsgTextToMobileTemplate"].ToString());
				confirmationArchive.MsgTextToMobile                  = SIn.String(table.Rows[i]["MsgTextToMobile"].ToString());
				confirmationArchive.DateTimePendingEntryHQ           = SIn.DateT (table.Rows[i]["DateTimePendingEntryHQ"].ToString());
				confirmationArchive.DateTimeRSVP                     = SIn.DateT (table.Rows[i]["DateTimeRSVP"].ToString());
				// The integer is cast straight to RSVPStatusCodes; C# allows any int in an enum
				// cast, so an unlisted number from the table is kept as-is rather than rejected.
				confirmationArchive.RSVPStatus          = (WeldaNex.RSVPStatusCodes)SIn.Int(table.Rows[i]["RSVPStatus"].ToString(),true);
				confirmationArchive.ResponseDescript                 = SIn.String(table.Rows[i]["ResponseDescript"].ToString());
				confirmationArchive.GuidMessageToMobile              = SIn.String(table.Rows[i]["GuidMessageToMobile"].ToString());
				confirmationArchive.EmailSubjTemplate                = SIn.String(table.Rows[i]["EmailSubjTemplate"].ToString());
				confirmationArchive.EmailSubj                        = SIn.String(table.Rows[i]["EmailSubj"].ToString());
				confirmationArchive.EmailTextTemplate                = SIn.String(table.Rows[i]["EmailTextTemplate"].ToString());
				confirmationArchive.EmailText                        = SIn.String(table.Rows[i]["EmailText"].ToString());
				confirmationArchive.GuidMessageFromMobile            = SIn.String(table.Rows[i]["GuidMessageFromMobile"].ToString());
				confirmationArchive.DateTimeTerminatedEntryHQ        = SIn.DateT (table.Rows[i]["DateTimeTerminatedEntryHQ"].ToString());
				confirmationArchive.MsgTextFromMobile                = SIn.String(table.Rows[i]["MsgTextFromMobile"].ToString());
				confirmationArchive.RegistrationKeyNum               = SIn.Long  (table.Rows[i]["RegistrationKeyNum"].ToString(),true);
				confirmationArchive.DateTimeTransmit                 = SIn.DateT (table.Rows[i]["DateTimeTransmit"].ToString());
				confirmationArchive.DateTimeExpired                  = SIn.DateT (table.Rows[i]["DateTimeExpired"].ToString());
				// Objects are added only after all fields are filled, so a parsing exception
				// partway through a row leaves that row out of the list.
				retVal.Add(confirmationArchive);
			}
			return retVal;
		}

		///<summary>Inserts one ConfirmationArchive into the database.  Returns the new priKey.</summary>
		public static long Insert(CalmeFen.TableTypes.ConfirmationArchive confirmationArchive){
			// Short form that always lets the database assign the key; the object's own
			// ConfirmationArchiveNum is ignored and then overwritten with the new key.
			return Insert(confirmationArchive,false);
		}

		///<summary>Inserts one ConfirmationArchive into the database.  Provides option to use the existing priKey.</summary>
		public static long Insert(CalmeFen.TableTypes.ConfirmationArchive confirmationArchive,bool useExistingPK){
			// The column list and the VALUES list are built in parallel and must stay in the same
			// order and count: 28 columns, plus the key column in front when useExistingPK is
			// true.
			string command="INSERT INTO confirmationarchive (";
			// With useExistingPK the caller's key is written as given, so the caller must make
			// sure it does not collide with an existing row.
			if(useExistingPK) {
				command+="ConfirmationArchiveNum,";
			}
			// DateTimeArchive and DateTimeTerminatedEntryHQ are listed here, but the values for
			// them below come from DbHelper.Now(), not from the object.
			command+="DateTimeArchive,ConfirmationTerminatedNum,ClinicNum,IsForSms,IsForEmail,ApptNum,PhonePat,DateTimeConfirmExpire,SecondsFromEntryToExpire,ShortGUID,ConfirmCode,MsgTextToMobileTemplate,MsgTextToMobile"
				+",DateTimePendingEntryHQ,DateTimeRSVP,RSVPStatus,ResponseDescript,GuidMessageToMobile,EmailSubjTemplate,EmailSubj,EmailTextTemplate,EmailText,GuidMessageFromMobile,DateTimeTerminatedEntryHQ,MsgTextFromMobile"
				+",RegistrationKeyNum,DateTimeTransmit,DateTimeExpired) VALUES(";
			// Key value goes first so it lines up with the key column added to the column list
			// above.
			if(useExistingPK) {
				command+=SOut.Long(confirmationArchive.ConfirmationArchiveNum)+",";
			}
			// Short text fields PhonePat, ShortGUID and ConfirmCode are wrapped in single quotes
			// around SOut.String output. The ten longer text fields appear only as placeholders
			// named with DbHelper.ParamChar plus the parameter name, and their values are bound
			// below.
			command+=
				     DbHelper.Now()+","
				+SOut.Long  (confirmationArchive.ConfirmationTerminatedNum)+","
				+SOut.Long  (confirmationArchive.ClinicNum)+","
				+SOut.Bool  (confirmationArchive.IsForSms)+","
				+SOut.Bool  (confirmationArchive.IsForEmail)+","
				+SOut.Long  (confirmationArchive.ApptNum)+","
				+"'"+SOut.String(confirmationArchive.PhonePat)+"',"
				+SOut.DateT (confirmationArchive.DateTimeConfirmExpire)+","
				+SOut.Int   (confirmationArchive.SecondsFromEntryToExpire)+","
				+"'"+SOut.String(confirmationArchive.ShortGUID)+"',"
				+"'"+SOut.String(confirmationArchive.ConfirmCode)+"',"
				+DbHelper.ParamChar+"paramMsgTextToMobileTemplate,"
				+DbHelper.ParamChar+"paramMsgTextToMobile,"
				+SOut.DateT (confirmationArchive.DateTimePendingEntryHQ)+","
				+SOut.DateT (confirmationArchive.DateTimeRSVP)+","
				+SOut.Int   ((int)confirmationArchive.RSVPStatus)+","
				+DbHelper.ParamChar+"paramResponseDescript,"
				+DbHelper.ParamChar+"paramGuidMessageToMobile,"
				+DbHelper.ParamChar+"paramEmailSubjTemplate,"
				+DbHelper.ParamChar+"paramEmailSubj,"
				+DbHelper.ParamChar+"paramEmailTextTemplate,"
				+DbHelper.ParamChar+"paramEmailText,"
				+DbHelper.ParamChar+"paramGuidMessageFromMobile,"
				+DbHelper.Now()+","
				+DbHelper.ParamChar+"paramMsgTextFromMobile,"
				+SOut.Long  (confirmationArchive.RegistrationKeyNum)+","
				+SOut.DateT (confirmationArchive.DateTimeTransmit)+","
				+SOut.DateT (confirmationArchive.DateTimeExpired)+")";
			// Each null text field is replaced by "" on the caller's object before its parameter
			// is built, so after Insert those properties are never null; this changes the passed
			// object, not a copy.
			if(confirmationArchive.MsgTextToMobileTemplate==null) {
				confirmationArchive.MsgTextToMobileTemplate="";
			}
			// Every placeholder name in the command must match the name given to its
			// OdSqlParameter here, and all ten parameters are passed to NonQ; a renamed
			// placeholder without a matching parameter leaves it unbound.
			OdSqlParameter paramMsgTextToMobileTemplate=new OdSqlParameter("paramMsgTextToMobileTemplate",OdDbType.Text,confirmationArchive.MsgTextToMobileTemplate);
			if(confirmationArchive.MsgTextToMobile==null) {
				confirmationArchive.MsgTextToMobile="";
			}
			OdSqlParameter paramMsgTextToMobile=new OdSqlParameter("paramMsgTextToMobile",OdDbType.Text,confirmationArchive.MsgTextToMobile);
			if(confirmationArchive.ResponseDescript==null) {
				confirmationArchive.ResponseDescript="";
			}
			OdSqlParameter paramResponseDescript=new OdSqlParameter("paramResponseDescript",OdDbType.Text,confirmationArchive.ResponseDescript);
			if(confirmationArchive.GuidMessageToMobile==null) {
				confirmationArchive.GuidMessageToMobile="";
			}
			OdSqlParameter paramGuidMessageToMobile=new OdSqlParameter("paramGuidMessageToMobile",OdDbType.Text,confirmationArchive.GuidMessageToMobile);
			if(confirmationArchive.EmailSubjTemplate==null) {
				confirmationArchive.EmailSubjTemplate="";
			}
			OdSqlParameter paramEmailSubjTemplate=new OdSqlParameter("paramEmailSubjTemplate",OdDbType.Text,confirmationArchive.EmailSubjTemplate);
			if(confirmationArchive.EmailSubj==null) {
				confirmationArchive.EmailSubj="";
			}
			OdSqlParameter paramEmailSubj=new OdSqlParameter("paramEmailSubj",OdDbType.Text,confirmationArchive.EmailSubj);
			if(confirmationArchive.EmailTextTemplate==null) {
				confirmationArchive.EmailTextTemplate="";
			}
			OdSqlParameter paramEmailTextTemplate=new OdSqlParameter("paramEmailTextTemplate",OdDbType.Text,confirmationArchive.EmailTextTemplate);
			if(confirmationArchive.EmailText==null) {
				confirmationArchive.EmailText="";
			}
			OdSqlParameter paramEmailText=new OdSqlParameter("paramEmailText",OdDbType.Text,confirmationArchive.EmailText);
			if(confirmationArchive.GuidMessageFromMobile==null) {
				confirmationArchive.GuidMessageFromMobile="";
			}
			OdSqlParameter paramGuidMessageFromMobile=new OdSqlParameter("paramGuidMessageFromMobile",OdDbType.Text,confirmationArchive.GuidMessageFromMobile);
			if(confirmationArchive.MsgTextFromMobile==null) {
				confirmationArchive.MsgTextFromMobile="";
			}
			OdSqlParameter paramMsgTextFromMobile=new OdSqlParameter("paramMsgTextFromMobile",OdDbType.Text,confirmationArchive.MsgTextFromMobile);
			// With a caller-supplied key there is no new key to read back, so the plain NonQ
			// overload is used and the object keeps the key it already had.
			if(useExistingPK) {
				DataCore.NonQ(command,paramMsgTextToMobileTemplate,paramMsgTextToMobile,paramResponseDescript,paramGuidMessageToMobile,paramEmailSubjTemplate,paramEmailSubj,paramEmailTextTemplate,paramEmailText,paramGuidMessageFromMobile,paramMsgTextFromMobile);
			}
			else {
				// Here NonQ is called with the extra true argument and its return value is stored
				// as the object's key; Sync relies on this so inserted objects carry their new
				// keys afterwards.
				confirmationArchive.ConfirmationArchiveNum=DataCore.NonQ(command,true,paramMsgTextToMobileTemplate,paramMsgTextToMobile,paramResponseDescript,paramGuidMessageToMobile,paramEmailSubjTemplate,paramEmailSubj,paramEmailTextTemplate,paramEmailText,paramGuidMessageFromMobile,paramMsgTextFromMobile);
			}
			// Returns whichever key the row now has: the caller's key when useExistingPK is true,
			// otherwise the one just assigned.
			return confirmationArchive.ConfirmationArchiveNum;
		}

		///<summary>Updates one ConfirmationArchive in the database.</summary>
		public static void Update(CalmeFen.TableTypes.ConfirmationArchive confirmationArchive){
			// Full update: every column except the key, DateTimeArchive and
			// DateTimeTerminatedEntryHQ is rewritten, whether or not it changed. Those two
			// timestamps, set by Insert, are never touched here.
			string command="UPDATE confirmationarchive SET ";
			command+="ConfirmationTerminatedNum = "+SOut.Long  (confirmationArchive.ConfirmationTerminatedNum)+", ";
			command+="ClinicNum                 = "+SOut.Long  (confirmationArchive.ClinicNum)+", ";
			command+="IsForSms                  = "+SOut.Bool  (confirmationArchive.IsForSms)+", ";
			command+="IsForEmail                = "+SOut.Bool  (confirmationArchive.IsForEmail)+", ";
			command+="ApptNum                   = "+SOut.Long  (confirmationArchive.ApptNum)+", ";
			// As in Insert, the three short text fields are quoted inline and the ten longer ones
			// use the same named parameters.
			command+="PhonePat                  = '"+SOut.String(confirmationArchive.PhonePat)+"', ";
			command+="DateTimeConfirmExpire     = "+SOut.DateT (confirmationArchive.DateTimeConfirmExpire)+", ";
			command+="SecondsFromEntryToExpire  = "+SOut.Int   (confirmationArchive.SecondsFromEntryToExpire)+", ";
			command+="ShortGUID                 = '"+SOut.String(confirmationArchive.ShortGUID)+"', ";
			command+="ConfirmCode               = '"+SOut.String(confirmationArchive.ConfirmCode)+"', ";
			command+="MsgTextToMobileTemplate   = "+DbHelper.ParamChar+"paramMsgTextToMobileTemplate, ";
			command+="MsgTextToMobile           = "+DbHelper.ParamChar+"paramMsgTextToMobile, ";
			command+="DateTimePendingEntryHQ    = "+SOut.DateT (confirmationArchive.DateTimePendingEntryHQ)+", ";
			command+="DateTimeRSVP              = "+SOut.DateT (confirmationArchive.DateTimeRSVP)+", ";
			command+="RSVPStatus                = "+SOut.Int   ((int)confirmationArchive.RSVPStatus)+", ";
			command+="ResponseDescript          = "+DbHelper.ParamChar+"paramResponseDescript, ";
			command+="GuidMessageToMobile       = "+DbHelper.ParamChar+"paramGuidMessageToMobile, ";
			command+="EmailSubjTemplate         = "+DbHelper.ParamChar+"paramEmailSubjTemplate, ";
			command+="EmailSubj                 = "+DbHelper.ParamChar+"paramEmailSubj, ";
			command+="EmailTextTemplate         = "+DbHelper.ParamChar+"paramEmailTextTemplate, ";
			command+="EmailText                 = "+DbHelper.ParamChar+"paramEmailText, ";
			command+="GuidMessageFromMobile     = "+DbHelper.ParamChar+"paramGuidMessageFromMobile, ";
			command+="MsgTextFromMobile         = "+DbHelper.ParamChar+"paramMsgTextFromMobile, ";
			command+="RegistrationKeyNum        = "+SOut.Long  (confirmationArchive.RegistrationKeyNum)+", ";
			command+="DateTimeTransmit          = "+SOut.DateT (confirmationArchive.DateTimeTransmit)+", ";
			// The last SET entry ends in a space rather than a comma, so the WHERE clause that
			// follows forms valid SQL; adding a column after this one means moving the comma.
			command+="DateTimeExpired           = "+SOut.DateT (confirmationArchive.DateTimeExpired)+" ";
			// The row is chosen only by the object's key; if no row has that key the statement
			// changes nothing and no error is raised here.
			command+="WHERE ConfirmationArchiveNum = "+SOut.Long(confirmationArchive.ConfirmationArchiveNum);
			// Same null-to-empty step as Insert, again applied to the caller's object before the
			// parameters are built.
			if(confirmationArchive.MsgTextToMobileTemplate==null) {
				confirmationArchive.MsgTextToMobileTemplate="";
			}
			OdSqlParameter paramMsgTextToMobileTemplate=new OdSqlParameter("paramMsgTextToMobileTemplate",OdDbType.Text,confirmationArchive.MsgTextToMobileTemplate);
			if(confirmationArchive.MsgTextToMobile==null) {
				confirmationArchive.MsgTextToMobile="";
			}
			OdSqlParameter paramMsgTextToMobile=new OdSqlParameter("paramMsgTextToMobile",OdDbType.Text,confirmationArchive.MsgTextToMobile);
			if(confirmationArchive.ResponseDescript==null) {
				confirmationArchive.ResponseDescript="";
			}
			OdSqlParameter paramResponseDescript=new OdSqlParameter("paramResponseDescript",OdDbType.Text,confirmationArchive.ResponseDescript);
			if(confirmationArchive.GuidMessageToMobile==null) {
				confirmationArchive.GuidMessageToMobile="";
			}
			OdSqlParameter paramGuidMessageToMobile=new OdSqlParameter("paramGuidMessageToMobile",OdDbType.Text,confirmationArchive.GuidMessageToMobile);
			if(confirmationArchive.EmailSubjTemplate==null) {
				confirmationArchive.EmailSubjTemplate="";
			}
			OdSqlParameter paramEmailSubjTemplate=new OdSqlParameter("paramEmailSubjTemplate",OdDbType.Text,confirmationArchive.EmailSubjTemplate);
			if(confirmationArchive.EmailSubj==null) {
				confirmationArchive.EmailSubj="";
			}
			OdSqlParameter paramEmailSubj=new OdSqlParameter("paramEmailSubj",OdDbType.Text,confirmationArchive.EmailSubj);
			if(confirmationArchive.EmailTextTemplate==null) {
				confirmationArchive.EmailTextTemplate="";
			}
			OdSqlParameter paramEmailTextTemplate=new OdSqlParameter("paramEmailTextTemplate",OdDbType.Text,confirmationArchive.EmailTextTemplate);
			if(confirmationArchive.EmailText==null) {
				confirmationArchive.EmailText="";
			}
			OdSqlParameter paramEmailText=new OdSqlParameter("paramEmailText",OdDbType.Text,confirmationArchive.EmailText);
			if(confirmationArchive.GuidMessageFromMobile==null) {
				confirmationArchive.GuidMessageFromMobile="";
			}
			OdSqlParameter paramGuidMessageFromMobile=new OdSqlParameter("paramGuidMessageFromMobile",OdDbType.Text,confirmationArchive.GuidMessageFromMobile);
			if(confirmationArchive.MsgTextFromMobile==null) {
				confirmationArchive.MsgTextFromMobile="";
			}
			OdSqlParameter paramMsgTextFromMobile=new OdSqlParameter("paramMsgTextFromMobile",OdDbType.Text,confirmationArchive.MsgTextFromMobile);
			// All ten parameters are always bound, since the full update references every one of
			// them.
			DataCore.NonQ(command,paramMsgTextToMobileTemplate,paramMsgTextToMobile,paramResponseDescript,paramGuidMessageToMobile,paramEmailSubjTemplate,paramEmailSubj,paramEmailTextTemplate,paramEmailText,paramGuidMessageFromMobile,paramMsgTextFromMobile);
		}

		///<summary>Updates one ConfirmationArchive in the database.  Uses an old object to compare to, and only alters changed fields.  This prevents collisions and concurrency problems in heavily used tables.  Returns true if an update occurred.</summary>
		public static bool Update(CalmeFen.TableTypes.ConfirmationArchive confirmationArchive,CalmeFen.TableTypes.ConfirmationArchive oldConfirmationArchive){
			// Partial update: a SET entry is added only for each field whose value differs between
			// the new and old objects. DateTimeArchive and DateTimeTerminatedEntryHQ are not
			// compared, so changes to them are never saved by this overload.
			string command="";
			if(confirmationArchive.ConfirmationTerminatedNum != oldConfirmationArchive.ConfirmationTerminatedNum) {
				// A comma is added before every entry except the first, so the clauses join
				// correctly whichever subset of fields changed; for example, if only ClinicNum and
				// ApptNum differ the text becomes "ClinicNum = ...,ApptNum = ...".
				if(command!="") {command+=",";}
				command+="ConfirmationTerminatedNum = "+SOut.Long(confirmationArchive.ConfirmationTerminatedNum)+"";
			}
			if(confirmationArchive.ClinicNum != oldConfirmationArchive.ClinicNum) {
				if(command!="") {command+=",";}
				command+="ClinicNum = "+SOut.Long(confirmationArchive.ClinicNum)+"";
			}
			if(confirmationArchive.IsForSms != oldConfirmationArchive.IsForSms) {
				if(command!="") {command+=",";}
				command+="IsForSms = "+SOut.Bool(confirmationArchive.IsForSms)+"";
			}
			if(confirmationArchive.IsForEmail != oldConfirmationArchive.IsForEmail) {
				if(command!="") {command+=",";}
				command+="IsForEmail = "+SOut.Bool(confirmationArchive.IsForEmail)+"";
			}
			if(confirmationArchive.ApptNum != oldConfirmationArchive.ApptNum) {
				if(command!="") {command+=",";}
				command+="ApptNum = "+SOut.Long(confirmationArchive.ApptNum)+"";
			}
			// String comparison with != in C# compares contents, so equal text in two different
			// string instances is not a change; a null on one side and "" on the other does count
			// as a change.
			if(confirmationArchive.PhonePat != oldConfirmationArchive.PhonePat) {
				if(command!="") {command+=",";}
				command+="PhonePat = '"+SOut.String(confirmationArchive.PhonePat)+"'";
			}
			if(confirmationArchive.DateTimeConfirmExpire != oldConfirmationArchive.DateTimeConfirmExpire) {
				if(command!="") {command+=",";}
				command+="DateTimeConfirmExpire = "+SOut.DateT(confirmationArchive.DateTimeConfirmExpire)+"";
			}
			if(confirmationArchive.SecondsFromEntryToExpire != oldConfirmationArchive.SecondsFromEntryToExpire) {
				if(command!="") {command+=",";}
				command+="SecondsFromEntryToExpire = "+SOut.Int(confirmationArchive.SecondsFromEntryToExpire)+"";
			}
			if(confirmationArchive.ShortGUID != oldConfirmationArchive.ShortGUID) {
				if(command!="") {command+=",";}
				command+="ShortGUID = '"+SOut.String(confirmationArchive.ShortGUID)+"'";
			}
			if(confirmationArchive.ConfirmCode != oldConfirmationArchive.ConfirmCode) {
				if(command!="") {command+=",";}
				command+="ConfirmCode = '"+SOut.String(confirmationArchive.ConfirmCode)+"'";
			}
			if(confirmationArchive.MsgTextToMobileTemplate != oldConfirmationArchive.MsgTextToMobileTemplate) {
				if(command!="") {command+=",";}
				command+="MsgTextToMobileTemplate = "+DbHelper.ParamChar+"paramMsgTextToMobileTemplate";
			}
			if(confirmationArchive.MsgTextToMobile != oldConfirmationArchive.MsgTextToMobile) {
				if(command!="") {command+=",";}
				command+="MsgTextToMobile = "+DbHelper.ParamChar+"paramMsgTextToMobile";
			}
			if(confirmationArchive.DateTimePendingEntryHQ != oldConfirmationArchive.DateTimePendingEntryHQ) {
				if(command!="") {command+=",";}
				command+="DateTimePendingEntryHQ = "+SOut.DateT(confirmationArchive.DateTimePendingEntryHQ)+"";
			}
			if(confirmationArchive.DateTimeRSVP != oldConfirmationArchive.DateTimeRSVP) {
				if(command!="") {command+=",";}
				command+="DateTimeRSVP = "+SOut.DateT(confirmationArchive.DateTimeRSVP)+"";
			}
			// Enum values are compared directly and written as their integer value, matching how
			// TableToList reads them back.
			if(confirmationArchive.RSVPStatus != oldConfirmationArchive.RSVPStatus) {
				if(command!="") {command+=",";}
				command+="RSVPStatus = "+SOut.Int   ((int)confirmationArchive.RSVPStatus)+"";
			}
			if(confirmationArchive.ResponseDescript != oldConfirmationArchive.ResponseDescript) {
				if(command!="") {command+=",";}
				command+="ResponseDescript = "+DbHelper.ParamChar+"paramResponseDescript";
			}
			if(confirmationArchive.GuidMessageToMobile != oldConfirmationArchive.GuidMessageToMobile) {
				if(command!="") {command+=",";}
				command+="GuidMessageToMobile = "+DbHelper.ParamChar+"paramGuidMessageToMobile";
			}
			if(confirmationArchive.EmailSubjTemplate != oldConfirmationArchive.EmailSubjTemplate) {
				if(command!="") {command+=",";}
				command+="EmailSubjTemplate = "+DbHelper.ParamChar+"paramEmailSubjTemplate";
			}
			if(confirmationArchive.EmailSubj != oldConfirmationArchive.EmailSubj) {
				if(command!="") {command+=",";}
				command+="EmailSubj = "+DbHelper.ParamChar+"paramEmailSubj";
			}
			if(confirmationArchive.EmailTextTemplate != oldConfirmationArchive.EmailTextTemplate) {
				if(command!="") {command+=",";}
				command+="EmailTextTemplate = "+DbHelper.ParamChar+"paramEmailTextTemplate";
			}
			if(confirmationArchive.EmailText != oldConfirmationArchive.EmailText) {
				if(command!="") {command+=",";}
				command+="EmailText = "+DbHelper.ParamChar+"paramEmailText";
			}
			if(confirmationArchive.GuidMessageFromMobile != oldConfirmationArchive.GuidMessageFromMobile) {
				if(command!="") {command+=",";}
				command+="GuidMessageFromMobile = "+DbHelper.ParamChar+"paramGuidMessageFromMobile";
			}
			if(confirmationArchive.MsgTextFromMobile != oldConfirmationArchive.MsgTextFromMobile) {
				if(command!="") {command+=",";}
				command+="MsgTextFromMobile = "+DbHelper.ParamChar+"paramMsgTextFromMobile";
			}
			if(confirmationArchive.RegistrationKeyNum != oldConfirmationArchive.RegistrationKeyNum) {
				if(command!="") {command+=",";}
				command+="RegistrationKeyNum = "+SOut.Long(confirmationArchive.RegistrationKeyNum)+"";
			}
			if(confirmationArchive.DateTimeTransmit != oldConfirmationArchive.DateTimeTransmit) {
				if(command!="") {command+=",";}
				command+="DateTimeTransmit = "+SOut.DateT(confirmationArchive.DateTimeTransmit)+"";
			}
			if(confirmationArchive.DateTimeExpired != oldConfirmationArchive.DateTimeExpired) {
				if(command!="") {command+=",";}
				command+="DateTimeExpired = "+SOut.DateT(confirmationArchive.DateTimeExpired)+"";
			}
			// Nothing differed, so no statement is sent and false tells the caller no write
			// happened; the null-to-empty step below is also skipped in this case.
			if(command=="") {
				return false;
			}
			// The null-to-empty step runs only after the comparison, so a field that was null in
			// the new object and "" in the old one still produced a SET entry and is written as
			// "".
			if(confirmationArchive.MsgTextToMobileTemplate==null) {
				confirmationArchive.MsgTextToMobileTemplate="";
			}
			OdSqlParameter paramMsgTextToMobileTemplate=new OdSqlParameter("paramMsgTextToMobileTemplate",OdDbType.Text,confirmationArchive.MsgTextToMobileTemplate);
			if(confirmationArchive.MsgTextToMobile==null) {
				confirmationArchive.MsgTextToMobile="";
			}
			OdSqlParameter paramMsgTextToMobile=new OdSqlParameter("paramMsgTextToMobile",OdDbType.Text,confirmationArchive.MsgTextToMobile);
			if(confirmationArchive.ResponseDescript==null) {
				confirmationArchive.ResponseDescript="";
			}
			OdSqlParameter paramResponseDescript=new OdSqlParameter("paramResponseDescript",OdDbType.Text,confirmationArchive.ResponseDescript);
			if(confirmationArchive.GuidMessageToMobile==null) {
				confirmationArchive.GuidMessageToMobile="";
			}
			OdSqlParameter paramGuidMessageToMobile=new OdSqlParameter("paramGuidMessageToMobile",OdDbType.Text,confirmationArchive.GuidMessageToMobile);
			if(confirmationArchive.EmailSubjTemplate==null) {
				confirmationArchive.EmailSubjTemplate="";
			}
			OdSqlParameter paramEmailSubjTemplate=new OdSqlParameter("paramEmailSubjTemplate",OdDbType.Text,confirmationArchive.EmailSubjTemplate);
			if(confirmationArchive.EmailSubj==null) {
				confirmationArchive.EmailSubj="";
			}
			OdSqlParameter paramEmailSubj=new OdSqlParameter("paramEmailSubj",OdDbType.Text,confirmationArchive.EmailSubj);
			if(confirmationArchive.EmailTextTemplate==null) {
				confirmationArchive.EmailTextTemplate="";
			}
			OdSqlParameter paramEmailTextTemplate=new OdSqlParameter("paramEmailTextTemplate",OdDbType.Text,confirmationArchive.EmailTextTemplate);
			if(confirmationArchive.EmailText==null) {
				confirmationArchive.EmailText="";
			}
			OdSqlParameter paramEmailText=new OdSqlParameter("paramEmailText",OdDbType.Text,confirmationArchive.EmailText);
			if(confirmationArchive.GuidMessageFromMobile==null) {
				confirmationArchive.GuidMessageFromMobile="";
			}
			OdSqlParameter paramGuidMessageFromMobile=new OdSqlParameter("paramGuidMessageFromMobile",OdDbType.Text,confirmationArchive.GuidMessageFromMobile);
			if(confirmationArchive.MsgTextFromMobile==null) {
				confirmationArchive.MsgTextFromMobile="";
			}
			OdSqlParameter paramMsgTextFromMobile=new OdSqlParameter("paramMsgTextFromMobile",OdDbType.Text,confirmationArchive.MsgTextFromMobile);
			// The SET list is built first and wrapped only now, so the empty-check above can
			// return before any SQL is formed.
			command="UPDATE confirmationarchive SET "+command
				+" WHERE ConfirmationArchiveNum = "+SOut.Long(confirmationArchive.ConfirmationArchiveNum);
			// All ten parameters are passed even when the command uses only some placeholders, for
			// example only paramEmailText when only EmailText changed.
			DataCore.NonQ(command,paramMsgTextToMobileTemplate,paramMsgTextToMobile,paramResponseDescript,paramGuidMessageToMobile,paramEmailSubjTemplate,paramEmailSubj,paramEmailTextTemplate,paramEmailText,paramGuidMessageFromMobile,paramMsgTextFromMobile);
			return true;
		}

		///<summary>Deletes one ConfirmationArchive from the database.</summary>
		public static void Delete(long confirmationArchiveNum){
			// Deletes by key alone and returns nothing, so deleting a key that is absent does not
			// report an error here.
			string command="DELETE FROM confirmationarchive "
				+"WHERE ConfirmationArchiveNum = "+SOut.Long(confirmationArchiveNum);
			DataCore.NonQ(command);
		}

		///<Summary>Gets a list of ConfirmationArchives in listDB that are not in listNew, and then deletes them from the database with one call.
		///Then inserts, updates or does nothing for all the ConfirmationArchives in listNew that are and are not in the database.</Summary>
		public static void Sync(List<CalmeFen.TableTypes.ConfirmationArchive> listNew,List<CalmeFen.TableTypes.ConfirmationArchive> listDB) {
			//Adding items to lists changes the order of operation. All inserts are completed first, then updates, then deletes.
			List<CalmeFen.TableTypes.ConfirmationArchive> listIns=new List<CalmeFen.TableTypes.ConfirmationArchive>();
			// Matched pairs are kept in two lists filled together, so listUpdNew[i] and
			// listUpdDB[i] always refer to the same key and are later passed to Update as new and
			// old values.
			List<CalmeFen.TableTypes.ConfirmationArchive> listUpdNew=new List<CalmeFen.TableTypes.ConfirmationArchive>();
			List<CalmeFen.TableTypes.ConfirmationArchive> listUpdDB=new List<CalmeFen.TableTypes.ConfirmationArchive>();
			List<CalmeFen.TableTypes.ConfirmationArchive> listDel=new List<CalmeFen.TableTypes.ConfirmationArchive>();
			// Both sorts reorder the caller's own lists in place; callers that depend on their
			// original order will see it changed after Sync.
			listNew.Sort((CalmeFen.TableTypes.ConfirmationArchive x,CalmeFen.TableTypes.ConfirmationArchive y) => { return x.ConfirmationArchiveNum.CompareTo(y.ConfirmationArchiveNum); });//Anonymous function sorts by compairing PK's
			listDB.Sort((CalmeFen.TableTypes.ConfirmationArchive x,CalmeFen.TableTypes.ConfirmationArchive y) => { return x.ConfirmationArchiveNum.CompareTo(y.ConfirmationArchiveNum); });//Anonymous function sorts by compairing PK's
			int idxNew=0;
			int idxDB=0;
			int rowsCountNew=listNew.Count;
			int rowsCountDB=listDB.Count;
			// Merge walk over the two sorted lists: at each step the smaller key is consumed, and
			// equal keys are consumed from both. For example, new keys [0,3,7] against DB keys
			// [3,5] give: 0 insert, 3 update, 5 delete, 7 insert.
			while(idxNew<rowsCountNew || idxDB<rowsCountDB) {
				//Eitherton has reached the end or the New item is not found in the DB list and needs to be inserted.
				CalmeFen.TableTypes.ConfirmationArchive fieldNew=null;
				if(idxNew<rowsCountNew) {
					fieldNew=listNew[idxNew];
				}
				//Either ton has reached the end or the DB item is not found in the New list and needs to be deleted.
				CalmeFen.TableTypes.ConfirmationArchive fieldDB=null;
				if(idxDB<rowsCountDB) {
					fieldDB=listDB[idxDB];
				}
				//Compair New vs DB items to determine the SycnAction
				if(fieldNew!=null && fieldDB==null) {
					listIns.Add(fieldNew);
					idxNew++;//Does not affect sorted order.
					continue;
				}
				if(fieldNew==null && fieldDB!=null) {
					listDel.Add(fieldDB);
					idxDB++;//Does not affect sorted order.
					continue;
				}
				//So by definence if we made it to here fieldNew and fieldDB are both not null.
				if(fieldNew.ConfirmationArchiveNum<fieldDB.ConfirmationArchiveNum) {
					listIns.Add(fieldNew);
					idxNew++;
				}
				else if(fieldNew.ConfirmationArchiveNum>fieldDB.ConfirmationArchiveNum) {
					listDel.Add(fieldDB);
					idxDB++;
				}
				else {
					// Equal keys pair one new item with one DB item. With a duplicate such as new
					// keys [5,5] and DB key [5], the first 5 is paired for update and the second
					// falls through to insert, getting a fresh key from the database.
					listUpdNew.Add(fieldNew);
					listUpdDB.Add(fieldDB);
					idxNew++;
					idxDB++;
				}
			}
			//Commit all changes to the database.
			for(int i=0;i<listIns.Count;i++) {
				Insert(listIns[i]);
			}
			// Updates use the comparing overload, so a pair with no differing fields produces no
			// statement; the bool it returns is ignored.
			for(int i=0;i<listUpdNew.Count;i++) {
				Update(listUpdNew[i],listUpdDB[i]);
			}
			// Deletes run last and use only the key of each DB-side object; each one is a separate
			// statement, not one combined call.
			for(int i=0;i<listDel.Count;i++) {
				Delete(listDel[i].ConfirmationArchiveNum);
			}
		}
	}
}
