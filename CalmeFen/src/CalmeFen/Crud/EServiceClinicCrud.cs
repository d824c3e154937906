using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using DataConnectionBase;
using CalmeFen.TableTypes;
using WeldaNex;

namespace CalmeFen.Crud {
	public class EServiceClinicCrud {
		public EServiceClinicCrud() {
		}

		#region MethodsCore
		///<summary></summary>
		public static EServiceClinic SelectOne(long eServiceClinicNum){
			// Returns null when no row has this key.
			string command="SELECT * FROM eserviceclinic "
				+"WHERE EServiceClinicNum = "+SOut.Long(eServiceClinicNum);
			List<EServiceClinic> list=TableToList(DataCore.GetTable(command));
			if(list.Count==0){
				return null;
			}
			return list[0];
		}

		///<summary></summary>
		public static EServiceClinic SelectOne(string command){
			// Raw SQL is refused when running as the web server role. Callers in that role must
			// use the key-based overload instead.
			if(RemotingClient.RemotingRole==RemotingRole.ServerWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query: "+command);
			}
			List<EServiceClinic> list=TableToList(DataCore.GetTable(command));
			if(list.Count==0){
				return null;
			}
			return list[0];
		}

		///<summary></summary>
		public static List<EServiceClinic> SelectMany(string command){
			if(RemotingClient.RemotingRole==RemotingRole.ServerWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query: "+command);
			}
			return TableToList(DataCore.GetTable(command));
		}

		///<summary></summary>
		public static DataTable ListToTable(List<EServiceClinic> listEServiceClinics,string tableName="") {
			if(string.IsNullOrEmpty(tableName)) {
				tableName="EServiceClinic";
			}
			DataTable table=new DataTable(tableName);
			// Column names match the table's column names, so TableToList can read a table built
			// here.
			table.Columns.Add("EServiceClinicNum");
			table.Columns.Add("CustPatNum");
			table.Columns.Add("RegistrationKeyNum");
			table.Columns.Add("ClinicNum");
			table.Columns.Add("ClinicTitle");
			table.Columns.Add("IsHidden");
			table.Columns.Add("ItemOrder");
			foreach(EServiceClinic eServiceClinic in listEServiceClinics) {
				// Values are converted with the same SOut helpers used to build SQL. ClinicTitle
				// is passed through unchanged.
				table.Rows.Add(new object[] {
					SOut.Long  (eServiceClinic.EServiceClinicNum),
					SOut.Long  (eServiceClinic.CustPatNum),
					SOut.Long  (eServiceClinic.RegistrationKeyNum),
					SOut.Long  (eServiceClinic.ClinicNum),
					            eServiceClinic.ClinicTitle,
					SOut.Bool  (eServiceClinic.IsHidden),
					SOut.Int   (eServiceClinic.ItemOrder),
				});
			}
			return table;
		}

		///<summary></summary>
		public static List<EServiceClinic> TableToList(DataTable table){
			List<EServiceClinic> retVal=new List<EServiceClinic>();
			EServiceClinic eServiceClinic;
			for(int i=0;i<table.Rows.Count;i++) {
				eServiceClinic=new EServiceClinic();
				eServiceClinic.EServiceClinicNum = SIn.Long(table.Rows[i]["EServiceClinicNum"].ToString(),true);
				eServiceClinic.CustPatNum        = SIn.Long(table.Rows[i]["CustPatNum"].ToString(),true);
				eServiceClinic.RegistrationKeyNum= SIn.Long(table.Rows[i]["RegistrationKeyNum"].ToString(),true);
				eServiceClinic.ClinicNum         = SIn.Long(table.Rows[i]["ClinicNum"].ToString(),true);
				eServiceClinic.ClinicTitle       = SIn.String(table.Rows[i]["ClinicTitle"].ToString());
				eServiceClinic.IsHidden          = SIn.Bool(table.Rows[i]["IsHidden"].ToString());
				// The long and int columns are parsed with the second argument true. ClinicTitle
				// and IsHidden are parsed without it.
				eServiceClinic.ItemOrder         = SIn.Int(table.Rows[i]["ItemOrder"].ToString(),true);
				retVal.Add(eServiceClinic);
			}
			return retVal;
		}

		///<summary>Inserts one EServiceClinic into the database.  Returns the new priKey.</summary>
		public static long Insert(EServiceClinic eServiceClinic){
			return Insert(eServiceClinic,false);
		}
		
