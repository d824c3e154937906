/*
 * Moves PreferenceHQ records between the preferencehq table and in-memory objects. Every read runs
 * SQL through DataCore.GetTable and passes the resulting DataTable to TableToList, so the mapping
 * from rows to fields lives in one place. Writes build INSERT, UPDATE or DELETE text and run it
 * with DataCore.NonQ. PrefName and the key are written into the SQL text, while ValueString and
 * Comments are sent as text parameters, which is why the write methods replace null in those two
 * fields with an empty string before building the parameters. ListToTable is the reverse of
 * TableToList and uses the same four column names.
 */
using DataConnectionBase;
using WeldaNex;
using CalmeFen.TableTypes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace CalmeFen.Crud {
	/// <summary>
	/// All members are static, and the constructor does no work, so an instance carries nothing.
	/// </summary>
	public class PreferenceHQCrud {

		public PreferenceHQCrud() {
		}

		///<summary>Gets one PreferenceHQ from the db.</summary>
		public static PreferenceHQ SelectOne(long prefHQNum) {
			// Returns null when no row has this key; otherwise it returns the first row read.
			List<PreferenceHQ> listPreferenceHQs=PreferenceHQCrud.TableToList(DataCore.GetTable(@"SELECT * FROM preferencehq WHERE PrefHQNum = "+SOut.Long(prefHQNum)));
			if(listPreferenceHQs.Count==0) {
				return null;
			}
			return listPreferenceHQs[0];
		}
		
		///<summary>Gets one PreferenceHQ object from the database using the command provided.</summary>
		public static PreferenceHQ SelectOne(string command) {
			// Raw SQL is refused for callers in the ClientWeb remoting role, and the exception
			// message includes the rejected command; the key-based overload above has no such
			// check.
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query: " + command);
			}
			List<PreferenceHQ> preferenceHQList = PreferenceHQCrud.TableToList(DataCore.GetTable(command));
			if(preferenceHQList.Count==0) {
				return null;
			}
			return preferenceHQList[0];
		}

		///<summary>Gets a list of PreferenceHQ objects from the database using the command provided.</summary>
		public static List<PreferenceHQ> SelectMany(string command) {
			// Same ClientWeb restriction as SelectOne(string); an empty result gives an empty
			// list, not null.
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query: " + command);
			}
			return PreferenceHQCrud.TableToList(DataCore.GetTable(command));
		}

		///<summary>Converts a list of PreferenceHQ into a DataTable.</summary>
		public static DataTable ListToTable(List<PreferenceHQ> listPreferenceHQs,string tableName="") {
			// A null or empty tableName both fall back to "PreferenceHQ".
			if(string.IsNullOrEmpty(tableName)) {
				tableName="PreferenceHQ";
			}
			DataTable table=new DataTable(tableName);
			// These column names match the ones TableToList reads; an empty list yields a table
			// with these columns and no rows.
			table.Columns.Add("PrefHQNum");
			table.Columns.Add("PrefName");
			table.Columns.Add("ValueString");
			table.Columns.Add("Comments");
			foreach(PreferenceHQ preferenceHQ in listPreferenceHQs) {
				// Only the key goes through SOut; the three strings are stored as they are,
				// including null.
				table.Rows.Add(new object[] {
					SOut.Long   (preferenceHQ.PrefHQNum),
					            preferenceHQ.PrefName,
					            preferenceHQ.ValueString,
					            preferenceHQ.Comments,
				});
			}
			return table;
		}

		///<summary>Converts a DataTable to a list of objects.</summary>
		public static List<PreferenceHQ> TableToList(DataTable table) {
			List<PreferenceHQ> listPreferenceHQs=new List<PreferenceHQ>();
			PreferenceHQ preferenceHQ;
			for(int i=0;i<table.Rows.Count;i++) {
				preferenceHQ=new PreferenceHQ();
				// Each cell is read by column name and turned into a string before SIn converts
				// it, so the table's column order does not matter.
				preferenceHQ.PrefHQNum    = SIn.Long  (table.Rows[i]["PrefHQNum"].ToString(),true);
				preferenceHQ.PrefName     = SIn.String(table.Rows[i]["PrefName"].ToString());
				preferenceHQ.ValueString  = SIn.String(table.Rows[i]["ValueString"].ToString());
				preferenceHQ.Comments     = SIn.String(table.Rows[i]["Comments"].ToString());
				listPreferenceHQs.Add(preferenceHQ);
			}
			return listPreferenceHQs;
		}

		///<summary>Inserts one PreferenceHQ into the database.  Returns the new priKey.</summary>
		public static long Insert(PreferenceHQ preferenceHQ) {
			// Delegates with useExistingPK set to false, so the key comes back from NonQ.
			return Crud.PreferenceHQCrud.Insert(preferenceHQ,false);
		}

		///<summary>Inserts one PreferenceHQ into the database.  Provides option to use the existing priKey.</summary>
		public static long Insert(PreferenceHQ preferenceHQ,bool useExistingPK) {
			StringBuilder stringBuilderCommand;
			stringBuilderCommand=new StringBuilder("INSERT INTO preferencehq (");
			// This check and the one below must stay in step, so the key column and its value are
			// added together and the column list stays aligned with the VALUES list.
			if(useExistingPK) {
				stringBuilderCommand.Append("PrefHQNum,");
			}
			stringBuilderCommand.Append("PrefName,ValueString,Comments) VALUES(");
			if(useExistingPK) {
				stringBuilderCommand.Append(SOut.Long(preferenceHQ.PrefHQNum)+",");
			}
			stringBuilderCommand.Append(
				 SOut.String(preferenceHQ.PrefName)+","
				+DbHelper.ParamChar+"paramValueString,"
				+DbHelper.ParamChar+"paramComments)");
			// Nulls are replaced on the caller's own object, so after Insert these fields read as
			// empty strings rather than null.
			if(preferenceHQ.ValueString==null) {
				preferenceHQ.ValueString="";
			}
			OdSqlParameter paramValueString=new OdSqlParameter("paramValueString",OdDbType.Text,preferenceHQ.ValueString);
			if(preferenceHQ.Comments==null) {
				preferenceHQ.Comments="";
			}
			OdSqlParameter paramComments=new OdSqlParameter("paramComments",OdDbType.Text,preferenceHQ.Comments);
			if(useExistingPK) {
				// The caller's PrefHQNum is written as given and returned unchanged.
				DataCore.NonQ(stringBuilderCommand.ToString(),paramValueString,paramComments);
			}
			else {
				// The key column is left out of the INSERT, NonQ is called with true, and the
				// value it returns is stored on the object and returned.
				preferenceHQ.PrefHQNum=DataCore.NonQ(stringBuilderCommand.ToString(),true,paramValueString,paramComments);
			}
			return preferenceHQ.PrefHQNum;
		}

		///<summary>Updates one PreferenceHQ in the database.</summary>
		public static void Update(PreferenceHQ preferenceHQ) {
			// Every column is written whether it changed or not; PrefName goes into the SQL text,
			// while the other two are bound by parameter name.
			string command="UPDATE preferencehq SET "
				+"PrefName     = "+    SOut.String(preferenceHQ.PrefName)+", "
        +"ValueString  =  "       +DbHelper.ParamChar+"paramValueString, "
        +"Comments     =  "       +DbHelper.ParamChar+"paramComments "
				+"WHERE PrefHQNum = "+SOut.Long(preferenceHQ.PrefHQNum);
			if(preferenceHQ.ValueString==null) {
				preferenceHQ.ValueString="";
			}
			OdSqlParameter paramValueString=new OdSqlParameter("paramValueString",OdDbType.Text,preferenceHQ.ValueString);
			if(preferenceHQ.Comments==null) {
				preferenceHQ.Comments="";
			}
			OdSqlParameter paramComments=new OdSqlParameter("paramComments",OdDbType.Text,preferenceHQ.Comments);
			DataCore.NonQ(command,paramValueString,paramComments);
		}

		///<summary>Updates one PreferenceHQ in the database.  Uses an old object to compare to, and only alters changed fields.  This prevents collisions and concurrency problems in heavily used tables.  Returns true if an update occurred.</summary>
		public static bool Update(PreferenceHQ preferenceHQ,PreferenceHQ oldPreferenceHQ) {
			string command="";
			// Fields are compared before nulls are replaced, so a null new ValueString against an
			// old empty string counts as a change and is written as an empty string. Example: if
			// only Comments differs, command becomes "Comments = " followed by ParamChar and
			// "paramComments", and the final SQL updates just that column for this key.
			if(preferenceHQ.PrefName != oldPreferenceHQ.PrefName) {
				if(command!="") { command+=",";}
				command+="PrefName = "+SOut.String(preferenceHQ.PrefName)+"";
			}
			if(preferenceHQ.ValueString != oldPreferenceHQ.ValueString) {
				if(command!="") { command+=",";}
				command+="ValueString = "+DbHelper.ParamChar+"paramValueString";
			}
			if(preferenceHQ.Comments != oldPreferenceHQ.Comments) {
				if(command!="") { command+=",";}
				command+="Comments = "+DbHelper.ParamChar+"paramComments";
			}
			// When nothing differs, no SQL runs and the method returns false.
			if(command=="") {
				return false;
			}
			if(preferenceHQ.ValueString==null) {
				preferenceHQ.ValueString="";
			}
			OdSqlParameter paramValueString=new OdSqlParameter("paramValueString",OdDbType.Text,preferenceHQ.ValueString);
			if(preferenceHQ.Comments==null) {
				preferenceHQ.Comments="";
			}
			OdSqlParameter paramComments=new OdSqlParameter("paramComments",OdDbType.Text,preferenceHQ.Comments);
			// The WHERE clause takes the key from the new object, so both objects are meant to
			// describe the same row.
			command="UPDATE preferencehq SET "+command
				+" WHERE PrefHQNum = "+SOut.Long(preferenceHQ.PrefHQNum);
			DataCore.NonQ(command,paramValueString,paramComments);
			return true;
		}

		///<summary>Deletes one PreferenceHQ from the database.</summary>
		public static void Delete(long prefHQNum) {
			// Removes at most the one row with this key; a key with no row leaves the table
			// unchanged.
			string command="DELETE FROM preferencehq "
				+"WHERE PrefHQNum = "+SOut.Long(prefHQNum);
			DataCore.NonQ(command);
		}

	}
}
