/*
 * Maps ProxyInstance objects to and from rows of the proxyinstance table by building SQL text and
 * handing it to DataCore. Reads run a query through DataCore.GetTable and pass the result to
 * TableToList, which fills one object per row by looking up each column by name. Writes build
 * INSERT, UPDATE or DELETE strings, with each value formatted by SOut, and send them through
 * DataCore.NonQ. The column list is written out separately in ListToTable, TableToList, both
 * Insert paths and both Update paths, so a column added to or removed from the table has to be
 * changed in each of them. The class keeps no fields; every method is static and works only on its
 * arguments.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using DataConnectionBase;
using WeldaNex;
using CalmeFen.TableTypes;
using System.Linq;

namespace CalmeFen.Crud {
	public class ProxyInstanceCrud {
		
		///<summary>Gets one ProxyInstance from the db.</summary>
		public static ProxyInstance SelectOne(long proxyInstanceNum) {
			// Builds the WHERE clause from the key and reuses TableToList, so the row-to-object
			// mapping lives in one place; a key with no row yields an empty list.
			List<ProxyInstance> listProxyInstances = TableToList(DataCore.GetTable("SELECT * FROM proxyinstance WHERE ProxyInstanceNum = " + SOut.Long(proxyInstanceNum)));
			// A missing row gives null rather than an exception, so callers must check for it; if
			// several rows matched, only the first is returned.
			if(listProxyInstances.Count==0) {
				return null;
			}
			return listProxyInstances[0];
		}

		///<summary>Gets one ProxyInstance from the db with a custom command. If the command is not a SELECT * then the result will most likely fail on TableToList(). This is because many of the columns needed to fill the list are missing.</summary>
		public static ProxyInstance SelectOne(string command) {
			// The web-client role is refused before any query runs, and the exception message
			// carries the rejected command text.
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Use GetObject() instead.  Command: "+command);
			}
			// The rows go straight to TableToList, which reads every column by name, so the
			// command must return all of the table's columns.
			List<ProxyInstance> listProxyInstances = TableToList(DataCore.GetTable(command));
			if(listProxyInstances.Count==0) {
				return null;
			}
			return listProxyInstances[0];
		}

		///<summary>Gets a list of ProxyInstances from the db with a custom command. If the command is not a SELECT * then the result will most likely fail on TableToList(). This is because many of the columns needed to fill the list are missing.</summary>
		public static List<ProxyInstance> SelectMany(string command) {
			// Same role guard as SelectOne(string); nothing is sent to the database when it
			// throws.
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Use GetObject() instead.  Command: "+command);
			}
			// An empty result gives an empty list, not null.
			return TableToList(DataCore.GetTable(command));
		}

		///<summary>Converts a list of ProxyInstance into a DataTable.</summary>
		public static DataTable ListToTable(List<ProxyInstance> listProxyInstances,string tableName="") {
			// A null or empty name falls back to "ProxyInstance".
			if(string.IsNullOrEmpty(tableName)) {
				tableName="ProxyInstance";
			}
			DataTable table=new DataTable(tableName);
			// Columns are added without a type, so each takes the DataTable default of string; the
			// values below are already turned into text by SOut. The names match the database
			// columns, so the table can be read back with TableToList.
			table.Columns.Add("ProxyInstanceNum");
			table.Columns.Add("MachineName");
			table.Columns.Add("IsActive");
			table.Columns.Add("IPImmortalListener");
			table.Columns.Add("IPResponseListener");
			table.Columns.Add("IPRequestListener");
			table.Columns.Add("PortImmortalListener");
			table.Columns.Add("PortResponseListener");
			table.Columns.Add("PortRequestListener");
			table.Columns.Add("SocketTimeoutMS");
			table.Columns.Add("TransmissionTimeoutMS");
			table.Columns.Add("AckFrequencyMS");
			table.Columns.Add("KeepAliveFrequencyMS");
			table.Columns.Add("InitRequestThrottleMS");
			table.Columns.Add("DateTimeHeartbeat");
			table.Columns.Add("ServiceName");
			table.Columns.Add("ServiceDirectory");
			foreach(ProxyInstance proxyInstance in listProxyInstances) {
				// Values are placed by position, not by name, so this array must keep the same
				// order as the columns added above.
				table.Rows.Add(new object[] {
					SOut.Long  (proxyInstance.ProxyInstanceNum),
					            proxyInstance.MachineName,
					SOut.Bool  (proxyInstance.IsActive),
					            proxyInstance.IPImmortalListener,
					            proxyInstance.IPResponseListener,
					            proxyInstance.IPRequestListener,
					SOut.Int   (proxyInstance.PortImmortalListener),
					SOut.Int   (proxyInstance.PortResponseListener),
					SOut.Int   (proxyInstance.PortRequestListener),
					SOut.Int   (proxyInstance.SocketTimeoutMS),
					SOut.Int   (proxyInstance.TransmissionTimeoutMS),
					SOut.Int   (proxyInstance.AckFrequencyMS),
					SOut.Int   (proxyInstance.KeepAliveFrequencyMS),
					SOut.Int   (proxyInstance.InitRequestThrottleMS),
					SOut.DateT (proxyInstance.DateTimeHeartbeat),
					            proxyInstance.ServiceName,
					            proxyInstance.ServiceDirectory,
				});
			}
			return table;
		}

		///<summary>Converts a DataTable to a list of objects.</summary>
		public static List<ProxyInstance> TableToList(DataTable table) {
			List<ProxyInstance> listProxyInstances=new List<ProxyInstance>();
			ProxyInstance proxyInstance;
			// Produces one object per row, in row order; a table with no rows gives an empty list.
			for(int i=0;i<table.Rows.Count;i++) {
				proxyInstance=new ProxyInstance();
				// Each field is read by column name, so a result lacking a column throws here.
				// ToString turns a database null into an empty string, and the SIn call for each
				// type then does the parsing.
				proxyInstance.ProxyInstanceNum    = SIn.Long  (table.Rows[i]["ProxyInstanceNum"].ToString(),true);
				proxyInstance.MachineName         = SIn.String(table.Rows[i]["MachineName"].ToString());
				proxyInstance.IsActive            = SIn.Bool  (table.Rows[i]["IsActive"].ToString());
				proxyInstance.IPImmortalListener  = SIn.String(table.Rows[i]["IPImmortalListener"].ToString());
				proxyInstance.IPResponseListener  = SIn.String(table.Rows[i]["IPResponseListener"].ToString());
				proxyInstance.IPRequestListener   = SIn.String(table.Rows[i]["IPRequestListener"].ToString());
				proxyInstance.PortImmortalListener= SIn.Int   (table.Rows[i]["PortImmortalListener"].ToString(),true);
				proxyInstance.PortResponseListener= SIn.Int   (table.Rows[i]["PortResponseListener"].ToString(),true);
				proxyInstance.PortRequestListener = SIn.Int   (table.Rows[i]["PortRequestListener"].ToString(),true);
				proxyInstance.SocketTimeoutMS     = SIn.Int   (table.Rows[i]["SocketTimeoutMS"].ToString(),true);
				proxyInstance.TransmissionTimeoutMS= SIn.Int  (table.Rows[i]["TransmissionTimeoutMS"].ToString(),true);
				proxyInstance.AckFrequencyMS      = SIn.Int   (table.Rows[i]["AckFrequencyMS"].ToString(),true);
				proxyInstance.KeepAliveFrequencyMS= SIn.Int   (table.Rows[i]["KeepAliveFrequencyMS"].ToString(),true);
				proxyInstance.InitRequestThrottleMS=SIn.Int   (table.Rows[i]["InitRequestThrottleMS"].ToString(),true);
				// The heartbeat is parsed with SIn.DateT, the reading counterpart of the
				// SOut.DateT used by every write path.
				proxyInstance.DateTimeHeartbeat   = SIn.DateT (table.Rows[i]["DateTimeHeartbeat"].ToString());
				proxyInstance.ServiceName         = SIn.String(table.Rows[i]["ServiceName"].ToString());
				proxyInstance.ServiceDirectory    = SIn.String(table.Rows[i]["ServiceDirectory"].ToString());
				listProxyInstances.Add(proxyInstance);
			}
			return listProxyInstances;
		}

		///<summary>Inserts one ProxyInstance into the db. Returns the new priKey</summary>
		public static long Insert(ProxyInstance proxyInstance) {
			// The default path lets the database assign the key.
			return Insert(proxyInstance,false);
		}

		///<summary>Inserts one ProxyInstance into the db. Returns the new priKey. Set useExistingPK = true to preserve the existing PK.</summary>
		public static long Insert(ProxyInstance proxyInstance,bool useExistingPK) {
			StringBuilder command=new StringBuilder("INSERT INTO proxyinstance (");
			// When the caller's key is kept, ProxyInstanceNum is added both to the column list
			// here and to the value list below, so the two stay aligned; the two checks must
			// change together.
			if(useExistingPK) {
				command.Append("ProxyInstanceNum,");
			}
			command.Append("MachineName,IsActive,IPImmortalListener,IPResponseListener,IPRequestListener,PortImmortalListener,PortResponseListener,PortRequestListener,SocketTimeoutMS,TransmissionTimeoutMS,AckFrequencyMS,KeepAliveFrequencyMS,InitRequestThrottleMS,DateTimeHeartbeat,ServiceName,ServiceDirectory) VALUES(");
			if(useExistingPK) {
				command.Append(SOut.Long(proxyInstance.ProxyInstanceNum)+",");
			}
			// String columns wrap the SOut.String output in single quotes, while numeric, boolean
			// and date values go in bare; this value order must match the column list above.
			command.Append(
				 "'"+SOut.String    (proxyInstance.MachineName)+"',"+
				 SOut.Bool      (proxyInstance.IsActive)+","+
				 "'"+SOut.String    (proxyInstance.IPImmortalListener)+"',"+
				 "'"+SOut.String    (proxyInstance.IPResponseListener)+"',"+
				 "'"+SOut.String    (proxyInstance.IPRequestListener)+"',"+
				 SOut.Int       (proxyInstance.PortImmortalListener)+","+
				 SOut.Int       (proxyInstance.PortResponseListener)+","+
				 SOut.Int       (proxyInstance.PortRequestListener)+","+
				 SOut.Int       (proxyInstance.SocketTimeoutMS)+","+
				 SOut.Int       (proxyInstance.TransmissionTimeoutMS)+","+
				 SOut.Int       (proxyInstance.AckFrequencyMS)+","+
				 SOut.Int       (proxyInstance.KeepAliveFrequencyMS)+","+
				 SOut.Int       (proxyInstance.InitRequestThrottleMS)+","+
				 SOut.DateT     (proxyInstance.DateTimeHeartbeat)+","+
				 "'"+SOut.String    (proxyInstance.ServiceName)+"',"+
				 "'"+SOut.String    (proxyInstance.ServiceDirectory)+"')");
			// With an existing key the NonQ result is ignored and the object's own key is
			// returned. Otherwise NonQ(...,true) returns the new key, which is written back into
			// the passed object, so the caller's object holds its key after the call.
			if(useExistingPK) {
				DataCore.NonQ(command.ToString());
			}
			else {
				proxyInstance.ProxyInstanceNum=DataCore.NonQ(command.ToString(),true);
			}
			return proxyInstance.ProxyInstanceNum;
		}

		///<summary>Inserts many ProxyInstances into the db.</summary>
		public static void InsertMany(List<ProxyInstance> listProxyInstances) {
			InsertMany(listProxyInstances,false);
		}

		///<summary>Inserts many ProxyInstances into the db.</summary>
		public static void InsertMany(List<ProxyInstance> listProxyInstances,bool useExistingPK) {
			// A null builder means no statement is open; the next row starts a new INSERT header.
			StringBuilder sbCommands=null;
			int index=0;
			// The index moves on only once a row has been added to the open statement, so a row
			// that did not fit is tried again against a new statement.
			while(index<listProxyInstances.Count) {
				ProxyInstance proxyInstance=listProxyInstances[index];
				StringBuilder sbRow=new StringBuilder("(");
				bool hasComma=false;
				// The first row of a statement needs no leading comma; every later row sets
				// hasComma so a comma goes in front of it.
				if(sbCommands==null) {
					sbCommands=new StringBuilder();
					sbCommands.Append("INSERT INTO proxyinstance (");
					if(useExistingPK) {
						sbCommands.Append("ProxyInstanceNum,");
					}
					sbCommands.Append("MachineName,IsActive,IPImmortalListener,IPResponseListener,IPRequestListener,PortImmortalListener,PortResponseListener,PortRequestListener,SocketTimeoutMS,TransmissionTimeoutMS,AckFrequencyMS,KeepAliveFrequencyMS,InitRequestThrottleMS,DateTimeHeartbeat,ServiceName,ServiceDirectory) VALUES ");
				}
				else {
					hasComma=true;
				}
				if(useExistingPK) {
					sbRow.Append(SOut.Long(proxyInstance.ProxyInstanceNum)); sbRow.Append(",");
				}
				sbRow.Append("'"+SOut.String(proxyInstance.MachineName)+"'");
				sbRow.Append(",");
				sbRow.Append(SOut.Bool(proxyInstance.IsActive));
				sbRow.Append(",");
				sbRow.Append("'"+SOut.String(proxyInstance.IPImmortalListener)+"'");
				sbRow.Append(",");
				sbRow.Append("'"+SOut.String(proxyInstance.IPResponseListener)+"'");
				sbRow.Append(",");
				sbRow.Append("'"+SOut.String(proxyInstance.IPRequestListener)+"'");
				sbRow.Append(",");
				sbRow.Append(SOut.Int(proxyInstance.PortImmortalListener));
				sbRow.Append(",");
				sbRow.Append(SOut.Int(proxyInstance.PortResponseListener));
				sbRow.Append(",");
				sbRow.Append(SOut.Int(proxyInstance.PortRequestListener));
				sbRow.Append(",");
				sbRow.Append(SOut.Int(proxyInstance.SocketTimeoutMS));
				sbRow.Append(",");
				sbRow.Append(SOut.Int(proxyInstance.TransmissionTimeoutMS));
				sbRow.Append(",");
				sbRow.Append(SOut.Int(proxyInstance.AckFrequencyMS));
				sbRow.Append(",");
				sbRow.Append(SOut.Int(proxyInstance.KeepAliveFrequencyMS));
				sbRow.Append(",");
				sbRow.Append(SOut.Int(proxyInstance.InitRequestThrottleMS));
				sbRow.Append(",");
				sbRow.Append(SOut.DateT(proxyInstance.DateTimeHeartbeat));
				sbRow.Append(",");
				sbRow.Append("'"+SOut.String(proxyInstance.ServiceName)+"'");
				sbRow.Append(",");
				sbRow.Append("'"+SOut.String(proxyInstance.ServiceDirectory)+"'");
				sbRow.Append(")");
				// The +1 counts the comma that may precede the row. If the open statement plus
				// this row would pass TableBase.MaxAllowedPacketCount, the statement is sent
				// without the row and closed, and the index stays put so the same row opens the
				// next one. Example: three rows where the third does not fit: rows one and two go
				// as one INSERT, then row three goes alone in a second INSERT.
				if(sbCommands.Length+sbRow.Length+1 > TableBase.MaxAllowedPacketCount) {
					DataCore.NonQ(sbCommands.ToString());
					sbCommands=null;
				}
				else {
					if(hasComma) {
						sbCommands.Append(",");
					}
					sbCommands.Append(sbRow.ToString());
					// The last row sends whatever statement is still open; an empty list never
					// enters the loop, so nothing is sent.
					if(index==listProxyInstances.Count-1) {
						DataCore.NonQ(sbCommands.ToString());
					}
					index++;
				}
			}
		}

		///<summary>Updates one ProxyInstance in the database.</summary>
		public static void Update(ProxyInstance proxyInstance) {
			// Writes every column except the key, whether or not it changed; the key is used only
			// in the WHERE clause and is never altered.
			string command="UPDATE proxyinstance SET "
				+"MachineName         = '"+SOut.String(proxyInstance.MachineName)+"', "
				+"IsActive            =  "+SOut.Bool  (proxyInstance.IsActive)+", "
				+"IPImmortalListener  = '"+SOut.String(proxyInstance.IPImmortalListener)+"', "
				+"IPResponseListener  = '"+SOut.String(proxyInstance.IPResponseListener)+"', "
				+"IPRequestListener   = '"+SOut.String(proxyInstance.IPRequestListener)+"', "
				+"PortImmortalListener=  "+SOut.Int   (proxyInstance.PortImmortalListener)+", "
				+"PortResponseListener=  "+SOut.Int   (proxyInstance.PortResponseListener)+", "
				+"PortRequestListener =  "+SOut.Int   (proxyInstance.PortRequestListener)+", "
				+"SocketTimeoutMS     =  "+SOut.Int   (proxyInstance.SocketTimeoutMS)+", "
				+"TransmissionTimeoutMS= "+SOut.Int   (proxyInstance.TransmissionTimeoutMS)+", "
				+"AckFrequencyMS      =  "+SOut.Int   (proxyInstance.AckFrequencyMS)+", "
				+"KeepAliveFrequencyMS=  "+SOut.Int   (proxyInstance.KeepAliveFrequencyMS)+", "
				+"InitRequestThrottleMS= "+SOut.Int   (proxyInstance.InitRequestThrottleMS)+", "
				+"DateTimeHeartbeat   =  "+SOut.DateT (proxyInstance.DateTimeHeartbeat)+", "
				+"ServiceName         = '"+SOut.String(proxyInstance.ServiceName)+"', "
				+"ServiceDirectory    = '"+SOut.String(proxyInstance.ServiceDirectory)+"' "
				+"WHERE ProxyInstanceNum = "+SOut.Long(proxyInstance.ProxyInstanceNum);
			DataCore.NonQ(command);
		}

		///<summary>Updates one ProxyInstance in the database. Uses an old object to compare to, and only alters changed fields. Returns true if an update occurred.</summary>
		public static bool Update(ProxyInstance proxyInstance,ProxyInstance oldProxyInstance) {
			// Builds SET assignments only for fields whose values differ between the new and old
			// objects, putting a comma before each one except the first. Example: if only IsActive
			// and ServiceName differ, the text becomes "IsActive = ...,ServiceName = '...'".
			string command="";
			// String != compares contents, not references, so equal text in separate strings
			// counts as unchanged.
			if(proxyInstance.MachineName != oldProxyInstance.MachineName) {
				if(command!="") { command+=",";}
				command+="MachineName = '"+SOut.String(proxyInstance.MachineName)+"'";
			}
			if(proxyInstance.IsActive != oldProxyInstance.IsActive) {
				if(command!="") { command+=",";}
				command+="IsActive = "+SOut.Bool(proxyInstance.IsActive)+"";
			}
			if(proxyInstance.IPImmortalListener != oldProxyInstance.IPImmortalListener) {
				if(command!="") { command+=",";}
				command+="IPImmortalListener = '"+SOut.String(proxyInstance.IPImmortalListener)+"'";
			}
			if(proxyInstance.IPResponseListener != oldProxyInstance.IPResponseListener) {
				if(command!="") { command+=",";}
				command+="IPResponseListener = '"+SOut.String(proxyInstance.IPResponseListener)+"'";
			}
			if(proxyInstance.IPRequestListener != oldProxyInstance.IPRequestListener) {
				if(command!="") { command+=",";}
				command+="IPRequestListener = '"+SOut.String(proxyInstance.IPRequestListener)+"'";
			}
			if(proxyInstance.PortImmortalListener != oldProxyInstance.PortImmortalListener) {
				if(command!="") { command+=",";}
				command+="PortImmortalListener = "+SOut.Int(proxyInstance.PortImmortalListener)+"";
			}
			if(proxyInstance.PortResponseListener != oldProxyInstance.PortResponseListener) {
				if(command!="") { command+=",";}
				command+="PortResponseListener = "+SOut.Int(proxyInstance.PortResponseListener)+"";
			}
			if(proxyInstance.PortRequestListener != oldProxyInstance.PortRequestListener) {
				if(command!="") { command+=",";}
				command+="PortRequestListener = "+SOut.Int(proxyInstance.PortRequestListener)+"";
			}
			if(proxyInstance.SocketTimeoutMS != oldProxyInstance.SocketTimeoutMS) {
				if(command!="") { command+=",";}
				command+="SocketTimeoutMS = "+SOut.Int(proxyInstance.SocketTimeoutMS)+"";
			}
			if(proxyInstance.TransmissionTimeoutMS != oldProxyInstance.TransmissionTimeoutMS) {
				if(command!="") { command+=",";}
				command+="TransmissionTimeoutMS = "+SOut.Int(proxyInstance.TransmissionTimeoutMS)+"";
			}
			if(proxyInstance.AckFrequencyMS != oldProxyInstance.AckFrequencyMS) {
				if(command!="") { command+=",";}
				command+="AckFrequencyMS = "+SOut.Int(proxyInstance.AckFrequencyMS)+"";
			}
			if(proxyInstance.KeepAliveFrequencyMS != oldProxyInstance.KeepAliveFrequencyMS) {
				if(command!="") { command+=",";}
				command+="KeepAliveFrequencyMS = "+SOut.Int(proxyInstance.KeepAliveFrequencyMS)+"";
			}
			if(proxyInstance.InitRequestThrottleMS != oldProxyInstance.InitRequestThrottleMS) {
				if(command!="") { command+=",";}
				command+="InitRequestThrottleMS = "+SOut.Int(proxyInstance.InitRequestThrottleMS)+"";
			}
			// DateTime != compares the values, so any change in the stored time counts as a
			// change.
			if(proxyInstance.DateTimeHeartbeat != oldProxyInstance.DateTimeHeartbeat) {
				if(command!="") { command+=",";}
				command+="DateTimeHeartbeat = "+SOut.DateT(proxyInstance.DateTimeHeartbeat)+"";
			}
			if(proxyInstance.ServiceName != oldProxyInstance.ServiceName) {
				if(command!="") { command+=",";}
				command+="ServiceName = '"+SOut.String(proxyInstance.ServiceName)+"'";
			}
			if(proxyInstance.ServiceDirectory != oldProxyInstance.ServiceDirectory) {
				if(command!="") { command+=",";}
				command+="ServiceDirectory = '"+SOut.String(proxyInstance.ServiceDirectory)+"'";
			}
			// With no differences, no query is sent and false is returned.
			if(command=="") {
				return false;
			}
			// The row is chosen by the new object's key; the old object's key is not consulted.
			command="UPDATE proxyinstance SET "+command
				+" WHERE ProxyInstanceNum = "+SOut.Long(proxyInstance.ProxyInstanceNum);
			DataCore.NonQ(command);
			return true;
		}

		///<summary>Deletes one ProxyInstance from the database.</summary>
		public static void Delete(long proxyInstanceNum) {
			// Deletes by key alone, and the NonQ result is ignored, so a key with no matching row
			// is not reported.
			string command="DELETE FROM proxyinstance "
				+"WHERE ProxyInstanceNum = "+SOut.Long(proxyInstanceNum);
			DataCore.NonQ(command);
		}
		
	}
}
