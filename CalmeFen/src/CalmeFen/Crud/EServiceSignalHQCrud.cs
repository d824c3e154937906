/*
 * Maps rows of the eservicesignalhq table to EServiceSignalHQ objects and back, building the SQL
 * text by hand. Reads run a query through DataCore.GetTable and pass the resulting DataTable to
 * TableToList, the one conversion step shared by both SelectOne overloads and SelectMany.
 * ListToTable goes the other way and turns objects into a DataTable. Writes build INSERT, UPDATE
 * and DELETE strings in which SOut writes numbers, dates and bools inline, while the two free-text
 * columns, Description and Tag, travel as OdSqlParameter values. The two-argument Update compares
 * the object against an old copy and writes only the columns that differ; the class holds no
 * fields, so calls share no state.
 */
#region using

using System;
using System.Collections.Generic;
using System.Data;
using DataConnectionBase;
using CalmeFen.TableTypes;
using WeldaNex;

#endregion using

namespace CalmeFen.Crud{
	public class EServiceSignalHQCrud {
		#region Methods - Public
		///<summary>Gets one EServiceSignalHQ object from the database using the primary key.  Returns null if not found.</summary>
		public static EServiceSignalHQ SelectOne(long eServiceSignalHQNum){
			// The key is passed through SOut.Long, so only a formatted number is joined into the
			// query text.
			string command="SELECT * FROM eservicesignalhq "
				+"WHERE EServiceSignalHQNum = "+SOut.Long(eServiceSignalHQNum);
			// TableToList does the row-to-object mapping, so a change to the column set must be
			// made there as well as in the write methods.
			List<EServiceSignalHQ> list=TableToList(DataCore.GetTable(command));
			if(list.Count==0){
				return null;
			}
			// Only the first row is returned; an empty result was already turned into null above.
			return list[0];
		}

		///<summary>Gets one EServiceSignalHQ object from the database using a query.</summary>
		public static EServiceSignalHQ SelectOne(string command){
			// Under the ClientWeb role, raw SQL is refused before any database call, and the
			// thrown message carries the command text.
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb){
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use ExecuteCommand.  "+command);
			}
			// When the query matches several rows, only the first is kept and the rest are
			// dropped.
			List<EServiceSignalHQ> list=TableToList(DataCore.GetTable(command));
			if(list.Count==0){
				return null;
			}
			return list[0];
		}

