#region using

using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using DataConnectionBase;
using CalmeFen.TableTypes;
using WeldaNex;

#endregion using

namespace CalmeFen.Crud {
	/// <summary>
	/// Data access for the fhirapikeypermission table: each row links one access key
	/// (FHIRAPIKeyNum) to one APIPermission value, stored as its integer.
	/// </summary>
	public class FHIRAPIKeyPermissionCrud {
		#region Methods - Select
		///<summary>Gets one FHIRAPIKeyPermission object from the database using the primary key.  Returns null if not found.</summary>
		public static FHIRAPIKeyPermission SelectOne(long fHIRAPIKeyPermissionNum){
			// The key goes through SOut.Long and is concatenated as a number, so no quoting is
			// needed around it.
			string command="SELECT * FROM fhirapikeypermission "
				+"WHERE FHIRAPIKeyPermissionNum = "+SOut.Long(fHIRAPIKeyPermissionNum);
			List<FHIRAPIKeyPermission> list=TableToList(DataCore.GetTable(command));
			// A missing row gives null rather than an exception, so callers must check the result.
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets one FHIRAPIKeyPermission object from the database using a query.</summary>
		public static FHIRAPIKeyPermission SelectOne(string command) {
			// Raw SQL from a caller is refused when running as the web server; only the fixed
			// queries built in this class may run there.
			if(RemotingClient.RemotingRole==RemotingRole.ServerWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query or get your hands dirty with the S-class code.\r\n"+command);
			}
			// If the query matches several rows, only the first is returned and the rest are
			// dropped.
			List<FHIRAPIKeyPermission> list=TableToList(DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets a list of FHIRAPIKeyPermission objects from the database using a query.</summary>
		public static List<FHIRAPIKeyPermission> SelectMany(string command) {
			// Same web-server guard as SelectOne(string); any other role runs the caller's SQL as
			// given.
			if(RemotingClient.RemotingRole==RemotingRole.ServerWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query.\r\n"+command);
			}
			return TableToList(DataCore.GetTable(command));
		}
		#endregion

		#region Methods - Misc
		/// <summary>
		/// Every column is added untyped, so each cell is stored as the string that SOut produced.
		/// Permission is written as its integer, not its enum name.
		/// </summary>
		public static DataTable ListToTable(List<FHIRAPIKeyPermission> listFHIRAPIKeyPermissions,string tableName="") {
			if(String.IsNullOrEmpty(tableName)) {
				tableName="FHIRAPIKeyPermission";
			}
			DataTable table=new DataTable(tableName);
			table.Columns.Add("FHIRAPIKeyPermissionNum");
			table.Columns.Add("FHIRAPIKeyNum");
			table.Columns.Add("Permission");
			foreach(FHIRAPIKeyPermission fHIRAPIKeyPermission in listFHIRAPIKeyPermissions) {
				table.Rows.Add(new object[] {
					SOut.Long   (fHIRAPIKeyPermission.FHIRAPIKeyPermissionNum),
					SOut.Long   (fHIRAPIKeyPermission.FHIRAPIKeyNum),
					SOut.Int    ((int)fHIRAPIKeyPermission.Permission),
				});
			}
			return table;
		}

		/// <summary>
		/// Rows are read by column name, so the table must carry all three columns; the query must
		/// select them or use SELECT *.
		/// </summary>
		public static List<FHIRAPIKeyPermission> TableToList(DataTable table) {
			List<FHIRAPIKeyPermission> listFHIRAPIKeyPermissions=new List<FHIRAPIKeyPermission>();
			FHIRAPIKeyPermission fHIRAPIKeyPermission;
			foreach(DataRow row in table.Rows) {
				fHIRAPIKeyPermission=new FHIRAPIKeyPermission();
				fHIRAPIKeyPermission.FHIRAPIKeyPermissionNum= SIn.Long   (row["FHIRAPIKeyPermissionNum"].ToString());
				fHIRAPIKeyPermission.FHIRAPIKeyNum          = SIn.Long   (row["FHIRAPIKeyNum"].ToString());
				// The integer is cast to APIPermission without a range check, so an unknown stored
				// number becomes an enum value with no name.
				fHIRAPIKeyPermission.Permission             = (APIPermission)SIn.Int(row["Permission"].ToString());
				listFHIRAPIKeyPermissions.Add(fHIRAPIKeyPermission);
			}
			return listFHIRAPIKeyPermissions;
		}

		///<summary>Converts a list of FHIRAPIKeyPermission into a list of key value pairs.  The key is the FHIRAPIKeyPermissionNum and the value is the 
		///ItemName or some other database text field.</summary>
		public static List<KeyValuePair<long,string>> ListToKeyList(List<FHIRAPIKeyPermission> listFHIRAPIKeyPermissions,string displayMember) {
			List<KeyValuePair<long,string>> listFHIRAPIKeyPermissionKeyValuePairs=new List<KeyValuePair<long,string>>();
			foreach(FHIRAPIKeyPermission fHIRAPIKeyPermission in listFHIRAPIKeyPermissions) {
				// displayMember must name a public property of FHIRAPIKeyPermission. A wrong name
				// makes GetProperty return null, and a null property value fails at ToString.
				listFHIRAPIKeyPermissionKeyValuePairs.Add(new KeyValuePair<long,string>(fHIRAPIKeyPermission.FHIRAPIKeyPermissionNum,typeof(FHIRAPIKeyPermission).GetProperty(displayMember).GetValue(fHIRAPIKeyPermission,null).ToString()));
			}
			return listFHIRAPIKeyPermissionKeyValuePairs;
		}
		#endregion

		#region Methods - Insert
		///<summary>Inserts one FHIRAPIKeyPermission into the database.  Returns the new priKey.</summary>
		public static long Insert(FHIRAPIKeyPermission fHIRAPIKeyPermission) {
			return Insert(fHIRAPIKeyPermission,false);
		}

		///<summary>Inserts one FHIRAPIKeyPermission into the database.  Provides option to use the existing priKey.</summary>
		public static long Insert(FHIRAPIKeyPermission fHIRAPIKeyPermission,bool useExistingPK) {
			string command="INSERT INTO fhirapikeypermission (";
			// The column list and the value list must gain or lose the key column together, or the
			// column and value counts no longer match.
			if(useExistingPK) {
				command+="FHIRAPIKeyPermissionNum,";
			}
			command+="FHIRAPIKeyNum,Permission) VALUES(";
			if(useExistingPK) {
				command+=SOut.Long(fHIRAPIKeyPermission.FHIRAPIKeyPermissionNum)+",";
			}
			command+=
				     SOut.Long   (fHIRAPIKeyPermission.FHIRAPIKeyNum)+","
				+    SOut.Int    ((int)fHIRAPIKeyPermission.Permission)+")";
			// With an explicit key the object already holds its key. Otherwise NonQ(command,true)
			// returns the number the database assigned, and that number is written back onto the
			// object.
			if(useExistingPK) {
				DataCore.NonQ(command);
			}
			else {
				fHIRAPIKeyPermission.FHIRAPIKeyPermissionNum=DataCore.NonQ(command,true);
			}
			return fHIRAPIKeyPermission.FHIRAPIKeyPermissionNum;
		}
		#endregion

		#region Methods - Update
		///<summary>Updates one FHIRAPIKeyPermission in the database.</summary>
		public static void Update(FHIRAPIKeyPermission fHIRAPIKeyPermission) {
			// Writes every column whether it changed or not, so it overwrites any concurrent edit
			// to this row.
			string command="UPDATE fhirapikeypermission SET "
				+"FHIRAPIKeyNum                = "+SOut.Long   (fHIRAPIKeyPermission.FHIRAPIKeyNum                )+", "
				+"Permission                   =  "+SOut.Int    ((int)fHIRAPIKeyPermission.Permission              )+" "
				+"WHERE FHIRAPIKeyPermissionNum = "+SOut.Long   (fHIRAPIKeyPermission.FHIRAPIKeyPermissionNum);
			DataCore.NonQ(command);
		}

		///<summary>Updates one FHIRAPIKeyPermission in the database. Uses an old object to compare to, and only alters changed fields.This prevents 
		///collisions and concurrency issues where multiple workstations are trying to update the same fields at the exact same time.</summary>
		public static bool Update(FHIRAPIKeyPermission fHIRAPIKeyPermission,FHIRAPIKeyPermission oldFHIRAPIKeyPermission) {
			// Builds a SET list from only the fields that differ from the old copy. For example,
			// if only Permission changed, the result is "Permission = n".
			string command="";
			if(fHIRAPIKeyPermission.FHIRAPIKeyNum != oldFHIRAPIKeyPermission.FHIRAPIKeyNum) {
				// A comma is only added once some assignment is already present, so the list never
				// starts or ends with one.
				if(command!="") { command+=",";}
				command+="FHIRAPIKeyNum = "+SOut.Long(fHIRAPIKeyPermission.FHIRAPIKeyNum)+"";
			}
			if(fHIRAPIKeyPermission.Permission != oldFHIRAPIKeyPermission.Permission) {
				if(command!="") { command+=",";}
				command+="Permission = "+SOut.Int   ((int)fHIRAPIKeyPermission.Permission)+"";
			}
			// Returns false and sends no query when nothing differs, so callers can tell a no-op
			// from a write.
			if(command=="") {
				return false;
			}
			command="UPDATE fhirapikeypermission SET "+command
				+" WHERE FHIRAPIKeyPermissionNum = "+SOut.Long(fHIRAPIKeyPermission.FHIRAPIKeyPermissionNum);
			DataCore.NonQ(command);
			return true;
		}
		#endregion

		#region Methods - Delete
		///<summary>Deletes one FHIRAPIKeyPermission from the database.</summary>
		public static void Delete(long fHIRAPIKeyPermissionNum) {
			string command= "DELETE FROM fhirapikeypermission "
				+"WHERE FHIRAPIKeyPermissionNum = "+SOut.Long(fHIRAPIKeyPermissionNum);
			DataCore.NonQ(command);
		}
		#endregion
	}
}
