using System;
using System.Collections.Generic;
using System.Data;
using DataConnectionBase;
using CalmeFen.TableTypes;
using WeldaNex;
using CodeBase;

namespace CalmeFen.Crud{
	public class EServiceRedactedDataCrud {

		/// <summary>
		/// Gets one EServiceRedactedData object from the database using the primary key.  Returns null if not found.
		/// </summary>
		public static EServiceRedactedData SelectOne(long eServiceRedactedDataNum){
			// The key is formatted through SOut.Long, so only a number reaches the statement. A
			// missing row yields null rather than an exception.
			string command="SELECT * FROM eservicesignd "
				+"WHERE EServiceSignalNum = "+DataConnectionBase.SOut.Long(eServiceRedactedDataNum);
			List<EServiceRedactedData> list=TableToList(WeldaNex.DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets one EServiceRedactedData object from the database using a query. This does NOT run within a transaction so it could be prone to concurrency issues. Should only be used rarely.</summary>
		public static EServiceRedactedData SelectOne(string command) {
			// Raw SQL is refused for web clients. Only server-side or direct-connection callers
			// may pass a command string.
			if(WeldaNex.RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query:\r\n"+command);
			}
			List<EServiceRedactedData> list=TableToList(WeldaNex.DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets a list of EServiceRedactedDatas from the database using a query.  This does NOT run within a transaction so it could be prone to concurrency issues.  Should only be used rarely.</summary>
		public static List<EServiceRedactedData> SelectMany(string command){
			if(WeldaNex.RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query:\r\n"+command);
			}
			return TableToList(WeldaNex.DataCore.GetTable(command));
		}

		///<summary>Converts a DataTable to a list of objects.</summary>
		public static List<EServiceRedactedData> TableToList(DataTable table){
			List<EServiceRedactedData> retVal=new List<EServiceRedactedData>();
			EServiceRedactedData eServiceRedactedData;
			for(int i=0;i<table.Rows.Count;i++) {
				eServiceRedactedData=new EServiceRedactedData();
				// The table and column names differ from the property names. EServiceSignalNum
				// maps to EServiceRedactedDataNum, Signal to DataRaw and SigDateTime to
				// DateTEntry.
				eServiceRedactedData.EServiceRedactedDataNum= DataConnectionBase.SIn.Long   (table.Rows[i]["EServiceSignalNum"].ToString(),true);
				eServiceRedactedData.RegistrationKeyNum     = DataConnectionBase.SIn.Long   (table.Rows[i]["RegistrationKeyNum"].ToString(),true);
				eServiceRedactedData.PatNum                 = DataConnectionBase.SIn.Long   (table.Rows[i]["PatNum"].ToString(),true);
				// RedactedType is read as text. Enum.Parse accepts a member name or a numeric
				// string, so rows written by ListToTable (as an int) parse as well as rows written
				// by Insert (as a name). Any value that does not parse falls back to Undefined
				// instead of throwing.
				string rt=table.Rows[i]["RedactedType"].ToString();
				// The literal "Undefined" is matched up front so the most common fallback value
				// skips Enum.Parse.
				if(rt=="Undefined") {
					eServiceRedactedData.RedactedType=EServiceRedactedType.Undefined;
				}
				else {
					try{
						eServiceRedactedData.RedactedType=(EServiceRedactedType)Enum.Parse(typeof(EServiceRedactedType),rt);
					}
					catch{
						eServiceRedactedData.RedactedType=EServiceRedactedType.Undefined;
					}
				}
				eServiceRedactedData.DataRaw                = DataConnectionBase.SIn.String (table.Rows[i]["Signal"].ToString());
				eServiceRedactedData.DateTEntry             = DataConnectionBase.SIn.DateT  (table.Rows[i]["SigDateTime"].ToString());
				retVal.Add(eServiceRedactedData);
			}
			return retVal;
		}

		///<summary>Converts a list of EServiceRedactedData into a DataTable.</summary>
		public static DataTable ListToTable(List<EServiceRedactedData> listEServiceRedactedDatas,string tableName="") {
			// A null or empty name falls back to "EServiceRedactedData".
			if(string.IsNullOrEmpty(tableName)) {
				tableName="EServiceRedactedData";
			}
			DataTable table=new DataTable(tableName);
			table.Columns.Add("EServiceSignalNum");
			table.Columns.Add("RegistrationKeyNum");
			table.Columns.Add("PatNum");
			table.Columns.Add("RedactedType");
			table.Columns.Add("Signal");
			table.Columns.Add("SigDateTime");
			foreach(EServiceRedactedData eServiceRedactedData in listEServiceRedactedDatas) {
				table.Rows.Add(new object[] {
					DataConnectionBase.SOut.Long(eServiceRedactedData.EServiceRedactedDataNum),
					DataConnectionBase.SOut.Long(eServiceRedactedData.RegistrationKeyNum),
					DataConnectionBase.SOut.Long(eServiceRedactedData.PatNum),
					DataConnectionBase.SOut.Int((int)eServiceRedactedData.RedactedType),
					eServiceRedactedData.DataRaw,
					DataConnectionBase.SOut.DateT(eServiceRedactedData.DateTEntry),
				});
			}
			return table;
		}

		///<summary>Inserts one EServiceRedactedData into the database.  Returns the new priKey.</summary>
		public static long Insert(EServiceRedactedData eServiceRedactedData) {
			return Insert(eServiceRedactedData,false);
		}

		///<summary>Inserts one EServiceRedactedData into the database.  Provides option to use the existing priKey.</summary>
		public static long Insert(EServiceRedactedData eServiceRedactedData,bool useExistingPK){
			string command="INSERT INTO eservicesignd (";
			if(useExistingPK) {
				command+="EServiceSignalNum,";
			}
			// SigDateTime is never taken from DateTEntry. The database's current time is written
			// instead, so the caller's value is ignored on insert.
			command+="RegistrationKeyNum,PatNum,RedactedType,Signal,SigDateTime) VALUES(";
			if(useExistingPK) {
				command+=DataConnectionBase.SOut.Long(eServiceRedactedData.EServiceRedactedDataNum)+", ";
			}
			command+=
				     DataConnectionBase.SOut.Long(eServiceRedactedData.RegistrationKeyNum)+", "
				+    DataConnectionBase.SOut.Long(eServiceRedactedData.PatNum)+", "
				+"'"+DataConnectionBase.SOut.String(eServiceRedactedData.RedactedType.ToString())+"', "
				+$"{DbHelper.ParamChar}signal_, "
				+DbHelper.Now()+")";
			// The parameter is always sent, so null is turned into an empty string first. This
			// mutates the caller's object.
			if(eServiceRedactedData.DataRaw==null) {
				eServiceRedactedData.DataRaw="";
			}
			OdSqlParameter paramSignal=new OdSqlParameter("signal_", OdDbType.Text,eServiceRedactedData.DataRaw);
			// With an existing key the caller's number is kept. Otherwise NonQ is asked to return
			// the generated key, which is written back onto the object.
			if(useExistingPK){
				DataCore.NonQ(command,paramSignal);
			}
			else{
				eServiceRedactedData.EServiceRedactedDataNum=DataCore.NonQ(command,true,paramSignal);
			}
			return eServiceRedactedData.EServiceRedactedDataNum;
		}

		///<summary>Updates one EServiceRedactedData in the database.</summary>
		public static void Update(EServiceRedactedData eServiceRedactedData) {
			// SigDateTime is not in the SET list, so an update never changes the stored entry
			// time.
			string command="UPDATE eservicesignd SET "
				+"RegistrationKeyNum = "  +DataConnectionBase.SOut.Long(eServiceRedactedData.RegistrationKeyNum)+", "
				+"PatNum             = "  +DataConnectionBase.SOut.Long(eServiceRedactedData.PatNum)+", "
				+"RedactedType       = '" +DataConnectionBase.SOut.String(eServiceRedactedData.RedactedType.ToString())+"', "
				+"Signal             = "  +$"{DbHelper.ParamChar}signal_ "
				+"WHERE EServiceSignalNum = "+DataConnectionBase.SOut.Long(eServiceRedactedData.EServiceRedactedDataNum);
			if(eServiceRedactedData.DataRaw==null) {
				eServiceRedactedData.DataRaw="";
			}
			OdSqlParameter paramSignal=new OdSqlParameter("signal_", OdDbType.Text,eServiceRedactedData.DataRaw);
			DataCore.NonQ(command,paramSignal);
		}

		///<summary>Updates one EServiceRedactedData in the database.  Uses an old object to compare to, and only alters changed fields.  This prevents collisions and concurrency issues where multiple workstations are editing the same object at the same time.</summary>
		public static bool Update(EServiceRedactedData eServiceRedactedData,EServiceRedactedData oldEServiceRedactedData) {
			string command="";
			if(eServiceRedactedData.RegistrationKeyNum != oldEServiceRedactedData.RegistrationKeyNum) {
				if(command!=""){ command+=",";}
				command+="RegistrationKeyNum = "+DataConnectionBase.SOut.Long(eServiceRedactedData.RegistrationKeyNum)+"";
			}
			if(eServiceRedactedData.PatNum != oldEServiceRedactedData.PatNum) {
				if(command!=""){ command+=",";}
				command+="PatNum = "+DataConnectionBase.SOut.Long(eServiceRedactedData.PatNum)+"";
			}
			if(eServiceRedactedData.RedactedType != oldEServiceRedactedData.RedactedType) {
				if(command!=""){ command+=",";}
				command+="RedactedType = '"+DataConnectionBase.SOut.String(eServiceRedactedData.RedactedType.ToString())+"'";
			}
			// This is string reference-or-value inequality, so null and "" count as different.
			// That triggers a write of "" for a null DataRaw.
			if(eServiceRedactedData.DataRaw != oldEServiceRedactedData.DataRaw) {
				if(command!=""){ command+=",";}
				command+="Signal = "+$"{DbHelper.ParamChar}signal_";
			}
			// Nothing differs from the old object, so no statement is sent and false tells the
			// caller no write happened.
			if(command=="") {
				return false;
			}
			if(eServiceRedactedData.DataRaw==null) {
				eServiceRedactedData.DataRaw="";
			}
			// The parameter is built even when Signal is not in the SET list. In that case it is
			// passed but unused by the statement.
			OdSqlParameter paramSignal=new OdSqlParameter("signal_", OdDbType.Text,eServiceRedactedData.DataRaw);
			command="UPDATE eservicesignd SET "+command
				+" WHERE EServiceSignalNum = "+DataConnectionBase.SOut.Long(eServiceRedactedData.EServiceRedactedDataNum);
			DataCore.NonQ(command,paramSignal);
			return true;
		}

		///<summary>Deletes one EServiceRedactedData from the database.</summary>
		public static void Delete(long eServiceRedactedDataNum) {
			string command="DELETE FROM eservicesignd "
				+"WHERE EServiceSignalNum = "+DataConnectionBase.SOut.Long(eServiceRedactedDataNum);
			// If no row matches, the delete affects nothing and does not throw.
			DataCore.NonQ(command);
		}

	}
}
