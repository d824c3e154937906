/*
 * Maps EServiceSignup objects to and from rows of the eservicesignup table and runs the SQL that
 * selects, inserts, updates and deletes them. Reads call DataCore.GetTable and then TableToList,
 * which builds one object per row; ListToTable goes the other way, into an in-memory DataTable.
 * Writes build SQL text from SOut-formatted values, but Notes is always sent as a bound parameter
 * named paramDateTStamp. The SignupSource and EService enums are written to the database as their
 * names and parsed back, falling back to Undefined.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WeldaNex;
using WeldaNex.Crud;
using CalmeFen.TableTypes;
using CodeBase;
using DataConnectionBase;
using System.Linq;

namespace CalmeFen.Crud{
	public class EServiceSignupCrud {
		/// <summary>
		/// The constructor does nothing; every member shown is static, so no instance state exists.
		/// </summary>
		public EServiceSignupCrud() {
		}




		///<summary>Gets one EServiceSignup object from the database using the primary key.  Returns null if not found.</summary>
		public static EServiceSignup SelectOne(long eServiceSignupNum){
			// The key is formatted by SOut.Long as a bare number, so it is not quoted in the WHERE
			// clause.
			string command="SELECT * FROM eservicesignup "
				+"WHERE EServiceSignupNum = "+SOut.Long(eServiceSignupNum);
			List<EServiceSignup> list=TableToList(DataCore.GetTable(command));
			// A missing row gives null rather than an exception, so callers must check for null.
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets one EServiceSignup object from the database using a query.</summary>
		public static EServiceSignup SelectOne(string command) {
			// Both overloads that take raw query text refuse to run when the remoting role is
			// ClientWeb; the key-based SelectOne above has no such check.
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Unsupported operation by MiddleTierRole during CRUD SelectMany override.  Passed in query was: "+command);
			}
			// Only the first row is returned; any further rows the query matched are ignored.
			List<EServiceSignup> list=TableToList(DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}
		
		///<summary>Gets a list of EServiceSignup objects from the database using a query.</summary>
		public static List<EServiceSignup> SelectMany(string command) {
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Unsupported operation by MiddleTierRole during CRUD SelectMany override.  Passed in query was: "+command);
			}
			return TableToList(DataCore.GetTable(command));
		}

		///<summary>Converts a list of EServiceSignup into a DataTable.</summary>
		public static DataTable ListToTable(List<EServiceSignup> listEServiceSignups,string tableName="") {
			// Both null and empty names fall back to "EService" + "Signup" as the table name.
			if(string.IsNullOrEmpty(tableName)) {
				tableName="EServiceSignup";
			}
			DataTable table=new DataTable(tableName);
			table.Columns.Add("EServiceSignupNum");
			table.Columns.Add("CustPatNum");
			table.Columns.Add("RegistrationKeyNum");
			table.Columns.Add("ClinicNum");
			table.Columns.Add("SignupSource");
			table.Columns.Add("EService");
			table.Columns.Add("DateTimeStart");
			table.Columns.Add("DateTimeStop");
			table.Columns.Add("DateTimeEntry");
			table.Columns.Add("DateTStamp");
			table.Columns.Add("Notes");
			table.Columns.Add("DateTimeStartZipwhip");
			table.Columns.Add("DateTimeStopZipwhip");
			foreach(EServiceSignup eServiceSignup in listEServiceSignups) {
				// Enums go in as their integer values and dates through SOut.DateT, while Notes is
				// added unformatted; TableToList can read these rows back because Enum.Parse
				// accepts numeric strings.
				table.Rows.Add(new object[] {
					SOut.Long(eServiceSignup.EServiceSignupNum),
					SOut.Long(eServiceSignup.CustPatNum),
					SOut.Long(eServiceSignup.RegistrationKeyNum),
					SOut.Long(eServiceSignup.ClinicNum),
					SOut.Int((int)eServiceSignup.SignupSource),
					SOut.Int((int)eServiceSignup.EService),
					SOut.DateT(eServiceSignup.DateTimeStart),
					SOut.DateT(eServiceSignup.DateTimeStop),
					SOut.DateT(eServiceSignup.DateTimeEntry),
					SOut.DateT(eServiceSignup.DateTStamp),
					eServiceSignup.Notes,
					SOut.DateT(eServiceSignup.DateTimeStartZipwhip),
					SOut.DateT(eServiceSignup.DateTimeStopZipwhip),
				});
			}
			return table;
		}

		///<summary>Converts a DataTable to a list of objects.</summary>
		public static List<EServiceSignup> TableToList(DataTable table) {
			// Each row becomes a new object, so an empty table yields an empty list, never null.
			List<EServiceSignup> listEServiceSignups=new List<EServiceSignup>();
			EServiceSignup eServiceSignup;
			for(int i=0;i<table.Rows.Count;i++) {
				eServiceSignup=new EServiceSignup();
				eServiceSignup.EServiceSignupNum= SIn.Long  (table.Rows[i]["EServiceSignupNum"].ToString(),true);
				eServiceSignup.CustPatNum       = SIn.Long  (table.Rows[i]["CustPatNum"].ToString(),true);
				eServiceSignup.RegistrationKeyNum= SIn.Long  (table.Rows[i]["RegistrationKeyNum"].ToString(),true);
				eServiceSignup.ClinicNum        = SIn.Long  (table.Rows[i]["ClinicNum"].ToString(),true);
				// SignupSource may hold a name, as Insert and Update write it, or a number, as
				// ListToTable writes it; Enum.Parse handles both.
				string signupsourceString = table.Rows[i]["SignupSource"].ToString();
				// An empty cell, such as a DBNull converted by ToString, maps to Undefined.
				if(signupsourceString=="") {
					eServiceSignup.SignupSource = SignupSources.Undefined;
				}
				else {
					try{
						eServiceSignup.SignupSource = (SignupSources)Enum.Parse(typeof(SignupSources),signupsourceString);
					}
					catch{
						eServiceSignup.SignupSource = SignupSources.Undefined;
					}
				}
				// EService follows the same rules: empty or unparseable text becomes
				// eServiceCode.Undefined.
				string eserviceString = table.Rows[i]["EService"].ToString();
				if(eserviceString=="") {
					eServiceSignup.EService = eServiceCode.Undefined;
				}
				else {
					try{
						eServiceSignup.EService = (eServiceCode)Enum.Parse(typeof(eServiceCode),eserviceString);
					}
					catch{
						eServiceSignup.EService = eServiceCode.Undefined;
					}
				}
				eServiceSignup.DateTimeStart    = SIn.DateT (table.Rows[i]["DateTimeStart"].ToString());
				eServiceSignup.DateTimeStop     = SIn.DateT (table.Rows[i]["DateTimeStop"].ToString());
				eServiceSignup.DateTimeEntry    = SIn.DateT (table.Rows[i]["DateTimeEntry"].ToString());
				eServiceSignup.DateTStamp       = SIn.DateT (table.Rows[i]["DateTStamp"].ToString());
				// Notes is read with SIn.String, unlike the date columns, which go through
				// SIn.DateT.
				eServiceSignup.Notes            = SIn.String(table.Rows[i]["Notes"].ToString());
				eServiceSignup.DateTimeStartZipwhip= SIn.DateT (table.Rows[i]["DateTimeStartZipwhip"].ToString());
				eServiceSignup.DateTimeStopZipwhip= SIn.DateT (table.Rows[i]["DateTimeStopZipwhip"].ToString());
				listEServiceSignups.Add(eServiceSignup);
			}
			return listEServiceSignups;
		}

		///<summary>Inserts one EServiceSignup into the database.  Returns the new priKey.</summary>
		public static long Insert(EServiceSignup eServiceSignup) {
			return Insert(eServiceSignup,false);
		}

		///<summary>Inserts one EServiceSignup into the database.  Provides option to use the existing priKey.</summary>
		public static long Insert(EServiceSignup eServiceSignup,bool useExistingPK) {
			// The column list and the VALUES list are built in the same order; EServiceSignupNum
			// is added to both only when useExistingPK is true.
			string command="INSERT INTO eservicesignup (";
			if(useExistingPK) {
				command+="EServiceSignupNum,";
			}
			command+="CustPatNum,RegistrationKeyNum,ClinicNum,SignupSource,EService,DateTimeStart,DateTimeStop,DateTimeEntry,Notes,DateTimeStartZipwhip,DateTimeStopZipwhip) VALUES(";
			if(useExistingPK) {
				command+=SOut.Long(eServiceSignup.EServiceSignupNum)+",";
			}
			// Enum names are quoted as strings. DateTimeEntry takes the database's current time
			// from DbHelper.Now() instead of the object's value. The Notes slot holds the
			// paramDateTStamp placeholder. DateTStamp is not in the column list at all.
			command+=
				     SOut.Long   (eServiceSignup.CustPatNum)+","
				+    SOut.Long   (eServiceSignup.RegistrationKeyNum)+","
				+    SOut.Long   (eServiceSignup.ClinicNum)+",'"
				+    SOut.String (eServiceSignup.SignupSource.ToString())+"','"
				+    SOut.String (eServiceSignup.EService.ToString())+"',"
				+    SOut.DateT  (eServiceSignup.DateTimeStart)+","
				+    SOut.DateT  (eServiceSignup.DateTimeStop)+","
				+    DbHelper.Now()+","
				+DbHelper.ParamChar+"paramDateTStamp,"
				+    SOut.DateT  (eServiceSignup.DateTimeStartZipwhip)+","
				+    SOut.DateT  (eServiceSignup.DateTimeStopZipwhip)+")";
			// A null Notes is replaced with "" on the caller's own object before the parameter is
			// built.
			if (eServiceSignup.Notes == null) {
				eServiceSignup.Notes = "";
			}
			OdSqlParameter paramDateTStamp = new OdSqlParameter("paramDateTStamp",OdDbType.Text,eServiceSignup.Notes);
			// With an existing key no new key is read back, and the object's EServiceSignupNum is
			// returned unchanged.
			if(useExistingPK) {
				DataCore.NonQ(command,paramDateTStamp);
			}
			else {
				// Otherwise the key that NonQ returns is stored on the object, so the caller's
				// instance carries its new primary key after the call.
				eServiceSignup.EServiceSignupNum=DataCore.NonQ(command,true,paramDateTStamp);
			}
			return eServiceSignup.EServiceSignupNum;
		}

		///<summary>Updates one EServiceSignup in the database.</summary>
		public static void Update(EServiceSignup eServiceSignup) {
			// Every column except DateTimeEntry and DateTStamp is overwritten, even if its value
			// has not changed.
			string command="UPDATE eservicesignup SET "
				+"CustPatNum       =  "+SOut.Long(eServiceSignup.CustPatNum)+", "
				+"RegistrationKeyNum=  "+SOut.Long(eServiceSignup.RegistrationKeyNum)+", "
				+"ClinicNum        =  "+SOut.Long(eServiceSignup.ClinicNum)+", "
				+"SignupSource     = '"+SOut.String(eServiceSignup.SignupSource.ToString())+"', "
				+"EService         = '"+SOut.String(eServiceSignup.EService.ToString())+"', "
				+"DateTimeStart    =  "+SOut.DateT (eServiceSignup.DateTimeStart)+", "
				+"DateTimeStop     =  "+SOut.DateT (eServiceSignup.DateTimeStop)+", "
				//DateTimeEntry not allowed to change
				+"Notes            = "+DbHelper.ParamChar+"paramDateTStamp, "
				+"DateTimeStartZipwhip=  "+SOut.DateT (eServiceSignup.DateTimeStartZipwhip)+", "
				+"DateTimeStopZipwhip=  "+SOut.DateT (eServiceSignup.DateTimeStopZipwhip)+" "
				+"WHERE EServiceSignupNum = "+SOut.Long(eServiceSignup.EServiceSignupNum);
			if (eServiceSignup.Notes == null) {
				eServiceSignup.Notes = "";
			}
			OdSqlParameter paramDateTStamp = new OdSqlParameter("paramDateTStamp",OdDbType.Text,eServiceSignup.Notes);
			DataCore.NonQ(command,paramDateTStamp);
		}

		///<summary>Updates one EServiceSignup in the database.  Uses an old object to compare to, and only alters changed fields.  This prevents collisions and concurrency problems in heavily used tables.  Returns true if an update occurred.</summary>
		public static bool Update(EServiceSignup eServiceSignup,EServiceSignup oldEServiceSignup) {
			// Builds a comma-separated SET list of changed columns only. For example, if only
			// ClinicNum differs (5 against 3) on row 12, the result is "UPDATE eservicesignup SET
			// ClinicNum = 5 WHERE EServiceSignupNum = 12".
			string command="";
			if(eServiceSignup.CustPatNum != oldEServiceSignup.CustPatNum) {
				// A comma is added only once something is already in the list, so the first
				// changed column gets no leading comma.
				if(command!="") {command+=",";}
				command+="CustPatNum = "+SOut.Long(eServiceSignup.CustPatNum)+"";
			}
			if(eServiceSignup.RegistrationKeyNum != oldEServiceSignup.RegistrationKeyNum) {
				if(command!="") {command+=",";}
				command+="RegistrationKeyNum = "+SOut.Long(eServiceSignup.RegistrationKeyNum)+"";
			}
			if(eServiceSignup.ClinicNum != oldEServiceSignup.ClinicNum) {
				if(command!="") {command+=",";}
				command+="ClinicNum = "+SOut.Long(eServiceSignup.ClinicNum)+"";
			}
			if(eServiceSignup.SignupSource != oldEServiceSignup.SignupSource) {
				if(command!="") {command+=",";}
				command+="SignupSource = '"+SOut.String(eServiceSignup.SignupSource.ToString())+"'";
			}
			if(eServiceSignup.EService != oldEServiceSignup.EService) {
				if(command!="") {command+=",";}
				command+="EService = '"+SOut.String(eServiceSignup.EService.ToString())+"'";
			}
			if(eServiceSignup.DateTimeStart != oldEServiceSignup.DateTimeStart) {
				if(command!="") {command+=",";}
				command+="DateTimeStart = "+SOut.DateT(eServiceSignup.DateTimeStart)+"";
			}
			if(eServiceSignup.DateTimeStop != oldEServiceSignup.DateTimeStop) {
				if(command!="") {command+=",";}
				command+="DateTimeStop = "+SOut.DateT(eServiceSignup.DateTimeStop)+"";
			}
			//DateTimeEntry not allowed to change
			//DateTStamp is handled automatically by MySQL
			if(eServiceSignup.Notes != oldEServiceSignup.Notes) {
				// String != compares text by value, so equal notes are skipped, but a null Notes
				// compared against "" counts as a change.
				if(command!="") {command+=",";}
				command+="Notes = "+DbHelper.ParamChar+"paramDateTStamp";
			}
			if(eServiceSignup.DateTimeStartZipwhip != oldEServiceSignup.DateTimeStartZipwhip) {
				if(command!="") {command+=",";}
				command+="DateTimeStartZipwhip = "+SOut.DateT(eServiceSignup.DateTimeStartZipwhip)+"";
			}
			if(eServiceSignup.DateTimeStopZipwhip != oldEServiceSignup.DateTimeStopZipwhip) {
				if(command!="") {command+=",";}
				command+="DateTimeStopZipwhip = "+SOut.DateT(eServiceSignup.DateTimeStopZipwhip)+"";
			}
			// When nothing differs, no query is sent and false tells the caller that nothing was
			// written.
			if(command=="") {
				return false;
			}
			// The change to null Notes happens after the comparison, so a null against an old ""
			// still writes "".
			if (eServiceSignup.Notes == null) {
				eServiceSignup.Notes = "";
			}
			OdSqlParameter paramDateTStamp = new OdSqlParameter("paramDateTStamp",OdDbType.Text,eServiceSignup.Notes);
			// The WHERE clause uses the new object's key, so both objects are assumed to describe
			// the same row.
			command="UPDATE eservicesignup SET "+command
				+" WHERE EServiceSignupNum = "+SOut.Long(eServiceSignup.EServiceSignupNum);
			DataCore.NonQ(command,paramDateTStamp);
			return true;
		}

		///<summary>Deletes one EServiceSignup from the database.</summary>
		public static void Delete(long eServiceSignupNum) {
			// The DELETE runs whether or not a row with this key exists, and the result is not
			// checked.
			string command="DELETE FROM eservicesignup "
				+"WHERE EServiceSignupNum = "+SOut.Long(eServiceSignupNum);
			DataCore.NonQ(command);
		}




	}
}
