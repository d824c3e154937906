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
	/// Data access for the fhirdeveloper table, which holds an outside developer's name, email,
	/// phone, a PatNum and the creation date.
	/// </summary>
	public class FHIRDeveloperCrud {
		#region Methods - Select
		///<summary>Gets one FHIRDeveloper object from the database using the primary key.  Returns null if not found.</summary>
		public static FHIRDeveloper SelectOne(long fHIRDeveloperNum){
			string command="SELECT * FROM fhirdeveloper "
				+"WHERE FHIRDeveloperNum = "+SOut.Long(fHIRDeveloperNum);
			List<FHIRDeveloper> list=TableToList(DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets one FHIRDeveloper object from the database using a query.</summary>
		public static FHIRDeveloper SelectOne(string command) {
			// Raw SQL is blocked on the web server, the same as in the other Crud classes.
			if(RemotingClient.RemotingRole==RemotingRole.ServerWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query or get your hands dirty with the S-class code.\r\n"+command);
			}
			List<FHIRDeveloper> list=TableToList(DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets a list of FHIRDeveloper objects from the database using a query.</summary>
		public static List<FHIRDeveloper> SelectMany(string command) {
			if(RemotingClient.RemotingRole==RemotingRole.ServerWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query.\r\n"+command);
			}
			return TableToList(DataCore.GetTable(command));
		}
		#endregion

		#region Methods - Misc
		public static DataTable ListToTable(List<FHIRDeveloper> listFHIRDevelopers,string tableName="") {
			if(String.IsNullOrEmpty(tableName)) {
				tableName="FHIRDeveloper";
			}
			DataTable table=new DataTable(tableName);
			table.Columns.Add("FHIRDeveloperNum");
			table.Columns.Add("PatNum");
			table.Columns.Add("DeveloperName");
			table.Columns.Add("Email");
			table.Columns.Add("Phone");
			// DateCreated is written through SOut.Date, so the cell holds the formatted date text.
			table.Columns.Add("DateCreated");
			foreach(FHIRDeveloper fHIRDeveloper in listFHIRDevelopers) {
				table.Rows.Add(new object[] {
					SOut.Long   (fHIRDeveloper.FHIRDeveloperNum),
					SOut.Long   (fHIRDeveloper.PatNum),
					             fHIRDeveloper.DeveloperName,
					             fHIRDeveloper.Email,
					             fHIRDeveloper.Phone,
					SOut.Date   (fHIRDeveloper.DateCreated),
				});
			}
			return table;
		}

		public static List<FHIRDeveloper> TableToList(DataTable table) {
			List<FHIRDeveloper> listFHIRDevelopers=new List<FHIRDeveloper>();
			FHIRDeveloper fHIRDeveloper;
			foreach(DataRow row in table.Rows) {
				fHIRDeveloper=new FHIRDeveloper();
				fHIRDeveloper.FHIRDeveloperNum= SIn.Long   (row["FHIRDeveloperNum"].ToString());
				fHIRDeveloper.PatNum          = SIn.Long   (row["PatNum"].ToString());
				// Text columns are read back through SIn.String from the row's ToString().
				fHIRDeveloper.DeveloperName   = SIn.String (row["DeveloperName"].ToString());
				fHIRDeveloper.Email           = SIn.String (row["Email"].ToString());
				fHIRDeveloper.Phone           = SIn.String (row["Phone"].ToString());
				fHIRDeveloper.DateCreated     = SIn.Date   (row["DateCreated"].ToString());
				listFHIRDevelopers.Add(fHIRDeveloper);
			}
			return listFHIRDevelopers;
		}

		///<summary>Converts a list of FHIRDeveloper into a list of key value pairs.  The key is the FHIRDeveloperNum and the value is the 
		///ItemName or some other database text field.</summary>
		public static List<KeyValuePair<long,string>> ListToKeyList(List<FHIRDeveloper> listFHIRDevelopers,string displayMember) {
			List<KeyValuePair<long,string>> listFHIRDeveloperKeyValuePairs=new List<KeyValuePair<long,string>>();
			foreach(FHIRDeveloper fHIRDeveloper in listFHIRDevelopers) {
				// displayMember must be an existing public property whose value is not null, or
				// the call throws.
				listFHIRDeveloperKeyValuePairs.Add(new KeyValuePair<long,string>(fHIRDeveloper.FHIRDeveloperNum,typeof(FHIRDeveloper).GetProperty(displayMember).GetValue(fHIRDeveloper,null).ToString()));
			}
			return listFHIRDeveloperKeyValuePairs;
		}
		#endregion

		#region Methods - Insert
		///<summary>Inserts one FHIRDeveloper into the database.  Returns the new priKey.</summary>
		public static long Insert(FHIRDeveloper fHIRDeveloper) {
			return Insert(fHIRDeveloper,false);
		}

		///<summary>Inserts one FHIRDeveloper into the database.  Provides option to use the existing priKey.</summary>
		public static long Insert(FHIRDeveloper fHIRDeveloper,bool useExistingPK) {
			string command="INSERT INTO fhirdeveloper (";
			if(useExistingPK) {
				command+="FHIRDeveloperNum,";
			}
			// DateCreated is never taken from the object: the insert always stamps it with the
			// database's current time through DbHelper.Now().
			command+="PatNum,DeveloperName,Email,Phone,DateCreated) VALUES(";
			if(useExistingPK) {
				command+=SOut.Long(fHIRDeveloper.FHIRDeveloperNum)+",";
			}
			// The text fields pass through SOut.String and are wrapped in single quotes here.
			// Numeric fields are left unquoted.
			command+=
				     SOut.Long   (fHIRDeveloper.PatNum)+","
				+"'"+SOut.String(fHIRDeveloper.DeveloperName)+"',"
				+"'"+SOut.String(fHIRDeveloper.Email)+"',"
				+"'"+SOut.String(fHIRDeveloper.Phone)+"',"
				+    DbHelper.Now()+")";
			// When useExistingPK is true, the caller's FHIRDeveloperNum is kept and returned.
			// Otherwise the database assigns the key and it is stored back onto the object.
			if(useExistingPK) {
				DataCore.NonQ(command);
			}
			else {
				fHIRDeveloper.FHIRDeveloperNum=DataCore.NonQ(command,true);
			}
			return fHIRDeveloper.FHIRDeveloperNum;
		}
		#endregion

		#region Methods - Update
		///<summary>Updates one FHIRDeveloper in the database.</summary>
		public static void Update(FHIRDeveloper fHIRDeveloper) {
			// DateCreated is left out of the SET list, so an update never changes the creation
			// date.
			string command="UPDATE fhirdeveloper SET "
				+"PatNum          =  "+SOut.Long   (fHIRDeveloper.PatNum)+", "
				+"DeveloperName   = '"+SOut.String (fHIRDeveloper.DeveloperName)+"', "
				+"Email           = '"+SOut.String (fHIRDeveloper.Email)+"', "
				+"Phone           = '"+SOut.String (fHIRDeveloper.Phone)+"' "
				+"WHERE FHIRDeveloperNum = "+SOut.Long(fHIRDeveloper.FHIRDeveloperNum);
			DataCore.NonQ(command);
		}

		///<summary>Updates one FHIRDeveloper in the database. Uses an old object to compare to, and only alters changed fields.This prevents 
		///collisions and concurrency issues where multiple workstations are trying to update the same fields at the exact same time.</summary>
		public static bool Update(FHIRDeveloper fHIRDeveloper,FHIRDeveloper oldFHIRDeveloper) {
			// Only the changed columns among PatNum, DeveloperName, Email and Phone are sent.
			// DateCreated is never compared or written.
			string command="";
			if(fHIRDeveloper.PatNum != oldFHIRDeveloper.PatNum) {
				if(command!="") { command+=",";}
				command+="PatNum = "+SOut.Long(fHIRDeveloper.PatNum)+"";
			}
			// Strings compare by value with !=, and a change of case alone counts as a change.
			if(fHIRDeveloper.DeveloperName != oldFHIRDeveloper.DeveloperName) {
				if(command!="") { command+=",";}
				command+="DeveloperName = '"+SOut.String(fHIRDeveloper.DeveloperName)+"'";
			}
			if(fHIRDeveloper.Email != oldFHIRDeveloper.Email) {
				if(command!="") { command+=",";}
				command+="Email = '"+SOut.String(fHIRDeveloper.Email)+"'";
			}
			if(fHIRDeveloper.Phone != oldFHIRDeveloper.Phone) {
				if(command!="") { command+=",";}
				command+="Phone = '"+SOut.String(fHIRDeveloper.Phone)+"'";
			}
			// No differences means no query is sent and the method returns false.
			if(command=="") {
				return false;
			}
			command="UPDATE fhirdeveloper SET "+command
				+" WHERE FHIRDeveloperNum = "+SOut.Long(fHIRDeveloper.FHIRDeveloperNum);
			DataCore.NonQ(command);
			return true;
		}
		#endregion

		#region Methods - Delete
		///<summary>Deletes one FHIRDeveloper from the database.</summary>
		public static void Delete(long fHIRDeveloperNum) {
			string command= "DELETE FROM fhirdeveloper "
				+"WHERE FHIRDeveloperNum = "+SOut.Long(fHIRDeveloperNum);
			DataCore.NonQ(command);
		}
		#endregion
	}
}
