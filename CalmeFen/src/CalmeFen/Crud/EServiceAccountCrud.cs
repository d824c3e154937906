/*
 * Maps rows of the eserviceaccount table to EServiceAccount objects and back, building each SQL
 * statement as a string with SOut formatting and sending it through DataCore. Reads go through
 * DataCore.GetTable and then TableToList, which rebuilds one object per row; writes go through
 * Insert, InsertMany, Update or Delete, each keyed by EServiceAccountNum. ListToTable,
 * TableToList, both inserts and both updates each name the same fields in the same order, so a new
 * column has to be added to every one of them. Sync pairs a wanted list with a database list by
 * key and then calls Insert, the comparing Update and Delete. No state is kept between calls;
 * every member is static.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using DataConnectionBase;
using WeldaNex;

namespace CalmeFen.Crud {
	/// <summary>
	/// Stateless helper class: every member is static and works only on its arguments and the
	/// database, so calls can come in any order.
	/// </summary>
	public class EServiceAccountCrud {
		/// <summary>
		/// Looks up a single row by its key; unlike the overload that takes a command, it builds
		/// its own query and makes no remoting role check before running it.
		/// </summary>
		public static CalmeFen.TableTypes.EServiceAccount SelectOne(long eServiceAccountNum){
			
			// The key is written with SOut.Long straight into the SQL text rather than passed as a
			// parameter.
			string command="SELECT * FROM eserviceaccount "
				+"WHERE EServiceAccountNum = "+SOut.Long(eServiceAccountNum);
			// The whole result is converted even though only the first row is used; a key match
			// should give at most one row.
			List<CalmeFen.TableTypes.EServiceAccount> list=TableToList(DataCore.GetTable(command));
			// No matching row gives null rather than an exception, so callers must check for null.
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets one EServiceAccount object from the database using the command provided.</summary>
		public static CalmeFen.TableTypes.EServiceAccount SelectOne(string command){
			// Raw SQL from the caller is refused when the remoting role is ClientWeb, and the
			// exception message carries the rejected command so the calling query can be found.
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly. Rewrite the calling class to not use this query: "+command);
			}
			// Any number of rows may come back; only the first one is returned and the rest are
			// ignored.
			List<CalmeFen.TableTypes.EServiceAccount> list=TableToList(DataCore.GetTable(command));
			// An empty result gives null.
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets a list of EServiceAccount objects from the database using the command provided.</summary>
		public static List<CalmeFen.TableTypes.EServiceAccount> SelectMany(string command){
			// Same ClientWeb guard as SelectOne(string): the command text is never run in that
			// role.
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly. Rewrite the calling class to not use this query: "+command);
			}
			// An empty result gives an empty list, not null.
			List<CalmeFen.TableTypes.EServiceAccount> list=TableToList(DataCore.GetTable(command));
			return list;
		}

		/// <summary>
		/// Builds an in-memory DataTable from the objects, with most values formatted by SOut the
		/// way they are for SQL; it is not read from or written to the database.
		/// </summary>
		public static DataTable ListToTable(List<CalmeFen.TableTypes.EServiceAccount> listEServiceAccounts,string tableName="")  {
			// Both a null and an empty name fall back to "EServiceAccount".
			if(string.IsNullOrEmpty(tableName)) {
				tableName="EServiceAccount";
			}
			DataTable table=new DataTable(tableName);
			// Columns are added by name only, so each takes the DataTable default type of string;
			// the order of these columns must match the order of the values in the row array
			// below.
			table.Columns.Add("EServiceAccountNum");
			table.Columns.Add("Guarantor");
			table.Columns.Add("IpAddress");
			table.Columns.Add("ListenerPort");
			table.Columns.Add("DateTimeLastHeartbeat");
			table.Columns.Add("IsMobileWebEnabled");
			table.Columns.Add("IsWebSchedEnabled");
			table.Columns.Add("IsNexmoEnabled");
			table.Columns.Add("IsPatientPortalEnabled");
			table.Columns.Add("IsWebFormsEnabled");
			table.Columns.Add("ProgramVersion");
			table.Columns.Add("ListenerType");
			table.Columns.Add("DateTimeLastHeartbeatProxy");
			table.Columns.Add("IsConfirmationRequestEnabled");
			table.Columns.Add("IsWebSchedNewPatApptEnabled");
			table.Columns.Add("IsBundleEnabled");
			table.Columns.Add("Legacy");
			table.Columns.Add("HasClinics");
			table.Columns.Add("IsResellerSoftwareOnlyEnabled");
			table.Columns.Add("IsWebSchedAsapEnabled");
			table.Columns.Add("ProxyInstanceNum");
			table.Columns.Add("Country");
			table.Columns.Add("MsgChargeUSDOverride");
			table.Columns.Add("SuperFamily");
			table.Columns.Add("DateTimeLastHeartbeatPortalInvites");
			table.Columns.Add("IsEClipboardEnabled");
			table.Columns.Add("RegistrationKeyNum");
			table.Columns.Add("PatNum");
			table.Columns.Add("RegKey");
			table.Columns.Add("Note");
			table.Columns.Add("DateStarted");
			table.Columns.Add("DateDisabled");
			table.Columns.Add("DateEnded");
			table.Columns.Add("IsForeign");
			table.Columns.Add("UsesServerVersion");
			table.Columns.Add("IsFreeVersion");
			table.Columns.Add("IsOnlyForTesting");
			table.Columns.Add("VotesAllotted");
			table.Columns.Add("IsResellerCustomer");
			table.Columns.Add("HasEarlyAccess");
			// One row per object in list order; an empty list yields a table with all the columns
			// and no rows.
			foreach(CalmeFen.TableTypes.EServiceAccount eServiceAccount in listEServiceAccounts) {
				// The string fields IpAddress, ListenerPort, ProgramVersion, Country, RegKey and
				// Note go in as they are, while every other field passes through an SOut
				// formatter; ListenerType, Legacy and HasClinics are stored as integers here, not
				// as the names the inserts write.
				table.Rows.Add(new object[] {
					SOut.Long(eServiceAccount.EServiceAccountNum),
					SOut.Long(eServiceAccount.Guarantor),
					              eServiceAccount.IpAddress,
					              eServiceAccount.ListenerPort,
					SOut.DateT(eServiceAccount.DateTimeLastHeartbeat),
					SOut.Bool(eServiceAccount.IsMobileWebEnabled),
					SOut.Bool(eServiceAccount.IsWebSchedEnabled),
					SOut.Bool(eServiceAccount.IsNexmoEnabled),
					SOut.Bool(eServiceAccount.IsPatientPortalEnabled),
					SOut.Bool(eServiceAccount.IsWebFormsEnabled),
					              eServiceAccount.ProgramVersion,
					SOut.Int((int)eServiceAccount.ListenerType),
					SOut.DateT(eServiceAccount.DateTimeLastHeartbeatProxy),
					SOut.Bool(eServiceAccount.IsConfirmationRequestEnabled),
					SOut.Bool(eServiceAccount.IsWebSchedNewPatApptEnabled),
					SOut.Bool(eServiceAccount.IsBundleEnabled),
					SOut.Int((int)eServiceAccount.Legacy),
					SOut.Int((int)eServiceAccount.HasClinics),
					SOut.Bool(eServiceAccount.IsResellerSoftwareOnlyEnabled),
					SOut.Bool(eServiceAccount.IsWebSchedAsapEnabled),
					SOut.Long(eServiceAccount.ProxyInstanceNum),
					              eServiceAccount.Country,
					SOut.Float(eServiceAccount.MsgChargeUSDOverride),
					SOut.Long(eServiceAccount.SuperFamily),
					SOut.DateT(eServiceAccount.DateTimeLastHeartbeatPortalInvites),
					SOut.Bool(eServiceAccount.IsEClipboardEnabled),
					SOut.Long(eServiceAccount.RegistrationKeyNum),
					SOut.Long(eServiceAccount.PatNum),
					              eServiceAccount.RegKey,
					              eServiceAccount.Note,
					SOut.Date(eServiceAccount.DateStarted),
					SOut.Date(eServiceAccount.DateDisabled),
					SOut.Date(eServiceAccount.DateEnded),
					SOut.Bool(eServiceAccount.IsForeign),
					SOut.Bool(eServiceAccount.UsesServerVersion),
					SOut.Bool(eServiceAccount.IsFreeVersion),
					SOut.Bool(eServiceAccount.IsOnlyForTesting),
					SOut.Int(eServiceAccount.VotesAllotted),
					SOut.Bool(eServiceAccount.IsResellerCustomer),
					SOut.Bool(eServiceAccount.HasEarlyAccess),				});
			}
			return table;
		}

		///<summary>Converts a DataTable to a list of objects.</summary>
		public static List<CalmeFen.TableTypes.EServiceAccount> TableToList(DataTable table){
			// Rows are read by column name, so the table needs every column named below; a missing
			// column makes the DataRow indexer throw.
			List<CalmeFen.TableTypes.EServiceAccount> retVal=new List<CalmeFen.TableTypes.EServiceAccount>();
			CalmeFen.TableTypes.EServiceAccount eServiceAccount;
			for(int i=0;i<table.Rows.Count;i++) {
				eServiceAccount=new CalmeFen.TableTypes.EServiceAccount();
				// Each cell is turned into text first and then parsed by the matching SIn helper,
				// so the same code reads the table whatever type its columns hold.
				eServiceAccount.EServiceAccountNum= SIn.Long  (table.Rows[i]["EServiceAccountNum"].ToString(),true);
				eServiceAccount.Guarantor         = SIn.Long  (table.Rows[i]["Guarantor"].ToString(),true);
				// IpAddress and ListenerPort are both read as text; the port is kept as a string,
				// not a number.
				eServiceAccount.IpAddress         = SIn.String(table.Rows[i]["IpAddress"].ToString());
				eServiceAccount.ListenerPort      = SIn.String(table.Rows[i]["ListenerPort"].ToString());
				eServiceAccount.DateTimeLastHeartbeat=SIn.DateT(table.Rows[i]["DateTimeLastHeartbeat"].ToString());
				eServiceAccount.IsMobileWebEnabled=SIn.Bool  (table.Rows[i]["IsMobileWebEnabled"].ToString());
				eServiceAccount.IsWebSchedEnabled =SIn.Bool  (table.Rows[i]["IsWebSchedEnabled"].ToString());
				eServiceAccount.IsNexmoEnabled    = SIn.Bool  (table.Rows[i]["IsNexmoEnabled"].ToString());
				eServiceAccount.IsPatientPortalEnabled= SIn.Bool  (table.Rows[i]["IsPatientPortalEnabled"].ToString());
				eServiceAccount.IsWebFormsEnabled = SIn.Bool  (table.Rows[i]["IsWebFormsEnabled"].ToString());
				eServiceAccount.ProgramVersion    = SIn.String(table.Rows[i]["ProgramVersion"].ToString());
				// ListenerType is stored as an integer and cast back to the enum; a C# enum cast
				// keeps any integer, including ones the enum does not name.
				eServiceAccount.ListenerType      = (WeldaNex.ListenerServiceType)SIn.Int(table.Rows[i]["ListenerType"].ToString(),true);
				eServiceAccount.DateTimeLastHeartbeatProxy=SIn.DateT(table.Rows[i]["DateTimeLastHeartbeatProxy"].ToString());
				eServiceAccount.IsConfirmationRequestEnabled= SIn.Bool  (table.Rows[i]["IsConfirmationRequestEnabled"].ToString());
				eServiceAccount.IsWebSchedNewPatApptEnabled= SIn.Bool  (table.Rows[i]["IsWebSchedNewPatApptEnabled"].ToString());
				eServiceAccount.IsBundleEnabled=SIn.Bool  (table.Rows[i]["IsBundleEnabled"].ToString());
				// Legacy is stored by name, since Insert and Update write it with ToString, so it
				// is read with Enum.Parse rather than SIn.Int.
				string legacyString=table.Rows[i]["Legacy"].ToString();
				// An empty cell, including a database null whose ToString gives an empty string,
				// falls back to BillByClinic.
				if(legacyString==""){
					eServiceAccount.Legacy=EServiceLegacy.BillByClinic;
				}
				else{
					try{
						// Enum.Parse matches the member name case-sensitively and also accepts a
						// numeric string.
						eServiceAccount.Legacy=(EServiceLegacy)Enum.Parse(typeof(EServiceLegacy),legacyString);
					}
					catch{
						// Text that is not a valid name makes Enum.Parse throw; catching it here
						// turns a bad value into BillByClinic instead of failing the whole list.
						eServiceAccount.Legacy=EServiceLegacy.BillByClinic;
					}
				}
				// HasClinics follows the same name-based pattern as Legacy, with Unknown as the
				// fallback for empty or unparseable text.
				string hasClinicsString=table.Rows[i]["HasClinics"].ToString();
				if(hasClinicsString==""){
					eServiceAccount.HasClinics=YN.Unknown;
				}
				else{
					try{
						// The name Insert writes for a value, for example the text of YN.Unknown,
						// parses back to that same value, so a round trip through the database
						// keeps it.
						eServiceAccount.HasClinics=(WeldaNex.YN)Enum.Parse(typeof(WeldaNex.YN),hasClinicsString);
					}
					catch{
						// Any parse failure is swallowed, so one bad row never stops the rest of
						// the table from loading.
						eServiceAccount.HasClinics=YN.Unknown;
					}
				}
				eServiceAccount.IsResellerSoftwareOnlyEnabled= SIn.Bool  (table.Rows[i]["IsResellerSoftwareOnlyEnabled"].ToString());
				eServiceAccount.IsWebSchedAsapEnabled= SIn.Bool  (table.Rows[i]["IsWebSchedAsapEnabled"].ToString());
				eServiceAccount.ProxyInstanceNum  = SIn.Long  (table.Rows[i]["ProxyInstanceNum"].ToString(),true);
				eServiceAccount.Country           = SIn.String(table.Rows[i]["Country"].ToString());
				// MsgChargeUSDOverride is a float, and the comparing Update checks it for exact
				// equality.
				eServiceAccount.MsgChargeUSDOverride= SIn.Float(table.Rows[i]["MsgChargeUSDOverride"].ToString());
				eServiceAccount.SuperFamily       = SIn.Long  (table.Rows[i]["SuperFamily"].ToString(),true);
				eServiceAccount.DateTimeLastHeartbeatPortalInvites=SIn.DateT(table.Rows[i]["DateTimeLastHeartbeatPortalInvites"].ToString());
				eServiceAccount.IsEClipboardEnabled= SIn.Bool  (table.Rows[i]["IsEClipboardEnabled"].ToString());
				eServiceAccount.RegistrationKeyNum= SIn.Long  (table.Rows[i]["RegistrationKeyNum"].ToString(),true);
				eServiceAccount.PatNum            = SIn.Long  (table.Rows[i]["PatNum"].ToString(),true);
				eServiceAccount.RegKey            = SIn.String(table.Rows[i]["RegKey"].ToString());
				eServiceAccount.Note              = SIn.String(table.Rows[i]["Note"].ToString());
				// DateStarted, DateDisabled and DateEnded are read with SIn.Date, while the three
				// heartbeat fields above use SIn.DateT.
				eServiceAccount.DateStarted       = SIn.Date  (table.Rows[i]["DateStarted"].ToString());
				eServiceAccount.DateDisabled      = SIn.Date  (table.Rows[i]["DateDisabled"].ToString());
				eServiceAccount.DateEnded         = SIn.Date  (table.Rows[i]["DateEnded"].ToString());
				eServiceAccount.IsForeign         = SIn.Bool  (table.Rows[i]["IsForeign"].ToString());
				eServiceAccount.UsesServerVersion = SIn.Bool  (table.Rows[i]["UsesServerVersion"].ToString());
				eServiceAccount.IsFreeVersion     = SIn.Bool  (table.Rows[i]["IsFreeVersion"].ToString());
				eServiceAccount.IsOnlyForTesting  = SIn.Bool  (table.Rows[i]["IsOnlyForTesting"].ToString());
				eServiceAccount.VotesAllotted     = SIn.Int   (table.Rows[i]["VotesAllotted"].ToString(),true);
				eServiceAccount.IsResellerCustomer= SIn.Bool  (table.Rows[i]["IsResellerCustomer"].ToString());
				eServiceAccount.HasEarlyAccess    = SIn.Bool  (table.Rows[i]["HasEarlyAccess"].ToString());
				// Objects are added in table row order; nothing is sorted or de-duplicated.
				retVal.Add(eServiceAccount);
			}
			// An empty table gives an empty list.
			return retVal;
		}

		///<summary>Inserts one EServiceAccount into the database.  Returns the new priKey.</summary>
		public static long Insert(CalmeFen.TableTypes.EServiceAccount eServiceAccount){
			// Always lets the database assign the key; the assigned value is written back into the
			// passed object.
			return Insert(eServiceAccount,false);
		}

		///<summary>Inserts one EServiceAccount into the database.  Returns the new priKey.  Doesn't use the cache.</summary>
		public static long Insert(CalmeFen.TableTypes.EServiceAccount eServiceAccount,bool useExistingPK){
			
			// The column list and the value list are built in two matching parts, so the optional
			// key column and its value must be added at the same point in each.
			string command="INSERT INTO eserviceaccount (";
			// With useExistingPK the caller supplies EServiceAccountNum and the database does not
			// assign one.
			if(useExistingPK) {
				command+="EServiceAccountNum,";
			}
			// The key column is left out by default so the database assigns it.
			command+="Guarantor,IpAddress,ListenerPort,DateTimeLastHeartbeat,IsMobileWebEnabled,IsWebSchedEnabled,IsNexmoEnabled,IsPatientPortalEnabled,IsWebFormsEnabled,ProgramVersion,ListenerType,DateTimeLastHeartbeatProxy,IsConfirmationRequestEnabled,IsWebSchedNewPatApptEnabled,IsBundleEnabled,Legacy,HasClinics,IsResellerSoftwareOnlyEnabled,IsWebSchedAsapEnabled,ProxyInstanceNum,Country,MsgChargeUSDOverride,SuperFamily,DateTimeLastHeartbeatPortalInvites,IsEClipboardEnabled,RegistrationKeyNum,PatNum,RegKey,Note,DateStarted,DateDisabled,DateEnded,IsForeign,UsesServerVersion,IsFreeVersion,IsOnlyForTesting,VotesAllotted,IsResellerCustomer,HasEarlyAccess) VALUES(";
			if(useExistingPK) {
				command+=SOut.Long(eServiceAccount.EServiceAccountNum)+",";
			}
			// Text fields and the Legacy and HasClinics enum names are wrapped in single quotes
			// here; numbers, booleans and dates are added without quotes.
			command+=
				     SOut.Long(eServiceAccount.Guarantor)+","
				+"'"+SOut.String(eServiceAccount.IpAddress)+"',"
				+"'"+SOut.String(eServiceAccount.ListenerPort)+"',"
				+SOut.DateT(eServiceAccount.DateTimeLastHeartbeat)+","
				+SOut.Bool(eServiceAccount.IsMobileWebEnabled)+","
				+SOut.Bool(eServiceAccount.IsWebSchedEnabled)+","
				+SOut.Bool(eServiceAccount.IsNexmoEnabled)+","
				+SOut.Bool(eServiceAccount.IsPatientPortalEnabled)+","
				+SOut.Bool(eServiceAccount.IsWebFormsEnabled)+","
				+"'"+SOut.String(eServiceAccount.ProgramVersion)+"',"
				+SOut.Int((int)eServiceAccount.ListenerType)+","
				+SOut.DateT(eServiceAccount.DateTimeLastHeartbeatProxy)+","
				+SOut.Bool(eServiceAccount.IsConfirmationRequestEnabled)+","
				+SOut.Bool(eServiceAccount.IsWebSchedNewPatApptEnabled)+","
				+SOut.Bool(eServiceAccount.IsBundleEnabled)+","
				+"'"+SOut.String(eServiceAccount.Legacy.ToString())+"',"
				+"'"+SOut.String(eServiceAccount.HasClinics.ToString())+"',"
				+SOut.Bool(eServiceAccount.IsResellerSoftwareOnlyEnabled)+","
				+SOut.Bool(eServiceAccount.IsWebSchedAsapEnabled)+","
				+SOut.Long(eServiceAccount.ProxyInstanceNum)+","
				+"'"+SOut.String(eServiceAccount.Country)+"',"
				+SOut.Float(eServiceAccount.MsgChargeUSDOverride)+","
				+SOut.Long(eServiceAccount.SuperFamily)+","
				+SOut.DateT(eServiceAccount.DateTimeLastHeartbeatPortalInvites)+","
				+SOut.Bool(eServiceAccount.IsEClipboardEnabled)+","
				+SOut.Long(eServiceAccount.RegistrationKeyNum)+","
				+SOut.Long(eServiceAccount.PatNum)+","
				+"'"+SOut.String(eServiceAccount.RegKey)+"',"
				+"'"+SOut.String(eServiceAccount.Note)+"',"
				+SOut.Date(eServiceAccount.DateStarted)+","
				+SOut.Date(eServiceAccount.DateDisabled)+","
				+SOut.Date(eServiceAccount.DateEnded)+","
				+SOut.Bool(eServiceAccount.IsForeign)+","
				+SOut.Bool(eServiceAccount.UsesServerVersion)+","
				+SOut.Bool(eServiceAccount.IsFreeVersion)+","
				+SOut.Bool(eServiceAccount.IsOnlyForTesting)+","
				+SOut.Int(eServiceAccount.VotesAllotted)+","
				+SOut.Bool(eServiceAccount.IsResellerCustomer)+","
				+SOut.Bool(eServiceAccount.HasEarlyAccess)+")";
			// With an existing key there is nothing to fetch back, so the plain NonQ is used and
			// the object keeps its key.
			if(useExistingPK) {
				DataCore.NonQ(command);
			}
			else {
				// NonQ is called with true and its result becomes the new key on the passed
				// object, so the caller's object is changed by the insert.
				eServiceAccount.EServiceAccountNum=DataCore.NonQ(command,true);
			}
			// Returns the key either way: the supplied one or the newly assigned one.
			return eServiceAccount.EServiceAccountNum;
		}

		///<summary>Inserts many EServiceAccounts into the database.</summary>
		public static void InsertMany(List<CalmeFen.TableTypes.EServiceAccount> listEServiceAccounts) {
			// Rows are inserted without keys so the database assigns them; unlike Insert, the new
			// keys are not written back into the objects.
			InsertMany(listEServiceAccounts,false);
		}

		///<summary>Inserts many EServiceAccounts into the database.  Can be used to insert with the existing primary keys.</summary>
		public static void InsertMany(List<CalmeFen.TableTypes.EServiceAccount> listEServiceAccounts,bool useExistingPK) {
			// Batches the rows into as few multi-row INSERT statements as fit under
			// TableBase.MaxAllowedPacketCount; sbCommands holds the statement being built and is
			// null whenever a new statement must be started.
			StringBuilder sbCommands=null;
			int index=0;
			// index only moves forward once a row has been added to the current batch, so a row
			// that did not fit is tried again on the next pass.
			while(index<listEServiceAccounts.Count) {
				CalmeFen.TableTypes.EServiceAccount eServiceAccount=listEServiceAccounts[index];
				// Each row's value tuple is built on its own first so its length can be checked
				// before it joins the batch.
				StringBuilder stringBuilder=new StringBuilder("(");
				// hasComma records whether the batch already holds a row, so a separator is needed
				// before this one.
				bool hasComma=false;
				// A fresh batch starts with the INSERT header, and the first row after it takes no
				// leading comma.
				if(sbCommands==null) {
					sbCommands=new StringBuilder();
					sbCommands.Append("INSERT INTO eserviceaccount (");
					if(useExistingPK) {
						sbCommands.Append("EServiceAccountNum,");
					}
					sbCommands.Append("Guarantor,IpAddress,ListenerPort,DateTimeLastHeartbeat,IsMobileWebEnabled,IsWebSchedEnabled,IsNexmoEnabled,IsPatientPortalEnabled,IsWebFormsEnabled,ProgramVersion,ListenerType,DateTimeLastHeartbeatProxy,IsConfirmationRequestEnabled,IsWebSchedNewPatApptEnabled,IsBundleEnabled,Legacy,HasClinics,IsResellerSoftwareOnlyEnabled,IsWebSchedAsapEnabled,ProxyInstanceNum,Country,MsgChargeUSDOverride,SuperFamily,DateTimeLastHeartbeatPortalInvites,IsEClipboardEnabled,RegistrationKeyNum,PatNum,RegKey,Note,DateStarted,DateDisabled,DateEnded,IsForeign,UsesServerVersion,IsFreeVersion,IsOnlyForTesting,VotesAllotted,IsResellerCustomer,HasEarlyAccess) VALUES ");
				}
				else {
					hasComma=true;
				}
				// The key value is added only when useExistingPK also put the key column in the
				// header, keeping values lined up with columns.
				if(useExistingPK) {
					stringBuilder.Append(SOut.Long(eServiceAccount.EServiceAccountNum)+",");
				}
				stringBuilder.Append(SOut.Long(eServiceAccount.Guarantor)+",");
				stringBuilder.Append("'"+SOut.String(eServiceAccount.IpAddress)+"',");
				stringBuilder.Append("'"+SOut.String(eServiceAccount.ListenerPort)+"',");
				stringBuilder.Append(SOut.DateT(eServiceAccount.DateTimeLastHeartbeat)+",");
				stringBuilder.Append(SOut.Bool(eServiceAccount.IsMobileWebEnabled)+",");
				stringBuilder.Append(SOut.Bool(eServiceAccount.IsWebSchedEnabled)+",");
				stringBuilder.Append(SOut.Bool(eServiceAccount.IsNexmoEnabled)+",");
				stringBuilder.Append(SOut.Bool(eServiceAccount.IsPatientPortalEnabled)+",");
				stringBuilder.Append(SOut.Bool(eServiceAccount.IsWebFormsEnabled)+",");
				stringBuilder.Append("'"+SOut.String(eServiceAccount.ProgramVersion)+"',");
				stringBuilder.Append(SOut.Int((int)eServiceAccount.ListenerType)+",");
				stringBuilder.Append(SOut.DateT(eServiceAccount.DateTimeLastHeartbeatProxy)+",");
				stringBuilder.Append(SOut.Bool(eServiceAccount.IsConfirmationRequestEnabled)+",");
				stringBuilder.Append(SOut.Bool(eServiceAccount.IsWebSchedNewPatApptEnabled)+",");
				stringBuilder.Append(SOut.Bool(eServiceAccount.IsBundleEnabled)+",");
				stringBuilder.Append("'"+SOut.String(eServiceAccount.Legacy.ToString())+"',");
				stringBuilder.Append("'"+SOut.String(eServiceAccount.HasClinics.ToString())+"',");
				stringBuilder.Append(SOut.Bool(eServiceAccount.IsResellerSoftwareOnlyEnabled)+",");
				stringBuilder.Append(SOut.Bool(eServiceAccount.IsWebSchedAsapEnabled)+",");
				stringBuilder.Append(SOut.Long(eServiceAccount.ProxyInstanceNum)+",");
				stringBuilder.Append("'"+SOut.String(eServiceAccount.Country)+"',");
				stringBuilder.Append(SOut.Float(eServiceAccount.MsgChargeUSDOverride)+",");
				stringBuilder.Append(SOut.Long(eServiceAccount.SuperFamily)+",");
				stringBuilder.Append(SOut.DateT(eServiceAccount.DateTimeLastHeartbeatPortalInvites)+",");
				stringBuilder.Append(SOut.Bool(eServiceAccount.IsEClipboardEnabled)+",");
				stringBuilder.Append(SOut.Long(eServiceAccount.RegistrationKeyNum)+",");
				stringBuilder.Append(SOut.Long(eServiceAccount.PatNum)+",");
				stringBuilder.Append("'"+SOut.String(eServiceAccount.RegKey)+"',");
				stringBuilder.Append("'"+SOut.String(eServiceAccount.Note)+"',");
				stringBuilder.Append(SOut.Date(eServiceAccount.DateStarted)+",");
				stringBuilder.Append(SOut.Date(eServiceAccount.DateDisabled)+",");
				stringBuilder.Append(SOut.Date(eServiceAccount.DateEnded)+",");
				stringBuilder.Append(SOut.Bool(eServiceAccount.IsForeign)+",");
				stringBuilder.Append(SOut.Bool(eServiceAccount.UsesServerVersion)+",");
				stringBuilder.Append(SOut.Bool(eServiceAccount.IsFreeVersion)+",");
				stringBuilder.Append(SOut.Bool(eServiceAccount.IsOnlyForTesting)+",");
				stringBuilder.Append(SOut.Int(eServiceAccount.VotesAllotted)+",");
				stringBuilder.Append(SOut.Bool(eServiceAccount.IsResellerCustomer)+",");
				stringBuilder.Append(SOut.Bool(eServiceAccount.HasEarlyAccess)+")");
				// The +1 allows for the comma that would join this row to the batch. Example:
				// three rows where the third would push the text past the limit: the first two are
				// sent, sbCommands is cleared, and the third is retried as the first row of a new
				// statement.
				if(sbCommands.Length+stringBuilder.Length+1>TableBase.MaxAllowedPacketCount) {
					// The batch is sent without the current row, which the next pass retries.
					DataCore.NonQ(sbCommands.ToString());
					sbCommands=null;
					//Don't increment index, give it another shot with sbCommands=null.
				}
				else {
					// The comma comes before a row only when the batch already holds one, so the
					// VALUES list never starts or ends with a comma.
					if(hasComma) {
						sbCommands.Append(",");
					}
					sbCommands.Append(stringBuilder.ToString());
					// The last row flushes whatever is built, so each batch is sent either here or
					// by the size check above; an empty list never enters the loop and sends
					// nothing.
					if(index==listEServiceAccounts.Count-1) {
						DataCore.NonQ(sbCommands.ToString());
					}
					index++;
				}
			}
		}

		///<summary>Updates one EServiceAccount in the database.</summary>
		public static void Update(CalmeFen.TableTypes.EServiceAccount eServiceAccount){
			// Writes every column from the object, changed or not, to the row with the matching
			// key; EServiceAccountNum is used only in the WHERE clause and never changed, and if
			// no row has that key nothing is updated.
			string command="UPDATE eserviceaccount SET "
				+"Guarantor         =  "+SOut.Long(eServiceAccount.Guarantor)+", "
				+"IpAddress         = '"+SOut.String(eServiceAccount.IpAddress)+"', "
				+"ListenerPort      = '"+SOut.String(eServiceAccount.ListenerPort)+"', "
				+"DateTimeLastHeartbeat=  "+SOut.DateT(eServiceAccount.DateTimeLastHeartbeat)+", "
				+"IsMobileWebEnabled=  "+SOut.Bool(eServiceAccount.IsMobileWebEnabled)+", "
				+"IsWebSchedEnabled =  "+SOut.Bool(eServiceAccount.IsWebSchedEnabled)+", "
				+"IsNexmoEnabled    =  "+SOut.Bool(eServiceAccount.IsNexmoEnabled)+", "
				+"IsPatientPortalEnabled=  "+SOut.Bool(eServiceAccount.IsPatientPortalEnabled)+", "
				+"IsWebFormsEnabled =  "+SOut.Bool(eServiceAccount.IsWebFormsEnabled)+", "
				+"ProgramVersion    = '"+SOut.String(eServiceAccount.ProgramVersion)+"', "
				+"ListenerType      =  "+SOut.Int((int)eServiceAccount.ListenerType)+", "
				+"DateTimeLastHeartbeatProxy=  "+SOut.DateT(eServiceAccount.DateTimeLastHeartbeatProxy)+", "
				+"IsConfirmationRequestEnabled=  "+SOut.Bool(eServiceAccount.IsConfirmationRequestEnabled)+", "
				+"IsWebSchedNewPatApptEnabled=  "+SOut.Bool(eServiceAccount.IsWebSchedNewPatApptEnabled)+", "
				+"IsBundleEnabled=  "+SOut.Bool(eServiceAccount.IsBundleEnabled)+", "
				+"Legacy=  '"+SOut.String(eServiceAccount.Legacy.ToString())+"', "
				+"HasClinics=  '"+SOut.String(eServiceAccount.HasClinics.ToString())+"', "
				+"IsResellerSoftwareOnlyEnabled=  "+SOut.Bool(eServiceAccount.IsResellerSoftwareOnlyEnabled)+", "
				+"IsWebSchedAsapEnabled=  "+SOut.Bool(eServiceAccount.IsWebSchedAsapEnabled)+", "
				+"ProxyInstanceNum  =  "+SOut.Long(eServiceAccount.ProxyInstanceNum)+", "
				+"Country           = '"+SOut.String(eServiceAccount.Country)+"', "
				+"MsgChargeUSDOverride=  "+SOut.Float(eServiceAccount.MsgChargeUSDOverride)+", "
				+"SuperFamily       =  "+SOut.Long(eServiceAccount.SuperFamily)+", "
				+"DateTimeLastHeartbeatPortalInvites=  "+SOut.DateT(eServiceAccount.DateTimeLastHeartbeatPortalInvites)+", "
				+"IsEClipboardEnabled=  "+SOut.Bool(eServiceAccount.IsEClipboardEnabled)+", "
				+"RegistrationKeyNum=  "+SOut.Long(eServiceAccount.RegistrationKeyNum)+", "
				+"PatNum            =  "+SOut.Long(eServiceAccount.PatNum)+", "
				+"RegKey            = '"+SOut.String(eServiceAccount.RegKey)+"', "
				+"Note              = '"+SOut.String(eServiceAccount.Note)+"', "
				+"DateStarted       =  "+SOut.Date(eServiceAccount.DateStarted)+", "
				+"DateDisabled      =  "+SOut.Date(eServiceAccount.DateDisabled)+", "
				+"DateEnded         =  "+SOut.Date(eServiceAccount.DateEnded)+", "
				+"IsForeign         =  "+SOut.Bool(eServiceAccount.IsForeign)+", "
				+"UsesServerVersion =  "+SOut.Bool(eServiceAccount.UsesServerVersion)+", "
				+"IsFreeVersion     =  "+SOut.Bool(eServiceAccount.IsFreeVersion)+", "
				+"IsOnlyForTesting  =  "+SOut.Bool(eServiceAccount.IsOnlyForTesting)+", "
				+"VotesAllotted     =  "+SOut.Int(eServiceAccount.VotesAllotted)+", "
				+"IsResellerCustomer=  "+SOut.Bool(eServiceAccount.IsResellerCustomer)+", "
				+"HasEarlyAccess    =  "+SOut.Bool(eServiceAccount.HasEarlyAccess)+" "
				+"WHERE EServiceAccountNum = "+SOut.Long(eServiceAccount.EServiceAccountNum);
			// Runs without checking how many rows changed.
			DataCore.NonQ(command);
		}

		///<summary>Updates one EServiceAccount in the database.  Uses an old object to compare to, and only alters changed fields.  This prevents collisions and concurrency problems in heavily used tables.  Returns true if an update occurred.</summary>
		public static bool Update(CalmeFen.TableTypes.EServiceAccount eServiceAccount,CalmeFen.TableTypes.EServiceAccount oldEServiceAccount){
			// command collects only the SET assignments for fields that differ between the two
			// objects and stays empty when nothing differs.
			string command="";
			// Each field follows one pattern: compare new with old, add a comma if an assignment
			// is already present, then add the assignment formatted as in the full Update.
			if(eServiceAccount.Guarantor != oldEServiceAccount.Guarantor) {
				if(command!=""){ command+=",";}
				command+="Guarantor = "+SOut.Long(eServiceAccount.Guarantor)+"";
			}
			// Strings are compared with C# ==, which compares by value, so equal text in different
			// string instances counts as unchanged.
			if(eServiceAccount.IpAddress != oldEServiceAccount.IpAddress) {
				if(command!=""){ command+=",";}
				command+="IpAddress = '"+SOut.String(eServiceAccount.IpAddress)+"'";
			}
			if(eServiceAccount.ListenerPort != oldEServiceAccount.ListenerPort) {
				if(command!=""){ command+=",";}
				command+="ListenerPort = '"+SOut.String(eServiceAccount.ListenerPort)+"'";
			}
			if(eServiceAccount.DateTimeLastHeartbeat != oldEServiceAccount.DateTimeLastHeartbeat) {
				if(command!=""){ command+=",";}
				command+="DateTimeLastHeartbeat = "+SOut.DateT(eServiceAccount.DateTimeLastHeartbeat)+"";
			}
			if(eServiceAccount.IsMobileWebEnabled != oldEServiceAccount.IsMobileWebEnabled) {
				if(command!=""){ command+=",";}
				command+="IsMobileWebEnabled = "+SOut.Bool(eServiceAccount.IsMobileWebEnabled)+"";
			}
			if(eServiceAccount.IsWebSchedEnabled != oldEServiceAccount.IsWebSchedEnabled) {
				if(command!=""){ command+=",";}
				command+="IsWebSchedEnabled = "+SOut.Bool(eServiceAccount.IsWebSchedEnabled)+"";
			}
			if(eServiceAccount.IsNexmoEnabled != oldEServiceAccount.IsNexmoEnabled) {
				if(command!=""){ command+=",";}
				command+="IsNexmoEnabled = "+SOut.Bool(eServiceAccount.IsNexmoEnabled)+"";
			}
			if(eServiceAccount.IsPatientPortalEnabled != oldEServiceAccount.IsPatientPortalEnabled) {
				if(command!=""){ command+=",";}
				command+="IsPatientPortalEnabled = "+SOut.Bool(eServiceAccount.IsPatientPortalEnabled)+"";
			}
			if(eServiceAccount.IsWebFormsEnabled != oldEServiceAccount.IsWebFormsEnabled) {
				if(command!=""){ command+=",";}
				command+="IsWebFormsEnabled = "+SOut.Bool(eServiceAccount.IsWebFormsEnabled)+"";
			}
			if(eServiceAccount.ProgramVersion != oldEServiceAccount.ProgramVersion) {
				if(command!=""){ command+=",";}
				command+="ProgramVersion = '"+SOut.String(eServiceAccount.ProgramVersion)+"'";
			}
			if(eServiceAccount.ListenerType != oldEServiceAccount.ListenerType) {
				if(command!=""){ command+=",";}
				command+="ListenerType = "+SOut.Int((int)eServiceAccount.ListenerType)+"";
			}
			if(eServiceAccount.DateTimeLastHeartbeatProxy != oldEServiceAccount.DateTimeLastHeartbeatProxy) {
				if(command!=""){ command+=",";}
				command+="DateTimeLastHeartbeatProxy = "+SOut.DateT(eServiceAccount.DateTimeLastHeartbeatProxy)+"";
			}
			if(eServiceAccount.IsConfirmationRequestEnabled != oldEServiceAccount.IsConfirmationRequestEnabled) {
				if(command!=""){ command+=",";}
				command+="IsConfirmationRequestEnabled = "+SOut.Bool(eServiceAccount.IsConfirmationRequestEnabled)+"";
			}
			if(eServiceAccount.IsWebSchedNewPatApptEnabled != oldEServiceAccount.IsWebSchedNewPatApptEnabled) {
				if(command!=""){ command+=",";}
				command+="IsWebSchedNewPatApptEnabled = "+SOut.Bool(eServiceAccount.IsWebSchedNewPatApptEnabled)+"";
			}
			if(eServiceAccount.IsBundleEnabled != oldEServiceAccount.IsBundleEnabled) {
				if(command!=""){ command+=",";}
				command+="IsBundleEnabled = "+SOut.Bool(eServiceAccount.IsBundleEnabled)+"";
			}
			// The enum fields are compared as enum values but written as their names, matching how
			// TableToList parses them back.
			if(eServiceAccount.Legacy != oldEServiceAccount.Legacy) {
				if(command!=""){ command+=",";}
				command+="Legacy = '"+SOut.String(eServiceAccount.Legacy.ToString())+"'";
			}
			if(eServiceAccount.HasClinics != oldEServiceAccount.HasClinics) {
				if(command!=""){ command+=",";}
				command+="HasClinics = '"+SOut.String(eServiceAccount.HasClinics.ToString())+"'";
			}
			if(eServiceAccount.IsResellerSoftwareOnlyEnabled != oldEServiceAccount.IsResellerSoftwareOnlyEnabled) {
				if(command!=""){ command+=",";}
				command+="IsResellerSoftwareOnlyEnabled = "+SOut.Bool(eServiceAccount.IsResellerSoftwareOnlyEnabled)+"";
			}
			if(eServiceAccount.IsWebSchedAsapEnabled != oldEServiceAccount.IsWebSchedAsapEnabled) {
				if(command!=""){ command+=",";}
				command+="IsWebSchedAsapEnabled = "+SOut.Bool(eServiceAccount.IsWebSchedAsapEnabled)+"";
			}
			if(eServiceAccount.ProxyInstanceNum != oldEServiceAccount.ProxyInstanceNum) {
				if(command!=""){ command+=",";}
				command+="ProxyInstanceNum = "+SOut.Long(eServiceAccount.ProxyInstanceNum)+"";
			}
			if(eServiceAccount.Country != oldEServiceAccount.Country) {
				if(command!=""){ command+=",";}
				command+="Country = '"+SOut.String(eServiceAccount.Country)+"'";
			}
			// The float is compared exactly, so any difference at all causes it to be written.
			if(eServiceAccount.MsgChargeUSDOverride != oldEServiceAccount.MsgChargeUSDOverride) {
				if(command!=""){ command+=",";}
				command+="MsgChargeUSDOverride = "+SOut.Float(eServiceAccount.MsgChargeUSDOverride)+"";
			}
			if(eServiceAccount.SuperFamily != oldEServiceAccount.SuperFamily) {
				if(command!=""){ command+=",";}
				command+="SuperFamily = "+SOut.Long(eServiceAccount.SuperFamily)+"";
			}
			if(eServiceAccount.DateTimeLastHeartbeatPortalInvites != oldEServiceAccount.DateTimeLastHeartbeatPortalInvites) {
				if(command!=""){ command+=",";}
				command+="DateTimeLastHeartbeatPortalInvites = "+SOut.DateT(eServiceAccount.DateTimeLastHeartbeatPortalInvites)+"";
			}
			if(eServiceAccount.IsEClipboardEnabled != oldEServiceAccount.IsEClipboardEnabled) {
				if(command!=""){ command+=",";}
				command+="IsEClipboardEnabled = "+SOut.Bool(eServiceAccount.IsEClipboardEnabled)+"";
			}
			if(eServiceAccount.RegistrationKeyNum != oldEServiceAccount.RegistrationKeyNum) {
				if(command!=""){ command+=",";}
				command+="RegistrationKeyNum = "+SOut.Long(eServiceAccount.RegistrationKeyNum)+"";
			}
			if(eServiceAccount.PatNum != oldEServiceAccount.PatNum) {
				if(command!=""){ command+=",";}
				command+="PatNum = "+SOut.Long(eServiceAccount.PatNum)+"";
			}
			if(eServiceAccount.RegKey != oldEServiceAccount.RegKey) {
				if(command!=""){ command+=",";}
				command+="RegKey = '"+SOut.String(eServiceAccount.RegKey)+"'";
			}
			if(eServiceAccount.Note != oldEServiceAccount.Note) {
				if(command!=""){ command+=",";}
				command+="Note = '"+SOut.String(eServiceAccount.Note)+"'";
			}
			if(eServiceAccount.DateStarted != oldEServiceAccount.DateStarted) {
				if(command!=""){ command+=",";}
				command+="DateStarted = "+SOut.Date(eServiceAccount.DateStarted)+"";
			}
			if(eServiceAccount.DateDisabled != oldEServiceAccount.DateDisabled) {
				if(command!=""){ command+=",";}
				command+="DateDisabled = "+SOut.Date(eServiceAccount.DateDisabled)+"";
			}
			if(eServiceAccount.DateEnded != oldEServiceAccount.DateEnded) {
				if(command!=""){ command+=",";}
				command+="DateEnded = "+SOut.Date(eServiceAccount.DateEnded)+"";
			}
			if(eServiceAccount.IsForeign != oldEServiceAccount.IsForeign) {
				if(command!=""){ command+=",";}
				command+="IsForeign = "+SOut.Bool(eServiceAccount.IsForeign)+"";
			}
			if(eServiceAccount.UsesServerVersion != oldEServiceAccount.UsesServerVersion) {
				if(command!=""){ command+=",";}
				command+="UsesServerVersion = "+SOut.Bool(eServiceAccount.UsesServerVersion)+"";
			}
			if(eServiceAccount.IsFreeVersion != oldEServiceAccount.IsFreeVersion) {
				if(command!=""){ command+=",";}
				command+="IsFreeVersion = "+SOut.Bool(eServiceAccount.IsFreeVersion)+"";
			}
			if(eServiceAccount.IsOnlyForTesting != oldEServiceAccount.IsOnlyForTesting) {
				if(command!=""){ command+=",";}
				command+="IsOnlyForTesting = "+SOut.Bool(eServiceAccount.IsOnlyForTesting)+"";
			}
			if(eServiceAccount.VotesAllotted != oldEServiceAccount.VotesAllotted) {
				if(command!=""){ command+=",";}
				command+="VotesAllotted = "+SOut.Int(eServiceAccount.VotesAllotted)+"";
			}
			if(eServiceAccount.IsResellerCustomer != oldEServiceAccount.IsResellerCustomer) {
				if(command!=""){ command+=",";}
				command+="IsResellerCustomer = "+SOut.Bool(eServiceAccount.IsResellerCustomer)+"";
			}
			if(eServiceAccount.HasEarlyAccess != oldEServiceAccount.HasEarlyAccess) {
				if(command!=""){ command+=",";}
				command+="HasEarlyAccess = "+SOut.Bool(eServiceAccount.HasEarlyAccess)+"";
			}
			// When nothing differs no SQL is sent and false is returned. Example: if only Note and
			// IsForeign differ, the statement sets just those two, in the order checked above, and
			// true is returned.
			if(command=="") {
				return false;
			}
			// The key comes from the new object; the old object's key is never read, so both
			// objects are expected to describe the same row.
			command="UPDATE eserviceaccount SET "+command
				+" WHERE EServiceAccountNum = "+SOut.Long(eServiceAccount.EServiceAccountNum);
			// True is returned once the statement is sent, without checking whether any row
			// matched the key.
			DataCore.NonQ(command);
			return true;
		}

		///<summary>Deletes one EServiceAccount from the database.</summary>
		public static void Delete(long eServiceAccountNum){
			// Removes the row by key only; a key with no matching row deletes nothing.
			string command="DELETE FROM eserviceaccount "
				+"WHERE EServiceAccountNum = "+SOut.Long(eServiceAccountNum);
			DataCore.NonQ(command);
		}

		///<summary>Inserts, updates, or deletes database rows to match supplied list.</summary>
		public static void Sync(List<CalmeFen.TableTypes.EServiceAccount> listNew,List<CalmeFen.TableTypes.EServiceAccount> listDB){
			
			// Items are sorted into four lists first and written afterwards, so no database call
			// happens until the whole comparison is done.
			List<CalmeFen.TableTypes.EServiceAccount> listIns    =new List<CalmeFen.TableTypes.EServiceAccount>();
			List<CalmeFen.TableTypes.EServiceAccount> listUpdNew =new List<CalmeFen.TableTypes.EServiceAccount>();
			List<CalmeFen.TableTypes.EServiceAccount> listUpdDB  =new List<CalmeFen.TableTypes.EServiceAccount>();
			List<CalmeFen.TableTypes.EServiceAccount> listDel    =new List<CalmeFen.TableTypes.EServiceAccount>();
			// Both lists are sorted in place by key, so the caller's lists come back reordered.
			listNew.Sort((CalmeFen.TableTypes.EServiceAccount x,CalmeFen.TableTypes.EServiceAccount y) => { return x.EServiceAccountNum.CompareTo(y.EServiceAccountNum); });//Anonymous function, sorts by comparing PK.
			listDB.Sort((CalmeFen.TableTypes.EServiceAccount x,CalmeFen.TableTypes.EServiceAccount y) => { return x.EServiceAccountNum.CompareTo(y.EServiceAccountNum); });//Anonymous function, sorts by comparing PK.
			int idxNew=0;
			int idxDB=0;
			// Walks both sorted lists at once like a merge: the smaller key is handled first and
			// equal keys are paired. Example: new keys 0, 5, 7 and database keys 5, 9: 0 is
			// inserted, 5 is paired for update, 7 is inserted since it is less than 9, and 9 is
			// deleted once the new list is used up.
			while(idxNew<listNew.Count || idxDB < listDB.Count) {
				CalmeFen.TableTypes.EServiceAccount fieldNew=null;
				if(idxNew<listNew.Count) {
					fieldNew=listNew[idxNew];
				}
				CalmeFen.TableTypes.EServiceAccount fieldDB=null;
				if(idxDB<listDB.Count) {
					fieldDB=listDB[idxDB];
				}
				//begin compare
				if(fieldNew!=null && fieldDB==null) {//listNew has more items, listDB does not.
					// Once the database list is used up, every remaining new item is an insert.
					listIns.Add(fieldNew);
					idxNew++;
					continue;
				}
				else if(fieldNew==null && fieldDB!=null) {//listDB has more items, listNew does not.
					// Once the new list is used up, every remaining database row is a delete.
					listDel.Add(fieldDB);
					idxDB++;
					continue;
				}
				else if(fieldNew.EServiceAccountNum<fieldDB.EServiceAccountNum) {//newPK less than dbPK, newItem is 'next'
					// A new item whose key is below the current database key has no row, so it is
					// inserted; items with key 0 sort first and all land here when no database key
					// is 0 or below.
					listIns.Add(fieldNew);
					idxNew++;
					continue;
				}
				else if(fieldNew.EServiceAccountNum>fieldDB.EServiceAccountNum) {//dbPK less than newPK, dbItem is 'next'
					// A database row whose key is below the current new key is absent from the new
					// list, so it is deleted.
					listDel.Add(fieldDB);
					idxDB++;
					continue;
				}
				//Both lists contain the same PK, now we need to see if all of the fields are the same.  Otherwise it is an update.
				listUpdNew.Add(fieldNew);
				// Paired items are kept at matching positions in two lists so the update loop can
				// pass each new object together with its old one.
				listUpdDB.Add(fieldDB);
				idxNew++;
				idxDB++;
			}
			//Commit changes to DB
			for(int i=0;i<listIns.Count;i++) {
				Insert(listIns[i]);
			}
			// The comparing Update sends SQL only for pairs that differ; its result is not used.
			for(int i=0;i<listUpdNew.Count;i++) {
				Update(listUpdNew[i],listUpdDB[i]);
			}
			// Deletes go by key only; nothing else from the collected objects is used.
			for(int i=0;i<listDel.Count;i++) {
				Delete(listDel[i].EServiceAccountNum);
			}
		}
	}
}
