/*
 * Maps rows of the econnectorstat table to EConnectorStat objects and back, and runs select,
 * insert, update and delete statements through WeldaNex.DataCore. Reads go through GetTable and
 * then TableToList, which parses each column with SIn. Writes build SQL text with numbers
 * formatted by SOut; the single-row insert and update paths send the string column as a Text
 * parameter. The two-argument overloads of Insert, InsertMany and Update hold the logic, and the
 * shorter overloads forward to them with defaults.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Text;
using DataConnectionBase;
using WeldaNex;

namespace CalmeFen.Crud{
	public class EConnectorStatCrud {
		#region Methods - Public

		///<summary>Gets one EConnectorStat from the db.</summary>
		public static CalmeFen.TableTypes.EConnectorStat SelectOne(long eConnectorStatNum){
			// The key is formatted with SOut.Long before it goes into the query text. Null is
			// returned when no row matches, otherwise the first parsed row.
			List<CalmeFen.TableTypes.EConnectorStat> list=TableToList(WeldaNex.DataCore.GetTable("SELECT * FROM econnectorstat WHERE EConnectorStatNum = "+SOut.Long(eConnectorStatNum)+""));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets one EConnectorStat from the db.</summary>
		public static CalmeFen.TableTypes.EConnectorStat SelectOne(string command){
			// Caller-supplied SQL is refused when the process runs in the ServerWeb remoting role,
			// and the exception message carries the rejected command.
			if(RemotingClient.RemotingRole==RemotingRole.ServerWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query: "+command);
			}
			List<CalmeFen.TableTypes.EConnectorStat> list=TableToList(WeldaNex.DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets a list of EConnectorStats from the db.</summary>
		public static List<CalmeFen.TableTypes.EConnectorStat> SelectMany(string command){
			if(RemotingClient.RemotingRole == RemotingRole.ServerWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query: "+command);
			}
			return TableToList(WeldaNex.DataCore.GetTable(command));
		}

		///<summary>Converts a list of EConnectorStat into a DataTable.</summary>
		public static DataTable ListToTable(List<CalmeFen.TableTypes.EConnectorStat> listEConnectorStats,string tableName=""){
			// A null or empty name falls back to the type name, so the returned table is never
			// unnamed.
			if(string.IsNullOrEmpty(tableName)) {
				tableName = "EConnectorStat";
			}
			DataTable table=new DataTable(tableName);
			table.Columns.Add("EConnectorStatNum");
			table.Columns.Add("RegistrationKeyNum");
			table.Columns.Add("EConnectorStatStr");
			foreach(CalmeFen.TableTypes.EConnectorStat eConnectorStat in listEConnectorStats) {
				// Both key columns are written through SOut.Long, and the text column takes the
				// object's string unchanged, so a null string stays null in the row.
				table.Rows.Add(new object[] {
					SOut.Long  (eConnectorStat.EConnectorStatNum),
					SOut.Long  (eConnectorStat.RegistrationKeyNum),
					            eConnectorStat.EConnectorStatStr,
				});
			}
			return table;
		}

		///<summary>Converts a DataTable to a list of EConnectorStats.</summary>
		public static List<CalmeFen.TableTypes.EConnectorStat> TableToList(DataTable table){
			List<CalmeFen.TableTypes.EConnectorStat> retVal=new List<CalmeFen.TableTypes.EConnectorStat>();
			CalmeFen.TableTypes.EConnectorStat eConnectorStat;
			for(int i=0;i<table.Rows.Count;i++) {
				eConnectorStat=new CalmeFen.TableTypes.EConnectorStat();
				// Each column is read by name and parsed from its text form. A table lacking any
				// of these three columns makes the row indexer throw.
				eConnectorStat.EConnectorStatNum= SIn.Long  (table.Rows[i]["EConnectorStatNum"].ToString(),true);
				eConnectorStat.RegistrationKeyNum= SIn.Long  (table.Rows[i]["RegistrationKeyNum"].ToString(),true);
				eConnectorStat.EConnectorStatStr= SIn.String(table.Rows[i]["EConnectorStatStr"].ToString());
				retVal.Add(eConnectorStat);
			}
			return retVal;
		}

		///<summary>Inserts one EConnectorStat into the db. Does not use the primary key. Returns the new primary key.</summary>
		public static long Insert(CalmeFen.TableTypes.EConnectorStat eConnectorStat){
			return Insert(eConnectorStat,false);
		}

		///<summary>Inserts one EConnectorStat into the db. Supports using a pre-existing primary key.  Returns the new or existing primary key.</summary>
		public static long Insert(CalmeFen.TableTypes.EConnectorStat eConnectorStat,bool useExistingPK){
			string command="INSERT INTO econnectorstat (";
			// With useExistingPK the key appears in both the column list and the values. Otherwise
			// it is left out so the database assigns it.
			if(useExistingPK) {
				command+="EConnectorStatNum,";
			}
			command+="RegistrationKeyNum,EConnectorStatStr) VALUES(";
			if(useExistingPK) {
				command+=SOut.Long(eConnectorStat.EConnectorStatNum)+", ";
			}
			command+=
				     SOut.Long  (eConnectorStat.RegistrationKeyNum)+", "
				+DbHelper.ParamChar+"paramEConnectorStatStr)";
			// A null string is replaced with empty on the caller's own object before binding, so
			// the caller sees that change.
			if(eConnectorStat.EConnectorStatStr==null) {
				eConnectorStat.EConnectorStatStr="";
			}
			OdSqlParameter paramEConnectorStatStr=new OdSqlParameter("paramEConnectorStatStr",OdDbType.Text,eConnectorStat.EConnectorStatStr);
			// With an existing key, the object's key is returned as given. Otherwise the value
			// returned by the NonQ overload taking true is stored back on the object and returned.
			if(useExistingPK) {
				WeldaNex.DataCore.NonQ(command,paramEConnectorStatStr);
			}
			else {
				eConnectorStat.EConnectorStatNum=WeldaNex.DataCore.NonQ(command,true,paramEConnectorStatStr);
			}
			return eConnectorStat.EConnectorStatNum;
		}

		///<summary>Inserts many EConnectorStats into the db.</summary>
		public static void InsertMany(List<CalmeFen.TableTypes.EConnectorStat> listEConnectorStats) {
			InsertMany(listEConnectorStats,false);
		}

		///<summary>Inserts many EConnectorStats into the db. Provides option to use the existing primary key.</summary>
		public static void InsertMany(List<CalmeFen.TableTypes.EConnectorStat> listEConnectorStats,bool useExistingPK) {
			StringBuilder sbCommands=null;
			int index = 0;
			// Rows are appended to one multi-row INSERT until the next row would exceed
			// TableBase.MaxAllowedPacketCount; the +1 allows for the joining comma. For example,
			// with a limit of 100, a 90-character buffer and a 15-character row, 90+15+1=106
			// exceeds it. The buffer is sent and cleared without advancing index, so the same row
			// starts a fresh statement. An empty list sends nothing.
			while(index < listEConnectorStats.Count) {
				CalmeFen.TableTypes.EConnectorStat eConnectorStat=listEConnectorStats[index];
				StringBuilder sbRow=new StringBuilder("(");
				bool hasComma=false;
				if(sbCommands==null) {
					sbCommands=new StringBuilder();
					sbCommands.Append("INSERT INTO econnectorstat (");
					if(useExistingPK) {
						sbCommands.Append("EConnectorStatNum,");
					}
					sbCommands.Append("RegistrationKeyNum,EConnectorStatStr) VALUES ");
				}
				else {
					hasComma=true;
				}
				if(useExistingPK) {
					sbRow.Append(SOut.Long(eConnectorStat.EConnectorStatNum)); sbRow.Append(",");
				}
				sbRow.Append(SOut.Long(eConnectorStat.RegistrationKeyNum)); sbRow.Append(",");
				// This path inlines the string in quotes through SOut.String rather than binding
				// it as a parameter as Insert does.
				sbRow.Append("'"+SOut.String(eConnectorStat.EConnectorStatStr)+"'");
				sbRow.Append(")");
				if(sbCommands.Length+sbRow.Length+1 > TableBase.MaxAllowedPacketCount) {
					WeldaNex.DataCore.NonQ(sbCommands.ToString(),new OdSqlParameter[] { });
					sbCommands=null;
				}
				else {
					if(hasComma) {
						sbCommands.Append(",");
					}
					sbCommands.Append(sbRow.ToString());
					// The last row is appended first and then triggers the final send, so no
					// trailing buffer is left unsent.
					if(index==listEConnectorStats.Count-1) {
						WeldaNex.DataCore.NonQ(sbCommands.ToString(),new OdSqlParameter[] { });
					}
					index++;
				}
			}
		}

		///<summary>Updates one EConnectorStat in the database.</summary>
		public static void Update(CalmeFen.TableTypes.EConnectorStat eConnectorStat){
			// All non-key columns are written, matched on EConnectorStatNum, whether or not they
			// changed.
			string command="UPDATE econnectorstat SET "
				+"RegistrationKeyNum = "+SOut.Long(eConnectorStat.RegistrationKeyNum)+", "
				+"EConnectorStatStr  = "+DbHelper.ParamChar+"paramEConnectorStatStr "
				+"WHERE EConnectorStatNum = "+SOut.Long(eConnectorStat.EConnectorStatNum);
			if(eConnectorStat.EConnectorStatStr==null) {
				eConnectorStat.EConnectorStatStr="";
			}
			OdSqlParameter paramEConnectorStatStr=new OdSqlParameter("paramEConnectorStatStr",OdDbType.Text,eConnectorStat.EConnectorStatStr);
			WeldaNex.DataCore.NonQ(command,paramEConnectorStatStr);
		}

		///<summary>Updates one EConnectorStat in the database. Uses an old object to compare to, and only alters changed fields. This prevents collisions and concurrency problems in heavily used tables. Returns true if an update occurred.</summary>
		public static bool Update(CalmeFen.TableTypes.EConnectorStat eConnectorStat,CalmeFen.TableTypes.EConnectorStat oldEConnectorStat){
			string command="";
			// A SET clause is added only for a field that differs from the old object, and clauses
			// are joined with commas.
			if(eConnectorStat.RegistrationKeyNum != oldEConnectorStat.RegistrationKeyNum) {
				if(command!="") { command+=",";}
				command+="RegistrationKeyNum = "+SOut.Long(eConnectorStat.RegistrationKeyNum)+"";
			}
			// Strings are compared by value, so null against empty counts as a change.
			if(eConnectorStat.EConnectorStatStr != oldEConnectorStat.EConnectorStatStr) {
				if(command!="") { command+=",";}
				command+="EConnectorStatStr = "+DbHelper.ParamChar+"paramEConnectorStatStr";
			}
			// When nothing differs, no statement is sent and false reports that no update ran.
			if(command=="") {
				return false;
			}
			// Null is turned into empty only after the comparison, so the change check above still
			// sees the original null.
			if(eConnectorStat.EConnectorStatStr==null) {
				eConnectorStat.EConnectorStatStr="";
			}
			OdSqlParameter paramEConnectorStatStr=new OdSqlParameter("paramEConnectorStatStr",OdDbType.Text,eConnectorStat.EConnectorStatStr);
			command="UPDATE econnectorstat SET "+command
				+" WHERE EConnectorStatNum = "+SOut.Long(eConnectorStat.EConnectorStatNum);
			WeldaNex.DataCore.NonQ(command,paramEConnectorStatStr);
			return true;
		}

		///<summary>Deletes one EConnectorStat from the database.</summary>
		public static void Delete(long eConnectorStatNum){
			// The row is removed by key alone, with no check that it exists.
			string command="DELETE FROM econnectorstat WHERE EConnectorStatNum = "+SOut.Long(eConnectorStatNum);
			WeldaNex.DataCore.NonQ(command);
		}

		#endregion Methods - Public
	}
}
