/*
 * Maps rows of the confirmationterminated table to and from ConfirmationTerminated objects and
 * builds the SQL that reads, inserts, updates and deletes those rows. Reads send a query through
 * DataCore.GetTable and pass the resulting DataTable to TableToList, which copies each row into a
 * new object by column name. Writes build the statement text by hand. Numbers, flags, dates and
 * three short strings are inlined as SOut-converted literals, while ten longer text fields are
 * sent as named OdSqlParameter values whose placeholder names must match between the statement and
 * the parameter objects. All members are static and keep no shared state, so calls need no
 * particular order.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Data;
using WeldaNex;
using CalmeFen.TableTypes;
using SIn=DataConnectionBase.SIn;
using SOut=DataConnectionBase.SOut;

namespace CalmeFen.Crud
{
	/// <summary>
	/// Every method builds its own command string and passes it to DataCore, so nothing here holds
	/// a connection or caches rows between calls.
	/// </summary>
	public class ConfirmationTerminatedCrud
	{
		/// <summary>
		/// Gets one ConfirmationTerminated object from the database using the primary key.  Returns null if not found.
		/// </summary>
		public static ConfirmationTerminated SelectOne(long confirmationTerminatedNum)
		{
			// The key is inlined through SOut.Long rather than bound as a parameter, so the WHERE
			// clause matches at most the rows that carry exactly that number.
			string command="SELECT * FROM confirmationterminated "
				+"WHERE ConfirmationTerminatedNum = "+SOut.Long(confirmationTerminatedNum);
			// The table goes through the same row-to-object mapping used by every read in this
			// class, so a column rename has to be reflected in TableToList as well.
			List<ConfirmationTerminated> list=TableToList(DataCore.GetTable(command));
			// A key with no matching row yields an empty list, and the method turns that into
			// null, so callers must check for null before using the result.
			if(list.Count==0) {
				return null;
			}
			// Only the first row is returned; any further rows the query might produce are
			// dropped.
			return list[0];
		}
		
		/// <summary>
		/// Gets one ConfirmationTerminated object from the database using a query.
		/// </summary>
		public static ConfirmationTerminated SelectOne(string command)
		{
			// The role check runs before the query is sent, so under ClientWeb no SQL is executed
			// and the exception message carries the full query text.
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Unsupported when ServerWeb.  Not allowed to use local queries.  Use SelectOne(command) instead and access \"DataSet.Tables[0].Rows[0]\" yourself or use SelectMany to retrieve a list.  The query recieved was: \r\n."+command);
			}
			// The caller's command is run as given, so it must return columns named like the
			// table's for TableToList to read them.
			List<ConfirmationTerminated> list=TableToList(DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets a list of ConfirmationTerminated objects from the database using a query.</summary>
		public static List<ConfirmationTerminated> SelectMany(string command) {
			// This is the same ClientWeb guard as in SelectOne(string): it throws before any
			// database call.
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Unsupported when ServerWeb.  Not allowed to use local queries.  Use SelectOne(command) instead and access \"DataSet.Tables[0].Rows[0]\" yourself or use SelectMany to retrieve a list.  The query recieved was: \r\n."+command);			}
			// An empty result set gives an empty list, never null, which differs from SelectOne's
			// null on no match.
			return TableToList(DataCore.GetTable(command));
		}

		/// <summary>
		/// Builds an in-memory table with one row per object, converting most values through SOut
		/// so the cells hold the same forms the SQL builders below use.
		/// </summary>
		public static DataTable ListToTable(List<ConfirmationTerminated> listConfirmationTerminateds,string tableName="") {
			// A null or empty name falls back to the default, so passing "" and omitting the
			// argument give the same table name.
			if(string.IsNullOrEmpty(tableName)) {
				tableName = "ConfirmationTerminated";
			}
			// The columns are added without a type, so each DataColumn defaults to string, and the
			// row arrays below are stored as strings.
			DataTable table=new DataTable(tableName);
			#region Fill column names
			// These 27 columns must stay in the same order as the values in the row array below,
			// because Rows.Add assigns by position, not by name.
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
			#endregion
			// An empty list still yields a table with all 27 columns and zero rows.
			foreach(ConfirmationTerminated confirmationTerminated in listConfirmationTerminateds) {
				// Key, number, flag and date fields go through SOut. The text fields are placed as
				// they are, and RSVPStatus is cast to int first, so the enum is stored as its
				// numeric value.
				table.Rows.Add(new object[] {
					SOut.Long  (confirmationTerminated.ConfirmationTerminatedNum),
					SOut.Long  (confirmationTerminated.ClinicNum),
					SOut.Bool  (confirmationTerminated.IsForSms),
					SOut.Bool  (confirmationTerminated.IsForEmail),
					SOut.Long  (confirmationTerminated.ApptNum),
					            confirmationTerminated.PhonePat,
					SOut.DateT (confirmationTerminated.DateTimeConfirmExpire),
					SOut.Int   (confirmationTerminated.SecondsFromEntryToExpire),
					            confirmationTerminated.ShortGUID,
					            confirmationTerminated.ConfirmCode,
					            confirmationTerminated.MsgTextToMobileTemplate,
					            confirmationTerminated.MsgTextToMobile,
					SOut.DateT (confirmationTerminated.DateTimePendingEntryHQ),
					SOut.DateT (confirmationTerminated.DateTimeRSVP),
					SOut.Int   ((int)confirmationTerminated.RSVPStatus),
					            confirmationTerminated.ResponseDescript,
					            confirmationTerminated.GuidMessageToMobile,
					            confirmationTerminated.EmailSubjTemplate,
					            confirmationTerminated.EmailSubj,
					            confirmationTerminated.EmailTextTemplate,
					            confirmationTerminated.EmailText,
					            confirmationTerminated.GuidMessageFromMobile,
					SOut.DateT (confirmationTerminated.DateTimeTerminatedEntryHQ),
					            confirmationTerminated.MsgTextFromMobile,
					SOut.Long  (confirmationTerminated.RegistrationKeyNum),
					SOut.DateT (confirmationTerminated.DateTimeTransmit),
					SOut.DateT (confirmationTerminated.DateTimeExpired),
				});
			}
			return table;
		}

		///<summary>Converts a DataTable to a list of objects.</summary>
		public static List<ConfirmationTerminated> TableToList(DataTable table) {
			// Rows are read by column name, not position, so column order in the source table does
			// not matter, but all 27 names must exist or the DataRow indexer throws.
			List<ConfirmationTerminated> retVal=new List<ConfirmationTerminated>();
			ConfirmationTerminated confirmationTerminated;
			// Each row becomes a fresh object, so no values carry over from one row to the next.
			for(int i=0;i<table.Rows.Count;i++) {
				confirmationTerminated=new ConfirmationTerminated();
				// A database null cell turns into "" through ToString before SIn parses it, so SIn
				// receives an empty string rather than DBNull.
				confirmationTerminated.ConfirmationTerminatedNum= SIn.Long  (table.Rows[i]["ConfirmationTerminatedNum"].ToString(),true);
				confirmationTerminated.ClinicNum                = SIn.Long  (table.Rows[i]["ClinicNum"].ToString(),true);
				confirmationTerminated.IsForSms                 = SIn.Bool  (table.Rows[i]["IsForSms"].ToString());
				confirmationTerminated.IsForEmail               = SIn.Bool  (table.Rows[i]["IsForEmail"].ToString());
				confirmationTerminated.ApptNum                  = SIn.Long  (table.Rows[i]["ApptNum"].ToString(),true);
				confirmationTerminated.PhonePat                 = SIn.String(table.Rows[i]["PhonePat"].ToString());
				confirmationTerminated.DateTimeConfirmExpire    = SIn.DateT (table.Rows[i]["DateTimeConfirmExpire"].ToString());
				confirmationTerminated.SecondsFromEntryToExpire = SIn.Int   (table.Rows[i]["SecondsFromEntryToExpire"].ToString(),true);
				confirmationTerminated.ShortGUID                = SIn.String(table.Rows[i]["ShortGUID"].ToString());
				confirmationTerminated.ConfirmCode              = SIn.String(table.Rows[i]["ConfirmCode"].ToString());
				confirmationTerminated.MsgTextToMobileTemplate  = SIn.String(table.Rows[i]["MsgTextToMobileTemplate"].ToString());
				confirmationTerminated.MsgTextToMobile          = SIn.String(table.Rows[i]["MsgTextToMobile"].ToString());
				confirmationTerminated.DateTimePendingEntryHQ   = SIn.DateT (table.Rows[i]["DateTimePendingEntryHQ"].ToString());
				confirmationTerminated.DateTimeRSVP             = SIn.DateT (table.Rows[i]["DateTimeRSVP"].ToString());
				// The stored integer is cast straight to RSVPStatusCodes, and a C# enum cast
				// accepts any int, so a value with no named member still loads without error.
				confirmationTerminated.RSVPStatus               = (WeldaNex.RSVPStatusCodes)SIn.Int(table.Rows[i]["RSVPStatus"].ToString(),true);
				confirmationTerminated.ResponseDescript         = SIn.String(table.Rows[i]["ResponseDescript"].ToString());
				confirmationTerminated.GuidMessageToMobile      = SIn.String(table.Rows[i]["GuidMessageToMobile"].ToString());
				confirmationTerminated.EmailSubjTemplate        = SIn.String(table.Rows[i]["EmailSubjTemplate"].ToString());
				confirmationTerminated.EmailSubj                = SIn.String(table.Rows[i]["EmailSubj"].ToString());
				confirmationTerminated.EmailTextTemplate        = SIn.String(table.Rows[i]["EmailTextTemplate"].ToString());
				confirmationTerminated.EmailText                = SIn.String(table.Rows[i]["EmailText"].ToString());
				confirmationTerminated.GuidMessageFromMobile    = SIn.String(table.Rows[i]["GuidMessageFromMobile"].ToString());
				confirmationTerminated.DateTimeTerminatedEntryHQ= SIn.DateT (table.Rows[i]["DateTimeTerminatedEntryHQ"].ToString());
				confirmationTerminated.MsgTextFromMobile        = SIn.String(table.Rows[i]["MsgTextFromMobile"].ToString());
				confirmationTerminated.RegistrationKeyNum       = SIn.Long  (table.Rows[i]["RegistrationKeyNum"].ToString(),true);
				confirmationTerminated.DateTimeTransmit         = SIn.DateT (table.Rows[i]["DateTimeTransmit"].ToString());
				confirmationTerminated.DateTimeExpired          = SIn.DateT (table.Rows[i]["DateTimeExpired"].ToString());
				retVal.Add(confirmationTerminated);
			}
			// A table with no rows gives an empty list.
			return retVal;
		}

		///<summary>Inserts one ConfirmationTerminated into the database.  Returns the new priKey.</summary>
		public static long Insert(ConfirmationTerminated confirmationTerminated) {
			
			// Passing false lets the database assign the key, and the assigned key is written back
			// onto the object by the two-argument overload.
			return Insert(confirmationTerminated,false);
		}

		///<summary>Inserts one ConfirmationTerminated into the database.  Provides option to use the existing priKey.</summary>
		public static long Insert(ConfirmationTerminated confirmationTerminated,bool useExistingPK) {
			
			// The column list and the VALUES list are built in parallel, and each value must sit
			// in the same position as its column. With useExistingPK that is 27 pairs, otherwise
			// 26.
			StringBuilder strBuilder=new StringBuilder();
			strBuilder.Append("INSERT INTO confirmationterminated (");
			// The key column is named only when the caller supplies the key. Otherwise it is left
			// out so the database can generate one.
			if(useExistingPK) {
				strBuilder.Append("ConfirmationTerminatedNum,");
			}
			strBuilder.Append("ClinicNum,");
			strBuilder.Append("IsForSms,");
			strBuilder.Append("IsForEmail,");
			strBuilder.Append("ApptNum,");
			strBuilder.Append("PhonePat,");
			strBuilder.Append("DateTimeConfirmExpire,");
			strBuilder.Append("SecondsFromEntryToExpire,");
			strBuilder.Append("ShortGUID,");
			strBuilder.Append("ConfirmCode,");
			strBuilder.Append("MsgTextToMobileTemplate,");
			strBuilder.Append("MsgTextToMobile,");
			strBuilder.Append("DateTimePendingEntryHQ,");
			strBuilder.Append("DateTimeRSVP,");
			strBuilder.Append("RSVPStatus,");
			strBuilder.Append("ResponseDescript,");
			strBuilder.Append("GuidMessageToMobile,");
			strBuilder.Append("EmailSubjTemplate,");
			strBuilder.Append("EmailSubj,");
			strBuilder.Append("EmailTextTemplate,");
			strBuilder.Append("EmailText,");
			strBuilder.Append("GuidMessageFromMobile,");
			strBuilder.Append("DateTimeTerminatedEntryHQ,");
			strBuilder.Append("MsgTextFromMobile,");
			strBuilder.Append("RegistrationKeyNum,");
			strBuilder.Append("DateTimeTransmit,");
			// This closes the column list and opens the VALUES list in a single append, so the
			// value appends that follow must match the column order above exactly.
			strBuilder.Append("DateTimeExpired) VALUES(");
			if(useExistingPK) {
				// The supplied key is inlined first, matching its place at the head of the column
				// list.
				strBuilder.Append(SOut.Long(confirmationTerminated.ConfirmationTerminatedNum)+",");
			}
			strBuilder.Append(SOut.Long  (confirmationTerminated.ClinicNum)+",");
			strBuilder.Append(SOut.Bool  (confirmationTerminated.IsForSms)+",");
			strBuilder.Append(SOut.Bool  (confirmationTerminated.IsForEmail)+",");
			strBuilder.Append(SOut.Long  (confirmationTerminated.ApptNum)+",");
			// PhonePat, ShortGUID and ConfirmCode are inlined as quoted literals after
			// SOut.String, unlike the ten larger text fields below, which are bound as parameters.
			strBuilder.Append("'"+SOut.String(confirmationTerminated.PhonePat)+"',");
			strBuilder.Append(SOut.DateT (confirmationTerminated.DateTimeConfirmExpire)+",");
			strBuilder.Append(SOut.Int   (confirmationTerminated.SecondsFromEntryToExpire)+",");
			strBuilder.Append("'"+SOut.String(confirmationTerminated.ShortGUID)+"',");
			strBuilder.Append("'"+SOut.String(confirmationTerminated.ConfirmCode)+"',");
			// Each placeholder is ParamChar plus a name, and that name must equal the name of one
			// of the OdSqlParameter objects created further down, or the value will not bind.
			strBuilder.Append(DbHelper.ParamChar+"paramMsgTextToMobileTemplate,");
			strBuilder.Append(DbHelper.ParamChar+"paramMsgTextToMobile,");
			strBuilder.Append(SOut.DateT (confirmationTerminated.DateTimePendingEntryHQ)+",");
			strBuilder.Append(SOut.DateT (confirmationTerminated.DateTimeRSVP)+",");
			strBuilder.Append(SOut.Int   ((int)confirmationTerminated.RSVPStatus)+",");
			strBuilder.Append(DbHelper.ParamChar+"paramResponseDescript,");
			strBuilder.Append(DbHelper.ParamChar+"paramGuidMessageToMobile,");
			strBuilder.Append(DbHelper.ParamChar+"paramEmailSubjTemplate,");
			strBuilder.Append(DbHelper.ParamChar+"paramEmailSubj,");
			strBuilder.Append(DbHelper.ParamChar+"paramEmailTextTemplate,");
			strBuilder.Append(DbHelper.ParamChar+"paramEmailText,");
			strBuilder.Append(DbHelper.ParamChar+"paramGuidMessageFromMobile,");
			// DateTimeTerminatedEntryHQ is filled from DbHelper.Now() instead of the object's
			// field. The object is not updated here, so after Insert its DateTimeTerminatedEntryHQ
			// still holds whatever the caller set, not the stored time.
			strBuilder.Append(DbHelper.Now()+",");
			strBuilder.Append(DbHelper.ParamChar+"paramMsgTextFromMobile,");
			strBuilder.Append(SOut.Long  (confirmationTerminated.RegistrationKeyNum)+",");
			strBuilder.Append(SOut.DateT (confirmationTerminated.DateTimeTransmit)+",");
			// DateTimeExpired is the last value and closes the VALUES list with a parenthesis
			// instead of a comma.
			strBuilder.Append(SOut.DateT (confirmationTerminated.DateTimeExpired)+")");
			// Each of the ten parameter-bound text fields has null replaced by "" on the caller's
			// object before binding. The object passed in is modified as a side effect, and these
			// columns are written as empty text rather than null.
			if(confirmationTerminated.MsgTextToMobileTemplate==null) {
				confirmationTerminated.MsgTextToMobileTemplate="";
			}
			// OdDbType.Text is used for every bound field here, so each value is sent as text
			// whatever its length.
			OdSqlParameter paramMsgTextToMobileTemplate=new OdSqlParameter("paramMsgTextToMobileTemplate",OdDbType.Text,confirmationTerminated.MsgTextToMobileTemplate);
			if(confirmationTerminated.MsgTextToMobile==null) {
				confirmationTerminated.MsgTextToMobile="";
			}
			OdSqlParameter paramMsgTextToMobile=new OdSqlParameter("paramMsgTextToMobile",OdDbType.Text,confirmationTerminated.MsgTextToMobile);
			if(confirmationTerminated.ResponseDescript==null) {
				confirmationTerminated.ResponseDescript="";
			}
			OdSqlParameter paramResponseDescript=new OdSqlParameter("paramResponseDescript",OdDbType.Text,confirmationTerminated.ResponseDescript);
			if(confirmationTerminated.GuidMessageToMobile==null) {
				confirmationTerminated.GuidMessageToMobile="";
			}
			OdSqlParameter paramGuidMessageToMobile=new OdSqlParameter("paramGuidMessageToMobile",OdDbType.Text,confirmationTerminated.GuidMessageToMobile);
			if(confirmationTerminated.EmailSubjTemplate==null) {
				confirmationTerminated.EmailSubjTemplate="";
			}
			OdSqlParameter paramEmailSubjTemplate=new OdSqlParameter("paramEmailSubjTemplate",OdDbType.Text,confirmationTerminated.EmailSubjTemplate);
			if(confirmationTerminated.EmailSubj==null) {
				confirmationTerminated.EmailSubj="";
			}
			OdSqlParameter paramEmailSubj=new OdSqlParameter("paramEmailSubj",OdDbType.Text,confirmationTerminated.EmailSubj);
			if(confirmationTerminated.EmailTextTemplate==null) {
				confirmationTerminated.EmailTextTemplate="";
			}
			OdSqlParameter paramEmailTextTemplate=new OdSqlParameter("paramEmailTextTemplate",OdDbType.Text,confirmationTerminated.EmailTextTemplate);
			if(confirmationTerminated.EmailText==null) {
				confirmationTerminated.EmailText="";
			}
			OdSqlParameter paramEmailText=new OdSqlParameter("paramEmailText",OdDbType.Text,confirmationTerminated.EmailText);
			if(confirmationTerminated.GuidMessageFromMobile==null) {
				confirmationTerminated.GuidMessageFromMobile="";
			}
			OdSqlParameter paramGuidMessageFromMobile=new OdSqlParameter("paramGuidMessageFromMobile",OdDbType.Text,confirmationTerminated.GuidMessageFromMobile);
			if(confirmationTerminated.MsgTextFromMobile==null) {
				confirmationTerminated.MsgTextFromMobile="";
			}
			OdSqlParameter paramMsgTextFromMobile=new OdSqlParameter("paramMsgTextFromMobile",OdDbType.Text,confirmationTerminated.MsgTextFromMobile);
			// With a supplied key, the statement runs through the NonQ overload without the key
			// flag, and the object's key stays as the caller set it.
			if(useExistingPK) {
				DataCore.NonQ(strBuilder.ToString(),paramMsgTextToMobileTemplate,paramMsgTextToMobile
					,paramResponseDescript,paramGuidMessageToMobile,paramEmailSubjTemplate,paramEmailSubj,paramEmailTextTemplate
					,paramEmailText,paramGuidMessageFromMobile,paramMsgTextFromMobile);
			}
			else {
				// Without a supplied key, the NonQ overload taking true is used, and its return
				// value becomes the object's key. A later Update or Delete on this object depends
				// on that assignment.
				confirmationTerminated.ConfirmationTerminatedNum=DataCore.NonQ(strBuilder.ToString(),true,paramMsgTextToMobileTemplate,paramMsgTextToMobile
					,paramResponseDescript,paramGuidMessageToMobile,paramEmailSubjTemplate,paramEmailSubj,paramEmailTextTemplate
					,paramEmailText,paramGuidMessageFromMobile,paramMsgTextFromMobile);
			}
			// The returned key is the same one now stored on the object, whichever branch ran.
			return confirmationTerminated.ConfirmationTerminatedNum;
		}

		///<summary>Updates one ConfirmationTerminated in the database.</summary>
		public static void Update(ConfirmationTerminated confirmationTerminated) {
			
			// Every column except the key and DateTimeTerminatedEntryHQ is overwritten, whether or
			// not it changed. DateTimeTerminatedEntryHQ is never written by either Update, so it
			// keeps the value Insert stored.
			string command="UPDATE confirmationterminated SET "
				+"ClinicNum                = "+SOut.Long  (confirmationTerminated.ClinicNum)+", "
				+"IsForSms                 =  "+SOut.Bool  (confirmationTerminated.IsForSms)+", "
				+"IsForEmail               =  "+SOut.Bool  (confirmationTerminated.IsForEmail)+", "
				+"ApptNum                  = "+SOut.Long  (confirmationTerminated.ApptNum)+", "
				+"PhonePat                 = '"+SOut.String(confirmationTerminated.PhonePat)+"', "
				+"DateTimeConfirmExpire    =  "+SOut.DateT (confirmationTerminated.DateTimeConfirmExpire)+", "
				+"SecondsFromEntryToExpire = "+SOut.Int   (confirmationTerminated.SecondsFromEntryToExpire)+", "
				+"ShortGUID                = '"+SOut.String(confirmationTerminated.ShortGUID)+"', "
				+"ConfirmCode              = '"+SOut.String(confirmationTerminated.ConfirmCode)+"', "
				+"MsgTextToMobileTemplate  =  "+DbHelper.ParamChar+"paramMsgTextToMobileTemplate, "
				+"MsgTextToMobile          =  "+DbHelper.ParamChar+"paramMsgTextToMobile, "
				+"DateTimePendingEntryHQ   =  "+SOut.DateT (confirmationTerminated.DateTimePendingEntryHQ)+", "
				+"DateTimeRSVP             =  "+SOut.DateT (confirmationTerminated.DateTimeRSVP)+", "
				+"RSVPStatus               = "+SOut.Int   ((int)confirmationTerminated.RSVPStatus)+", "
				+"ResponseDescript         =  "+DbHelper.ParamChar+"paramResponseDescript, "
				+"GuidMessageToMobile      =  "+DbHelper.ParamChar+"paramGuidMessageToMobile, "
				+"EmailSubjTemplate        =  "+DbHelper.ParamChar+"paramEmailSubjTemplate, "
				+"EmailSubj                =  "+DbHelper.ParamChar+"paramEmailSubj, "
				+"EmailTextTemplate        =  "+DbHelper.ParamChar+"paramEmailTextTemplate, "
				+"EmailText                =  "+DbHelper.ParamChar+"paramEmailText, "
				+"GuidMessageFromMobile    =  "+DbHelper.ParamChar+"paramGuidMessageFromMobile, "
				+"MsgTextFromMobile        =  "+DbHelper.ParamChar+"paramMsgTextFromMobile, "
				+"RegistrationKeyNum       = "+SOut.Long  (confirmationTerminated.RegistrationKeyNum)+", "
				+"DateTimeTransmit         =  "+SOut.DateT (confirmationTerminated.DateTimeTransmit)+", "
				+"DateTimeExpired          =  "+SOut.DateT (confirmationTerminated.DateTimeExpired)+" "
				+"WHERE ConfirmationTerminatedNum = "+SOut.Long(confirmationTerminated.ConfirmationTerminatedNum);
			// These are the same null-to-"" replacements as in Insert, again made on the caller's
			// object, so all ten placeholders in the SET list get a value.
			if(confirmationTerminated.MsgTextToMobileTemplate==null) {
				confirmationTerminated.MsgTextToMobileTemplate="";
			}
			OdSqlParameter paramMsgTextToMobileTemplate=new OdSqlParameter("paramMsgTextToMobileTemplate",OdDbType.Text,confirmationTerminated.MsgTextToMobileTemplate);
			if(confirmationTerminated.MsgTextToMobile==null) {
				confirmationTerminated.MsgTextToMobile="";
			}
			OdSqlParameter paramMsgTextToMobile=new OdSqlParameter("paramMsgTextToMobile",OdDbType.Text,confirmationTerminated.MsgTextToMobile);
			if(confirmationTerminated.ResponseDescript==null) {
				confirmationTerminated.ResponseDescript="";
			}
			OdSqlParameter paramResponseDescript=new OdSqlParameter("paramResponseDescript",OdDbType.Text,confirmationTerminated.ResponseDescript);
			if(confirmationTerminated.GuidMessageToMobile==null) {
				confirmationTerminated.GuidMessageToMobile="";
			}
			OdSqlParameter paramGuidMessageToMobile=new OdSqlParameter("paramGuidMessageToMobile",OdDbType.Text,confirmationTerminated.GuidMessageToMobile);
			if(confirmationTerminated.EmailSubjTemplate==null) {
				confirmationTerminated.EmailSubjTemplate="";
			}
			OdSqlParameter paramEmailSubjTemplate=new OdSqlParameter("paramEmailSubjTemplate",OdDbType.Text,confirmationTerminated.EmailSubjTemplate);
			if(confirmationTerminated.EmailSubj==null) {
				confirmationTerminated.EmailSubj="";
			}
			OdSqlParameter paramEmailSubj=new OdSqlParameter("paramEmailSubj",OdDbType.Text,confirmationTerminated.EmailSubj);
			if(confirmationTerminated.EmailTextTemplate==null) {
				confirmationTerminated.EmailTextTemplate="";
			}
			OdSqlParameter paramEmailTextTemplate=new OdSqlParameter("paramEmailTextTemplate",OdDbType.Text,confirmationTerminated.EmailTextTemplate);
			if(confirmationTerminated.EmailText==null) {
				confirmationTerminated.EmailText="";
			}
			OdSqlParameter paramEmailText=new OdSqlParameter("paramEmailText",OdDbType.Text,confirmationTerminated.EmailText);
			if(confirmationTerminated.GuidMessageFromMobile==null) {
				confirmationTerminated.GuidMessageFromMobile="";
			}
			OdSqlParameter paramGuidMessageFromMobile=new OdSqlParameter("paramGuidMessageFromMobile",OdDbType.Text,confirmationTerminated.GuidMessageFromMobile);
			if(confirmationTerminated.MsgTextFromMobile==null) {
				confirmationTerminated.MsgTextFromMobile="";
			}
			OdSqlParameter paramMsgTextFromMobile=new OdSqlParameter("paramMsgTextFromMobile",OdDbType.Text,confirmationTerminated.MsgTextFromMobile);
			// A key that matches no row makes the UPDATE affect nothing, and this method returns
			// no indication of that.
			DataCore.NonQ(command,paramMsgTextToMobileTemplate,paramMsgTextToMobile
				,paramResponseDescript,paramGuidMessageToMobile,paramEmailSubjTemplate,paramEmailSubj,paramEmailTextTemplate
				,paramEmailText,paramGuidMessageFromMobile,paramMsgTextFromMobile);
		}

		///<summary>Updates one ConfirmationTerminated in the database.  Uses an old object to compare to, and only alters changed fields.  This prevents collisions and concurrency problems in heavily used tables.  Returns true if an update occurred.</summary>
		public static bool Update(ConfirmationTerminated confirmationTerminated,ConfirmationTerminated oldConfirmationTerminated) {
			
			// Compares the new object against the old one field by field and adds a SET clause
			// only for the fields that differ, so columns left unchanged are not written.
			StringBuilder strBuilder=new StringBuilder();
			// changed records whether a clause has already been added, so a comma goes before
			// every clause but the first. If only ApptNum and EmailSubj differ, the builder ends
			// up with the ApptNum assignment, one comma, then the EmailSubj placeholder
			// assignment.
			bool changed=false;
			if(confirmationTerminated.ClinicNum != oldConfirmationTerminated.ClinicNum) {
				if(changed){
					strBuilder.Append(",");
				}
				strBuilder.Append("ClinicNum = "+SOut.Long(confirmationTerminated.ClinicNum)+"");
				changed=true;
			}
			if(confirmationTerminated.IsForSms != oldConfirmationTerminated.IsForSms) {
				if(changed){
					strBuilder.Append(",");
				}
				strBuilder.Append("IsForSms = "+SOut.Bool(confirmationTerminated.IsForSms)+"");
				changed=true;
			}
			if(confirmationTerminated.IsForEmail != oldConfirmationTerminated.IsForEmail) {
				if(changed){
					strBuilder.Append(",");
				}
				strBuilder.Append("IsForEmail = "+SOut.Bool(confirmationTerminated.IsForEmail)+"");
				changed=true;
			}
			if(confirmationTerminated.ApptNum != oldConfirmationTerminated.ApptNum) {
				if(changed){
					strBuilder.Append(",");
				}
				strBuilder.Append("ApptNum = "+SOut.Long(confirmationTerminated.ApptNum)+"");
				changed=true;
			}
			// String comparison with != in C# compares contents, so equal text is not treated as a
			// change, but a null on one side and "" on the other does count as a change.
			if(confirmationTerminated.PhonePat != oldConfirmationTerminated.PhonePat) {
				if(changed){
					strBuilder.Append(",");
				}
				strBuilder.Append("PhonePat = '"+SOut.String(confirmationTerminated.PhonePat)+"'");
				changed=true;
			}
			if(confirmationTerminated.DateTimeConfirmExpire != oldConfirmationTerminated.DateTimeConfirmExpire) {
				if(changed){
					strBuilder.Append(",");
				}
				strBuilder.Append("DateTimeConfirmExpire = "+SOut.DateT(confirmationTerminated.DateTimeConfirmExpire)+"");
				changed=true;
			}
			if(confirmationTerminated.SecondsFromEntryToExpire != oldConfirmationTerminated.SecondsFromEntryToExpire) {
				if(changed){
					strBuilder.Append(",");
				}
				strBuilder.Append("SecondsFromEntryToExpire = "+SOut.Int(confirmationTerminated.SecondsFromEntryToExpire)+"");
				changed=true;
			}
			if(confirmationTerminated.ShortGUID != oldConfirmationTerminated.ShortGUID) {
				if(changed){
					strBuilder.Append(",");
				}
				strBuilder.Append("ShortGUID = '"+SOut.String(confirmationTerminated.ShortGUID)+"'");
				changed=true;
			}
			if(confirmationTerminated.ConfirmCode != oldConfirmationTerminated.ConfirmCode) {
				if(changed){
					strBuilder.Append(",");
				}
				strBuilder.Append("ConfirmCode = '"+SOut.String(confirmationTerminated.ConfirmCode)+"'");
				changed=true;
			}
			// Changed long text fields are written through placeholders, so their values come from
			// the parameter objects built after the comparisons, not from this builder.
			if(confirmationTerminated.MsgTextToMobileTemplate != oldConfirmationTerminated.MsgTextToMobileTemplate) {
				if(changed){
					strBuilder.Append(",");
				}
				strBuilder.Append("MsgTextToMobileTemplate = "+DbHelper.ParamChar+"paramMsgTextToMobileTemplate");
				changed=true;
			}
			if(confirmationTerminated.MsgTextToMobile != oldConfirmationTerminated.MsgTextToMobile) {
				if(changed){
					strBuilder.Append(",");
				}
				strBuilder.Append("MsgTextToMobile = "+DbHelper.ParamChar+"paramMsgTextToMobile");
				changed=true;
			}
			if(confirmationTerminated.DateTimePendingEntryHQ != oldConfirmationTerminated.DateTimePendingEntryHQ) {
				if(changed){
					strBuilder.Append(",");
				}
				strBuilder.Append("DateTimePendingEntryHQ = "+SOut.DateT(confirmationTerminated.DateTimePendingEntryHQ)+"");
				changed=true;
			}
			if(confirmationTerminated.DateTimeRSVP != oldConfirmationTerminated.DateTimeRSVP) {
				if(changed){
					strBuilder.Append(",");
				}
				strBuilder.Append("DateTimeRSVP = "+SOut.DateT(confirmationTerminated.DateTimeRSVP)+"");
				changed=true;
			}
			// The enum fields are compared by value, and a change is written as the int cast, the
			// same form Insert uses.
			if(confirmationTerminated.RSVPStatus != oldConfirmationTerminated.RSVPStatus) {
				if(changed){
					strBuilder.Append(",");
				}
				strBuilder.Append("RSVPStatus = "+SOut.Int   ((int)confirmationTerminated.RSVPStatus)+"");
				changed=true;
			}
			if(confirmationTerminated.ResponseDescript != oldConfirmationTerminated.ResponseDescript) {
				if(changed){
					strBuilder.Append(",");
				}
				strBuilder.Append("ResponseDescript = "+DbHelper.ParamChar+"paramResponseDescript");
				changed=true;
			}
			if(confirmationTerminated.GuidMessageToMobile != oldConfirmationTerminated.GuidMessageToMobile) {
				if(changed){
					strBuilder.Append(",");
				}
				strBuilder.Append("GuidMessageToMobile = "+DbHelper.ParamChar+"paramGuidMessageToMobile");
				changed=true;
			}
			if(confirmationTerminated.EmailSubjTemplate != oldConfirmationTerminated.EmailSubjTemplate) {
				if(changed){
					strBuilder.Append(",");
				}
				strBuilder.Append("EmailSubjTemplate = "+DbHelper.ParamChar+"paramEmailSubjTemplate");
				changed=true;
			}
			if(confirmationTerminated.EmailSubj != oldConfirmationTerminated.EmailSubj) {
				if(changed){
					strBuilder.Append(",");
				}
				strBuilder.Append("EmailSubj = "+DbHelper.ParamChar+"paramEmailSubj");
				changed=true;
			}
			if(confirmationTerminated.EmailTextTemplate != oldConfirmationTerminated.EmailTextTemplate) {
				if(changed){
					strBuilder.Append(",");
				}
				strBuilder.Append("EmailTextTemplate = "+DbHelper.ParamChar+"paramEmailTextTemplate");
				changed=true;
			}
			if(confirmationTerminated.EmailText != oldConfirmationTerminated.EmailText) {
				if(changed){
					strBuilder.Append(",");
				}
				strBuilder.Append("EmailText = "+DbHelper.ParamChar+"paramEmailText");
				changed=true;
			}
			if(confirmationTerminated.GuidMessageFromMobile != oldConfirmationTerminated.GuidMessageFromMobile) {
				if(changed){
					strBuilder.Append(",");
				}
				strBuilder.Append("GuidMessageFromMobile = "+DbHelper.ParamChar+"paramGuidMessageFromMobile");
				changed=true;
			}
			if(confirmationTerminated.MsgTextFromMobile != oldConfirmationTerminated.MsgTextFromMobile) {
				if(changed){
					strBuilder.Append(",");
				}
				strBuilder.Append("MsgTextFromMobile = "+DbHelper.ParamChar+"paramMsgTextFromMobile");
				changed=true;
			}
			if(confirmationTerminated.RegistrationKeyNum != oldConfirmationTerminated.RegistrationKeyNum) {
				if(changed){
					strBuilder.Append(",");
				}
				strBuilder.Append("RegistrationKeyNum = "+SOut.Long(confirmationTerminated.RegistrationKeyNum)+"");
				changed=true;
			}
			if(confirmationTerminated.DateTimeTransmit != oldConfirmationTerminated.DateTimeTransmit) {
				if(changed){
					strBuilder.Append(",");
				}
				strBuilder.Append("DateTimeTransmit = "+SOut.DateT(confirmationTerminated.DateTimeTransmit)+"");
				changed=true;
			}
			// DateTimeTerminatedEntryHQ has no comparison in this list, so a change to it on the
			// object is never sent by this method.
			if(confirmationTerminated.DateTimeExpired != oldConfirmationTerminated.DateTimeExpired) {
				if(changed){
					strBuilder.Append(",");
				}
				strBuilder.Append("DateTimeExpired = "+SOut.DateT(confirmationTerminated.DateTimeExpired)+"");
				changed=true;
			}
			// When nothing differs, no statement is sent, and the null-to-"" replacements below
			// are skipped, so the object is left untouched.
			if(!changed) {
				return false;
			}
			string command;
			// The nulls are replaced only after a change is found, and all ten parameters are
			// built and passed even when the SET clause names only a few of them.
			if(confirmationTerminated.MsgTextToMobileTemplate==null) {
				confirmationTerminated.MsgTextToMobileTemplate="";
			}
			OdSqlParameter paramMsgTextToMobileTemplate=new OdSqlParameter("paramMsgTextToMobileTemplate",OdDbType.Text,confirmationTerminated.MsgTextToMobileTemplate);
			if(confirmationTerminated.MsgTextToMobile==null) {
				confirmationTerminated.MsgTextToMobile="";
			}
			OdSqlParameter paramMsgTextToMobile=new OdSqlParameter("paramMsgTextToMobile",OdDbType.Text,confirmationTerminated.MsgTextToMobile);
			if(confirmationTerminated.ResponseDescript==null) {
				confirmationTerminated.ResponseDescript="";
			}
			OdSqlParameter paramResponseDescript=new OdSqlParameter("paramResponseDescript",OdDbType.Text,confirmationTerminated.ResponseDescript);
			if(confirmationTerminated.GuidMessageToMobile==null) {
				confirmationTerminated.GuidMessageToMobile="";
			}
			OdSqlParameter paramGuidMessageToMobile=new OdSqlParameter("paramGuidMessageToMobile",OdDbType.Text,confirmationTerminated.GuidMessageToMobile);
			if(confirmationTerminated.EmailSubjTemplate==null) {
				confirmationTerminated.EmailSubjTemplate="";
			}
			OdSqlParameter paramEmailSubjTemplate=new OdSqlParameter("paramEmailSubjTemplate",OdDbType.Text,confirmationTerminated.EmailSubjTemplate);
			if(confirmationTerminated.EmailSubj==null) {
				confirmationTerminated.EmailSubj="";
			}
			OdSqlParameter paramEmailSubj=new OdSqlParameter("paramEmailSubj",OdDbType.Text,confirmationTerminated.EmailSubj);
			if(confirmationTerminated.EmailTextTemplate==null) {
				confirmationTerminated.EmailTextTemplate="";
			}
			OdSqlParameter paramEmailTextTemplate=new OdSqlParameter("paramEmailTextTemplate",OdDbType.Text,confirmationTerminated.EmailTextTemplate);
			if(confirmationTerminated.EmailText==null) {
				confirmationTerminated.EmailText="";
			}
			OdSqlParameter paramEmailText=new OdSqlParameter("paramEmailText",OdDbType.Text,confirmationTerminated.EmailText);
			if(confirmationTerminated.GuidMessageFromMobile==null) {
				confirmationTerminated.GuidMessageFromMobile="";
			}
			OdSqlParameter paramGuidMessageFromMobile=new OdSqlParameter("paramGuidMessageFromMobile",OdDbType.Text,confirmationTerminated.GuidMessageFromMobile);
			if(confirmationTerminated.MsgTextFromMobile==null) {
				confirmationTerminated.MsgTextFromMobile="";
			}
			OdSqlParameter paramMsgTextFromMobile=new OdSqlParameter("paramMsgTextFromMobile",OdDbType.Text,confirmationTerminated.MsgTextFromMobile);
			// The WHERE clause uses the new object's key, and the old object's key is never
			// compared, so the two objects are assumed to describe the same row.
			command="UPDATE confirmationterminated SET "+strBuilder+" WHERE ConfirmationTerminatedNum = "+SOut.Long(confirmationTerminated.ConfirmationTerminatedNum);
			DataCore.NonQ(command,paramMsgTextToMobileTemplate,paramMsgTextToMobile
				,paramResponseDescript,paramGuidMessageToMobile,paramEmailSubjTemplate,paramEmailSubj,paramEmailTextTemplate
				,paramEmailText,paramGuidMessageFromMobile,paramMsgTextFromMobile);
			// A return of true means an UPDATE was sent, not that a row matched the key.
			return true;
		}

		///<summary>Deletes one ConfirmationTerminated from the database.</summary>
		public static void Delete(long confirmationTerminatedNum) {
			
			// Deletes by key alone, with no check that the row exists. A key with no match removes
			// nothing and does not signal that here.
			string command="DELETE FROM confirmationterminated "
				+"WHERE ConfirmationTerminatedNum = "+SOut.Long(confirmationTerminatedNum);
			DataCore.NonQ(command);
		}
		
	}
}