		///<summary>Inserts one EServiceClinic into the database.  Provides option to use the existing priKey.</summary>
		public static long Insert(EServiceClinic eServiceClinic,bool useExistingPK){
			string command="INSERT INTO eserviceclinic (";
			if(useExistingPK) {
				command+="EServiceClinicNum,";
			}
			command+="CustPatNum,RegistrationKeyNum,ClinicNum,ClinicTitle,IsHidden,ItemOrder) VALUES(";
			if(useExistingPK) {
				command+=SOut.Long(eServiceClinic.EServiceClinicNum)+",";
			}
			command+=
				 SOut.Long  (eServiceClinic.CustPatNum)+","
				+SOut.Long  (eServiceClinic.RegistrationKeyNum)+","
				+SOut.Long  (eServiceClinic.ClinicNum)+","
				+DbHelper.ParamChar+"paramClinicTitle,"
				+SOut.Bool  (eServiceClinic.IsHidden)+","
				+SOut.Int   (eServiceClinic.ItemOrder)+")";
			// ClinicTitle goes in as a text parameter, not as concatenated SQL. A null title is
			// replaced with an empty string on the caller's object before it is sent.
			if(eServiceClinic.ClinicTitle==null) { eServiceClinic.ClinicTitle=""; }
			OdSqlParameter param=new OdSqlParameter("paramClinicTitle",OdDbType.Text,eServiceClinic.ClinicTitle);
			if(useExistingPK){ 
				DataCore.NonQ(command,param);
			}
			else {//assume Auto Increment (MySQL, not Oracle).
				// Without useExistingPK the key comes from the database, is written back onto the
				// object, and is returned.
				eServiceClinic.EServiceClinicNum=DataCore.NonQ(command,true,param);
			}
			return eServiceClinic.EServiceClinicNum;
		}

		///<summary>Updates one EServiceClinic in the database.</summary>
		public static void Update(EServiceClinic eServiceClinic){
			string command="UPDATE eserviceclinic SET "
				+"CustPatNum        =  "+SOut.Long  (eServiceClinic.CustPatNum)+", "
				+"RegistrationKeyNum=  "+SOut.Long  (eServiceClinic.RegistrationKeyNum)+", "
				+"ClinicNum         =  "+SOut.Long  (eServiceClinic.ClinicNum)+", "
				+"ClinicTitle       =  "+DbHelper.ParamChar+"paramClinicTitle, "
				+"IsHidden          =  "+SOut.Bool  (eServiceClinic.IsHidden)+", "
				+"ItemOrder         =  "+SOut.Int   (eServiceClinic.ItemOrder)+" "
				+"WHERE EServiceClinicNum = "+SOut.Long(eServiceClinic.EServiceClinicNum);
			if(eServiceClinic.ClinicTitle==null) { eServiceClinic.ClinicTitle=""; }
			OdSqlParameter param=new OdSqlParameter("paramClinicTitle",OdDbType.Text,eServiceClinic.ClinicTitle);
			DataCore.NonQ(command,param);
		}

		///<summary>Updates one EServiceClinic in the database.  Uses an old object to compare to, and only alters changed fields.  This prevents collisions and concurrency violations in some cases.  Returns true if an update occurred.</summary>
		public static bool Update(EServiceClinic eServiceClinic,EServiceClinic oldEServiceClinic){
			string command="";
			if(eServiceClinic.CustPatNum != oldEServiceClinic.CustPatNum) {
				if(command!=""){ command+=",";}
				command+="CustPatNum = "+SOut.Long(eServiceClinic.CustPatNum)+"";
			}
			if(eServiceClinic.RegistrationKeyNum != oldEServiceClinic.RegistrationKeyNum) {
				if(command!=""){ command+=",";}
				command+="RegistrationKeyNum = "+SOut.Long(eServiceClinic.RegistrationKeyNum)+"";
			}
			if(eServiceClinic.ClinicNum != oldEServiceClinic.ClinicNum) {
				if(command!=""){ command+=",";}
				command+="ClinicNum = "+SOut.Long(eServiceClinic.ClinicNum)+"";
			}
			// ClinicTitle is compared as a string by value. A null title and an empty title count
			// as different here, so that pair produces an update.
			if(eServiceClinic.ClinicTitle != oldEServiceClinic.ClinicTitle) {
				if(command!=""){ command+=",";}
				command+="ClinicTitle = "+DbHelper.ParamChar+"paramClinicTitle";
			}
			if(eServiceClinic.IsHidden != oldEServiceClinic.IsHidden) {
				if(command!=""){ command+=",";}
				command+="IsHidden = "+SOut.Bool(eServiceClinic.IsHidden)+"";
			}
			if(eServiceClinic.ItemOrder != oldEServiceClinic.ItemOrder) {
				if(command!=""){ command+=",";}
				command+="ItemOrder = "+SOut.Int(eServiceClinic.ItemOrder)+"";
			}
			// If no field differs, no statement is sent and the caller is told nothing changed.
			if(command==""){
				return false;
			}
			// The parameter is always created, but the statement only references it when
			// ClinicTitle changed. Null is stored as an empty string, and the caller's object is
			// modified to match.
			if(eServiceClinic.ClinicTitle==null) { eServiceClinic.ClinicTitle=""; }
			OdSqlParameter param=new OdSqlParameter("paramClinicTitle",OdDbType.Text,eServiceClinic.ClinicTitle);
			command="UPDATE eserviceclinic SET "+command
				+" WHERE EServiceClinicNum = "+SOut.Long(eServiceClinic.EServiceClinicNum);
			DataCore.NonQ(command,param);
			return true;
		}