		///<summary>Gets a list of EServiceSignalHQ objects from the database using a query.</summary>
		public static List<EServiceSignalHQ> SelectMany(string command) {
			// This is the same ClientWeb guard as in SelectOne(string), so raw queries are refused
			// there too.
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb){
				throw new ApplicationException("Not allowed to send sql directly. Rewrite the calling class to not use ExecuteCommand.  "+command);
			}
			// A query that matches no rows gives an empty list, not null.
			return TableToList(DataCore.GetTable(command));
		}

		///<summary>Converts a list of EServiceSignalHQ into a DataTable.</summary>
		public static DataTable ListToTable(List<EServiceSignalHQ> listEServiceSignalHQs,string tableName="") {
			// A null or empty name falls back to the type name, so the table is always named.
			if(string.IsNullOrEmpty(tableName)) {
				tableName="EServiceSignalHQ";
			}
			DataTable table=new DataTable(tableName);
			// Columns are added without a type, so a DataTable makes each one a string column;
			// their order must match the positional object array added per row below.
			table.Columns.Add("EServiceSignalHQNum");
			table.Columns.Add("CustPatNum");
			table.Columns.Add("ServiceCode");
			table.Columns.Add("ReasonCategory");
			table.Columns.Add("ReasonCode");
			table.Columns.Add("Severity");
			table.Columns.Add("Description");
			table.Columns.Add("SigDateTime");
			table.Columns.Add("Tag");
			table.Columns.Add("IsProcessed");
			table.Columns.Add("DateTimeErrorEmailSent");
			table.Columns.Add("RegistrationKeyNum");
			table.Columns.Add("DateTimeTransmit");
			table.Columns.Add("DateTimeExpired");
			foreach(EServiceSignalHQ eServiceSignalHQ in listEServiceSignalHQs) {
				// Values are placed by position, with Severity cast to its int value; Description
				// and Tag are added as they are, without SOut formatting.
				table.Rows.Add(new object[] {SOut.Long(eServiceSignalHQ.EServiceSignalHQNum),
					SOut.Long(eServiceSignalHQ.CustPatNum),
					SOut.Int(eServiceSignalHQ.ServiceCode),
					SOut.Int(eServiceSignalHQ.ReasonCategory),
					SOut.Int(eServiceSignalHQ.ReasonCode),
					SOut.Int((int)eServiceSignalHQ.Severity),
					eServiceSignalHQ.Description,
					SOut.DateT(eServiceSignalHQ.SigDateTime),
					eServiceSignalHQ.Tag,
					SOut.Bool(eServiceSignalHQ.IsProcessed),
					SOut.DateT(eServiceSignalHQ.DateTimeErrorEmailSent),
					SOut.Long(eServiceSignalHQ.RegistrationKeyNum),
					SOut.DateT(eServiceSignalHQ.DateTimeTransmit),
					SOut.DateT(eServiceSignalHQ.DateTimeExpired),
				});
			}
			return table;
		}

		///<summary>Converts a DataTable to a list of EServiceSignalHQs.</summary>
		public static List<EServiceSignalHQ> TableToList(DataTable table){
			// An empty table yields an empty list, because the loop body never runs.
			List<EServiceSignalHQ> retVal=new List<EServiceSignalHQ>();
			EServiceSignalHQ eServiceSignalHQ;
			for(int i=0;i<table.Rows.Count;i++) {
				eServiceSignalHQ=new EServiceSignalHQ();
				// Each field is read by column name; the DataRow indexer throws if a column is
				// missing from the query, for example if a SELECT lists only some columns.
				eServiceSignalHQ.EServiceSignalHQNum= SIn.Long (table.Rows[i]["EServiceSignalHQNum"].ToString(),true);
				eServiceSignalHQ.CustPatNum         = SIn.Long (table.Rows[i]["CustPatNum"].ToString(),true);
				eServiceSignalHQ.ServiceCode        = SIn.Int  (table.Rows[i]["ServiceCode"].ToString(),true);
				eServiceSignalHQ.ReasonCategory     = SIn.Int  (table.Rows[i]["ReasonCategory"].ToString(),true);
				eServiceSignalHQ.ReasonCode         = SIn.Int  (table.Rows[i]["ReasonCode"].ToString(),true);
				// Severity is stored as an int and cast back to eServiceSignalSeverity; a C# enum
				// cast accepts any int, even one no named value matches.
				eServiceSignalHQ.Severity           = (eServiceSignalSeverity)SIn.Int(table.Rows[i]["Severity"].ToString(),true);
				eServiceSignalHQ.Description        = SIn.String(table.Rows[i]["Description"].ToString());
				eServiceSignalHQ.SigDateTime        = SIn.DateT(table.Rows[i]["SigDateTime"].ToString());
				eServiceSignalHQ.Tag                = SIn.String(table.Rows[i]["Tag"].ToString());
				eServiceSignalHQ.IsProcessed        = SIn.Bool (table.Rows[i]["IsProcessed"].ToString());
				eServiceSignalHQ.DateTimeErrorEmailSent=SIn.DateT(table.Rows[i]["DateTimeErrorEmailSent"].ToString());
				eServiceSignalHQ.RegistrationKeyNum = SIn.Long (table.Rows[i]["RegistrationKeyNum"].ToString(),true);
				eServiceSignalHQ.DateTimeTransmit   = SIn.DateT(table.Rows[i]["DateTimeTransmit"].ToString());
				eServiceSignalHQ.DateTimeExpired    = SIn.DateT(table.Rows[i]["DateTimeExpired"].ToString());
				retVal.Add(eServiceSignalHQ);
			}
			return retVal;
		}

		///<summary>Inserts one EServiceSignalHQ into the database.  Returns the new priKey.  Doesn't use the cache.</summary>
		public static long Insert(EServiceSignalHQ eServiceSignalHQ){
			// Passing false lets the database assign the key, which Insert then writes back into
			// the object.
			return Insert(eServiceSignalHQ,false);
		}

		///<summary>Inserts one EServiceSignalHQ into the database.  Provides option to use the existing priKey.  Doesn't use the cache.</summary>
		public static long Insert(EServiceSignalHQ eServiceSignalHQ,bool useExistingPK){
			string command="INSERT INTO eservicesignalhq (";
			// The key column and its value are added only together, so the column list and the
			// VALUES list stay the same length and in the same order.
			if(useExistingPK) {
				command+="EServiceSignalHQNum,";
			}
			command+="CustPatNum,ServiceCode,ReasonCategory,ReasonCode,Severity,Description,SigDateTime,Tag,IsProcessed,DateTimeErrorEmailSent,RegistrationKeyNum,DateTimeTransmit,DateTimeExpired) VALUES(";
			if(useExistingPK) {
				command+=SOut.Long(eServiceSignalHQ.EServiceSignalHQNum)+",";
			}
			// Description and Tag are written as named placeholders via DbHelper.ParamChar, and
			// the parameters built below supply their text; all other values are formatted inline.
			command+=
				     SOut.Long   (eServiceSignalHQ.CustPatNum)+","
				+    SOut.Int    (eServiceSignalHQ.ServiceCode)+","
				+    SOut.Int    (eServiceSignalHQ.ReasonCategory)+","
				+    SOut.Int    (eServiceSignalHQ.ReasonCode)+","
				+    SOut.Int    ((int)eServiceSignalHQ.Severity)+","
				+    DbHelper.ParamChar+"paramDescription,"
				+    SOut.DateT  (eServiceSignalHQ.SigDateTime)+","
				+    DbHelper.ParamChar+"paramTag,"
				+    SOut.Bool   (eServiceSignalHQ.IsProcessed)+","
				+    SOut.DateT  (eServiceSignalHQ.DateTimeErrorEmailSent)+","
				+    SOut.Long   (eServiceSignalHQ.RegistrationKeyNum)+","
				+    SOut.DateT  (eServiceSignalHQ.DateTimeTransmit)+","
				+    SOut.DateT  (eServiceSignalHQ.DateTimeExpired)+")";
			// A null Description or Tag is replaced with an empty string on the caller's object
			// itself, before the parameter is built.
			if(eServiceSignalHQ.Description==null) { eServiceSignalHQ.Description=""; }
			OdSqlParameter paramDescription=new OdSqlParameter("paramDescription",OdDbType.Text,eServiceSignalHQ.Description);
			if(eServiceSignalHQ.Tag==null) { eServiceSignalHQ.Tag=""; }
			OdSqlParameter paramTag=new OdSqlParameter("paramTag",OdDbType.Text,eServiceSignalHQ.Tag);
			// With an existing key, the object's key is left unchanged and returned as it was.
			if(useExistingPK) {
				DataCore.NonQ(command,paramDescription,paramTag);
			}
			else {
				// NonQ is called with true here, and its return value is stored as the object's
				// new key.
				eServiceSignalHQ.EServiceSignalHQNum=DataCore.NonQ(command,true,paramDescription,paramTag);
			}
			return eServiceSignalHQ.EServiceSignalHQNum;
		}

		///<summary>Updates one EServiceSignalHQ in the database.</summary>
		public static void Update(EServiceSignalHQ eServiceSignalHQ){
			// Every column except the key is written whether it changed or not; the key is used
			// only to find the row in WHERE.
			string command="UPDATE eservicesignalhq SET "
				+"CustPatNum         =  "+SOut.Long   (eServiceSignalHQ.CustPatNum)+", "
				+"ServiceCode        =  "+SOut.Int    (eServiceSignalHQ.ServiceCode)+", "
				+"ReasonCategory     =  "+SOut.Int    (eServiceSignalHQ.ReasonCategory)+", "
				+"ReasonCode         =  "+SOut.Int    (eServiceSignalHQ.ReasonCode)+", "
				+"Severity           =  "+SOut.Int    ((int)eServiceSignalHQ.Severity)+", "
				+"Description        =  "+DbHelper.ParamChar+"paramDescription,"
				+"SigDateTime        =  "+SOut.DateT  (eServiceSignalHQ.SigDateTime)+", "
				+"Tag                =  "+DbHelper.ParamChar+"paramTag,"
				+"IsProcessed        =  "+SOut.Bool   (eServiceSignalHQ.IsProcessed)+", "
				+"DateTimeErrorEmailSent=  "+SOut.DateT(eServiceSignalHQ.DateTimeErrorEmailSent)+", "
				+"RegistrationKeyNum =  "+SOut.Long   (eServiceSignalHQ.RegistrationKeyNum)+", "
				+"DateTimeTransmit   =  "+SOut.DateT  (eServiceSignalHQ.DateTimeTransmit)+", "
				+"DateTimeExpired    =  "+SOut.DateT  (eServiceSignalHQ.DateTimeExpired)+" "
				+"WHERE EServiceSignalHQNum = "+SOut.Long(eServiceSignalHQ.EServiceSignalHQNum);
			// Parameter names must match the placeholders in the command text, or the database
			// cannot bind them.
			if(eServiceSignalHQ.Description==null) { eServiceSignalHQ.Description=""; }
			OdSqlParameter paramDescription=new OdSqlParameter("paramDescription",OdDbType.Text,eServiceSignalHQ.Description);
			if(eServiceSignalHQ.Tag==null) { eServiceSignalHQ.Tag=""; }
			OdSqlParameter paramTag=new OdSqlParameter("paramTag",OdDbType.Text,eServiceSignalHQ.Tag);
			DataCore.NonQ(command,paramDescription,paramTag);
		}

		///<summary>Updates one EServiceSignalHQ in the database.  Uses an old object to compare to, and only alters changed fields.  This prevents collisions and concurrency problems in heavily used tables.  Returns true if an update occurred.</summary>
		public static bool Update(EServiceSignalHQ eServiceSignalHQ,EServiceSignalHQ oldEServiceSignalHQ){
			// The bare prefix doubles as a marker: while command still equals it, no column has
			// been added, so each later column is preceded by a comma only after the first. For
			// example, if only ServiceCode (now 5) and Tag differ, the text becomes "UPDATE
			// eservicesignalhq SET ServiceCode = 5,Tag = " followed by the Tag placeholder.
			string command="UPDATE eservicesignalhq SET ";
			if(eServiceSignalHQ.CustPatNum != oldEServiceSignalHQ.CustPatNum) {
				if(command!="UPDATE eservicesignalhq SET "){ command+=",";}
				command+="CustPatNum = "+SOut.Long(eServiceSignalHQ.CustPatNum)+"";
			}
			if(eServiceSignalHQ.ServiceCode != oldEServiceSignalHQ.ServiceCode) {
				if(command!="UPDATE eservicesignalhq SET "){ command+=",";}
				command+="ServiceCode = "+SOut.Int(eServiceSignalHQ.ServiceCode)+"";
			}
			if(eServiceSignalHQ.ReasonCategory != oldEServiceSignalHQ.ReasonCategory) {
				if(command!="UPDATE eservicesignalhq SET "){ command+=",";}
				command+="ReasonCategory = "+SOut.Int(eServiceSignalHQ.ReasonCategory)+"";
			}
			if(eServiceSignalHQ.ReasonCode != oldEServiceSignalHQ.ReasonCode) {
				if(command!="UPDATE eservicesignalhq SET "){ command+=",";}
				command+="ReasonCode = "+SOut.Int(eServiceSignalHQ.ReasonCode)+"";
			}
			if(eServiceSignalHQ.Severity != oldEServiceSignalHQ.Severity) {
				if(command!="UPDATE eservicesignalhq SET "){ command+=",";}
				command+="Severity = "+SOut.Int((int)eServiceSignalHQ.Severity)+"";
			}
			// String != compares values in C#, so a null and an empty Description count as
			// different, and the column is rewritten.
			if(eServiceSignalHQ.Description != oldEServiceSignalHQ.Description) {
				if(command!="UPDATE eservicesignalhq SET "){ command+=",";}
				command+="Description = "+DbHelper.ParamChar+"paramDescription";
			}
			if(eServiceSignalHQ.SigDateTime != oldEServiceSignalHQ.SigDateTime) {
				if(command!="UPDATE eservicesignalhq SET "){ command+=",";}
				command+="SigDateTime = "+SOut.DateT(eServiceSignalHQ.SigDateTime)+"";
			}
			if(eServiceSignalHQ.Tag != oldEServiceSignalHQ.Tag) {
				if(command!="UPDATE eservicesignalhq SET "){ command+=",";}
				command+="Tag = "+DbHelper.ParamChar+"paramTag";
			}
			if(eServiceSignalHQ.IsProcessed != oldEServiceSignalHQ.IsProcessed) {
				if(command!="UPDATE eservicesignalhq SET "){ command+=",";}
				command+="IsProcessed = "+SOut.Bool(eServiceSignalHQ.IsProcessed)+"";
			}
			if(eServiceSignalHQ.DateTimeErrorEmailSent != oldEServiceSignalHQ.DateTimeErrorEmailSent) {
				if(command!="UPDATE eservicesignalhq SET "){ command+=",";}
				command+="DateTimeErrorEmailSent = "+SOut.DateT(eServiceSignalHQ.DateTimeErrorEmailSent)+"";
			}
			if(eServiceSignalHQ.RegistrationKeyNum != oldEServiceSignalHQ.RegistrationKeyNum) {
				if(command!="UPDATE eservicesignalhq SET "){ command+=",";}
				command+="RegistrationKeyNum = "+SOut.Long(eServiceSignalHQ.RegistrationKeyNum)+"";
			}
			if(eServiceSignalHQ.DateTimeTransmit != oldEServiceSignalHQ.DateTimeTransmit) {
				if(command!="UPDATE eservicesignalhq SET "){ command+=",";}
				command+="DateTimeTransmit = "+SOut.DateT(eServiceSignalHQ.DateTimeTransmit)+"";
			}
			if(eServiceSignalHQ.DateTimeExpired != oldEServiceSignalHQ.DateTimeExpired) {
				if(command!="UPDATE eservicesignalhq SET "){ command+=",";}
				command+="DateTimeExpired = "+SOut.DateT(eServiceSignalHQ.DateTimeExpired)+"";
			}
			// When nothing differs, the method returns false without touching the database.
			if(command=="UPDATE eservicesignalhq SET ") {
				return false;
			}
			// Both parameters are created and passed whether or not their placeholders were added
			// to the command.
			if(eServiceSignalHQ.Description==null) { eServiceSignalHQ.Description=""; }
			OdSqlParameter paramDescription=new OdSqlParameter("paramDescription",OdDbType.Text,eServiceSignalHQ.Description);
			if(eServiceSignalHQ.Tag==null) { eServiceSignalHQ.Tag=""; }
			OdSqlParameter paramTag=new OdSqlParameter("paramTag",OdDbType.Text,eServiceSignalHQ.Tag);
			// The WHERE clause is added only after the no-change check, so a SET with no columns
			// is never sent.
			command+=" WHERE EServiceSignalHQNum = "+SOut.Long(eServiceSignalHQ.EServiceSignalHQNum);
			DataCore.NonQ(command,paramDescription,paramTag);
			return true;
		}

		///<summary>Deletes one EServiceSignalHQ from the database.</summary>
		public static void Delete(long eServiceSignalHQNum){
			// Deletes by key alone; the method returns nothing and does not report whether a row
			// matched.
			string command="DELETE FROM eservicesignalhq "
				+"WHERE EServiceSignalHQNum = "+SOut.Long(eServiceSignalHQNum);
			DataCore.NonQ(command);
		}
		#endregion Methods - Public
	}
}
