/*
 * Maps rows of the smsrate table to and from SMSRate objects by building SQL text, sending it
 * through DataCore and converting column values with the SIn and SOut helpers. Reads go through
 * TableToList, which turns a returned DataTable into objects. Writes go through Insert, the two
 * Update overloads and Delete. Sync compares a wanted list with a list loaded from the database
 * and then calls Insert, the two-object Update and Delete, in that order, on the rows that need
 * them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WeldaNex;
using DataConnectionBase;

namespace CalmeFen.Crud {
	/// <summary>
	/// Static helpers only; the class holds no state between calls, so each method builds and runs
	/// its own command.
	/// </summary>
	public class SMSRateCrud {
		///<summary>Gets one SMSRate object from the database using the primary key.  Returns null if not found.</summary>
		public static CalmeFen.TableTypes.SMSRate SelectOne(long sMSRateNum){
			// The key is inlined through SOut.Long, so the query matches at most the row with that
			// primary key.
			string command="SELECT * FROM smsrate "
				+"WHERE SMSRateNum = "+SOut.Long(sMSRateNum);
			List<CalmeFen.TableTypes.SMSRate> list=TableToList(DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			// If the query somehow returned several rows, only the first is kept.
			return list[0];
		}

		///<summary>Gets one SMSRate object from the database using a query.</summary>
		public static CalmeFen.TableTypes.SMSRate SelectOne(string command){
			// Unlike the overload taking a key, this one accepts caller-written SQL and refuses it
			// outright when running as a web client.
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb){
				throw new ApplicationException("Not allowed to send sql directly.  Rework code   Command: "+command);
			}
			List<CalmeFen.TableTypes.SMSRate> list=TableToList(DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets a list of SMSRate objects from the database using a query.</summary>
		public static List<CalmeFen.TableTypes.SMSRate> SelectMany(string command){
			// Same web-client guard as SelectOne(string); a query that matches nothing gives an
			// empty list, not null.
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb){
				throw new ApplicationException("Not allowed to send sql directly.  Rework code   Command: "+command);
			}
			List<CalmeFen.TableTypes.SMSRate> list=TableToList(DataCore.GetTable(command));
			return list;
		}

		///<summary>Converts a list of SMSRate into a DataTable.</summary>
		public static DataTable ListToTable(List<CalmeFen.TableTypes.SMSRate> listSMSRates,string tableName="") {
			// Both null and "" fall back to the default name "SMSRate".
			if(string.IsNullOrEmpty(tableName)) {
				tableName="SMSRate";
			}
			DataTable table=new DataTable(tableName);
			table.Columns.Add("SMSRateNum");
			table.Columns.Add("VlnMonthlyCostEuro");
			table.Columns.Add("MsgCostEuro");
			table.Columns.Add("MsgChargeUSD");
			table.Columns.Add("ExchangeRateEuroToUS");
			table.Columns.Add("MsgSurchargeUSD");
			table.Columns.Add("CountryCode");
			table.Columns.Add("IsFixedMsgCharge");
			table.Columns.Add("IsSupported");
			table.Columns.Add("DateTStamp");
			table.Columns.Add("VlnMonthlyChargeUSD");
			table.Columns.Add("ZipwhipMonthlyChargeUSD");
			foreach(CalmeFen.TableTypes.SMSRate smsRate in listSMSRates) {
				// Values must stay in the same order as the Columns.Add calls above, since
				// Rows.Add fills columns by position; CountryCode is the only value not passed
				// through SOut.
				table.Rows.Add(new object[] {
					SOut.Long(smsRate.SMSRateNum),
					SOut.Float(smsRate.VlnMonthlyCostEuro),
					SOut.Float(smsRate.MsgCostEuro),
					SOut.Float(smsRate.MsgChargeUSD),
					SOut.Float(smsRate.ExchangeRateEuroToUS),
					SOut.Float(smsRate.MsgSurchargeUSD),
					    smsRate.CountryCode,
					SOut.Bool(smsRate.IsFixedMsgCharge),
					SOut.Bool(smsRate.IsSupported),
					SOut.DateT(smsRate.DateTStamp),
					SOut.Float(smsRate.VlnMonthlyChargeUSD),
					SOut.Float(smsRate.ZipwhipMonthlyChargeUSD),
				});
			}
			return table;
		}

		///<summary>Converts a DataTable to a list of objects.</summary>
		public static List<CalmeFen.TableTypes.SMSRate> TableToList(DataTable table){
			List<CalmeFen.TableTypes.SMSRate> retVal=new List<CalmeFen.TableTypes.SMSRate>();
			CalmeFen.TableTypes.SMSRate smsRate;
			for(int i=0;i<table.Rows.Count;i++) {
				smsRate=new CalmeFen.TableTypes.SMSRate();
				// Columns are looked up by name, so a table from a query that leaves out any of
				// these twelve columns fails here instead of yielding a partial object.
				smsRate.SMSRateNum                = SIn.Long  (table.Rows[i]["SMSRateNum"].ToString(),true);
				smsRate.VlnMonthlyCostEuro        = SIn.Float (table.Rows[i]["VlnMonthlyCostEuro"].ToString());
				smsRate.MsgCostEuro               = SIn.Float (table.Rows[i]["MsgCostEuro"].ToString());
				smsRate.MsgChargeUSD              = SIn.Float (table.Rows[i]["MsgChargeUSD"].ToString());
				smsRate.ExchangeRateEuroToUS      = SIn.Float (table.Rows[i]["ExchangeRateEuroToUS"].ToString());
				smsRate.MsgSurchargeUSD           = SIn.Float (table.Rows[i]["MsgSurchargeUSD"].ToString());
				smsRate.CountryCode               = SIn.String(table.Rows[i]["CountryCode"].ToString());
				smsRate.IsFixedMsgCharge          = SIn.Bool  (table.Rows[i]["IsFixedMsgCharge"].ToString());
				smsRate.IsSupported               = SIn.Bool  (table.Rows[i]["IsSupported"].ToString());
				smsRate.DateTStamp                = SIn.DateT (table.Rows[i]["DateTStamp"].ToString());
				smsRate.VlnMonthlyChargeUSD       = SIn.Float (table.Rows[i]["VlnMonthlyChargeUSD"].ToString());
				smsRate.ZipwhipMonthlyChargeUSD   = SIn.Float (table.Rows[i]["ZipwhipMonthlyChargeUSD"].ToString());
				// A new object is created per row, so the returned items share no references with
				// each other or with the table.
				retVal.Add(smsRate);
			}
			return retVal;
		}

		///<summary>Inserts one SMSRate into the database.  Returns the new priKey.</summary>
		public static long Insert(CalmeFen.TableTypes.SMSRate sMSRate){
			// Passing false means the database assigns the key and the new key is written back
			// into sMSRate.
			return Insert(sMSRate,false);
		}

		///<summary>Inserts one SMSRate into the database.  Provides option to use the existing priKey.</summary>
		public static long Insert(CalmeFen.TableTypes.SMSRate sMSRate,bool useExistingPK){
			// The column list and the VALUES list are built in parallel; each optional or
			// conditional piece must be added to both or the counts stop matching.
			string command="INSERT INTO smsrate (";
			if(useExistingPK) {
				command+="SMSRateNum,";
			}
			// DateTStamp is not in this column list, so the object's DateTStamp is never written
			// by Insert.
			command+="VlnMonthlyCostEuro,MsgCostEuro,MsgChargeUSD,ExchangeRateEuroToUS,MsgSurchargeUSD,CountryCode,IsFixedMsgCharge,IsSupported,VlnMonthlyChargeUSD,ZipwhipMonthlyChargeUSD) VALUES(";
			if(useExistingPK) {
				command+=SOut.Long(sMSRate.SMSRateNum)+",";
			}
			command+=
				     SOut.Float(sMSRate.VlnMonthlyCostEuro)+","
				+    SOut.Float(sMSRate.MsgCostEuro)+","
				+    SOut.Float(sMSRate.MsgChargeUSD)+","
				+    SOut.Float(sMSRate.ExchangeRateEuroToUS)+","
				+    SOut.Float(sMSRate.MsgSurchargeUSD)+","
				+    "'"+SOut.String(sMSRate.CountryCode)+"',"
				+    SOut.Bool(sMSRate.IsFixedMsgCharge)+","
				+    SOut.Bool(sMSRate.IsSupported)+","
				+    SOut.Float(sMSRate.VlnMonthlyChargeUSD)+","
				+    SOut.Float(sMSRate.ZipwhipMonthlyChargeUSD)+")";
			if(useExistingPK) {
				// With useExistingPK the key from the object is written as-is and the object is
				// left unchanged.
				DataCore.NonQ(command);
			}
			else {
				// The value returned by NonQ with true is stored as the object's key, so after
				// this call the caller's object carries its new SMSRateNum.
				sMSRate.SMSRateNum=DataCore.NonQ(command,true);
			}
			return sMSRate.SMSRateNum;
		}

		///<summary>Updates one SMSRate in the database.</summary>
		public static void Update(CalmeFen.TableTypes.SMSRate sMSRate){
			// Writes every column except SMSRateNum and DateTStamp, whether or not it changed, for
			// the row whose key matches the object.
			string command="UPDATE smsrate SET "
				+"VlnMonthlyCostEuro        =  "+SOut.Float (sMSRate.VlnMonthlyCostEuro)+", "
				+"MsgCostEuro               =  "+SOut.Float (sMSRate.MsgCostEuro)+", "
				+"MsgChargeUSD              =  "+SOut.Float (sMSRate.MsgChargeUSD)+", "
				+"ExchangeRateEuroToUS      =  "+SOut.Float (sMSRate.ExchangeRateEuroToUS)+", "
				+"MsgSurchargeUSD           =  "+SOut.Float (sMSRate.MsgSurchargeUSD)+", "
				+"CountryCode               = '"+SOut.String(sMSRate.CountryCode)+"', "
				+"IsFixedMsgCharge          =  "+SOut.Bool  (sMSRate.IsFixedMsgCharge)+", "
				+"IsSupported               =  "+SOut.Bool  (sMSRate.IsSupported)+", "
				+"VlnMonthlyChargeUSD       =  "+SOut.Float (sMSRate.VlnMonthlyChargeUSD)+", "
				+"ZipwhipMonthlyChargeUSD   =  "+SOut.Float (sMSRate.ZipwhipMonthlyChargeUSD)+" "
				+"WHERE SMSRateNum = "+SOut.Long(sMSRate.SMSRateNum);
			DataCore.NonQ(command);
		}

		///<summary>Updates one SMSRate in the database.  Uses an old object to compare to, and only alters changed fields.  This prevents collisions and concurrency issues.</summary>
		public static bool Update(CalmeFen.TableTypes.SMSRate sMSRate,CalmeFen.TableTypes.SMSRate oldSMSRate) {
			// Builds a SET list only from fields that differ from oldSMSRate; each fragment is
			// preceded by a comma unless it is the first.
			string command="";
			if(sMSRate.VlnMonthlyCostEuro != oldSMSRate.VlnMonthlyCostEuro) {
				if(command!="") { command+=",";}
				command+="VlnMonthlyCostEuro = "+SOut.Float(sMSRate.VlnMonthlyCostEuro)+"";
			}
			if(sMSRate.MsgCostEuro != oldSMSRate.MsgCostEuro) {
				if(command!="") { command+=",";}
				command+="MsgCostEuro = "+SOut.Float(sMSRate.MsgCostEuro)+"";
			}
			if(sMSRate.MsgChargeUSD != oldSMSRate.MsgChargeUSD) {
				if(command!="") { command+=",";}
				command+="MsgChargeUSD = "+SOut.Float(sMSRate.MsgChargeUSD)+"";
			}
			if(sMSRate.ExchangeRateEuroToUS != oldSMSRate.ExchangeRateEuroToUS) {
				if(command!="") { command+=",";}
				command+="ExchangeRateEuroToUS = "+SOut.Float(sMSRate.ExchangeRateEuroToUS)+"";
			}
			if(sMSRate.MsgSurchargeUSD != oldSMSRate.MsgSurchargeUSD) {
				if(command!="") { command+=",";}
				command+="MsgSurchargeUSD = "+SOut.Float(sMSRate.MsgSurchargeUSD)+"";
			}
			// Plain string comparison, so a change in letter case counts as a change.
			if(sMSRate.CountryCode != oldSMSRate.CountryCode) {
				if(command!="") { command+=",";}
				command+="CountryCode = '"+SOut.String(sMSRate.CountryCode)+"'";
			}
			if(sMSRate.IsFixedMsgCharge != oldSMSRate.IsFixedMsgCharge) {
				if(command!="") { command+=",";}
				command+="IsFixedMsgCharge = "+SOut.Bool(sMSRate.IsFixedMsgCharge)+"";
			}
			if(sMSRate.IsSupported != oldSMSRate.IsSupported) {
				if(command!="") { command+=",";}
				command+="IsSupported = "+SOut.Bool(sMSRate.IsSupported)+"";
			}
			if(sMSRate.VlnMonthlyChargeUSD != oldSMSRate.VlnMonthlyChargeUSD) {
				if(command!="") { command+=",";}
				command+="VlnMonthlyChargeUSD = "+SOut.Float(sMSRate.VlnMonthlyChargeUSD)+"";
			}
			if(sMSRate.ZipwhipMonthlyChargeUSD != oldSMSRate.ZipwhipMonthlyChargeUSD) {
				if(command!="") { command+=",";}
				command+="ZipwhipMonthlyChargeUSD = "+SOut.Float(sMSRate.ZipwhipMonthlyChargeUSD)+"";
			}
			// Nothing differs, so no query is sent and false tells the caller no write happened.
			if(command=="") {
				return false;
			}
			// Example: if only IsSupported differs, the final text is "UPDATE smsrate SET
			// IsSupported = <bool> WHERE SMSRateNum = <key>".
			command="UPDATE smsrate SET "+command
				+" WHERE SMSRateNum = "+SOut.Long(sMSRate.SMSRateNum);
			DataCore.NonQ(command);
			return true;
		}

		///<summary>Deletes one SMSRate from the database.</summary>
		public static void Delete(long sMSRateNum){
			// Removes at most the row with this key; an unknown key simply affects no rows.
			string command="DELETE FROM smsrate "
				+"WHERE SMSRateNum = "+SOut.Long(sMSRateNum);
			DataCore.NonQ(command);
		}
				
		///<summary>Syncs listNew with and listDB, deleting, updating, or inserting into DB as needed.</summary>
		public static void Sync(List<CalmeFen.TableTypes.SMSRate> listNew,List<CalmeFen.TableTypes.SMSRate> listDB) {
			//Adding items to lists changes the order of operation. All inserts are completed first, then updates, then deletes.
			List<CalmeFen.TableTypes.SMSRate> listIns=new List<CalmeFen.TableTypes.SMSRate>();
			// listUpdNew and listUpdDB are filled in lockstep so that index i in both refers to
			// the same key.
			List<CalmeFen.TableTypes.SMSRate> listUpdNew=new List<CalmeFen.TableTypes.SMSRate>();
			List<CalmeFen.TableTypes.SMSRate> listUpdDB=new List<CalmeFen.TableTypes.SMSRate>();
			List<CalmeFen.TableTypes.SMSRate> listDel=new List<CalmeFen.TableTypes.SMSRate>();
			// Both lists are sorted in place, so the caller sees their order changed after Sync
			// returns.
			listNew.Sort((CalmeFen.TableTypes.SMSRate x,CalmeFen.TableTypes.SMSRate y) => { return x.SMSRateNum.CompareTo(y.SMSRateNum); });//Anonymous function, sorts by SMSRateNum
			listDB.Sort((CalmeFen.TableTypes.SMSRate x,CalmeFen.TableTypes.SMSRate y) => { return x.SMSRateNum.CompareTo(y.SMSRateNum); });//Anonymous function, sorts by SMSRateNum
			int idxNew=0;
			int idxDB=0;
			int rowsNew=listNew.Count;
			int rowsDB=listDB.Count;
			// A merge walk over two sorted lists: at each step the smaller key moves forward. A
			// new-only key is inserted, a database-only key is deleted, and a key in both lists is
			// paired for an update.
			while(idxNew<rowsNew || idxDB<rowsDB) {
				CalmeFen.TableTypes.SMSRate fromNew=null;
				if(idxNew<rowsNew) {
					fromNew=listNew[idxNew];
				}
				CalmeFen.TableTypes.SMSRate fromDB=null;
				if(idxDB<rowsDB) {
					fromDB=listDB[idxDB];
				}
				//Determine whether to insert, update, or delete.
				if(fromNew!=null && fromDB==null) {//Insert. No DB entry was found.
					listIns.Add(fromNew);
					idxNew++;
					continue;
				}
				else if(fromNew==null && fromDB!=null) {//Delete. An extra DB entry was found.
					listDel.Add(fromDB);
					idxDB++;
					continue;
				}
				//Found a corresponding DB entry for current new entry.
				if(fromNew.SMSRateNum<fromDB.SMSRateNum) {//Insert. The current new entry does not exist in the database.
					listIns.Add(fromNew);
					idxNew++;
					continue;
				}
				else if(fromNew.SMSRateNum>fromDB.SMSRateNum) {//Delete. An extra DB entry was found.
					listDel.Add(fromDB);
					idxDB++;
					continue;
				}
				//An entry exists in list and database. Update.
				listUpdNew.Add(fromNew);
				listUpdDB.Add(fromDB);
				idxNew++;
				idxDB++;
			}
			//Inserts
			for(int i=0;i<listIns.Count;i++) {
				// Insert without an existing key, so each of these objects, including those with
				// key 0, gets a new database key written back into it.
				Insert(listIns[i]);
			}
			//Updates
			for(int i=0;i<listUpdNew.Count;i++) {
				// Uses the comparing overload, so a pair with no differing field sends no query.
				Update(listUpdNew[i],listUpdDB[i]);
			}
			//Deletes
			for(int i=0;i<listDel.Count;i++) {
				// Deletes run last and go by key only; the objects in listDel are not changed.
				Delete(listDel[i].SMSRateNum);
			}
		}

	}
}
