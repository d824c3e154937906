/*
 * Maps rows of the smsmoterminated table to and from SMSMOTerminated objects, and builds the SQL
 * text to select, insert, update and delete them. Reads run a query through
 * WeldaNex.DataCore.GetTable and convert the result with TableToList. Writes build a command
 * string from DataConnectionBase.SOut values and run it through WeldaNex.DataCore.NonQ. The two
 * methods that take raw SQL refuse to run when the remoting role is ClientWeb. ListToTable
 * reverses TableToList and produces a DataTable with the same thirteen column names. Every member
 * is static and the class holds no fields.
 */
using System.Collections.Generic;

namespace CalmeFen.Crud
{
	public class SMSMOTerminatedCrud
	{
		/// <summary>
		/// Looks up one row by primary key. If no row matches it returns null, so callers must
		/// check for null before using the result.
		/// </summary>
		public static CalmeFen.TableTypes.SMSMOTerminated SelectOne(long sMSMOTerminatedNum)
		{
			string command="SELECT * FROM smsmoterminated "
				+"WHERE SMSMOTerminatedNum = "+DataConnectionBase.SOut.Long(sMSMOTerminatedNum);
			// The key is unique, so this list normally holds zero or one item; only the first item
			// is ever returned.
			List<CalmeFen.TableTypes.SMSMOTerminated> list=TableToList(WeldaNex.DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		/// <summary>
		/// Runs caller-supplied SQL and keeps only the first row converted. Any other rows are read
		/// and then discarded, and an empty result gives null.
		/// </summary>
		public static CalmeFen.TableTypes.SMSMOTerminated SelectOne(string command)
		{
			// The check runs before any database call, so a ClientWeb caller gets an
			// ApplicationException whose message includes the full command text.
			if(WeldaNex.RemotingClient.RemotingRole==WeldaNex.RemotingRole.ClientWeb) {
				throw new System.ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use MiscData.GetTable():"+command);
			}
			List<CalmeFen.TableTypes.SMSMOTerminated> list=TableToList(WeldaNex.DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		/// <summary>
		/// Behaves like the raw-SQL SelectOne but returns every converted row. An empty result
		/// gives an empty list, not null.
		/// </summary>
		public static List<CalmeFen.TableTypes.SMSMOTerminated> SelectMany(string command) {
			if(WeldaNex.RemotingClient.RemotingRole==WeldaNex.RemotingRole.ClientWeb) {
				throw new System.ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use MiscData.GetTable():"+command);
			}
			return TableToList(WeldaNex.DataCore.GetTable(command));
		}

		/// <summary>
		/// A null or empty tableName falls back to the default name. The columns are added without
		/// a type, so DataTable gives each one its default string type.
		/// </summary>
		public static System.Data.DataTable ListToTable(List<CalmeFen.TableTypes.SMSMOTerminated> listSMSMOTerminateds,string tableName="")
		{
			if(string.IsNullOrEmpty(tableName)) {
				tableName="SMSMOTerminated";
			}
			System.Data.DataTable table=new System.Data.DataTable(tableName);
			// These column names must match the names TableToList reads, so that the table this
			// method builds can be read back by TableToList.
			table.Columns.Add("SMSMOTerminatedNum");
			table.Columns.Add("CustPatNum");
			table.Columns.Add("PhonePat");
			table.Columns.Add("PhoneProv");
			table.Columns.Add("DateTimeVendorSent");
			table.Columns.Add("DateTimeODRcv");
			table.Columns.Add("MsgRefID");
			table.Columns.Add("MsgPart");
			table.Columns.Add("MsgTotal");
			table.Columns.Add("GuidMessage");
			table.Columns.Add("RegistrationKeyNum");
			table.Columns.Add("DateTimeTransmit");
			table.Columns.Add("DateTimeExpired");
			// Each row's values are given by position, so their order must follow the column order
			// added above. Adding a field means changing both places.
			foreach(CalmeFen.TableTypes.SMSMOTerminated smsmoterminated in listSMSMOTerminateds) {
				table.Rows.Add(new object[] {
					DataConnectionBase.SOut.Long(smsmoterminated.SMSMOTerminatedNum),
					DataConnectionBase.SOut.Long(smsmoterminated.CustPatNum),
					smsmoterminated.PhonePat,
					smsmoterminated.PhoneProv,
					DataConnectionBase.SOut.DateT(smsmoterminated.DateTimeVendorSent),
					DataConnectionBase.SOut.DateT(smsmoterminated.DateTimeODRcv),
					smsmoterminated.MsgRefID,
					DataConnectionBase.SOut.Int(smsmoterminated.MsgPart),
					DataConnectionBase.SOut.Int(smsmoterminated.MsgTotal),
					smsmoterminated.GuidMessage,
					DataConnectionBase.SOut.Long(smsmoterminated.RegistrationKeyNum),
					DataConnectionBase.SOut.DateT(smsmoterminated.DateTimeTransmit),
					DataConnectionBase.SOut.DateT(smsmoterminated.DateTimeExpired),
				});
			}
			return table;
		}

		/// <summary>
		/// Reads each column by name from its ToString form and parses it with the matching
		/// DataConnectionBase.SIn method. A table with no rows gives an empty list.
		/// </summary>
		public static List<CalmeFen.TableTypes.SMSMOTerminated> TableToList(System.Data.DataTable table) {
			List<CalmeFen.TableTypes.SMSMOTerminated> listSMSMOTerminateds=new List<CalmeFen.TableTypes.SMSMOTerminated>();
			CalmeFen.TableTypes.SMSMOTerminated smsmoterminated;
			for(int i=0;i<table.Rows.Count;i++) {
				smsmoterminated=new CalmeFen.TableTypes.SMSMOTerminated();
				// A column name missing from the table makes the DataRow indexer throw, so a query
				// feeding this method must return every column read here.
				smsmoterminated.SMSMOTerminatedNum= DataConnectionBase.SIn.Long (table.Rows[i]["SMSMOTerminatedNum"].ToString(),true);
				smsmoterminated.CustPatNum       = DataConnectionBase.SIn.Long (table.Rows[i]["CustPatNum"].ToString(),true);
				smsmoterminated.PhonePat         = DataConnectionBase.SIn.String (table.Rows[i]["PhonePat"].ToString());
				smsmoterminated.PhoneProv        = DataConnectionBase.SIn.String (table.Rows[i]["PhoneProv"].ToString());
				smsmoterminated.DateTimeVendorSent= DataConnectionBase.SIn.DateT(table.Rows[i]["DateTimeVendorSent"].ToString());
				smsmoterminated.DateTimeODRcv    = DataConnectionBase.SIn.DateT(table.Rows[i]["DateTimeODRcv"].ToString());
				smsmoterminated.MsgRefID         = DataConnectionBase.SIn.String (table.Rows[i]["MsgRefID"].ToString());
				smsmoterminated.MsgPart          = DataConnectionBase.SIn.Int (table.Rows[i]["MsgPart"].ToString(),true);
				smsmoterminated.MsgTotal         = DataConnectionBase.SIn.Int (table.Rows[i]["MsgTotal"].ToString(),true);
				smsmoterminated.GuidMessage      = DataConnectionBase.SIn.String (table.Rows[i]["GuidMessage"].ToString());
				smsmoterminated.RegistrationKeyNum= DataConnectionBase.SIn.Long (table.Rows[i]["RegistrationKeyNum"].ToString(),true);
				smsmoterminated.DateTimeTransmit = DataConnectionBase.SIn.DateT(table.Rows[i]["DateTimeTransmit"].ToString());
				smsmoterminated.DateTimeExpired  = DataConnectionBase.SIn.DateT(table.Rows[i]["DateTimeExpired"].ToString());
				listSMSMOTerminateds.Add(smsmoterminated);
			}
			return listSMSMOTerminateds;
		}

		///<summary>Inserts one SMSMOTerminated into the database.  Returns the new priKey.</summary>
		public static long Insert(CalmeFen.TableTypes.SMSMOTerminated sMSMOTerminated) {
			// Passes false, so the database assigns the key and that key is written back onto the
			// object.
			return Insert(sMSMOTerminated,false);
		}

		///<summary>Inserts one SMSMOTerminated into the database.  Provides option to use the existing priKey.</summary>
		public static long Insert(CalmeFen.TableTypes.SMSMOTerminated sMSMOTerminated,bool useExistingPK) {
			string command="INSERT INTO smsmoterminated (";
			// The key column and its value are added under the same flag, which keeps the column
			// list and the VALUES list the same length and in the same order.
			if(useExistingPK) {
				command+="SMSMOTerminatedNum,";
			}
			command+="CustPatNum,PhonePat,PhoneProv,DateTimeVendorSent,DateTimeODRcv,MsgRefID,MsgPart,MsgTotal,GuidMessage,RegistrationKeyNum,DateTimeTransmit,DateTimeExpired) VALUES(";
			if(useExistingPK) {
				command+=DataConnectionBase.SOut.Long(sMSMOTerminated.SMSMOTerminatedNum)+",";
			}
			// String fields are wrapped in single quotes here, while numbers and dates are placed
			// as SOut returns them. The value order must match the column list on the line above.
			command+=
				     DataConnectionBase.SOut.Long(sMSMOTerminated.CustPatNum)+","
				+"'"+DataConnectionBase.SOut.String(sMSMOTerminated.PhonePat)+"',"
				+"'"+DataConnectionBase.SOut.String(sMSMOTerminated.PhoneProv)+"',"
				+    DataConnectionBase.SOut.DateT(sMSMOTerminated.DateTimeVendorSent)+","
				+    DataConnectionBase.SOut.DateT(sMSMOTerminated.DateTimeODRcv)+","
				+"'"+DataConnectionBase.SOut.String(sMSMOTerminated.MsgRefID)+"',"
				+    DataConnectionBase.SOut.Int(sMSMOTerminated.MsgPart)+","
				+    DataConnectionBase.SOut.Int(sMSMOTerminated.MsgTotal)+","
				+"'"+DataConnectionBase.SOut.String(sMSMOTerminated.GuidMessage)+"',"
				+    DataConnectionBase.SOut.Long(sMSMOTerminated.RegistrationKeyNum)+","
				+    DataConnectionBase.SOut.DateT(sMSMOTerminated.DateTimeTransmit)+","
				+    DataConnectionBase.SOut.DateT(sMSMOTerminated.DateTimeExpired)+")";
			// With an existing key, the return value of NonQ is ignored and the object's key is
			// left as the caller set it.
			if(useExistingPK) {
				WeldaNex.DataCore.NonQ(command);
			}
			else {
				// NonQ is called with true and its return value overwrites the object's key, so
				// the caller's object is changed by this call.
				sMSMOTerminated.SMSMOTerminatedNum=WeldaNex.DataCore.NonQ(command,true);
			}
			// Both paths return the key now stored on the object.
			return sMSMOTerminated.SMSMOTerminatedNum;
		}

		///<summary>Updates one SMSMOTerminated in the database.</summary>
		public static void Update(CalmeFen.TableTypes.SMSMOTerminated sMSMOTerminated) {
			// Writes every non-key column whatever has changed. The row is chosen only by
			// SMSMOTerminatedNum, and a key that matches no row makes the command change nothing.
			string command="UPDATE smsmoterminated SET "
				+"CustPatNum       =  "+DataConnectionBase.SOut.Long(sMSMOTerminated.CustPatNum)+", "
				+"PhonePat         =  '"+DataConnectionBase.SOut.String(sMSMOTerminated.PhonePat)+"', "
				+"PhoneProv        =  '"+DataConnectionBase.SOut.String(sMSMOTerminated.PhoneProv)+"', "
				+"DateTimeVendorSent= "+DataConnectionBase.SOut.DateT(sMSMOTerminated.DateTimeVendorSent)+", "
				+"DateTimeODRcv    =  "+DataConnectionBase.SOut.DateT(sMSMOTerminated.DateTimeODRcv)+", "
				+"MsgRefID         =  '"+DataConnectionBase.SOut.String(sMSMOTerminated.MsgRefID)+"', "
				+"MsgPart          =  "+DataConnectionBase.SOut.Int(sMSMOTerminated.MsgPart)+", "
				+"MsgTotal         =  "+DataConnectionBase.SOut.Int(sMSMOTerminated.MsgTotal)+", "
				+"GuidMessage      =  '"+DataConnectionBase.SOut.String(sMSMOTerminated.GuidMessage)+"', "
				+"RegistrationKeyNum= "+DataConnectionBase.SOut.Long(sMSMOTerminated.RegistrationKeyNum)+", "
				+"DateTimeTransmit = "+DataConnectionBase.SOut.DateT(sMSMOTerminated.DateTimeTransmit)+", "
				+"DateTimeExpired  = "+DataConnectionBase.SOut.DateT(sMSMOTerminated.DateTimeExpired)+" "
				+"WHERE SMSMOTerminatedNum = "+DataConnectionBase.SOut.Long(sMSMOTerminated.SMSMOTerminatedNum);
			WeldaNex.DataCore.NonQ(command);
		}

		///<summary>Updates one SMSMOTerminated in the database.  Compares to oldSMSMOTerminated, and only alters changed fields.  Returns true if an update occurred.</summary>
		public static bool Update(CalmeFen.TableTypes.SMSMOTerminated sMSMOTerminated,CalmeFen.TableTypes.SMSMOTerminated oldSMSMOTerminated) {
			// Collects only the assignments whose values differ from the old object. A comma goes
			// in only once command is non-empty, so the list never starts with one. For example,
			// if only PhonePat and MsgPart differ, the result is "PhonePat = '...',MsgPart = 3".
			string command="";
			if(sMSMOTerminated.CustPatNum != oldSMSMOTerminated.CustPatNum) {
				if(command!="") { command+=",";}
				command+="CustPatNum = "+DataConnectionBase.SOut.Long(sMSMOTerminated.CustPatNum)+"";
			}
			// String fields are compared with !=, which compares C# strings by value, so an equal
			// string held in a different instance counts as unchanged.
			if(sMSMOTerminated.PhonePat != oldSMSMOTerminated.PhonePat) {
				if(command!="") { command+=",";}
				command+="PhonePat = '"+DataConnectionBase.SOut.String(sMSMOTerminated.PhonePat)+"'";
			}
			if(sMSMOTerminated.PhoneProv != oldSMSMOTerminated.PhoneProv) {
				if(command!="") { command+=",";}
				command+="PhoneProv = '"+DataConnectionBase.SOut.String(sMSMOTerminated.PhoneProv)+"'";
			}
			if(sMSMOTerminated.DateTimeVendorSent != oldSMSMOTerminated.DateTimeVendorSent) {
				if(command!="") { command+=",";}
				command+="DateTimeVendorSent = "+DataConnectionBase.SOut.DateT(sMSMOTerminated.DateTimeVendorSent)+"";
			}
			if(sMSMOTerminated.DateTimeODRcv != oldSMSMOTerminated.DateTimeODRcv) {
				if(command!="") { command+=",";}
				command+="DateTimeODRcv = "+DataConnectionBase.SOut.DateT(sMSMOTerminated.DateTimeODRcv)+"";
			}
			if(sMSMOTerminated.MsgRefID != oldSMSMOTerminated.MsgRefID) {
				if(command!="") { command+=",";}
				command+="MsgRefID = '"+DataConnectionBase.SOut.String(sMSMOTerminated.MsgRefID)+"'";
			}
			if(sMSMOTerminated.MsgPart != oldSMSMOTerminated.MsgPart) {
				if(command!="") { command+=",";}
				command+="MsgPart = "+DataConnectionBase.SOut.Int(sMSMOTerminated.MsgPart)+"";
			}
			if(sMSMOTerminated.MsgTotal != oldSMSMOTerminated.MsgTotal) {
				if(command!="") { command+=",";}
				command+="MsgTotal = "+DataConnectionBase.SOut.Int(sMSMOTerminated.MsgTotal)+"";
			}
			if(sMSMOTerminated.GuidMessage != oldSMSMOTerminated.GuidMessage) {
				if(command!="") { command+=",";}
				command+="GuidMessage = '"+DataConnectionBase.SOut.String(sMSMOTerminated.GuidMessage)+"'";
			}
			if(sMSMOTerminated.RegistrationKeyNum != oldSMSMOTerminated.RegistrationKeyNum) {
				if(command!="") { command+=",";}
				command+="RegistrationKeyNum = "+DataConnectionBase.SOut.Long(sMSMOTerminated.RegistrationKeyNum)+"";
			}
			if(sMSMOTerminated.DateTimeTransmit != oldSMSMOTerminated.DateTimeTransmit) {
				if(command!="") { command+=",";}
				command+="DateTimeTransmit = "+DataConnectionBase.SOut.DateT(sMSMOTerminated.DateTimeTransmit)+"";
			}
			if(sMSMOTerminated.DateTimeExpired != oldSMSMOTerminated.DateTimeExpired) {
				if(command!="") { command+=",";}
				command+="DateTimeExpired = "+DataConnectionBase.SOut.DateT(sMSMOTerminated.DateTimeExpired)+"";
			}
			// When no field differs, no command is sent and the method returns false.
			if(command=="") {
				return false;
			}
			// The key comes from the new object and is never compared with the old one, so both
			// objects are expected to describe the same row.
			command="UPDATE smsmoterminated SET "+command
				+" WHERE SMSMOTerminatedNum = "+DataConnectionBase.SOut.Long(sMSMOTerminated.SMSMOTerminatedNum);
			WeldaNex.DataCore.NonQ(command);
			// True means a command was sent, not that a row was confirmed changed; the result of
			// NonQ is not checked.
			return true;
		}

		///<summary>Deletes one SMSMOTerminated from the database.</summary>
		public static void Delete(long sMSMOTerminatedNum) {
			// Removes the row by primary key only. A key with no matching row sends the command
			// anyway, and nothing in this method reports whether a row was deleted.
			string command="DELETE FROM smsmoterminated "
				+"WHERE SMSMOTerminatedNum = "+DataConnectionBase.SOut.Long(sMSMOTerminatedNum);
			WeldaNex.DataCore.NonQ(command);
		}

	}
}
