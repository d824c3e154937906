using System;
using System.Data;
using System.Threading;
using MySql.Data.MySqlClient;

namespace DataConnectionBase {
	///<summary>Runs SQL against a MySQL database. SetDb sets the database for all threads, SetDbT for the current thread only (it wins over SetDb).
	///An instance made without a server uses the current thread's database; it keeps one connection open until disposed.</summary>
	public class DataConnection:IDisposable {
		///<summary>The kind of database that SetDb last set.</summary>
		public static DatabaseType DBtype { get; set; }=DatabaseType.MySql;
		///<summary>When above 0, a failed connect is retried each second for this long (where the caller allows retrying).</summary>
		public static int ConnectionRetryTimeoutSeconds { get; set; }
		///<summary>When false, retrying a failed connect goes on past ConnectionRetryTimeoutSeconds until the server answers.</summary>
		public static bool DoThrowOnAutoRetryTimeout { get; set; }
		private static CentralConnection _connectionGlobal=new CentralConnection();
		[ThreadStatic]
		private static CentralConnection _connectionThread;
		///<summary>Null means the current thread's database at the first command.</summary>
		private CentralConnection _connection;
		private DatabaseType _dbType;
		private MySqlConnection _con;

		public DataConnection():this(DBtype) {
		}

		public DataConnection(DatabaseType dbType) {
			_dbType=dbType;
		}

		public DataConnection(string server,string database,string user,string password,DatabaseType dbType):this(dbType) {
			_connection=Make(server,database,user,password,"");
		}

		///<summary>The database the current thread uses, set by SetDbT; null when it uses the one SetDb set. Set it back to restore a thread's database.</summary>
		public static CentralConnection ThreadConnection {
			get { return _connectionThread; }
			set { _connectionThread=value; }
		}

		private static CentralConnection Current {
			get { return _connectionThread??_connectionGlobal; }
		}

		///<summary>The server of the current thread's database.</summary>
		public static string GetServerName() {
			return new MySqlConnectionStringBuilder(Current.GetConnectionString()).Server;
		}

		///<summary>The name of the current thread's database.</summary>
		public static string GetDatabaseName() {
			return new MySqlConnectionStringBuilder(Current.GetConnectionString()).Database;
		}

		///<summary>Sets the database for all threads after connecting to it once (which throws if it can't). A non-empty connectionString is used instead of the parts.
		///userLow and passLow (a low-permission login) are not used here.</summary>
		public void SetDb(string server,string database,string user,string password,string userLow,string passLow,DatabaseType dbType,string connectionString) {
			Set(Make(server,database,user,password,connectionString),dbType,false,false);
		}

		///<summary>Sets the database for all threads; unless skipValidation, connects to it once first (which throws if it can't).</summary>
		public void SetDb(string server,string database,string user,string password,string userLow,string passLow,DatabaseType dbType,bool skipValidation) {
			Set(Make(server,database,user,password,""),dbType,skipValidation,false);
		}

		///<summary>Sets the database for all threads from a connection string.</summary>
		public void SetDb(string connectionString,string connectionStringLow,DatabaseType dbType,bool skipValidation) {
			Set(Make("","","","",connectionString),dbType,skipValidation,false);
		}

		///<summary>Sets the database for the current thread only.</summary>
		public void SetDbT(string server,string database,string user,string password,string userLow,string passLow,DatabaseType dbType,bool skipValidation) {
			Set(Make(server,database,user,password,""),dbType,skipValidation,true);
		}

		public DataTable GetTable(string command,bool doAutoRetry,params MySqlParameter[] parameters) {
			DataTable table=new DataTable();
			using(MySqlCommand cmd=MakeCommand(command,doAutoRetry,parameters))
			using(MySqlDataAdapter adapter=new MySqlDataAdapter(cmd)) {
				adapter.Fill(table);
			}
			return table;
		}

		///<summary>The first column of the first row as text; "" when there is none or it is NULL.</summary>
		public string GetScalar(string command,bool doAutoRetry,params MySqlParameter[] parameters) {
			using(MySqlCommand cmd=MakeCommand(command,doAutoRetry,parameters)) {
				return cmd.ExecuteScalar()?.ToString()??"";
			}
		}

		///<summary>Returns the key that the database made for the inserted row when getInsertID, else the number of rows affected.</summary>
		public long NonQ(string command,bool getInsertID,params MySqlParameter[] parameters) {
			using(MySqlCommand cmd=MakeCommand(command,true,parameters)) {
				long rowsAffected=cmd.ExecuteNonQuery();
				return getInsertID ? cmd.LastInsertedId : rowsAffected;
			}
		}

		public void Dispose() {
			_con?.Dispose();
			_con=null;
		}

		private static CentralConnection Make(string server,string database,string user,string password,string connectionString) {
			return new CentralConnection { ServerName=server,DatabaseName=database,MySqlUser=user,MySqlPassword=password,ConnectionString=connectionString??"" };
		}

		private void Set(CentralConnection connection,DatabaseType dbType,bool skipValidation,bool isThread) {
			_dbType=dbType;
			_connection=connection;
			if(!skipValidation) {
				Dispose();
				Open(false);
				Dispose();
			}
			if(isThread) {
				_connectionThread=connection;
				return;
			}
			DBtype=dbType;
			_connectionGlobal=connection;
		}

		private MySqlCommand MakeCommand(string command,bool doAutoRetry,MySqlParameter[] parameters) {
			if(_con==null || _con.State!=ConnectionState.Open) {
				Dispose();
				Open(doAutoRetry);
			}
			MySqlCommand cmd=new MySqlCommand(command,_con);
			cmd.Parameters.AddRange(parameters);
			return cmd;
		}

		///<summary>Connects; a server that can't be reached (error 1042) is retried as ConnectionRetryTimeoutSeconds and DoThrowOnAutoRetryTimeout say.</summary>
		private void Open(bool doAutoRetry) {
			if(_dbType!=DatabaseType.MySql) {
				throw new NotSupportedException("Only MySQL databases can be connected to.");
			}
			_connection=_connection??Current;
			DateTime dateStart=DateTime.Now;
			while(true) {
				MySqlConnection con=new MySqlConnection(_connection.GetConnectionString());
				try {
					con.Open();
					_con=con;
					return;
				}
				catch(MySqlException ex) {
					con.Dispose();
					bool isTimedOut=DoThrowOnAutoRetryTimeout && (DateTime.Now-dateStart).TotalSeconds>=ConnectionRetryTimeoutSeconds;
					if(!doAutoRetry || ConnectionRetryTimeoutSeconds<=0 || ex.Number!=1042 || isTimedOut) {
						throw;
					}
				}
				Thread.Sleep(1000);
			}
		}
	}
}
