using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using WeldaNex;
using CalmeFen.TableTypes;

namespace CalmeFen.Crud{
	/// <summary>
	/// Data access for the proxysummary table. Numeric fields are written into the SQL text through
	/// POut, and ConnectionSummary always goes through a parameter.
	/// </summary>
	public class ProxySummaryCrud {
		///<summary>Gets one ProxySummary object from the database using the primary key.  Returns null if not found.</summary>
		public static ProxySummary SelectOne(long proxySummaryNum){
			
			string command="SELECT * FROM proxysummary "
				+"WHERE ProxySummaryNum = "+POut.Long(proxySummaryNum);
			List<ProxySummary> list=TableToList(DataCore.GetTable(command));
			if(list.Count==0){
				return null;
			}
			return list[0];
		}

		///<summary>Gets one ProxySummary object from the database using a query.</summary>
		public static ProxySummary SelectOne(string command){
			
			// Raw SQL from a caller is refused when running as the web server role, so only the
			// key-based overloads work there.
			if(RemotingClient.RemotingRole==RemotingRole.ServerWeb) { 
				throw new ApplicationException("Not allowed to send sql directly. Rewrite the calling class to not use this query: "+command);
			}
			List<ProxySummary> list=TableToList(DataCore.GetTable(command));
			if(list.Count==0){
				return null;
			}
			return list[0];
		}

		///<summary>Gets a list of ProxySummary objects from the database using a query.</summary>
		public static List<ProxySummary> SelectMany(string command){
			// Same rule as SelectOne(string): raw SQL is refused under the web server role.
			if(RemotingClient.RemotingRole==RemotingRole.ServerWeb) { 
				throw new ApplicationException("Not allowed to send sql directly. Rewrite the calling class to not use this query: "+command);
			}
			return TableToList(DataCore.GetTable(command));
		}

		///<summary>Converts a list of ProxySummary into a DataTable.</summary>
		public static DataTable ListToTable(List<ProxySummary> listProxySummarys,string tableName="") {
			// A null or empty name both fall back to the type name.
			if(string.IsNullOrEmpty(tableName)) {
				tableName="ProxySummary";
			}
			DataTable table=new DataTable(tableName);
			table.Columns.Add("ProxySummaryNum");
			table.Columns.Add("ProxyInstanceNum");
			table.Columns.Add("ConnectionSummary");
			foreach(ProxySummary proxySummary in listProxySummarys) {
				// Values are stored as strings, and the columns are added without types.
				table.Rows.Add(new object[] {
					POut.Long  (proxySummary.ProxySummaryNum),
					POut.Long  (proxySummary.ProxyInstanceNum),
					             proxySummary.ConnectionSummary,
				});
			}
			return table;
		}

		///<summary>Converts a DataTable to a list of objects.</summary>
		public static List<ProxySummary> TableToList(DataTable table){
			List<ProxySummary> list=new List<ProxySummary>();
			for(int i=0;i<table.Rows.Count;i++) {
				ProxySummary proxySummary=new ProxySummary();
				// The second argument to PIn is true for the numeric fields, so a missing or blank
				// value should not stop the whole conversion.
				proxySummary.ProxySummaryNum = PIn.Long  (table.Rows[i]["ProxySummaryNum"].ToString(),true);
				proxySummary.ProxyInstanceNum= PIn.Long  (table.Rows[i]["ProxyInstanceNum"].ToString(),true);
				proxySummary.ConnectionSummary=PIn.String(table.Rows[i]["ConnectionSummary"].ToString());
				list.Add(proxySummary);
			}
			return list;
		}

