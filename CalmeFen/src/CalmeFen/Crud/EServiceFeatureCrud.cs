/*
 * Maps rows of the eservicefeature table to and from EServiceFeature objects and runs single-row
 * SQL to read, insert, update and delete them. Reads pass the result of DataCore.GetTable to
 * TableToList, which parses each column back into typed fields, and ListToTable does the reverse.
 * Writes build SQL text by concatenation: numbers are formatted by SOut, the three enum fields are
 * written as their names in quotes, and Tag and Notes are sent as parameters. Insert stamps
 * DateTimeEntry with the database clock, and neither Update writes DateTimeEntry or DateTStamp.
 * The two-argument Update compares against an old copy, so the caller must keep the row's prior
 * state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WeldaNex;
using DataConnectionBase;

namespace CalmeFen.Crud{
	public class EServiceFeatureCrud {
		///<summary>Gets one EServiceFeature object from the database using the primary key.  Returns null if not found.</summary>
		public static CalmeFen.TableTypes.EServiceFeature SelectOne(long eServiceFeatureNum){
			// The key is formatted into the SQL text by SOut.Long rather than passed as a
			// parameter. If several rows came back, only the first would be returned.
			string command="SELECT * FROM eservicefeature "
				+"WHERE EServiceFeatureNum = "+SOut.Long(eServiceFeatureNum);
			List<CalmeFen.TableTypes.EServiceFeature> list=TableToList(DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets one EServiceFeature object from the database using a query.  Returns null if not found.</summary>
		public static CalmeFen.TableTypes.EServiceFeature SelectOne(string command){
			// Under the ClientWeb remoting role, raw SQL strings are refused with an exception
			// that carries the query text. The keyed SelectOne above has no such check.
			if(WeldaNex.RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query."+command);
			}
			List<CalmeFen.TableTypes.EServiceFeature> list=TableToList(DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets a list of EServiceFeature objects from the database using the given command.  Does not return null.</summary>
		public static List<CalmeFen.TableTypes.EServiceFeature> SelectMany(string command){
			if(WeldaNex.RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query."+command);
			}
			// No matching rows gives an empty list, not null, because TableToList always builds a
			// new list.
			return TableToList(DataCore.GetTable(command));
		}

		///<summary>Converts a List of EServiceFeature objects to a DataTable.</summary>
		public static DataTable ListToTable(List<CalmeFen.TableTypes.EServiceFeature> listEServiceFeatures,string tableName="") {
			// A null or empty name falls back to "EServiceFeature".
			if(string.IsNullOrEmpty(tableName)) {
				tableName="EServiceFeature";
			}
			DataTable table=new DataTable(tableName);
			// Rows.Add assigns values by position, so this column order must match the object
			// array built below.
			table.Columns.Add("EServiceFeatureNum");
			table.Columns.Add("CustPatNum");
			table.Columns.Add("RegistrationKeyNum");
			table.Columns.Add("EService");
			table.Columns.Add("Feature");
			table.Columns.Add("FeatureStatus");
			table.Columns.Add("DateTimeEntry");
			table.Columns.Add("DateTStamp");
			table.Columns.Add("Tag");
			table.Columns.Add("Notes");
			foreach(CalmeFen.TableTypes.EServiceFeature eServiceFeature in listEServiceFeatures) {
				// Enums go in as their integer values here, while Insert and Update write their
				// names. TableToList accepts both forms, because Enum.Parse takes a numeric string
				// such as "2" as well as a member name.
				table.Rows.Add(new object[] {SOut.Long(eServiceFeature.EServiceFeatureNum),
					SOut.Long(eServiceFeature.CustPatNum),
					SOut.Long(eServiceFeature.RegistrationKeyNum),
					SOut.Int((int)eServiceFeature.EService),
					SOut.Int((int)eServiceFeature.Feature),
					SOut.Int((int)eServiceFeature.FeatureStatus),
					SOut.DateT(eServiceFeature.DateTimeEntry),
					SOut.DateT(eServiceFeature.DateTStamp),
					eServiceFeature.Tag,
					eServiceFeature.Notes,
				});
			}
			return table;
		}

		///<summary>Converts a DataTable to a list of objects.</summary>
		public static List<CalmeFen.TableTypes.EServiceFeature> TableToList(DataTable table){
			List<CalmeFen.TableTypes.EServiceFeature> retVal=new List<CalmeFen.TableTypes.EServiceFeature>();
			CalmeFen.TableTypes.EServiceFeature eServiceFeature;
			for(int i=0;i<table.Rows.Count;i++) {
				eServiceFeature=new CalmeFen.TableTypes.EServiceFeature();
				// Columns are looked up by name, so any table passed in must use these column
				// names, as ListToTable produces.
				eServiceFeature.EServiceFeatureNum= SIn.Long  (table.Rows[i]["EServiceFeatureNum"].ToString(),true);
				eServiceFeature.CustPatNum        = SIn.Long  (table.Rows[i]["CustPatNum"].ToString(),true);
				eServiceFeature.RegistrationKeyNum= SIn.Long  (table.Rows[i]["RegistrationKeyNum"].ToString(),true);
				{
					string typeStr=table.Rows[i]["EService"].ToString();
					// Empty text, or text that Enum.Parse rejects, falls back to a default instead
					// of failing the row. For EService the default is Undefined.
					if(typeStr=="") {//Unrecognized value (default when type was empty string).
						eServiceFeature.EService= WeldaNex.eServiceCode.Undefined;
					}
					else {
						try {
							eServiceFeature.EService=(WeldaNex.eServiceCode)Enum.Parse(typeof(WeldaNex.eServiceCode),typeStr);
						}
						catch {
							eServiceFeature.EService=WeldaNex.eServiceCode.Undefined;
						}
					}
				}
				{
					string typeStr=table.Rows[i]["Feature"].ToString();
					if(typeStr=="") {//Unrecognized value (default when type was empty string).
						// An empty or unparseable Feature reads back as MakePayments, which is an
						// ordinary member, so it cannot be told apart from a stored MakePayments.
						eServiceFeature.Feature= Features.MakePayments;
					}
					else {
						try {
							eServiceFeature.Feature=(Features)Enum.Parse(typeof(Features),typeStr);
						}
						catch {
							eServiceFeature.Feature=Features.MakePayments;
						}
					}
				}
				{
					string typeStr=table.Rows[i]["FeatureStatus"].ToString();
					if(typeStr=="") {//Unrecognized value (default when type was empty string).
						// An empty or unparseable FeatureStatus reads back as Enabled.
						eServiceFeature.FeatureStatus= FeatureStatuses.Enabled;
					}
					else {
						try {
							eServiceFeature.FeatureStatus=(FeatureStatuses)Enum.Parse(typeof(FeatureStatuses),typeStr);
						}
						catch {
							eServiceFeature.FeatureStatus=FeatureStatuses.Enabled;
						}
					}
				}
				// DateTStamp is read here, but neither write method in this class sets it.
				eServiceFeature.DateTimeEntry     = SIn.DateT (table.Rows[i]["DateTimeEntry"].ToString());
				eServiceFeature.DateTStamp        = SIn.DateT (table.Rows[i]["DateTStamp"].ToString());
				eServiceFeature.Tag               = SIn.String  (table.Rows[i]["Tag"].ToString());
				eServiceFeature.Notes             = SIn.String  (table.Rows[i]["Notes"].ToString());
				retVal.Add(eServiceFeature);
			}
			return retVal;
		}

		///<summary>Inserts one EServiceFeature into the database.  Returns the new priKey.</summary>
		public static long Insert(CalmeFen.TableTypes.EServiceFeature eServiceFeature) {
			return Insert(eServiceFeature,false);
		}

		///<summary>Inserts one EServiceFeature into the database.  Provides option to use the existing priKey.</summary>
		public static long Insert(CalmeFen.TableTypes.EServiceFeature eServiceFeature,bool useExistingPK) {
			// When useExistingPK is false, the key column is left out so the database assigns the
			// key. NonQ with true returns that new key, which is stored back on the object. When
			// it is true, the caller's EServiceFeatureNum is inserted as given and returned
			// unchanged.
			string command="INSERT INTO eservicefeature (";
			if(useExistingPK) {
				command+="EServiceFeatureNum,";
			}
			command+="CustPatNum,RegistrationKeyNum,EService,Feature,FeatureStatus,DateTimeEntry,Tag,Notes) VALUES(";
			if(useExistingPK) {
				command+=SOut.Long(eServiceFeature.EServiceFeatureNum)+",";
			}
			// The values must follow the column order of the list above. DbHelper.Now() fills
			// DateTimeEntry from the database clock, so the object's DateTimeEntry is ignored and
			// is not refreshed after the insert.
			command+=
				     SOut.Long  (eServiceFeature.CustPatNum)+","
				+    SOut.Long  (eServiceFeature.RegistrationKeyNum)+","
				+"'"+SOut.String(eServiceFeature.EService.ToString())+"',"
				+"'"+SOut.String(eServiceFeature.Feature.ToString())+"',"
				+"'"+SOut.String(eServiceFeature.FeatureStatus.ToString())+"',"
				+    DbHelper.Now()+","
				+    DbHelper.ParamChar+"paramTag,"
				+    DbHelper.ParamChar+"paramNotes)";
			// A null Tag or Notes is replaced with an empty string on the caller's own object, not
			// just in the parameter.
			if(eServiceFeature.Tag==null) {
				eServiceFeature.Tag="";
			}
			OdSqlParameter paramTag=new OdSqlParameter("paramTag",OdDbType.Text,eServiceFeature.Tag);
			if(eServiceFeature.Notes==null) {
				eServiceFeature.Notes="";
			}
			OdSqlParameter paramNotes=new OdSqlParameter("paramNotes",OdDbType.Text,eServiceFeature.Notes);
			if(useExistingPK) {
				DataCore.NonQ(command,paramTag,paramNotes);
			}
			else {
				eServiceFeature.EServiceFeatureNum=DataCore.NonQ(command,true,paramTag,paramNotes);
			}
			return eServiceFeature.EServiceFeatureNum;
		}

		///<summary>Updates one EServiceFeature in the database.</summary>
		public static void Update(CalmeFen.TableTypes.EServiceFeature eServiceFeature) {
			// Every editable column is written whether or not it changed, so this overwrites any
			// concurrent edits to those columns.
			string command="UPDATE eservicefeature SET "
				+"CustPatNum        =  "+SOut.Long  (eServiceFeature.CustPatNum)+", "
				+"RegistrationKeyNum=  "+SOut.Long  (eServiceFeature.RegistrationKeyNum)+", "
				+"EService          = '"+SOut.String(eServiceFeature.EService.ToString())+"', "
				+"Feature           = '"+SOut.String(eServiceFeature.Feature.ToString())+"', "
				+"FeatureStatus     = '"+SOut.String(eServiceFeature.FeatureStatus.ToString())+"', "
				//DateTimeEntry not allowed to change
				+"Tag               =  "+DbHelper.ParamChar+"paramTag, "
				+"Notes             =  "+DbHelper.ParamChar+"paramNotes "
				+"WHERE EServiceFeatureNum = "+SOut.Long(eServiceFeature.EServiceFeatureNum);
			if(eServiceFeature.Tag==null) {
				eServiceFeature.Tag="";
			}
			OdSqlParameter paramTag=new OdSqlParameter("paramTag",OdDbType.Text,eServiceFeature.Tag);
			if(eServiceFeature.Notes==null) {
				eServiceFeature.Notes="";
			}
			OdSqlParameter paramNotes=new OdSqlParameter("paramNotes",OdDbType.Text,eServiceFeature.Notes);
			DataCore.NonQ(command,paramTag,paramNotes);
		}

		///<summary>Updates one EServiceFeature in the database.  Uses an old object to compare to, and only alters changed fields.  This prevents collisions and concurrency problems in heavily used tables.  Returns true if an update occurred.</summary>
		public static bool Update(CalmeFen.TableTypes.EServiceFeature eServiceFeature,CalmeFen.TableTypes.EServiceFeature oldEServiceFeature) {
			// SET clauses are collected only for fields that differ, joined by commas. For
			// example, if only Feature and Notes changed, command becomes "Feature = 'X',Notes = "
			// followed by the parameter marker.
			string command="";
			if(eServiceFeature.CustPatNum != oldEServiceFeature.CustPatNum) {
				if(command!="") { command+=",";}
				command+="CustPatNum = "+SOut.Long(eServiceFeature.CustPatNum)+"";
			}
			if(eServiceFeature.RegistrationKeyNum != oldEServiceFeature.RegistrationKeyNum) {
				if(command!="") { command+=",";}
				command+="RegistrationKeyNum = "+SOut.Long(eServiceFeature.RegistrationKeyNum)+"";
			}
			if(eServiceFeature.EService != oldEServiceFeature.EService) {
				if(command!="") { command+=",";}
				command+="EService = '"+SOut.String(eServiceFeature.EService.ToString())+"'";
			}
			if(eServiceFeature.Feature != oldEServiceFeature.Feature) {
				if(command!="") { command+=",";}
				command+="Feature = '"+SOut.String(eServiceFeature.Feature.ToString())+"'";
			}
			if(eServiceFeature.FeatureStatus != oldEServiceFeature.FeatureStatus) {
				if(command!="") { command+=",";}
				command+="FeatureStatus = '"+SOut.String(eServiceFeature.FeatureStatus.ToString())+"'";
			}
			//DateTimeEntry not allowed to change
			if(eServiceFeature.Tag != oldEServiceFeature.Tag) {
				if(command!="") { command+=",";}
				command+="Tag = "+DbHelper.ParamChar+"paramTag";
			}
			if(eServiceFeature.Notes != oldEServiceFeature.Notes) {
				if(command!="") { command+=",";}
				command+="Notes = "+DbHelper.ParamChar+"paramNotes";
			}
			// When nothing differs, no query is sent and false is returned.
			if(command=="") {
				return false;
			}
			// Both parameters are created even when only one of their clauses was added. As in
			// Insert, null values are replaced on the caller's object.
			if(eServiceFeature.Tag==null) {
				eServiceFeature.Tag="";
			}
			OdSqlParameter paramTag=new OdSqlParameter("paramTag",OdDbType.Text,eServiceFeature.Tag);
			if(eServiceFeature.Notes==null) {
				eServiceFeature.Notes="";
			}
			OdSqlParameter paramNotes=new OdSqlParameter("paramNotes",OdDbType.Text,eServiceFeature.Notes);
			// The WHERE clause uses the new object's key, so both objects must describe the same
			// row.
			command="UPDATE eservicefeature SET "+command
				+" WHERE EServiceFeatureNum = "+SOut.Long(eServiceFeature.EServiceFeatureNum);
			DataCore.NonQ(command,paramTag,paramNotes);
			return true;
		}

		///<summary>Deletes one EServiceFeature from the database.</summary>
		public static void Delete(long eServiceFeatureNum) {
			// This removes at most the single row with the matching key. Nothing here checks how
			// many rows were affected.
			string command="DELETE FROM eservicefeature "
				+"WHERE EServiceFeatureNum = "+SOut.Long(eServiceFeatureNum);
			DataCore.NonQ(command);
		}

	}
}
