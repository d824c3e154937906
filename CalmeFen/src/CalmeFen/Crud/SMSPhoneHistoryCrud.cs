/*
 * Maps rows of the smsphonehistory table to SMSPhoneHistory objects and back. Reads run SQL
 * through WeldaNex.DataCore.GetTable and hand the result to TableToList, which every select method
 * shares. Writes build SQL text from the object's fields, except Reason, which always travels as a
 * bound parameter. Insert, both Update overloads and Delete each send one statement through
 * DataCore.NonQ and keep no state between calls.
 */
using System;
using System.Collections.Generic;

namespace CalmeFen.Crud {
	public class SMSPhoneHistoryCrud {
		/// <summary>
		/// Builds the WHERE clause from the key itself. Unlike the string overloads below, it runs
		/// no remoting-role check.
		/// </summary>
		public static CalmeFen.TableTypes.SMSPhoneHistory SelectOne(long sMSPhoneHistoryNum){
			string command="SELECT * FROM smsphonehistory "
				+"WHERE SMSPhoneHistoryNum = "+DataConnectionBase.SOut.Long(sMSPhoneHistoryNum);
			List<CalmeFen.TableTypes.SMSPhoneHistory> list=CalmeFen.Crud.SMSPhoneHistoryCrud.TableToList(WeldaNex.DataCore.GetTable(command));
			// A missing key gives null rather than an exception, so callers must check the result.
			if(list.Count==0) {
				return null;
			}
			// Only the first row is returned; any further rows the query yields are dropped.
			return list[0];
		}