		///<summary>Deletes one EServiceClinic from the database.</summary>
		public static void Delete(long eServiceClinicNum){
			string command="DELETE FROM eserviceclinic "
				+"WHERE EServiceClinicNum = "+SOut.Long(eServiceClinicNum);
			DataCore.NonQ(command);
		}
		#endregion

		#region Misc Methods
		//Lists as function input.
		///<summary>Inserts, updates, or deletes database rows to match supplied list.</summary>
		public static void Sync(List<EServiceClinic> listNew,List<EServiceClinic> listDB) {
			//Adding items to lists changes the order of operation. All inserts are completed first, then updates, then deletes.
			List<EServiceClinic> listIns=new List<EServiceClinic>();
			List<EServiceClinic> listUpdNew=new List<EServiceClinic>();
			List<EServiceClinic> listUpdDB=new List<EServiceClinic>();
			List<EServiceClinic> listDel=new List<EServiceClinic>();
			// Both lists are sorted in place by primary key, so the caller's lists come back
			// reordered. The merge walk below only pairs rows correctly when both are sorted. For
			// example, new keys 0,0,5,9 against DB keys 5,7 give two inserts, an update of 5, a
			// delete of 7, and an insert of 9.
			listNew.Sort((x,y) => { return x.EServiceClinicNum.CompareTo(y.EServiceClinicNum); });
			listDB.Sort((x,y) => { return x.EServiceClinicNum.CompareTo(y.EServiceClinicNum); });
			int idxNew=0;
			int idxDB=0;
			while(idxNew<listNew.Count || idxDB<listDB.Count){
				EServiceClinic fieldNew=null;
				//pick up a new one from listNew if there is one
				if(idxNew<listNew.Count) {
					fieldNew=listNew[idxNew];
				}
				EServiceClinic fieldDB=null;
				//pick up a new one from listDB if there is one
				if(idxDB<listDB.Count) {
					fieldDB=listDB[idxDB];
				}
				//if both lists are finished, then there would not be any loop iterations.
				//compare primary keys to figure out what to do
				if(fieldNew!=null && fieldDB==null) {//listNew has more items, listDB finished. This and subsequent are insert.
					listIns.Add(fieldNew);
					idxNew++;
					continue;
				}
				else if(fieldNew==null && fieldDB!=null) {//listDB has more items, listNew finished. This and subsequent are delete.
					listDel.Add(fieldDB);
					idxDB++;
					continue;
				}
				else if(fieldNew.EServiceClinicNum<fieldDB.EServiceClinicNum) {//newPK less than dbPK, new is insert
					listIns.Add(fieldNew);
					idxNew++;
					continue;
				}
				else if(fieldNew.EServiceClinicNum>fieldDB.EServiceClinicNum) {//dbPK less than newPK, db is delete
					listDel.Add(fieldDB);
					idxDB++;
					continue;
				}
				//Both lists contain the PK, database record will be updated.
				listUpdNew.Add(fieldNew);
				listUpdDB.Add(fieldDB);
				idxNew++;
				idxDB++;
			}
			//Commit changes to DB
			for(int i=0;i<listIns.Count;i++) {
				// The one-argument Insert ignores any key already set and takes the auto-increment
				// value. A new row carrying a key that is absent from listDB is therefore inserted
				// under a fresh key, not the one it carried.
				Insert(listIns[i]);
			}
			for(int i=0;i<listUpdNew.Count;i++) {
				// listUpdNew and listUpdDB are filled in step, so index i always refers to the
				// same primary key in both lists.
				Update(listUpdNew[i],listUpdDB[i]);
			}
			for(int i=0;i<listDel.Count;i++) {
				Delete(listDel[i].EServiceClinicNum);
			}
		}

		#endregion
	}
}
