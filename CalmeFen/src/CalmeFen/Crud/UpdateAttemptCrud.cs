using DataConnectionBase;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using WeldaNex;
using System.Runtime.CompilerServices;



namespace CalmeFen.Crud{
	/// <summary>Manages all non-query DB calls that manipulate objects residing within the UpdateAttempt table.</summary>
	public class UpdateAttemptCrud {
		///<summary>Gets one UpdateAttempt object from the database using the primary key.  Returns null if not found.</summary>
		public static UpdateAttempt SelectOne(long updateAttemptId) {
			// Missing ids return null rather than throwing, so callers must check the result.
			string command="SELECT * FROM updateattempt "
				+"WHERE UpdateAttemptId = "+SOut.Long(updateAttemptId);
			List<UpdateAttempt> list=TableToList(DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets one UpdateAttempt object from the database using a query. If multiple rows are found - an exception is thrown. Returns null if nothing is found.</summary>
		public static UpdateAttempt SelectOne(string command) {
			// Raw SQL cannot run from a web middle-tier client, so this fails before any query is
			// sent.
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Attempting to query the database directly when middle tier is enabled.\r\nIf this happens to be manual query, you must add a DtoGetGeneric.GenericQueryType.  Query attempted:"+command);
			}
			// Only the first row is returned. With no rows the result is null.
			List<UpdateAttempt> list=TableToList(DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets a list of UpdateAttempt objects from the database using a query.</summary>
		public static List<UpdateAttempt> SelectMany(string command) {
			// Same middle-tier guard as SelectOne. Without it, a web client would try to reach the
			// database directly.
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Attempting to query the database directly when middle tier is enabled.\r\nIf this happens to be manual query, you must add a DtoGetGeneric.GenericQueryType.  Query attempted:"+command);
			}
			// An empty result gives an empty list, never null.
			List<UpdateAttempt> list=TableToList(DataCore.GetTable(command));
			return list;
		}

		///<summary>Converts a list of UpdateAttempt into a DataTable.</summary>
		public static DataTable ListToTable(List<UpdateAttempt> listUpdateAttempts,string tableName="") {
			// Both null and empty names fall back to "UpdateAttempt".
			if(string.IsNullOrEmpty(tableName)) {
				tableName="UpdateAttempt";
			}
			DataTable table=new DataTable(tableName);
			// Every column is untyped, so each value is stored as the string form written by SOut.
			// Readers must parse it back, as TableToList does.
			table.Columns.Add("UpdateAttemptId");
			table.Columns.Add("RegistrationKey");
			table.Columns.Add("DateTime_");
			table.Columns.Add("PracticeTitle");
			table.Columns.Add("PracticePhone");
			table.Columns.Add("ProgramVersion");
			table.Columns.Add("IpAddress");
			table.Columns.Add("ListenerPort");
			table.Columns.Add("ClinicCount");
			// The order of values in each row must match the order of the columns added above.
			foreach(UpdateAttempt updateAttempt in listUpdateAttempts) {
				table.Rows.Add(new object[] {
					SOut.Long(updateAttempt.UpdateAttemptId),
					updateAttempt.RegistrationKey,
					SOut.DateT(updateAttempt.DateTime_),
					updateAttempt.PracticeTitle,
					updateAttempt.PracticePhone,
					updateAttempt.ProgramVersion,
					updateAttempt.IpAddress,
					updateAttempt.ListenerPort,
					SOut.Int(updateAttempt.ClinicCount),
				});
			}
			return table;
		}

		///<summary>Converts a DataTable to a list of objects.</summary>
		public static List<UpdateAttempt> TableToList(DataTable table) {
			List<UpdateAttempt> listUpdateAttempts=new List<UpdateAttempt>();
			UpdateAttempt updateAttempt;
			// Each field passes through ToString and SIn, so a DBNull cell is read from an empty
			// string rather than throwing a cast error.
			for(int i=0;i<table.Rows.Count;i++) {
				updateAttempt=new UpdateAttempt();
				// The column names must match the database column names exactly. A renamed column
				// fails here at lookup.
				updateAttempt.UpdateAttemptId= SIn.Long  (table.Rows[i]["UpdateAttemptId"].ToString());
				updateAttempt.RegistrationKey= SIn.String(table.Rows[i]["RegistrationKey"].ToString());
				updateAttempt.DateTime_      = SIn.DateT (table.Rows[i]["DateTime_"].ToString());
				updateAttempt.PracticeTitle  = SIn.String(table.Rows[i]["PracticeTitle"].ToString());
				updateAttempt.PracticePhone  = SIn.String(table.Rows[i]["PracticePhone"].ToString());
				updateAttempt.ProgramVersion = SIn.String(table.Rows[i]["ProgramVersion"].ToString());
				updateAttempt.IpAddress      = SIn.String(table.Rows[i]["IpAddress"].ToString());
				updateAttempt.ListenerPort   = SIn.String(table.Rows[i]["ListenerPort"].ToString());
				updateAttempt.ClinicCount    = SIn.Int   (table.Rows[i]["ClinicCount"].ToString());
				listUpdateAttempts.Add(updateAttempt);
			}
			return listUpdateAttempts;
		}

		///<summary>Inserts one UpdateAttempt into the database.  Returns the new priKey.</summary>
		public static long Insert(UpdateAttempt updateAttempt) {
			// By default the database assigns the key.
			return Insert(updateAttempt,false);
		}

		///<summary>Inserts one UpdateAttempt into the database.  If useExistingPK is true, inserts the primary key value within the object instead, otherwise uses an auto-incremented primary key.  Returns the new priKey.</summary>
		public static long Insert(UpdateAttempt updateAttempt,bool useExistingPK) {
			StringBuilder strbuild=new StringBuilder();
			strbuild.Append("INSERT INTO updateattempt (");
			// The key column and its value are added under the same flag, so the column list and
			// the VALUES list stay the same length.
			if(useExistingPK) {
				strbuild.Append("UpdateAttemptId,");
			}
			// DateTime_ is not in the column list, so the stored value is decided by the table,
			// not by the object's DateTime_.
			strbuild.Append("RegistrationKey,PracticeTitle,PracticePhone,ProgramVersion,IpAddress,ListenerPort,ClinicCount) VALUES(");
			if(useExistingPK) {
				strbuild.Append(SOut.Long(updateAttempt.UpdateAttemptId)+",");
			}
			// Each string is passed through SOut.String and wrapped in quotes. ClinicCount is
			// written unquoted as a number.
			strbuild.Append("'"+SOut.String(updateAttempt.RegistrationKey)+"',"
				+"'"+SOut.String(updateAttempt.PracticeTitle)+"',"
				+"'"+SOut.String(updateAttempt.PracticePhone)+"',"
				+"'"+SOut.String(updateAttempt.ProgramVersion)+"',"
				+"'"+SOut.String(updateAttempt.IpAddress)+"',"
				+"'"+SOut.String(updateAttempt.ListenerPort)+"',"
				+    SOut.Int   (updateAttempt.ClinicCount)+")");
			// With an existing key, the object already holds its id and nothing is read back.
			if(useExistingPK) {
				DataCore.NonQ(strbuild.ToString());
			}
			else {
				// Otherwise the new auto-increment id is written back into the object, so the
				// caller's object carries its key after the insert.
				updateAttempt.UpdateAttemptId=DataCore.NonQ(strbuild.ToString(),true);
			}
			return updateAttempt.UpdateAttemptId;
		}

		///<summary>Updates one UpdateAttempt in the database.</summary>
		public static void Update(UpdateAttempt updateAttempt) {
			// Every column except the key and DateTime_ is overwritten, even if unchanged.
			// DateTime_ keeps its stored value.
			string command="UPDATE updateattempt SET "
				+"RegistrationKey  = '"+SOut.String(updateAttempt.RegistrationKey)+"', "
				+"PracticeTitle    = '"+SOut.String(updateAttempt.PracticeTitle)+"', "
				+"PracticePhone    = '"+SOut.String(updateAttempt.PracticePhone)+"', "
				+"ProgramVersion   = '"+SOut.String(updateAttempt.ProgramVersion)+"', "
				+"IpAddress        = '"+SOut.String(updateAttempt.IpAddress)+"', "
				+"ListenerPort     = '"+SOut.String(updateAttempt.ListenerPort)+"', "
				+"ClinicCount      =  "+SOut.Int   (updateAttempt.ClinicCount)+" "
				+"WHERE UpdateAttemptId = "+SOut.Long(updateAttempt.UpdateAttemptId);
			DataCore.NonQ(command);
		}

		///<summary>Updates one UpdateAttempt in the database. Uses an old object to compare to, and only alters changed fields. This prevents collisions and concurrency issues where multiple workstations are updating the same or different fields of the same row.  Returns true if an update occurred.</summary>
		public static bool Update(UpdateAttempt updateAttempt,UpdateAttempt oldUpdateAttempt) {
			// The SET list is built only from fields that differ from oldUpdateAttempt. A comma
			// goes before every entry except the first. Example: if only PracticeTitle and
			// ClinicCount changed, this gives "PracticeTitle = '...',ClinicCount = 5".
			string command="";
			// String fields are compared with !=, which compares values, and null differs from the
			// empty string. DateTime_ is never compared, so it is never written here.
			if(updateAttempt.RegistrationKey != oldUpdateAttempt.RegistrationKey) {
				if(command!="") { command+=",";}
				command+="RegistrationKey = '"+SOut.String(updateAttempt.RegistrationKey)+"'";
			}
			if(updateAttempt.PracticeTitle != oldUpdateAttempt.PracticeTitle) {
				if(command!="") { command+=",";}
				command+="PracticeTitle = '"+SOut.String(updateAttempt.PracticeTitle)+"'";
			}
			if(updateAttempt.PracticePhone != oldUpdateAttempt.PracticePhone) {
				if(command!="") { command+=",";}
				command+="PracticePhone = '"+SOut.String(updateAttempt.PracticePhone)+"'";
			}
			if(updateAttempt.ProgramVersion != oldUpdateAttempt.ProgramVersion) {
				if(command!="") { command+=",";}
				command+="ProgramVersion = '"+SOut.String(updateAttempt.ProgramVersion)+"'";
			}
			if(updateAttempt.IpAddress != oldUpdateAttempt.IpAddress) {
				if(command!="") { command+=",";}
				command+="IpAddress = '"+SOut.String(updateAttempt.IpAddress)+"'";
			}
			if(updateAttempt.ListenerPort != oldUpdateAttempt.ListenerPort) {
				if(command!="") { command+=",";}
				command+="ListenerPort = '"+SOut.String(updateAttempt.ListenerPort)+"'";
			}
			if(updateAttempt.ClinicCount != oldUpdateAttempt.ClinicCount) {
				if(command!="") { command+=",";}
				command+="ClinicCount = "+SOut.Int(updateAttempt.ClinicCount)+"";
			}
			// When nothing changed, no statement is sent and false is returned.
			if(command=="") {
				return false;
			}
			command="UPDATE updateattempt SET "+command
				+" WHERE UpdateAttemptId = "+SOut.Long(updateAttempt.UpdateAttemptId);
			DataCore.NonQ(command);
			return true;
		}

		///<summary>Deletes one UpdateAttempt from the database.</summary>
		public static void Delete(long updateAttemptId) {
			// A missing id affects no rows and raises no error here.
			string command="DELETE FROM updateattempt "
				+"WHERE UpdateAttemptId = "+SOut.Long(updateAttemptId);
			DataCore.NonQ(command);
		}

	}
}
