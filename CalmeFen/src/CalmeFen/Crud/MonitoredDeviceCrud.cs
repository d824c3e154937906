/*
 * Maps MonitoredDevice objects to and from the monitoreddevice table by building SQL text by hand
 * and sending it through WeldaNex.DataCore. Reads call GetTable and pass the result to
 * TableToList, which turns each row into an object. Writes call NonQ, with every value passed
 * through DataConnectionBase.SOut before it is joined into the statement. Three enum fields are
 * written as their names in quotes and read back with Enum.Parse, which falls back to a default
 * when the cell is empty or cannot be parsed. ListToTable goes the other way, from objects to an
 * in-memory DataTable, and never touches the database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace CalmeFen.Crud{
	/// <summary>
	/// Holds only static members, so the public constructor creates an instance with no state.
	/// </summary>
	public class MonitoredDeviceCrud {
		public MonitoredDeviceCrud() {
		}

		///<summary>Gets one MonitoredDevice object from the database using the primary key.  Returns null if not found.</summary>
		public static CalmeFen.TableTypes.MonitoredDevice SelectOne(long monitoredDeviceNum){
			string command="SELECT * FROM monitoreddevice "
				+"WHERE MonitoredDeviceNum = "+DataConnectionBase.SOut.Long(monitoredDeviceNum);
			// Only the first row is used, and an empty result gives null.
			List<CalmeFen.TableTypes.MonitoredDevice> list=TableToList(WeldaNex.DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets one MonitoredDevice object from the database using a query.</summary>
		public static CalmeFen.TableTypes.MonitoredDevice SelectOne(string command){
			// When the remoting role is ClientWeb, raw SQL is refused with an exception that
			// quotes the command. The key-based SelectOne above has no such check.
			if(WeldaNex.RemotingClient.RemotingRole==WeldaNex.RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rework code to not use this function: "+command);
			}
			List<CalmeFen.TableTypes.MonitoredDevice> list=TableToList(WeldaNex.DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets a list of MonitoredDevice objects from the database using a query.</summary>
		public static List<CalmeFen.TableTypes.MonitoredDevice> SelectMany(string command){
			
			// Same ClientWeb check as SelectOne(string). Otherwise every returned row is
			// converted, and an empty result gives an empty list.
			if(WeldaNex.RemotingClient.RemotingRole==WeldaNex.RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rework code to not use this function: "+command);
			}
			return TableToList(WeldaNex.DataCore.GetTable(command));
		}

		/// <summary>
		/// Builds an untyped DataTable whose column order must match the value order in the
		/// Rows.Add array below. A null or empty tableName falls back to MonitoredDevice. Enums are
		/// written here as their integer values, while Insert and Update write their names.
		/// </summary>
		public static DataTable ListToTable(List<CalmeFen.TableTypes.MonitoredDevice> listMonitoredDevices,string tableName="") {
			if(string.IsNullOrEmpty(tableName)) {
				tableName="MonitoredDevice";
			}
			DataTable table=new DataTable(tableName);
			table.Columns.Add("MonitoredDeviceNum");
			table.Columns.Add("DeviceName");
			table.Columns.Add("IpAddress");
			table.Columns.Add("DeviceType");
			table.Columns.Add("PingSource");
			table.Columns.Add("TroubleshootingSteps");
			table.Columns.Add("LastPing");
			table.Columns.Add("LastGoodPing");
			table.Columns.Add("Priority");
			table.Columns.Add("ResponsibleEmployee");
			table.Columns.Add("StatusUpdate");
			table.Columns.Add("StatusUpdateTime");
			foreach(CalmeFen.TableTypes.MonitoredDevice monitoredDevice in listMonitoredDevices) {
				// Numbers and dates pass through SOut, so the cells hold the form SOut produces.
				// An empty list gives a table with columns and no rows.
				table.Rows.Add(new object[] {
					DataConnectionBase.SOut.Long(monitoredDevice.MonitoredDeviceNum),
					monitoredDevice.DeviceName,
					monitoredDevice.IpAddress,
					DataConnectionBase.SOut.Int((int)monitoredDevice.DeviceType),
					DataConnectionBase.SOut.Int((int)monitoredDevice.PingSource),
					monitoredDevice.TroubleshootingSteps,
					DataConnectionBase.SOut.DateT(monitoredDevice.LastPing),
					DataConnectionBase.SOut.DateT(monitoredDevice.LastGoodPing),
					DataConnectionBase.SOut.Int((int)monitoredDevice.Priority),
					DataConnectionBase.SOut.Long(monitoredDevice.ResponsibleEmployee),
					monitoredDevice.StatusUpdate,
					DataConnectionBase.SOut.DateT(monitoredDevice.StatusUpdateTime),
				});
			}
			return table;
		}

		/// <summary>
		/// Reads cells by column name, so the query must return every column used below; a missing
		/// column makes the DataRow indexer throw.
		/// </summary>
		public static List<CalmeFen.TableTypes.MonitoredDevice> TableToList(DataTable table) {
			List<CalmeFen.TableTypes.MonitoredDevice> listMonitoredDevices=new List<CalmeFen.TableTypes.MonitoredDevice>();
			CalmeFen.TableTypes.MonitoredDevice monitoredDevice;
			for(int i=0;i<table.Rows.Count;i++) {
				monitoredDevice=new CalmeFen.TableTypes.MonitoredDevice();
				monitoredDevice.MonitoredDeviceNum= DataConnectionBase.SIn.Long  (table.Rows[i]["MonitoredDeviceNum"].ToString(),true);
				monitoredDevice.DeviceName       = DataConnectionBase.SIn.String(table.Rows[i]["DeviceName"].ToString());
				monitoredDevice.IpAddress        = DataConnectionBase.SIn.String(table.Rows[i]["IpAddress"].ToString());
				// An empty cell, which includes a database null because DBNull converts to an
				// empty string, defaults to Router. Enum.Parse accepts either a name, as Insert
				// writes, or a numeric string, as ListToTable writes. Any other text throws, and
				// the catch also gives Router.
				string deviceTypeStr=table.Rows[i]["DeviceType"].ToString();
				if(deviceTypeStr=="") {
					monitoredDevice.DeviceType=DeviceTypeEnum.Router;
				}
				else {
					try{
						monitoredDevice.DeviceType=(DeviceTypeEnum)Enum.Parse(typeof(DeviceTypeEnum),deviceTypeStr);
					}
					catch{
						monitoredDevice.DeviceType=DeviceTypeEnum.Router;
					}
				}
				// Same empty-or-unparseable fallback as DeviceType, here to Internal.
				string pingSourceStr=table.Rows[i]["PingSource"].ToString();
				if(pingSourceStr=="") {
					monitoredDevice.PingSource=CheckSourceEnum.Internal;
				}
				else {
					try{
						monitoredDevice.PingSource=(CheckSourceEnum)Enum.Parse(typeof(CheckSourceEnum),pingSourceStr);
					}
					catch{
						monitoredDevice.PingSource=CheckSourceEnum.Internal;
					}
				}
				monitoredDevice.TroubleshootingSteps= DataConnectionBase.SIn.String(table.Rows[i]["TroubleshootingSteps"].ToString());
				monitoredDevice.LastPing         = DataConnectionBase.SIn.DateT  (table.Rows[i]["LastPing"].ToString());
				monitoredDevice.LastGoodPing     = DataConnectionBase.SIn.DateT  (table.Rows[i]["LastGoodPing"].ToString());
				// Same pattern again, falling back to Normal.
				string prioritystr=table.Rows[i]["Priority"].ToString();
				if(prioritystr=="") {
					monitoredDevice.Priority=HeadmasterPriority.Normal;
				}
				else {
					try{
						monitoredDevice.Priority=(HeadmasterPriority)Enum.Parse(typeof(HeadmasterPriority),prioritystr);
					}
					catch{
						monitoredDevice.Priority=HeadmasterPriority.Normal;
					}
				}
				monitoredDevice.ResponsibleEmployee= DataConnectionBase.SIn.Long  (table.Rows[i]["ResponsibleEmployee"].ToString(),true);
				monitoredDevice.StatusUpdate     = DataConnectionBase.SIn.String(table.Rows[i]["StatusUpdate"].ToString());
				monitoredDevice.StatusUpdateTime = DataConnectionBase.SIn.DateT  (table.Rows[i]["StatusUpdateTime"].ToString());
				listMonitoredDevices.Add(monitoredDevice);
			}
			return listMonitoredDevices;
		}

		///<summary>Inserts one MonitoredDevice into the database.  Returns the new priKey.</summary>
		public static long Insert(CalmeFen.TableTypes.MonitoredDevice monitoredDevice){
			
			// Delegates with useExistingPK false, so the key is not sent and comes from the
			// database.
			return Insert(monitoredDevice,false);
		}

		///<summary>Inserts one MonitoredDevice into the database.  Provides option to use the existing priKey.</summary>
		public static long Insert(CalmeFen.TableTypes.MonitoredDevice monitoredDevice,bool useExistingPK){
			
			// The column list and the value list are built in the same order. The key column and
			// its value are added only when useExistingPK is true, which keeps both lists the same
			// length.
			StringBuilder strbuild=new StringBuilder();
			strbuild.Append("INSERT INTO monitoreddevice (");
			if(useExistingPK) {
				strbuild.Append("MonitoredDeviceNum,");
			}
			strbuild.Append("DeviceName,IpAddress,DeviceType,PingSource,TroubleshootingSteps,LastPing,LastGoodPing,Priority,ResponsibleEmployee,StatusUpdate,StatusUpdateTime) VALUES(");
			if(useExistingPK) {
				strbuild.Append(DataConnectionBase.SOut.Long(monitoredDevice.MonitoredDeviceNum)+",");
			}
			// Text fields and the three enum names are wrapped in single quotes after SOut.String.
			// Dates and longs are not quoted here, so the SOut result goes in as is.
			strbuild.Append(
				 "'"+DataConnectionBase.SOut.String(monitoredDevice.DeviceName)+"',"
				+"'"+DataConnectionBase.SOut.String(monitoredDevice.IpAddress)+"',"
				+"'"+DataConnectionBase.SOut.String(monitoredDevice.DeviceType.ToString())+"',"
				+"'"+DataConnectionBase.SOut.String(monitoredDevice.PingSource.ToString())+"',"
				+"'"+DataConnectionBase.SOut.String(monitoredDevice.TroubleshootingSteps)+"',"
				+    DataConnectionBase.SOut.DateT(monitoredDevice.LastPing)+","
				+    DataConnectionBase.SOut.DateT(monitoredDevice.LastGoodPing)+","
				+"'"+DataConnectionBase.SOut.String(monitoredDevice.Priority.ToString())+"',"
				+    DataConnectionBase.SOut.Long(monitoredDevice.ResponsibleEmployee)+","
				+"'"+DataConnectionBase.SOut.String(monitoredDevice.StatusUpdate)+"',"
				+    DataConnectionBase.SOut.DateT(monitoredDevice.StatusUpdateTime)+")");
			{
				// With an existing key the statement just runs. Otherwise the value NonQ returns
				// when passed true is written back into the object, so the caller's instance
				// carries the new key as well as the return value.
				if(useExistingPK) {
					WeldaNex.DataCore.NonQ(strbuild.ToString());
				}
				else {
					monitoredDevice.MonitoredDeviceNum=WeldaNex.DataCore.NonQ(strbuild.ToString(),true);
				}
			}
			return monitoredDevice.MonitoredDeviceNum;
		}

		///<summary>Inserts many MonitoredDevices into the database.</summary>
		public static void InsertMany(List<CalmeFen.TableTypes.MonitoredDevice> listMonitoredDevices){
			
			// Delegates with useExistingPK false, leaving key assignment to the database.
			InsertMany(listMonitoredDevices,false);
		}

		///<summary>Inserts many MonitoredDevices into the database. Provides option to use existing primary keys.</summary>
		public static void InsertMany(List<CalmeFen.TableTypes.MonitoredDevice> listMonitoredDevices,bool useExistingPK){
			
			// Rows are packed into multi-row INSERT statements. sbCommands is null whenever a new
			// statement must be started, and index only advances once a row has been added to a
			// batch. An empty list sends nothing.
			StringBuilder sbCommands = null;
			int index = 0;
			while(index < listMonitoredDevices.Count) {
				CalmeFen.TableTypes.MonitoredDevice monitoredDevice = listMonitoredDevices[index];
				StringBuilder strbuild=new StringBuilder("(");
				// hasComma is false only for the first row of a batch, the row that also writes
				// the INSERT header.
				bool hasComma = false;
				if(sbCommands == null) {
					sbCommands = new StringBuilder();
					sbCommands.Append("INSERT INTO monitoreddevice (");
					if(useExistingPK) {
						sbCommands.Append("MonitoredDeviceNum,");
					}
					sbCommands.Append("DeviceName,IpAddress,DeviceType,PingSource,TroubleshootingSteps,LastPing,LastGoodPing,Priority,ResponsibleEmployee,StatusUpdate,StatusUpdateTime) VALUES");
				}
				else {
					hasComma = true;
				}
				if(useExistingPK) {
					strbuild.Append(DataConnectionBase.SOut.Long(monitoredDevice.MonitoredDeviceNum)+",");
				}
				strbuild.Append(""
				+"'"+DataConnectionBase.SOut.String(monitoredDevice.DeviceName)+"',"
				+"'"+DataConnectionBase.SOut.String(monitoredDevice.IpAddress)+"',"
				+"'"+DataConnectionBase.SOut.String(monitoredDevice.DeviceType.ToString())+"',"
				+"'"+DataConnectionBase.SOut.String(monitoredDevice.PingSource.ToString())+"',"
				+"'"+DataConnectionBase.SOut.String(monitoredDevice.TroubleshootingSteps)+"',"
				+DataConnectionBase.SOut.DateT(monitoredDevice.LastPing)+","
				+DataConnectionBase.SOut.DateT(monitoredDevice.LastGoodPing)+","
				+"'"+DataConnectionBase.SOut.String(monitoredDevice.Priority.ToString())+"',"
				+DataConnectionBase.SOut.Long(monitoredDevice.ResponsibleEmployee)+","
				+"'"+DataConnectionBase.SOut.String(monitoredDevice.StatusUpdate)+"',"
				+DataConnectionBase.SOut.DateT(monitoredDevice.StatusUpdateTime)+")");
				// The +1 counts the comma that would precede this row. If adding the row would
				// exceed MaxAllowedPacketCount, the batch so far is sent and reset without
				// advancing index, so the same row opens the next batch. For example, with a limit
				// of 100, an 80-character batch and a 25-character row give 80+25+1=106, so the
				// 80-character batch is sent alone.
				if( (sbCommands.Length+strbuild.Length+1) > WeldaNex.TableBase.MaxAllowedPacketCount ) {
					WeldaNex.DataCore.NonQ(sbCommands.ToString());
					sbCommands = null;
				}
				else {
					if(hasComma) {
						sbCommands.Append(",");
					}
					sbCommands.Append(strbuild);
					// The final row triggers the last send, so a batch that never reaches the
					// limit is still written.
					if(index == listMonitoredDevices.Count - 1) {
						WeldaNex.DataCore.NonQ(sbCommands.ToString());
					}
					index++;
				}
			}
		}

		///<summary>Updates one MonitoredDevice in the database.</summary>
		public static void Update(CalmeFen.TableTypes.MonitoredDevice monitoredDevice){
			// Writes every column whether or not it changed, so the values in this object replace
			// whatever the row holds now. The key is used only in WHERE and is never changed.
			string command="UPDATE monitoreddevice SET "
				+"DeviceName         = '"+DataConnectionBase.SOut.String(monitoredDevice.DeviceName)+"', "
				+"IpAddress          = '"+DataConnectionBase.SOut.String(monitoredDevice.IpAddress)+"', "
				+"DeviceType         = '"+DataConnectionBase.SOut.String(monitoredDevice.DeviceType.ToString())+"', "
				+"PingSource         = '"+DataConnectionBase.SOut.String(monitoredDevice.PingSource.ToString())+"', "
				+"TroubleshootingSteps= '"+DataConnectionBase.SOut.String(monitoredDevice.TroubleshootingSteps)+"', "
				+"LastPing           =  "+DataConnectionBase.SOut.DateT(monitoredDevice.LastPing)+", "
				+"LastGoodPing       =  "+DataConnectionBase.SOut.DateT(monitoredDevice.LastGoodPing)+", "
				+"Priority           = '"+DataConnectionBase.SOut.String(monitoredDevice.Priority.ToString())+"', "
				+"ResponsibleEmployee=  "+DataConnectionBase.SOut.Long(monitoredDevice.ResponsibleEmployee)+", "
				+"StatusUpdate       = '"+DataConnectionBase.SOut.String(monitoredDevice.StatusUpdate)+"', "
				+"StatusUpdateTime   =  "+DataConnectionBase.SOut.DateT(monitoredDevice.StatusUpdateTime)+" "
				+"WHERE MonitoredDeviceNum = "+DataConnectionBase.SOut.Long(monitoredDevice.MonitoredDeviceNum);
			// The statement goes through NonQ with no row-count check here.
			WeldaNex.DataCore.NonQ(command);
		}

		///<summary>Updates one MonitoredDevice in the database. Uses an old object to compare to, and only alters changed fields.This prevents collisions and concurrency problems in heavily used tables. Returns true if an update occurred.</summary>
		public static bool Update(CalmeFen.TableTypes.MonitoredDevice monitoredDevice,CalmeFen.TableTypes.MonitoredDevice oldMonitoredDevice){
			
			// command collects SET clauses only for fields whose values differ between the two
			// objects, and each clause is preceded by a comma once something is already there.
			// Strings, enums and DateTimes compare by value, so changing only Priority yields a
			// single Priority clause.
			string command="";
			if(monitoredDevice.DeviceName != oldMonitoredDevice.DeviceName) {
				if(command!="") {
					command+=",";
				}
				command+="DeviceName = '"+DataConnectionBase.SOut.String(monitoredDevice.DeviceName)+"'";
			}
			if(monitoredDevice.IpAddress != oldMonitoredDevice.IpAddress) {
				if(command!="") {
					command+=",";
				}
				command+="IpAddress = '"+DataConnectionBase.SOut.String(monitoredDevice.IpAddress)+"'";
			}
			if(monitoredDevice.DeviceType != oldMonitoredDevice.DeviceType) {
				if(command!="") {
					command+=",";
				}
				command+="DeviceType = '"+DataConnectionBase.SOut.String(monitoredDevice.DeviceType.ToString())+"'";
			}
			if(monitoredDevice.PingSource != oldMonitoredDevice.PingSource) {
				if(command!="") {
					command+=",";
				}
				command+="PingSource = '"+DataConnectionBase.SOut.String(monitoredDevice.PingSource.ToString())+"'";
			}
			if(monitoredDevice.TroubleshootingSteps != oldMonitoredDevice.TroubleshootingSteps) {
				if(command!="") {
					command+=",";
				}
				command+="TroubleshootingSteps = '"+DataConnectionBase.SOut.String(monitoredDevice.TroubleshootingSteps)+"'";
			}
			if(monitoredDevice.LastPing != oldMonitoredDevice.LastPing) {
				if(command!="") {
					command+=",";
				}
				command+="LastPing = "+DataConnectionBase.SOut.DateT(monitoredDevice.LastPing)+"";
			}
			if(monitoredDevice.LastGoodPing != oldMonitoredDevice.LastGoodPing) {
				if(command!="") {
					command+=",";
				}
				command+="LastGoodPing = "+DataConnectionBase.SOut.DateT(monitoredDevice.LastGoodPing)+"";
			}
			if(monitoredDevice.Priority != oldMonitoredDevice.Priority) {
				if(command!="") {
					command+=",";
				}
				command+="Priority = '"+DataConnectionBase.SOut.String(monitoredDevice.Priority.ToString())+"'";
			}
			if(monitoredDevice.ResponsibleEmployee != oldMonitoredDevice.ResponsibleEmployee) {
				if(command!="") {
					command+=",";
				}
				command+="ResponsibleEmployee = "+DataConnectionBase.SOut.Long(monitoredDevice.ResponsibleEmployee)+"";
			}
			if(monitoredDevice.StatusUpdate != oldMonitoredDevice.StatusUpdate) {
				if(command!="") {
					command+=",";
				}
				command+="StatusUpdate = '"+DataConnectionBase.SOut.String(monitoredDevice.StatusUpdate)+"'";
			}
			if(monitoredDevice.StatusUpdateTime != oldMonitoredDevice.StatusUpdateTime) {
				if(command!="") {
					command+=",";
				}
				command+="StatusUpdateTime = "+DataConnectionBase.SOut.DateT(monitoredDevice.StatusUpdateTime)+"";
			}
			// Nothing differs, so no SQL is sent, and false tells the caller that no update
			// happened.
			if(command==""){
				return false;
			}
			// The WHERE clause uses the new object's key, and the old object's key is never
			// compared.
			string strCommand="UPDATE monitoreddevice SET "+command
				+" WHERE MonitoredDeviceNum = "+DataConnectionBase.SOut.Long(monitoredDevice.MonitoredDeviceNum);
			WeldaNex.DataCore.NonQ(strCommand);
			return true;
		}

		///<summary>Deletes one MonitoredDevice from the database.</summary>
		public static void Delete(long monitoredDeviceNum){
			// Deletes by key alone, and no check is made here whether the row existed.
			string command= "DELETE FROM monitoreddevice "
				+"WHERE MonitoredDeviceNum = "+DataConnectionBase.SOut.Long(monitoredDeviceNum);
			WeldaNex.DataCore.NonQ(command);
		}

	}
}
