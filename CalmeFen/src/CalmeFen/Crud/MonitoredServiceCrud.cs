/*
 * Maps rows of the monitoredservice table to MonitoredService objects and back, and reads and
 * writes them through DataCore with SQL built as strings. Reads go through TableToList, which
 * every select method calls to turn the returned DataTable into objects. Writes inline most values
 * through SOut. In the single-row Insert and Update paths, TroubleshootingSteps is sent as a bound
 * Text parameter, while InsertMany inlines it like the other columns. The enum columns are written
 * as their names, and TableToList parses them back, falling back to a fixed default when a value
 * is blank or cannot be parsed.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;
using WeldaNex;
using DataConnectionBase;
using CodeBase;
using CalmeFen.TableTypes;

namespace CalmeFen.Crud {
	/// <summary>
	/// Stateless set of static methods; each call builds its own command and shares no fields with
	/// other calls.
	/// </summary>
	public class MonitoredServiceCrud {
		///<summary>Gets one MonitoredService object from the database using the primary key.  Returns null if not found.</summary>
		public static MonitoredService SelectOne(long monitoredServiceNum){
			// The key is formatted by SOut.Long and embedded as a literal, so no parameter is
			// needed.
			string command="SELECT * FROM monitoredservice "
				+"WHERE MonitoredServiceNum = "+SOut.Long(monitoredServiceNum);
			List<MonitoredService> list=TableToList(DataCore.GetTable(command));
			// An empty result gives null rather than throwing; callers must check for it.
			if(list.Count==0){
				return null;
			}
			return list[0];
		}

		///<summary>Gets one MonitoredService object from the database using a query.</summary>
		public static MonitoredService SelectOne(string command){
			// Raw SQL is refused when the process runs in the ServerWeb remoting role, so this
			// overload only works from other roles; the key-based overload above has no such
			// check.
			if(RemotingClient.RemotingRole==RemotingRole.ServerWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rework the calling class to not use this query: "+command);
			}
			List<MonitoredService> list=TableToList(DataCore.GetTable(command));
			if(list.Count==0){
				return null;
			}
			return list[0];
		}

		///<summary>Gets a list of MonitoredService objects from the database using a query.</summary>
		public static List<MonitoredService> SelectMany(string command){
			// Same role check as SelectOne(string): the caller-supplied query is rejected before
			// it reaches the database.
			if(RemotingClient.RemotingRole==RemotingRole.ServerWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rework the calling class to not use this query: "+command);
			}
			return TableToList(DataCore.GetTable(command));
		}

		///<summary>Converts a list of MonitoredService into a DataTable.</summary>
		public static DataTable ListToTable(List<MonitoredService> listMonitoredServices,string tableName="") {
			// Both null and empty fall back to the default table name.
			if(String.IsNullOrEmpty(tableName)) {
				tableName="MonitoredService";
			}
			DataTable table=new DataTable(tableName);
			table.Columns.Add("monitoredServiceNum");
			table.Columns.Add("ServiceName");
			table.Columns.Add("ServiceType");
			table.Columns.Add("CheckSource");
			table.Columns.Add("TroubleshootingSteps");
			table.Columns.Add("LastCheck");
			table.Columns.Add("LastGoodCheck");
			table.Columns.Add("WebPage");
			table.Columns.Add("MySQLServer");
			table.Columns.Add("MySQLDatabase");
			table.Columns.Add("MySQLUser");
			table.Columns.Add("MySQLPasswordObf");
			table.Columns.Add("Priority");
			table.Columns.Add("ResponsibleEmployee");
			table.Columns.Add("StatusUpdate");
			table.Columns.Add("StatusUpdateTime");
			// Enums are written here as their numeric values, while Insert and Update store their
			// names; TableToList can read either form, because Enum.Parse accepts a name or a
			// numeric string.
			foreach(MonitoredService monitoredService in listMonitoredServices) {
				table.Rows.Add(new object[] { SOut.Long(monitoredService.MonitoredServiceNum),
					monitoredService.ServiceName,
					SOut.Int((int)monitoredService.ServiceType),
					SOut.Int((int)monitoredService.CheckSource),
					monitoredService.TroubleshootingSteps,
					SOut.DateT(monitoredService.LastCheck),
					SOut.DateT(monitoredService.LastGoodCheck),
					monitoredService.WebPage,
					monitoredService.MySQLServer,
					monitoredService.MySQLDatabase,
					monitoredService.MySQLUser,
					monitoredService.MySQLPasswordObf,
					SOut.Int((int)monitoredService.Priority),
					SOut.Long(monitoredService.ResponsibleEmployee),
					monitoredService.StatusUpdate,
					SOut.DateT(monitoredService.StatusUpdateTime),
				});
			}
			return table;
		}

		///<summary>Converts a DataTable to a list of objects.</summary>
		public static List<MonitoredService> TableToList(DataTable table) {
			List<MonitoredService> retVal=new List<MonitoredService>();
			MonitoredService monitoredService;
			for(int i=0;i<table.Rows.Count;i++) {
				monitoredService=new MonitoredService();
				// Columns are looked up by name, so the table must contain every column read below
				// or the indexer throws.
				monitoredService.MonitoredServiceNum= SIn.Long  (table.Rows[i]["MonitoredServiceNum"].ToString(),true);
				monitoredService.ServiceName        = SIn.String(table.Rows[i]["ServiceName"].ToString());
				string stype=table.Rows[i]["ServiceType"].ToString();
				// A blank ServiceType becomes Broadcaster, and so does any text Enum.Parse rejects
				// (the catch below), so a bad value never stops the rest of the table from
				// loading.
				if(stype=="") {
					monitoredService.ServiceType      =ServiceTypeEnum.Broadcaster;
				}
				else try{
					monitoredService.ServiceType      =(ServiceTypeEnum)Enum.Parse(typeof(ServiceTypeEnum),stype);
				}
				catch{
					monitoredService.ServiceType      =ServiceTypeEnum.Broadcaster;
				}
				string scheckSource=table.Rows[i]["CheckSource"].ToString();
				// Same fallback pattern: a blank or unparseable CheckSource becomes Internal.
				if(scheckSource=="") {
					monitoredService.CheckSource      =CheckSourceEnum.Internal;
				}
				else try{
					monitoredService.CheckSource      =(CheckSourceEnum)Enum.Parse(typeof(CheckSourceEnum),scheckSource);
				}
				catch{
					monitoredService.CheckSource      =CheckSourceEnum.Internal;
				}
				monitoredService.TroubleshootingSteps= SIn.String(table.Rows[i]["TroubleshootingSteps"].ToString());
				monitoredService.LastCheck          = SIn.DateT (table.Rows[i]["LastCheck"].ToString());
				monitoredService.LastGoodCheck      = SIn.DateT (table.Rows[i]["LastGoodCheck"].ToString());
				monitoredService.WebPage            = SIn.String(table.Rows[i]["WebPage"].ToString());
				monitoredService.MySQLServer        = SIn.String(table.Rows[i]["MySQLServer"].ToString());
				monitoredService.MySQLDatabase      = SIn.String(table.Rows[i]["MySQLDatabase"].ToString());
				monitoredService.MySQLUser          = SIn.String(table.Rows[i]["MySQLUser"].ToString());
				monitoredService.MySQLPasswordObf   = SIn.String(table.Rows[i]["MySQLPasswordObf"].ToString());
				string spriority=table.Rows[i]["Priority"].ToString();
				// A blank or unparseable Priority becomes HeadmasterPriority.Normal.
				if(spriority=="") {
					monitoredService.Priority         =HeadmasterPriority.Normal;
				}
				else try{
					monitoredService.Priority         =(HeadmasterPriority)Enum.Parse(typeof(HeadmasterPriority),spriority);
				}
				catch{
					monitoredService.Priority         =HeadmasterPriority.Normal;
				}
				monitoredService.ResponsibleEmployee= SIn.Long  (table.Rows[i]["ResponsibleEmployee"].ToString(),true);
				monitoredService.StatusUpdate       = SIn.String(table.Rows[i]["StatusUpdate"].ToString());
				monitoredService.StatusUpdateTime   = SIn.DateT (table.Rows[i]["StatusUpdateTime"].ToString());
				retVal.Add(monitoredService);
			}
			return retVal;
		}

		///<summary>Inserts one MonitoredService into the database.  Returns the new priKey.</summary>
		public static long Insert(MonitoredService monitoredService){
			// Lets the database assign the key; the new key is also written back into the passed
			// object.
			return Insert(monitoredService,false);
		}

		///<summary>Inserts one MonitoredService into the database.  Provides option to use the existing priKey.</summary>
		public static long Insert(MonitoredService monitoredService,bool useExistingPK){
			string command="INSERT INTO monitoredservice (";
			// The column list and the VALUES list must add the key in the same position, so both
			// are switched by the same flag.
			if(useExistingPK){
				command+="MonitoredServiceNum,";
			}
			command+="ServiceName,ServiceType,CheckSource,TroubleshootingSteps,LastCheck,LastGoodCheck,WebPage,MySQLServer,MySQLDatabase,MySQLUser,MySQLPasswordObf,Priority,ResponsibleEmployee,StatusUpdate,StatusUpdateTime) VALUES(";
			if(useExistingPK) {
				command+=SOut.Long(monitoredService.MonitoredServiceNum)+",";
			}
			command+=
				 "'"+SOut.String(monitoredService.ServiceName)+"',"
				+"'"+SOut.String(monitoredService.ServiceType.ToString())+"',"
				+"'"+SOut.String(monitoredService.CheckSource.ToString())+"',"
				+DbHelper.ParamChar+"paramTroubleshootingSteps,"
				+SOut.DateT(monitoredService.LastCheck)+","
				+SOut.DateT(monitoredService.LastGoodCheck)+","
				+"'"+SOut.String(monitoredService.WebPage)+"',"
				+"'"+SOut.String(monitoredService.MySQLServer)+"',"
				+"'"+SOut.String(monitoredService.MySQLDatabase)+"',"
				+"'"+SOut.String(monitoredService.MySQLUser)+"',"
				+"'"+SOut.String(monitoredService.MySQLPasswordObf)+"',"
				+"'"+SOut.String(monitoredService.Priority.ToString())+"',"
				+SOut.Long(monitoredService.ResponsibleEmployee)+","
				+"'"+SOut.String(monitoredService.StatusUpdate)+"',"
				+SOut.DateT(monitoredService.StatusUpdateTime)+")";
			// Null is replaced with an empty string before binding, which also changes the
			// caller's object.
			if(monitoredService.TroubleshootingSteps==null) {
				monitoredService.TroubleshootingSteps="";
			}
			OdSqlParameter paramTroubleshootingSteps=new OdSqlParameter("paramTroubleshootingSteps",OdDbType.Text,monitoredService.TroubleshootingSteps);
			// With an existing key the command is just executed; otherwise the NonQ overload
			// taking true returns the generated key, which is stored back on the object and
			// returned.
			if(useExistingPK){
				DataCore.NonQ(command,paramTroubleshootingSteps);
			}
			else{
				monitoredService.MonitoredServiceNum=DataCore.NonQ(command,true,paramTroubleshootingSteps);
			}
			return monitoredService.MonitoredServiceNum;
		}

		///<summary>Inserts many MonitoredServices into the database in as few calls as possible.</summary>
		public static void InsertMany(List<MonitoredService> listMonitoredServices) {
			InsertMany(listMonitoredServices,false);
		}

		///<summary>Inserts many MonitoredServices into the database in as few calls as possible. Provides option to use the existing priKey.</summary>
		public static void InsertMany(List<MonitoredService> listMonitoredServices,bool useExistingPK) {
			// Stays null until a row needs a new INSERT header; it is reset to null after each
			// batch is sent.
			StringBuilder sbCommands = null;
			int i=0;
			// The index only advances when a row is appended, so a row that does not fit is
			// retried in a fresh command. An empty list sends nothing.
			while(i<listMonitoredServices.Count) {
				MonitoredService monitoredService=listMonitoredServices[i];
				StringBuilder sbRow=new StringBuilder("(");
				bool hasComma=false;
				// The first row of a batch writes the header and needs no leading comma; every
				// later row in the same batch sets hasComma.
				if(sbCommands==null) {
					sbCommands = new StringBuilder();
					sbCommands.Append("INSERT INTO monitoredservice (");
					if(useExistingPK) {
						sbCommands.Append("MonitoredServiceNum,");
					}
					sbCommands.Append("ServiceName,ServiceType,CheckSource,TroubleshootingSteps,LastCheck,LastGoodCheck,WebPage,MySQLServer,MySQLDatabase,MySQLUser,MySQLPasswordObf,Priority,ResponsibleEmployee,StatusUpdate,StatusUpdateTime) VALUES ");
				}
				else {
					hasComma=true;
				}
				if(useExistingPK) {
					sbRow.Append(SOut.Long(monitoredService.MonitoredServiceNum)); sbRow.Append(",");
				}
				sbRow.Append("'"+SOut.String(monitoredService.ServiceName)+"'"); sbRow.Append(",");
				sbRow.Append("'"+SOut.String(monitoredService.ServiceType.ToString())+"'"); sbRow.Append(",");
				sbRow.Append("'"+SOut.String(monitoredService.CheckSource.ToString())+"'"); sbRow.Append(",");
				// Unlike Insert, TroubleshootingSteps is inlined here through SOut.String rather
				// than bound as a parameter.
				sbRow.Append("'"+SOut.String(monitoredService.TroubleshootingSteps)+"'"); sbRow.Append(",");
				sbRow.Append(SOut.DateT(monitoredService.LastCheck)); sbRow.Append(",");
				sbRow.Append(SOut.DateT(monitoredService.LastGoodCheck)); sbRow.Append(",");
				sbRow.Append("'"+SOut.String(monitoredService.WebPage)+"'"); sbRow.Append(",");
				sbRow.Append("'"+SOut.String(monitoredService.MySQLServer)+"'"); sbRow.Append(",");
				sbRow.Append("'"+SOut.String(monitoredService.MySQLDatabase)+"'"); sbRow.Append(",");
				sbRow.Append("'"+SOut.String(monitoredService.MySQLUser)+"'"); sbRow.Append(",");
				sbRow.Append("'"+SOut.String(monitoredService.MySQLPasswordObf)+"'"); sbRow.Append(",");
				sbRow.Append("'"+SOut.String(monitoredService.Priority.ToString())+"'"); sbRow.Append(",");
				sbRow.Append(SOut.Long(monitoredService.ResponsibleEmployee)); sbRow.Append(",");
				sbRow.Append("'"+SOut.String(monitoredService.StatusUpdate)+"'"); sbRow.Append(",");
				sbRow.Append(SOut.DateT(monitoredService.StatusUpdateTime)); sbRow.Append(")");
				// The +1 allows for the comma. Example: if the limit is 1000, the header is 300
				// characters and each row is 250, row one gives 550, row two gives 801, and row
				// three tests 801+250+1=1052, which is over the limit, so the first two rows are
				// sent and row three starts a new statement.
				if(sbCommands.Length+sbRow.Length+1 > TableBase.MaxAllowedPacketCount) {
					DataCore.NonQ(sbCommands.ToString());
					// Resetting to null makes the next pass rebuild the header for the same index
					// i.
					sbCommands=null;
				}
				else {
					if(hasComma) {
						sbCommands.Append(",");
					}
					sbCommands.Append(sbRow.ToString());
					// The last row triggers the final send, because the loop ends without any
					// later flush.
					if(i==listMonitoredServices.Count-1) {
						DataCore.NonQ(sbCommands.ToString());
					}
					i++;
				}
			}
		}

		///<summary>Updates one MonitoredService in the database.</summary>
		public static void Update(MonitoredService monitoredService){
			// Writes every column whether or not it changed; the key only selects the row.
			string command="UPDATE monitoredservice SET "
				+"ServiceName       = '"     +SOut.String(monitoredService.ServiceName)+"', "
				+"ServiceType       = '"     +SOut.String(monitoredService.ServiceType.ToString())+"', "
				+"CheckSource       = '"     +SOut.String(monitoredService.CheckSource.ToString())+"', "
				+"TroubleshootingSteps=  "   +DbHelper.ParamChar+"paramTroubleshootingSteps, "
				+"LastCheck         =  "     +SOut.DateT(monitoredService.LastCheck)+", "
				+"LastGoodCheck     =  "     +SOut.DateT(monitoredService.LastGoodCheck)+", "
				+"WebPage           = '"     +SOut.String(monitoredService.WebPage)+"', "
				+"MySQLServer       = '"     +SOut.String(monitoredService.MySQLServer)+"', "
				+"MySQLDatabase     = '"     +SOut.String(monitoredService.MySQLDatabase)+"', "
				+"MySQLUser         = '"     +SOut.String(monitoredService.MySQLUser)+"', "
				+"MySQLPasswordObf  = '"     +SOut.String(monitoredService.MySQLPasswordObf)+"', "
				+"Priority          = '"     +SOut.String(monitoredService.Priority.ToString())+"', "
				+"ResponsibleEmployee=  "    +SOut.Long(monitoredService.ResponsibleEmployee)+", "
				+"StatusUpdate      = '"     +SOut.String(monitoredService.StatusUpdate)+"', "
				+"StatusUpdateTime  =  "     +SOut.DateT(monitoredService.StatusUpdateTime)+" "
				+"WHERE MonitoredServiceNum = "+SOut.Long(monitoredService.MonitoredServiceNum);
			// Null is turned into an empty string for the bound parameter, which also changes the
			// caller's object.
			if(monitoredService.TroubleshootingSteps==null) {
				monitoredService.TroubleshootingSteps="";
			}
			OdSqlParameter paramTroubleshootingSteps=new OdSqlParameter("paramTroubleshootingSteps",OdDbType.Text,monitoredService.TroubleshootingSteps);
			DataCore.NonQ(command,paramTroubleshootingSteps);
		}

		///<summary>Updates one MonitoredService in the database.  Uses an old object to compare to, and only alters changed fields.  This prevents collisions and concurrency problems in heavily used tables.  Returns true if an update occurred.</summary>
		public static bool Update(MonitoredService monitoredService,MonitoredService oldMonitoredService){
			string command="";
			// Each changed field adds a comma first only if the clause is not empty, so the list
			// stays well formed whatever mix of fields changed.
			if(monitoredService.ServiceName != oldMonitoredService.ServiceName) {
				if(command!="") { command+=",";}
				command+="ServiceName = '"+SOut.String(monitoredService.ServiceName)+"'";
			}
			if(monitoredService.ServiceType != oldMonitoredService.ServiceType) {
				if(command!="") { command+=",";}
				command+="ServiceType = '"+SOut.String(monitoredService.ServiceType.ToString())+"'";
			}
			if(monitoredService.CheckSource != oldMonitoredService.CheckSource) {
				if(command!="") { command+=",";}
				command+="CheckSource = '"+SOut.String(monitoredService.CheckSource.ToString())+"'";
			}
			// The placeholder is added only when this field changed, but the parameter is still
			// created and passed below in every case that reaches the database.
			if(monitoredService.TroubleshootingSteps != oldMonitoredService.TroubleshootingSteps) {
				if(command!="") { command+=",";}
				command+="TroubleshootingSteps = "+DbHelper.ParamChar+"paramTroubleshootingSteps";
			}
			if(monitoredService.LastCheck != oldMonitoredService.LastCheck) {
				if(command!="") { command+=",";}
				command+="LastCheck = "+SOut.DateT(monitoredService.LastCheck)+"";
			}
			if(monitoredService.LastGoodCheck != oldMonitoredService.LastGoodCheck) {
				if(command!="") { command+=",";}
				command+="LastGoodCheck = "+SOut.DateT(monitoredService.LastGoodCheck)+"";
			}
			if(monitoredService.WebPage != oldMonitoredService.WebPage) {
				if(command!="") { command+=",";}
				command+="WebPage = '"+SOut.String(monitoredService.WebPage)+"'";
			}
			if(monitoredService.MySQLServer != oldMonitoredService.MySQLServer) {
				if(command!="") { command+=",";}
				command+="MySQLServer = '"+SOut.String(monitoredService.MySQLServer)+"'";
			}
			if(monitoredService.MySQLDatabase != oldMonitoredService.MySQLDatabase) {
				if(command!="") { command+=",";}
				command+="MySQLDatabase = '"+SOut.String(monitoredService.MySQLDatabase)+"'";
			}
			if(monitoredService.MySQLUser != oldMonitoredService.MySQLUser) {
				if(command!="") { command+=",";}
				command+="MySQLUser = '"+SOut.String(monitoredService.MySQLUser)+"'";
			}
			if(monitoredService.MySQLPasswordObf != oldMonitoredService.MySQLPasswordObf) {
				if(command!="") { command+=",";}
				command+="MySQLPasswordObf = '"+SOut.String(monitoredService.MySQLPasswordObf)+"'";
			}
			if(monitoredService.Priority != oldMonitoredService.Priority) {
				if(command!="") { command+=",";}
				command+="Priority = '"+SOut.String(monitoredService.Priority.ToString())+"'";
			}
			if(monitoredService.ResponsibleEmployee != oldMonitoredService.ResponsibleEmployee) {
				if(command!="") { command+=",";}
				command+="ResponsibleEmployee = "+SOut.Long(monitoredService.ResponsibleEmployee)+"";
			}
			if(monitoredService.StatusUpdate != oldMonitoredService.StatusUpdate) {
				if(command!="") { command+=",";}
				command+="StatusUpdate = '"+SOut.String(monitoredService.StatusUpdate)+"'";
			}
			if(monitoredService.StatusUpdateTime != oldMonitoredService.StatusUpdateTime) {
				if(command!="") { command+=",";}
				command+="StatusUpdateTime = "+SOut.DateT(monitoredService.StatusUpdateTime)+"";
			}
			// Nothing changed, so no command is sent and false tells the caller no update
			// occurred.
			if(command=="") {
				return false;
			}
			// The null check runs after the comparison, so a change from null to an empty string
			// still counts as a change and writes an empty string.
			if(monitoredService.TroubleshootingSteps==null) {
				monitoredService.TroubleshootingSteps="";
			}
			OdSqlParameter paramTroubleshootingSteps=new OdSqlParameter("paramTroubleshootingSteps",OdDbType.Text,monitoredService.TroubleshootingSteps);
			command="UPDATE monitoredservice SET "+command
				+" WHERE MonitoredServiceNum = "+SOut.Long(monitoredService.MonitoredServiceNum);
			DataCore.NonQ(command,paramTroubleshootingSteps);
			return true;
		}

		///<summary>Deletes one MonitoredService from the database.</summary>
		public static void Delete(long monitoredServiceNum){
			// Deletes by key only; a key that matches no row results in no change and no error
			// from this code.
			string command="DELETE FROM monitoredservice "
				+"WHERE MonitoredServiceNum = "+SOut.Long(monitoredServiceNum);
			DataCore.NonQ(command);
		}

	}
}
