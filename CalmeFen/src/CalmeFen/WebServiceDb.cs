using CodeBase;
using MySql.Data.MySqlClient;
using System;
using System.Data;
using System.Reflection.Emit;
using System.Resources;

namespace CalmeFen {
	///<summary>Access data in the WebService server database.</summary>
	public class WebServiceDb {
		public const string ConnStrServer190="Server=10.10.1.190;Port=3306;Database=webservice_prod;User ID=root;Password=;SslMode=none;CharSet=utf8"
			+";Treat Tiny As Boolean=false;Allow User Variables=true;Default Command Timeout=3600;";
		public const string ConnStrServerHQ="Server=server;Port=3306;Database=customers;User ID=root;Password=;SslMode=none;CharSet=utf8"
			+";Treat Tiny As Boolean=false;Allow User Variables=true;Default Command Timeout=3600;";

		///<summary>Returns query results.</summary>
		public static DataTable GetTable(string command,string connectionString) {
			DataTable table=new DataTable();
			// Each call opens and disposes of its own connection, so no state is shared between
			// calls.
			using(MySqlConnection conn=new MySqlConnection(connectionString)) {
				using(MySqlCommand cmd=new MySqlCommand(command,conn)) {
					conn.Open();
					MySqlDataAdapter da=new MySqlDataAdapter(cmd);
					da.Fill(table);
				}
			}
			return table;
		}

		///<summary>Returns # rows affected, or the insert ID if getInsertID is true.</summary>
		public static long NonQ(string command,bool getInsertID,string connectionString) {
			long retVal;
			using(MySqlConnection conn=new MySqlConnection(connectionString)) {
				using(MySqlCommand cmd=new MySqlCommand(command,conn)) {
					conn.Open();
					// ExecuteNonQuery returns the affected row count, which is replaced by the ID
					// when getInsertID is true.
					retVal=cmd.ExecuteNonQuery();
					if(getInsertID) {
						// The ID lookup runs on the same open connection, because LAST_INSERT_ID
						// is scoped per connection.
						cmd.CommandText="SELECT LAST_INSERT_ID();";
						using(MySqlDataReader reader=cmd.ExecuteReader()) {
							if(reader.Read()) {
								retVal=Convert.ToInt64(reader[0].ToString());
							}
						}
					}
				}
			}
			return retVal;
		}

		///<summary>Returns the query scalar result, or an empty string if no results.</summary>
		public static string GetScalar(string command,string connectionString) {
			string retVal;
			using(MySqlConnection conn=new MySqlConnection(connectionString)) {
				using(MySqlCommand cmd=new MySqlCommand(command,conn)) {
					conn.Open();
					//ExecuteScalar returns the first value in the first row.
					object result=cmd.ExecuteScalar();
					// A query with no rows gives null, which is returned as "". A DBNull value
					// becomes its ToString text instead.
					if(result==null) {
						retVal="";
					}
					else {
						retVal=result.ToString();
					}
				}
			}
			return retVal;
		}

		///<summary>Returns True if connection to server is healthy, otherwise false. Test connections are made to webservice_prod</summary>
		public static bool TestConnection() {
			try {
				// Any exception, including connection failure, yields false. True requires that
				// the agreefeeds row with agreeFeedNum = 1 exists.
				return DataConnectionBase.SIn.Int(GetScalar("SELECT count(*) FROM agreefeeds WHERE agreeFeedNum = 1",ConnStrServer190))>0;
			}
			catch {//Catch all errors
				return false;
			}
		}
	}
}