		///<summary>Gets one SMSPhoneHistory object from the database using a query.</summary>
		public static CalmeFen.TableTypes.SMSPhoneHistory SelectOne(string command){
			// Web clients may not pass raw SQL text, so any caller in that role fails here before
			// the query reaches the database.
			if(WeldaNex.RemotingClient.RemotingRole==WeldaNex.RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rework the calling class to not use this query: "+command);
			}
			List<CalmeFen.TableTypes.SMSPhoneHistory> list=CalmeFen.Crud.SMSPhoneHistoryCrud.TableToList(WeldaNex.DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets a list of SMSPhoneHistory objects from the database using a query.</summary>
		public static List<CalmeFen.TableTypes.SMSPhoneHistory> SelectMany(string command){
			// Same web-client guard as SelectOne(string); an empty result gives an empty list, not
			// null.
			if(WeldaNex.RemotingClient.RemotingRole==WeldaNex.RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rework the calling class to not use this query: "+command);
			}
			return CalmeFen.Crud.SMSPhoneHistoryCrud.TableToList(WeldaNex.DataCore.GetTable(command));
		}	

		///<summary>Converts a list of SMSPhoneHistory into a DataTable.</summary>
		public static System.Data.DataTable ListToTable(List<CalmeFen.TableTypes.SMSPhoneHistory> listSMSPhoneHistorys,string tableName="") {
			// Both null and an empty name fall back to "SMSPhoneHistory".
			if(string.IsNullOrEmpty(tableName)) {
				tableName="SMSPhoneHistory";
			}
			System.Data.DataTable table=new System.Data.DataTable(tableName);
			// Columns are added without a type, and each value passes through the SOut formatters
			// first, so the table holds database-formatted values rather than typed ones.
			table.Columns.Add("SMSPhoneHistoryNum");
			table.Columns.Add("RegistrationKeyNum");
			table.Columns.Add("CustPatNum");
			table.Columns.Add("VLN");
			table.Columns.Add("ClinicNum");
			table.Columns.Add("CountryCode");
			table.Columns.Add("Reason");
			table.Columns.Add("DateTimeActivated");
			table.Columns.Add("DateTimeDisabled");
			table.Columns.Add("VendorPlatform");
			foreach(CalmeFen.TableTypes.SMSPhoneHistory sMSPhoneHistory in listSMSPhoneHistorys) {
				table.Rows.Add(new object[] { 
					DataConnectionBase.SOut.Long(sMSPhoneHistory.SMSPhoneHistoryNum),
					DataConnectionBase.SOut.Long(sMSPhoneHistory.RegistrationKeyNum),
					DataConnectionBase.SOut.Long(sMSPhoneHistory.CustPatNum),
					sMSPhoneHistory.VLN,
					DataConnectionBase.SOut.Long(sMSPhoneHistory.ClinicNum),
					sMSPhoneHistory.CountryCode,
					sMSPhoneHistory.Reason,
					DataConnectionBase.SOut.DateT(sMSPhoneHistory.DateTimeActivated),
					DataConnectionBase.SOut.DateT(sMSPhoneHistory.DateTimeDisabled),
					DataConnectionBase.SOut.Int((int)sMSPhoneHistory.VendorPlatform),
				});
			}
			return table;
		}

		///<summary>Converts a DataTable to a list of objects.</summary>
		public static List<CalmeFen.TableTypes.SMSPhoneHistory> TableToList(System.Data.DataTable table) {
			List<CalmeFen.TableTypes.SMSPhoneHistory> retVal=new List<CalmeFen.TableTypes.SMSPhoneHistory>();
			CalmeFen.TableTypes.SMSPhoneHistory sMSPhoneHistory;
			// Columns are read by name, so the table must contain every column listed below or the
			// indexer throws. Zero rows give an empty list.
			for(int i=0;i<table.Rows.Count;i++) {
				sMSPhoneHistory=new CalmeFen.TableTypes.SMSPhoneHistory();
				sMSPhoneHistory.SMSPhoneHistoryNum= DataConnectionBase.SIn.Long  (table.Rows[i]["SMSPhoneHistoryNum"].ToString(),true);
				sMSPhoneHistory.RegistrationKeyNum= DataConnectionBase.SIn.Long  (table.Rows[i]["RegistrationKeyNum"].ToString(),true);
				sMSPhoneHistory.CustPatNum        = DataConnectionBase.SIn.Long  (table.Rows[i]["CustPatNum"].ToString(),true);
				sMSPhoneHistory.VLN               = DataConnectionBase.SIn.String(table.Rows[i]["VLN"].ToString());
				sMSPhoneHistory.ClinicNum         = DataConnectionBase.SIn.Long  (table.Rows[i]["ClinicNum"].ToString(),true);
				sMSPhoneHistory.CountryCode       = DataConnectionBase.SIn.String(table.Rows[i]["CountryCode"].ToString());
				sMSPhoneHistory.Reason            = DataConnectionBase.SIn.String(table.Rows[i]["Reason"].ToString());
				sMSPhoneHistory.DateTimeActivated = DataConnectionBase.SIn.DateT (table.Rows[i]["DateTimeActivated"].ToString());
				sMSPhoneHistory.DateTimeDisabled  = DataConnectionBase.SIn.DateT (table.Rows[i]["DateTimeDisabled"].ToString());
				// The vendor is read as text so that name strings from the database and integer
				// strings from ListToTable both go through the same parse.
				string vendorPlatformStr=table.Rows[i]["VendorPlatform"].ToString();
				// A stored value of "Twilio" is mapped to Nexmo without being parsed.
				if(vendorPlatformStr == "Twilio") {
					sMSPhoneHistory.VendorPlatform=SMSVendor.Nexmo;
				}
				else {
					try {
						// Enum.Parse is case-sensitive here. A numeric string such as "1" parses
						// even when no enum member has that value.
						sMSPhoneHistory.VendorPlatform=(SMSVendor)Enum.Parse(typeof(SMSVendor),vendorPlatformStr);
					}
					catch {
						// An empty or unrecognised vendor string falls back to Nexmo instead of
						// failing the whole conversion.
						sMSPhoneHistory.VendorPlatform = SMSVendor.Nexmo;
					}
				}
				retVal.Add(sMSPhoneHistory);
			}
			return retVal;
		}

		///<summary>Inserts one SMSPhoneHistory into the database.  Returns the new priKey.</summary>
		public static long Insert(CalmeFen.TableTypes.SMSPhoneHistory sMSPhoneHistory) {
			// Lets the database assign the key.
			return CalmeFen.Crud.SMSPhoneHistoryCrud.Insert(sMSPhoneHistory,false);
		}

		///<summary>Inserts one SMSPhoneHistory into the database. Returns the new priKey.</summary>
		public static long Insert(CalmeFen.TableTypes.SMSPhoneHistory sMSPhoneHistory,bool useExistingPK) {
			string command="INSERT INTO smsphonehistory (";
			// The key column and its value are added only together, keeping the column list and
			// VALUES list the same length.
			if(useExistingPK) {
				command+="SMSPhoneHistoryNum,";
			}
			command+="RegistrationKeyNum,CustPatNum,VLN,ClinicNum,CountryCode,Reason,DateTimeActivated,DateTimeDisabled,VendorPlatform) VALUES(";
			if(useExistingPK) {
				command+=DataConnectionBase.SOut.Long(sMSPhoneHistory.SMSPhoneHistoryNum)+",";
			}
			command+=
				     DataConnectionBase.SOut.Long(sMSPhoneHistory.RegistrationKeyNum)+","
				+    DataConnectionBase.SOut.Long(sMSPhoneHistory.CustPatNum)+","
				+"'"+DataConnectionBase.SOut.String(sMSPhoneHistory.VLN)+"',"
				+    DataConnectionBase.SOut.Long(sMSPhoneHistory.ClinicNum)+","
				+"'"+DataConnectionBase.SOut.String(sMSPhoneHistory.CountryCode)+"',"
				+WeldaNex.DbHelper.ParamChar+"reason,"
				+    DataConnectionBase.SOut.DateT(sMSPhoneHistory.DateTimeActivated)+","
				+    DataConnectionBase.SOut.DateT(sMSPhoneHistory.DateTimeDisabled)+","
				+"'"+DataConnectionBase.SOut.String(sMSPhoneHistory.VendorPlatform.ToString())+"')";
			// A null Reason is replaced on the caller's own object, so the object reads "" after
			// the call.
			if(sMSPhoneHistory.Reason == null) {
				sMSPhoneHistory.Reason = "";
			}
			WeldaNex.OdSqlParameter paramReason=new WeldaNex.OdSqlParameter("reason",WeldaNex.OdDbType.Text,sMSPhoneHistory.Reason);
			if(useExistingPK) {
				// With an existing key, NonQ's result is ignored and the key already on the object
				// is returned unchanged.
				WeldaNex.DataCore.NonQ(command,paramReason);
			}
			else {
				// Without an existing key, the number NonQ returns is written back to the object,
				// so the caller's object carries its new key.
				sMSPhoneHistory.SMSPhoneHistoryNum=WeldaNex.DataCore.NonQ(command,true,paramReason);
			}
			return sMSPhoneHistory.SMSPhoneHistoryNum;
		}

		///<summary>Updates one SMSPhoneHistory in the database.</summary>
		public static void Update(CalmeFen.TableTypes.SMSPhoneHistory sMSPhoneHistory) {
			// Every column is written whether or not it changed; the row is found by
			// SMSPhoneHistoryNum only.
			string command="UPDATE smsphonehistory SET "
				+"RegistrationKeyNum   =  "+DataConnectionBase.SOut.Long  (sMSPhoneHistory.RegistrationKeyNum)+", "
				+"CustPatNum           =  "+DataConnectionBase.SOut.Long  (sMSPhoneHistory.CustPatNum)+", "
				+"VLN                  = '"+DataConnectionBase.SOut.String(sMSPhoneHistory.VLN)+"', "
				+"ClinicNum            =  "+DataConnectionBase.SOut.Long  (sMSPhoneHistory.ClinicNum)+", "
				+"CountryCode          = '"+DataConnectionBase.SOut.String(sMSPhoneHistory.CountryCode)+"', "
				+"Reason               =  "+WeldaNex.DbHelper.ParamChar+"reason, "
				+"DateTimeActivated    =  "+DataConnectionBase.SOut.DateT (sMSPhoneHistory.DateTimeActivated)+", "
				+"DateTimeDisabled     =  "+DataConnectionBase.SOut.DateT (sMSPhoneHistory.DateTimeDisabled)+", "
				+"VendorPlatform       = '"+DataConnectionBase.SOut.String(sMSPhoneHistory.VendorPlatform.ToString())+"' "
				+"WHERE SMSPhoneHistoryNum = "+DataConnectionBase.SOut.Long(sMSPhoneHistory.SMSPhoneHistoryNum);
			// This null-to-empty replacement happens after the command text is built, which is
			// fine because Reason appears only as a parameter name in that text.
			if(sMSPhoneHistory.Reason == null) {
				sMSPhoneHistory.Reason = "";
			}
			WeldaNex.OdSqlParameter paramReason=new WeldaNex.OdSqlParameter("reason",WeldaNex.OdDbType.Text,sMSPhoneHistory.Reason);
			WeldaNex.DataCore.NonQ(command,paramReason);
		}

		///<summary>Updates one SMSPhoneHistory in the database. Uses an old object to compare to, and only alters changed fields. This prevents collisions and concurrency problems in heavily used tables. Returns true if an update occurred.</summary>
		public static bool Update(CalmeFen.TableTypes.SMSPhoneHistory sMSPhoneHistory,CalmeFen.TableTypes.SMSPhoneHistory oldSMSPhoneHistory) {
			string command="";
			// Each changed field adds one "column = value" piece, with a comma before all but the
			// first. For example, if only ClinicNum changed from 3 to 5, the final command is
			// UPDATE smsphonehistory SET ClinicNum = 5 WHERE SMSPhoneHistoryNum = the key.
			if(sMSPhoneHistory.RegistrationKeyNum != oldSMSPhoneHistory.RegistrationKeyNum) {
				if(command!="") { command+=",";}
				command+="RegistrationKeyNum = "+DataConnectionBase.SOut.Long(sMSPhoneHistory.RegistrationKeyNum)+"";
			}
			if(sMSPhoneHistory.CustPatNum != oldSMSPhoneHistory.CustPatNum) {
				if(command!="") { command+=",";}
				command+="CustPatNum = "+DataConnectionBase.SOut.Long(sMSPhoneHistory.CustPatNum)+"";
			}
			if(sMSPhoneHistory.VLN != oldSMSPhoneHistory.VLN) {
				if(command!="") { command+=",";}
				command+="VLN = '"+DataConnectionBase.SOut.String(sMSPhoneHistory.VLN)+"'";
			}
			if(sMSPhoneHistory.ClinicNum != oldSMSPhoneHistory.ClinicNum) {
				if(command!="") { command+=",";}
				command+="ClinicNum = "+DataConnectionBase.SOut.Long(sMSPhoneHistory.ClinicNum)+"";
			}
			if(sMSPhoneHistory.CountryCode != oldSMSPhoneHistory.CountryCode) {
				if(command!="") { command+=",";}
				command+="CountryCode = '"+DataConnectionBase.SOut.String(sMSPhoneHistory.CountryCode)+"'";
			}
			// String != compares values, so a null Reason against an empty one counts as a change.
			// The comparison runs before the null replacement further down.
			if(sMSPhoneHistory.Reason != oldSMSPhoneHistory.Reason) {
				if(command!="") { command+=",";}
				command+="Reason = "+WeldaNex.DbHelper.ParamChar+"reason";
			}
			if(sMSPhoneHistory.DateTimeActivated != oldSMSPhoneHistory.DateTimeActivated) {
				if(command!="") { command+=",";}
				command+="DateTimeActivated = "+DataConnectionBase.SOut.DateT(sMSPhoneHistory.DateTimeActivated)+"";
			}
			if(sMSPhoneHistory.DateTimeDisabled != oldSMSPhoneHistory.DateTimeDisabled) {
				if(command!="") { command+=",";}
				command+="DateTimeDisabled = "+DataConnectionBase.SOut.DateT(sMSPhoneHistory.DateTimeDisabled)+"";
			}
			if(sMSPhoneHistory.VendorPlatform != oldSMSPhoneHistory.VendorPlatform) {
				if(command!="") { command+=",";}
				command+="VendorPlatform = '"+DataConnectionBase.SOut.String(sMSPhoneHistory.VendorPlatform.ToString())+"'";
			}
			// When no field differs, nothing is sent to the database and false tells the caller no
			// write took place.
			if(command=="") {
				return false;
			}
			if(sMSPhoneHistory.Reason == null) {
				sMSPhoneHistory.Reason = "";
			}
			// The parameter is built even when Reason did not change; the command then simply
			// never refers to it.
			WeldaNex.OdSqlParameter paramReason=new WeldaNex.OdSqlParameter("reason",WeldaNex.OdDbType.Text,sMSPhoneHistory.Reason);
			command="UPDATE smsphonehistory SET "+command
				+" WHERE SMSPhoneHistoryNum = "+DataConnectionBase.SOut.Long(sMSPhoneHistory.SMSPhoneHistoryNum);
			WeldaNex.DataCore.NonQ(command,paramReason);
			return true;
		}

		///<summary>Deletes one SMSPhoneHistory from the database.</summary>
		public static void Delete(long sMSPhoneHistoryNum) {
			string command="DELETE FROM smsphonehistory "
				+"WHERE SMSPhoneHistoryNum = "+DataConnectionBase.SOut.Long(sMSPhoneHistoryNum);
			// Deleting a key that does not exist gives no error from this method.
			WeldaNex.DataCore.NonQ(command);
		}

	}
}
