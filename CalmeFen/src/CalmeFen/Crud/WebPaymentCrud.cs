using WeldaNex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using DataConnectionBase;
using System.Runtime.CompilerServices;



namespace CalmeFen.Crud{
	/// <summary>Manages all non-query DB calls that manipulate objects residing within the WebPayment table.</summary>
	public class WebPaymentCrud {
		///<summary>Gets one WebPayment object from the database using the primary key.  Returns null if not found.</summary>
		public static WebPayment SelectOne(long webPaymentNum){
			// The column is backquoted and the key is formatted with POut, unlike the other
			// statements in this class, which use SOut.
			string command="SELECT * FROM webpayment "
				+"WHERE webpayment.`WebPaymentNum` = "+POut.Long(webPaymentNum);
			// Returns null for a missing key, so callers must check the result.
			List<WebPayment> list=TableToList(DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets one WebPayment object from the database using a query. If multiple rows are found - an exception is thrown. Returns null if nothing is found.</summary>
		public static WebPayment SelectOne(string command) {
			// Raw SQL is refused when running as a web middle-tier client.
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Attempting to query the database directly when middle tier is enabled.  Query attempted:"+command);
			}
			// Only the first row is used. With no rows the result is null.
			List<WebPayment> list=TableToList(DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets a list of WebPayment objects from the database using a query.</summary>
		public static List<WebPayment> SelectMany(string command) {
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Attempting to query the database directly when middle tier is enabled.  Query attempted:"+command);
			}
			List<WebPayment> list=TableToList(DataCore.GetTable(command));
			return list;
		}

		///<summary>Converts a list of WebPayment into a DataTable.</summary>
		public static DataTable ListToTable(List<WebPayment> listWebPayments,string tableName="") {
			// Both null and empty names fall back to "WebPayment".
			if(string.IsNullOrEmpty(tableName)) {
				tableName="WebPayment";
			}
			DataTable table=new DataTable(tableName);
			// The columns are untyped, and the values are the string forms written by SOut. The
			// row values below must follow this column order.
			table.Columns.Add("WebPaymentNum");
			table.Columns.Add("RegistrationKeyNum");
			table.Columns.Add("DateTimeTransmit");
			table.Columns.Add("DateTimeExpired");
			foreach(WebPayment webPayment in listWebPayments) {
				table.Rows.Add(new object[] {
					SOut.Long  (webPayment.WebPaymentNum),
					SOut.Long  (webPayment.RegistrationKeyNum),
					SOut.DateT (webPayment.DateTimeTransmit),
					SOut.DateT (webPayment.DateTimeExpired),
				});
			}
			return table;
		}

		///<summary>Converts a DataTable to a list of objects.</summary>
		public static List<WebPayment> TableToList(DataTable table){
			List<WebPayment> listWebPayments=new List<WebPayment>();
			WebPayment webPayment;
			// DBNull cells go through ToString and become empty strings, which SIn then parses.
			foreach(DataRow row in table.Rows) {
				webPayment=new WebPayment();
				webPayment.WebPaymentNum     = SIn.Long  (row["WebPaymentNum"].ToString());
				webPayment.RegistrationKeyNum= SIn.Long  (row["RegistrationKeyNum"].ToString());
				webPayment.DateTimeTransmit  = SIn.DateT (row["DateTimeTransmit"].ToString());
				webPayment.DateTimeExpired   = SIn.DateT (row["DateTimeExpired"].ToString());
				listWebPayments.Add(webPayment);
			}
			return listWebPayments;
		}

		///<summary>Inserts one WebPayment into the database.  Returns the new priKey.</summary>
		public static long Insert(WebPayment webPayment) {
			return Insert(webPayment,false);
		}

		///<summary>Inserts one WebPayment into the database.  If useExistingPK is true, inserts the primary key value within the object instead, otherwise uses an auto-incremented primary key.  Returns the new priKey.</summary>
		public static long Insert(WebPayment webPayment, bool useExistingPK) {
			// The key column and its value share the useExistingPK flag, so both lists stay
			// aligned.
			StringBuilder strbuild=new StringBuilder();
			strbuild.Append("INSERT INTO webpayment (");
			if(useExistingPK) {
				strbuild.Append(" `WebPaymentNum`,");
			}
			strbuild.Append("`RegistrationKeyNum`,`DateTimeTransmit`,`DateTimeExpired`) VALUES(");
			if(useExistingPK) {
				strbuild.Append(SOut.Long(webPayment.WebPaymentNum)+",");
			}
			// DateTimeTransmit is set from DbHelper.Now() when the statement runs. The object's
			// DateTimeTransmit is ignored, and the object is not updated with the stored time.
			strbuild.Append(
				 SOut.Long  (webPayment.RegistrationKeyNum)+","
				+DbHelper.Now()+","
				+SOut.DateT(webPayment.DateTimeExpired)+")");
			if(useExistingPK) {
				DataCore.NonQ(strbuild.ToString());
			}
			else {
				// The auto-incremented key is read back into the object.
				webPayment.WebPaymentNum=DataCore.NonQ(strbuild.ToString(),true);
			}
			return webPayment.WebPaymentNum;
		}

		///<summary>Updates one WebPayment in the database.</summary>
		public static void Update(WebPayment webPayment) {
			// A full update always re-stamps DateTimeTransmit with the current time, whatever
			// value the object holds.
			string command="UPDATE webpayment SET "
				+"RegistrationKeyNum  =  "+SOut.Long  (webPayment.RegistrationKeyNum)+", "
				+"DateTimeTransmit    =  "+DbHelper.Now()+", "
				+"DateTimeExpired     =  "+SOut.DateT (webPayment.DateTimeExpired)+" "
				+"WHERE WebPaymentNum = "+SOut.Long(webPayment.WebPaymentNum);
			DataCore.NonQ(command);
		}

		///<summary>Updates one WebPayment in the database. Uses an old object to compare to, and only alters changed fields. This prevents collisions and concurrency issues where multiple workstations are updating the same or different fields of the same row.  Returns true if an update occurred.</summary>
		public static bool Update(WebPayment webPayment,WebPayment oldWebPayment) {
			// Only changed fields are written. Unlike the full update, a changed DateTimeTransmit
			// is stored from the object's value, not re-stamped. Example: if only DateTimeExpired
			// differs, this gives "DateTimeExpired = <value>".
			string command="";
			if(webPayment.RegistrationKeyNum != oldWebPayment.RegistrationKeyNum) {
				if(command!="") { command+=",";}
				command+="RegistrationKeyNum = "+SOut.Long(webPayment.RegistrationKeyNum)+"";
			}
			if(webPayment.DateTimeTransmit != oldWebPayment.DateTimeTransmit) {
				if(command!="") { command+=",";}
				command+="DateTimeTransmit = "+SOut.DateT(webPayment.DateTimeTransmit)+"";
			}
			if(webPayment.DateTimeExpired != oldWebPayment.DateTimeExpired) {
				if(command!="") { command+=",";}
				command+="DateTimeExpired = "+SOut.DateT(webPayment.DateTimeExpired)+"";
			}
			// Identical objects cause no database call and return false.
			if(command=="") {
				return false;
			}
			command="UPDATE webpayment SET "+command
				+" WHERE WebPaymentNum = "+SOut.Long(webPayment.WebPaymentNum);
			DataCore.NonQ(command);
			return true;
		}

		///<summary>Deletes one WebPayment from the database.</summary>
		public static void Delete(long webPaymentNum) {
			// Deleting a key that does not exist affects no rows.
			string command="DELETE FROM webpayment "
				+"WHERE WebPaymentNum = "+SOut.Long(webPaymentNum);
			DataCore.NonQ(command);
		}
	}
}