		///<summary>Inserts one ProxySummary into the database.  Returns the new priKey.</summary>
		public static long Insert(ProxySummary proxySummary){
			return Insert(proxySummary,false);
		}
		///<summary>Inserts one ProxySummary into the database.  Provides option to use the existing priKey.</summary>
		public static long Insert(ProxySummary proxySummary,bool useExistingPK){
			
			// The column list and the VALUES list must keep the same order. ProxySummaryNum is
			// added to both only when the caller supplies the key.
			StringBuilder command=new StringBuilder("INSERT INTO proxysummary (");
			
			if(useExistingPK) {
				command.Append("ProxySummaryNum,");
			}
			command.Append("ProxyInstanceNum,ConnectionSummary) VALUES(");
			
			if(useExistingPK) {
				command.Append(POut.Long(proxySummary.ProxySummaryNum)+", ");
			}
			command.Append(
				 POut.Long  (proxySummary.ProxyInstanceNum)+", "
				+DbHelper.ParamChar+"connectionSummary)");
			// Null text is stored as an empty string. This replaces the caller's object field, so
			// the caller sees "" afterward.
			if(proxySummary.ConnectionSummary==null) {
				proxySummary.ConnectionSummary="";
			}
			OdSqlParameter paramConnectionSummary=new OdSqlParameter("connectionSummary",OdDbType.Text,proxySummary.ConnectionSummary);
			if(useExistingPK) {
				DataCore.NonQ(command.ToString(),paramConnectionSummary);
			}
			else {
				// When the key is left to the database, the generated key is written back onto the
				// object and returned.
				proxySummary.ProxySummaryNum=DataCore.NonQ(command.ToString(),true,paramConnectionSummary);
			}
			return proxySummary.ProxySummaryNum;
		}

		///<summary>Updates one ProxySummary in the database.</summary>
		public static void Update(ProxySummary proxySummary){
			
			// Every column is written whether or not it changed, so this overwrites edits someone
			// else made to the same row.
			string command="UPDATE proxysummary SET "
				+"ProxyInstanceNum=  "+POut.Long  (proxySummary.ProxyInstanceNum)+", "
				+"ConnectionSummary= "+DbHelper.ParamChar+"connectionSummary "
				+"WHERE ProxySummaryNum = "+POut.Long(proxySummary.ProxySummaryNum);
			if(proxySummary.ConnectionSummary==null) {
				proxySummary.ConnectionSummary="";
			}
			OdSqlParameter paramConnectionSummary=new OdSqlParameter("connectionSummary",OdDbType.Text,proxySummary.ConnectionSummary);
			DataCore.NonQ(command,paramConnectionSummary);
		}

		///<summary>Updates one ProxySummary in the database.  Uses an old object to compare to, and only alters changed fields.  This helps prevent collisions instead of Update(ProxySummary proxySummary).</summary>
		public static bool Update(ProxySummary proxySummary,ProxySummary oldProxySummary){
			
			string command="";
			// Only the fields that differ from the old copy go into SET. If both fields changed,
			// the result is "ProxyInstanceNum = 5,ConnectionSummary = ?connectionSummary".
			if(proxySummary.ProxyInstanceNum != oldProxySummary.ProxyInstanceNum) {
				if(command!=""){ command+=",";}
				command+="ProxyInstanceNum = "+POut.Long(proxySummary.ProxyInstanceNum)+"";
			}
			// A null on one side and "" on the other count as different here. Because of the step
			// below, the update still writes "".
			if(proxySummary.ConnectionSummary != oldProxySummary.ConnectionSummary) {
				if(command!=""){ command+=",";}
				command+="ConnectionSummary = "+DbHelper.ParamChar+"connectionSummary";
			}
			// Returns false without touching the database when nothing differs.
			if(command==""){
				return false;
			}
			if(proxySummary.ConnectionSummary==null) {
				proxySummary.ConnectionSummary="";
			}
			// The parameter is built even when ConnectionSummary is unchanged and missing from
			// SET.
			OdSqlParameter paramConnectionSummary=new OdSqlParameter("connectionSummary",OdDbType.Text,proxySummary.ConnectionSummary);
			command="UPDATE proxysummary SET "+command
				+" WHERE ProxySummaryNum = "+POut.Long(proxySummary.ProxySummaryNum);
			DataCore.NonQ(command,paramConnectionSummary);
			return true;
		}

		///<summary>Deletes one ProxySummary from the database.</summary>
		public static void Delete(long proxySummaryNum){
			
			string command="DELETE FROM proxysummary "
				+"WHERE ProxySummaryNum = "+POut.Long(proxySummaryNum);
			DataCore.NonQ(command);
		}
	}
}
