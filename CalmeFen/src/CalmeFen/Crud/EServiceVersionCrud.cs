/*
 * Maps rows of the eserviceversion table to EServiceVersion objects and back, building each SQL
 * statement as concatenated text. Every read sends its query through DataCore.GetTable and hands
 * the result to TableToList, while every write goes through DataCore.NonQ. Insert either lets the
 * database choose the key and copies the returned value onto the object, or sends the key the
 * object already holds. Update comes in two forms: one rewrites both non-key columns, and one
 * compares against an older copy, sets only the columns that differ, and sends nothing when none
 * do.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CodeBase;
using WeldaNex;
using DataConnectionBase;
using CalmeFen.TableTypes;

namespace CalmeFen.Crud{
	public class EServiceVersionCrud {
		/// <summary>
		/// Looks the row up by key and returns null when nothing matches; otherwise the first
		/// converted row is returned.
		/// </summary>
		public static EServiceVersion SelectOne(long eServiceVersionNum){
			string command="SELECT * FROM eserviceversion "
				+"WHERE EServiceVersionNum = "+SOut.Long(eServiceVersionNum);
			List<EServiceVersion> listEServiceVersions=TableToList(DataCore.GetTable(command));
			if(listEServiceVersions.Count==0){
				return null;
			}
			return listEServiceVersions[0];
		}

		/// <summary>
		/// Runs caller-built SQL, but throws an ApplicationException carrying the query text before
		/// touching the database when the role is ServerWeb. An empty result gives null, and extra
		/// rows are dropped.
		/// </summary>
		public static EServiceVersion SelectOne(string command){
			if(RemotingClient.RemotingRole==RemotingRole.ServerWeb){
				throw new ApplicationException("Not allowed to send sql directly.  Rework the calling class to not use this query: "+command);
			}
			List<EServiceVersion> listEServiceVersions=TableToList(DataCore.GetTable(command));
			if(listEServiceVersions.Count==0){
				return null;
			}
			return listEServiceVersions[0];
		}

		/// <summary>
		/// Has the same ServerWeb guard as SelectOne(string); an empty result gives an empty list,
		/// not null.
		/// </summary>
		public static List<EServiceVersion> SelectMany(string command){
			if(RemotingClient.RemotingRole==RemotingRole.ServerWeb){
				throw new ApplicationException("Not allowed to send sql directly.  Rework the calling class to not use this query: "+command);
			}
			return TableToList(DataCore.GetTable(command));
		}

		/// <summary>
		/// Produces columns named as TableToList reads them, so its output can be fed back through
		/// TableToList. A null or empty tableName falls back to "EServiceVersion", and EService is
		/// stored as its int value.
		/// </summary>
		public static DataTable ListToTable(List<EServiceVersion> listEServiceVersions,string tableName="") {
			if(String.IsNullOrEmpty(tableName)) {
				tableName="EServiceVersion";
			}
			DataTable table=new DataTable(tableName);
			table.Columns.Add("EServiceVersionNum");
			table.Columns.Add("EService");
			table.Columns.Add("Version");
			foreach(EServiceVersion eServiceVersion in listEServiceVersions) {
				table.Rows.Add(new object[] {
					SOut.Long(eServiceVersion.EServiceVersionNum),
					SOut.Int   ((int)eServiceVersion.EService),
					    eServiceVersion.Version,
				});
			}
			return table;
		}

		/// <summary>
		/// Reads each field by column name, so the table must contain all three columns; the stored
		/// int is cast back to eServiceCode.
		/// </summary>
		public static List<EServiceVersion> TableToList(DataTable table){
			List<EServiceVersion> retVal=new List<EServiceVersion>();
			EServiceVersion eServiceVersion;
			for(int i=0;i<table.Rows.Count;i++) {
				eServiceVersion = new EServiceVersion();
				eServiceVersion.EServiceVersionNum= SIn.Long  (table.Rows[i]["EServiceVersionNum"].ToString(),true);
				eServiceVersion.EService     = (WeldaNex.eServiceCode)SIn.Int(table.Rows[i]["EService"].ToString(),true);
				eServiceVersion.Version      = SIn.String(table.Rows[i]["Version"].ToString());
				retVal.Add(eServiceVersion);
			}
			return retVal;
		}

		///<summary>Inserts one EServiceVersion into the database.  Returns the new priKey.</summary>
		public static long Insert(EServiceVersion eServiceVersion){
			return Insert(eServiceVersion,false);
		}
		///<summary>Inserts one EServiceVersion into the database.  Provides option to use the existing priKey.</summary>
		public static long Insert(EServiceVersion eServiceVersion,bool useExistingPK){
			// The column list and the value list are built in parallel, so the two useExistingPK
			// checks must stay in step or the key value would land in the EService column.
			string command="INSERT INTO eserviceversion (";
			if(useExistingPK){
				command+="EServiceVersionNum,";
			}
			command+="EService,Version) VALUES(";
			if(useExistingPK){
				command+=SOut.Long(eServiceVersion.EServiceVersionNum)+",";
			}
			command+=
				     SOut.Int   ((int)eServiceVersion.EService)+","
				+"'"+SOut.String(eServiceVersion.Version)+"')";
			// With an existing key the NonQ result is ignored; otherwise it becomes the object's
			// key, so the caller's object and the return value both carry the new key.
			if(useExistingPK){
				DataCore.NonQ(command);
			}
			else {
				eServiceVersion.EServiceVersionNum=DataCore.NonQ(command,true);
			}
			return eServiceVersion.EServiceVersionNum;
		}

		///<summary>Updates one EServiceVersion in the database.</summary>
		public static void Update(EServiceVersion eServiceVersion){
			// Writes both non-key columns whether they changed or not; the key only selects the
			// row and is never changed.
			string command="UPDATE eserviceversion SET "
				+"EService     =   "+SOut.Int   ((int)eServiceVersion.EService)+", "
				+"Version      = '"+SOut.String(eServiceVersion.Version)+"' "
				+"WHERE EServiceVersionNum = "+SOut.Long(eServiceVersion.EServiceVersionNum);
			DataCore.NonQ(command);
		}
		///<summary>Updates one EServiceVersion in the database. Uses an old object to compare to, and only alters changed fields. This prevents collisions and concurrency problems in heavily used tables. Returns true if an update occurred.</summary>
		public static bool Update(EServiceVersion eServiceVersion,EServiceVersion oldEServiceVersion){
			string command="";
			if(eServiceVersion.EService != oldEServiceVersion.EService) {
				// A comma goes in only once something is already in the list, so changing both
				// fields gives "EService = …,Version = '…'".
				if(command!=""){ command+=",";}
				command+="EService = "+SOut.Int   ((int)eServiceVersion.EService)+"";
			}
			if(eServiceVersion.Version != oldEServiceVersion.Version) {
				if(command!=""){ command+=",";}
				command+="Version = '"+SOut.String(eServiceVersion.Version)+"'";
			}
			// When no field differs, the method returns false without any database call.
			if(command==""){
				return false;
			}
			command="UPDATE eserviceversion SET "+command
				+" WHERE EServiceVersionNum = "+SOut.Long(eServiceVersion.EServiceVersionNum);
			DataCore.NonQ(command);
			return true;
		}

		///<summary>Deletes one EServiceVersion from the database.</summary>
		public static void Delete(long eServiceVersionNum){
			string command="DELETE FROM eserviceversion "
				+"WHERE EServiceVersionNum = "+SOut.Long(eServiceVersionNum);
			DataCore.NonQ(command);
		}
	}
}
