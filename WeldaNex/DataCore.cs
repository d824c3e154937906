using System;
using System.Data;
using System.Linq;
using DataConnectionBase;
using MySql.Data.MySqlClient;

namespace WeldaNex {
	///<summary>Runs SQL against the current thread's database (see ConnectionStore), one connection per call.</summary>
	public class DataCore {
		public static DataTable GetTable(string command,params OdSqlParameter[] parameters) {
			using(DataConnection dcon=new DataConnection()) {
				return dcon.GetTable(command,true,parameters.Select(x => x.GetMySqlParameter()).ToArray());
			}
		}

		///<summary>The first column of the first row as text; "" when there is none.</summary>
		public static string GetScalar(string command,params OdSqlParameter[] parameters) {
			using(DataConnection dcon=new DataConnection()) {
				return dcon.GetScalar(command,true,parameters.Select(x => x.GetMySqlParameter()).ToArray());
			}
		}

		///<summary>Returns the number of rows affected.</summary>
		public static long NonQ(string command,params OdSqlParameter[] parameters) {
			return NonQ(command,false,parameters);
		}

		///<summary>Returns the key made for the inserted row when getInsertID, else the number of rows affected.</summary>
		public static long NonQ(string command,bool getInsertID,params OdSqlParameter[] parameters) {
			using(DataConnection dcon=new DataConnection()) {
				return dcon.NonQ(command,getInsertID,parameters.Select(x => x.GetMySqlParameter()).ToArray());
			}
		}
	}

	///<summary>The types a parameter can be sent as.</summary>
	public enum OdDbType {
		Text
	}

	///<summary>A named value for a command, written in the SQL as DbHelper.ParamChar+name.</summary>
	public class OdSqlParameter {
		private string _name;
		private OdDbType _dbType;
		private object _value;

		public OdSqlParameter(string parameterName,OdDbType dbType,object value) {
			_name=parameterName;
			_dbType=dbType;
			_value=value;
		}

		internal MySqlParameter GetMySqlParameter() {
			MySqlParameter param=new MySqlParameter(DbHelper.ParamChar+_name,_value is byte[] ? MySqlDbType.LongBlob : (_value is DateTime ? MySqlDbType.DateTime : MySqlDbType.LongText));
			param.Value=_value;
			return param;
		}
	}
}
