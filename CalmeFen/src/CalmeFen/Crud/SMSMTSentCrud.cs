/*
 * Converts between rows of the smsmtsent table and SMSMTSent objects, building SQL text by
 * concatenating values formatted with SOut and reading cells back through SIn parsing. Every read
 * runs a query through DataCore.GetTable and hands the result to TableToList, and every write
 * sends a finished command string to DataCore.NonQ. ListToTable goes the other way, turning
 * objects into a DataTable of formatted values. Inserts either let the database assign the key or
 * send the object's own key, and InsertMany packs many rows into multi-row INSERT statements whose
 * size is capped by TableBase.MaxAllowedPacketCount. All members are static and share no state
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using DataConnectionBase;
using CalmeFen.TableTypes;
using WeldaNex;

namespace CalmeFen.Crud {
	/// <summary>
	/// Holds only static members, so the empty public constructor is never needed to call them.
	/// </summary>
	public class SMSMTSentCrud {
		public SMSMTSentCrud() {
		}

		///<summary>Gets one SMSMTSent object from the database using the primary key.  Returns null if not found.</summary>
		public static SMSMTSent SelectOne(long sMSMTSentNum) {
			// The key is formatted by SOut.Long and written straight into the WHERE clause, so the
			// query matches at most the one row with that primary key.
			string command="SELECT * FROM smsmtsent "
				+"WHERE SMSMTSentNum = "+SOut.Long(sMSMTSentNum);
			List<SMSMTSent> list=TableToList(DataCore.GetTable(command));
			// An empty result gives null rather than throwing; if a query returned more than one
			// row, only the first would be used.
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets one SMSMTSent object from the database using a query.</summary>
		public static SMSMTSent SelectOne(string command) {
			// Both overloads that take raw SQL refuse to run when the remoting role is ClientWeb,
			// and the exception message carries the rejected command text.
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to get data from the UI layer: "+command);
			}
			List<SMSMTSent> list=TableToList(DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets a list of SMSMTSent objects from the database using a query.</summary>
		public static List<SMSMTSent> SelectMany(string command) {
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to get data from the UI layer: "+command);
			}
			// Unlike SelectOne, an empty result here is an empty list, not null.
			return TableToList(DataCore.GetTable(command));
		}

		/// <summary>
		/// A null or empty tableName falls back to "SMSMTSent". Each column is added by name only,
		/// so DataTable gives it the string type and holds the SOut-formatted text.
		/// </summary>
		public static DataTable ListToTable(List<SMSMTSent> listSMSMTSents,string tableName="") {
			if(string.IsNullOrEmpty(tableName)) {
				tableName="SMSMTSent";
			}
			DataTable table=new DataTable(tableName);
			table.Columns.Add("SMSMTSentNum");
			table.Columns.Add("GuidMessage");
			table.Columns.Add("GuidBatch");
			table.Columns.Add("RegistrationKeyNum");
			table.Columns.Add("CustPatNum");
			table.Columns.Add("ClinicNum");
			table.Columns.Add("IsTimeSensitive");
			table.Columns.Add("MsgType");
			table.Columns.Add("CustSenderIP");
			table.Columns.Add("PhonePat");
			table.Columns.Add("PhoneProv");
			table.Columns.Add("MsgParts");
			table.Columns.Add("MsgCostEuro");
			table.Columns.Add("MsgChargeUSD");
			table.Columns.Add("DateTimeEntry");
			table.Columns.Add("DateTimeSendAttempt");
			table.Columns.Add("MsgDiscountUSD");
			table.Columns.Add("MessageId");
			foreach(SMSMTSent sMSMTSent in listSMSMTSents) {
				// The order of values in this array must match the order of the columns added
				// above, because rows are filled by position, not by name.
				table.Rows.Add(new object[] {
					SOut.Long          (sMSMTSent.SMSMTSentNum),
					            sMSMTSent.GuidMessage,
					            sMSMTSent.GuidBatch,
					SOut.Long          (sMSMTSent.RegistrationKeyNum),
					SOut.Long          (sMSMTSent.CustPatNum),
					SOut.Long          (sMSMTSent.ClinicNum),
					SOut.Bool          (sMSMTSent.IsTimeSensitive),
					SOut.Int   ((int)sMSMTSent.MsgType),
					            sMSMTSent.CustSenderIP,
					            sMSMTSent.PhonePat,
					            sMSMTSent.PhoneProv,
					SOut.Int           (sMSMTSent.MsgParts),
					SOut.Float         (sMSMTSent.MsgCostEuro),
					SOut.Float         (sMSMTSent.MsgChargeUSD),
					SOut.DateT         (sMSMTSent.DateTimeEntry),
					SOut.DateT         (sMSMTSent.DateTimeSendAttempt),
					SOut.Float         (sMSMTSent.MsgDiscountUSD),
					            sMSMTSent.MessageId,
				});
			}
			return table;
		}

		///<summary>Converts a DataTable to a list of objects.</summary>
		public static List<SMSMTSent> TableToList(DataTable table) {
			// Returns an empty list for a table with no rows. Cells are looked up by column name,
			// so the query's column order does not matter, but each of the named columns must
			// exist in the table or the row indexer throws.
			List<SMSMTSent> retVal=new List<SMSMTSent>();
			SMSMTSent sMSMTSent;
			for(int i=0;i<table.Rows.Count;i++) {
				sMSMTSent=new SMSMTSent();
				// Each cell is turned into text with ToString before SIn parses it, so values from
				// the database and from ListToTable go through the same path.
				sMSMTSent.SMSMTSentNum     = SIn.Long  (table.Rows[i]["SMSMTSentNum"].ToString(),			true);
				sMSMTSent.GuidMessage      = SIn.String(table.Rows[i]["GuidMessage"].ToString());
				sMSMTSent.GuidBatch        = SIn.String(table.Rows[i]["GuidBatch"].ToString());
				sMSMTSent.RegistrationKeyNum=SIn.Long  (table.Rows[i]["RegistrationKeyNum"].ToString(),	true);
				sMSMTSent.CustPatNum       = SIn.Long  (table.Rows[i]["CustPatNum"].ToString(),				true);
				sMSMTSent.ClinicNum        = SIn.Long  (table.Rows[i]["ClinicNum"].ToString(),					true);
				sMSMTSent.IsTimeSensitive  = SIn.Bool  (table.Rows[i]["IsTimeSensitive"].ToString());
				// The integer is cast to SmsMessageSource without a range check, so a number with
				// no matching member still becomes an enum value.
				sMSMTSent.MsgType          = (SmsMessageSource)SIn.Int(table.Rows[i]["MsgType"].ToString(),true);
				sMSMTSent.CustSenderIP     = SIn.String(table.Rows[i]["CustSenderIP"].ToString());
				sMSMTSent.PhonePat         = SIn.String(table.Rows[i]["PhonePat"].ToString());
				sMSMTSent.PhoneProv        = SIn.String(table.Rows[i]["PhoneProv"].ToString());
				sMSMTSent.MsgParts         = SIn.Int   (table.Rows[i]["MsgParts"].ToString(),					true);
				sMSMTSent.MsgCostEuro      = SIn.Float (table.Rows[i]["MsgCostEuro"].ToString());
				sMSMTSent.MsgChargeUSD     = SIn.Float (table.Rows[i]["MsgChargeUSD"].ToString());
				sMSMTSent.DateTimeEntry    = SIn.DateT (table.Rows[i]["DateTimeEntry"].ToString());
				sMSMTSent.DateTimeSendAttempt=SIn.DateT(table.Rows[i]["DateTimeSendAttempt"].ToString());
				sMSMTSent.MsgDiscountUSD   = SIn.Float (table.Rows[i]["MsgDiscountUSD"].ToString());
				sMSMTSent.MessageId        = SIn.String(table.Rows[i]["MessageId"].ToString());
				retVal.Add(sMSMTSent);
			}
			return retVal;
		}

		///<summary>Inserts one SMSMTSent into the database.  Returns the new priKey.</summary>
		public static long Insert(SMSMTSent sMSMTSent) {
			// Lets the database assign the key, which is then written back into the object.
			return Insert(sMSMTSent,false);
		}

		///<summary>Inserts one SMSMTSent into the database.  Provides option to use the existing priKey.</summary>
		public static long Insert(SMSMTSent sMSMTSent,bool useExistingPK) {
			string command="INSERT INTO smsmtsent (";
			// With useExistingPK the key column is placed first in the column list, and its value
			// is placed first in the VALUES list below, keeping both lists aligned.
			if(useExistingPK) {
				command+="SMSMTSentNum,";
			}
			// This column list and the value list below must stay in the same order. Text columns
			// are wrapped in single quotes, while numbers, booleans and dates are written bare
			// from SOut.
			command+="GuidMessage,GuidBatch,RegistrationKeyNum,CustPatNum,ClinicNum,IsTimeSensitive,MsgType,CustSenderIP,"
				+"PhonePat,PhoneProv,MsgParts,MsgCostEuro,MsgChargeUSD,DateTimeEntry,DateTimeSendAttempt,MsgDiscountUSD,"
				+"MessageId) VALUES(";
			if(useExistingPK) {
				command+=SOut.Long(sMSMTSent.SMSMTSentNum)+", ";
			}
			command+=
				 "'"+SOut.String(sMSMTSent.GuidMessage)+"', "
				+"'"+SOut.String(sMSMTSent.GuidBatch)+"', "
				+SOut.Long   (sMSMTSent.RegistrationKeyNum)+", "
				+SOut.Long   (sMSMTSent.CustPatNum)+", "
				+SOut.Long   (sMSMTSent.ClinicNum)+", "
				+SOut.Bool   (sMSMTSent.IsTimeSensitive)+", "
				+SOut.Int    ((int)sMSMTSent.MsgType)+", "
				+"'"+SOut.String(sMSMTSent.CustSenderIP)+"', "
				+"'"+SOut.String(sMSMTSent.PhonePat)+"', "
				+"'"+SOut.String(sMSMTSent.PhoneProv)+"', "
				+SOut.Int    (sMSMTSent.MsgParts)+", "
				+SOut.Float  (sMSMTSent.MsgCostEuro)+", "
				+SOut.Float  (sMSMTSent.MsgChargeUSD)+", "
				+SOut.DateT  (sMSMTSent.DateTimeEntry)+", "
				+SOut.DateT  (sMSMTSent.DateTimeSendAttempt)+", "
				+SOut.Float  (sMSMTSent.MsgDiscountUSD)+", "
				+"'"+SOut.String(sMSMTSent.MessageId)+"')";
			// With an existing key the object keeps its own SMSMTSentNum. Otherwise the value
			// returned by NonQ(command,true) is written into the object, so the caller's object is
			// changed and the same number is returned.
			if(useExistingPK) {
				DataCore.NonQ(command);
			}
			else {
				sMSMTSent.SMSMTSentNum=DataCore.NonQ(command,true);
			}
			return sMSMTSent.SMSMTSentNum;
		}

		///<summary>Inserts many SMSMTSents into the database.</summary>
		public static void InsertMany(List<SMSMTSent> listSMSMTSents) {
			// Lets the database assign every key.
			InsertMany(listSMSMTSents,false);
		}

		///<summary>Inserts many SMSMTSents into the database.  Provides option to use the existing priKey.</summary>
		public static void InsertMany(List<SMSMTSent> listSMSMTSents,bool useExistingPK) {
			// sbCommands is null whenever a new INSERT statement must be started. It is reset
			// after each batch is sent, so the next row opens a fresh statement with the column
			// list.
			StringBuilder sbCommands=null;
			// i is advanced only when a row is actually appended. When a row does not fit, the
			// batch is sent and the same row is rebuilt on the next pass into a new statement. For
			// example, if the size cap allowed two rows per statement, five rows would go out as
			// statements of 2, 2 and 1 rows. An empty list runs no statement at all.
			for(int i=0;i<listSMSMTSents.Count;) {
				SMSMTSent sMSMTSent=listSMSMTSents[i];
				StringBuilder sbRow=new StringBuilder("(");
				// hasComma stays false for the first row of each statement, so no comma is put
				// before it.
				bool hasComma=false;
				if(sbCommands==null) {
					sbCommands=new StringBuilder();
					sbCommands.Append("INSERT INTO smsmtsent (");
					if(useExistingPK) {
						sbCommands.Append("SMSMTSentNum,");
					}
					sbCommands.Append("GuidMessage,GuidBatch,RegistrationKeyNum,CustPatNum,ClinicNum,IsTimeSensitive,MsgType,CustSenderIP,"
						+"PhonePat,PhoneProv,MsgParts,MsgCostEuro,MsgChargeUSD,DateTimeEntry,DateTimeSendAttempt,MsgDiscountUSD,"
						+"MessageId) VALUES");
				}
				else {
					hasComma=true;
				}
				// The key value goes first, matching the column order written in the header above.
				if(useExistingPK) {
					sbRow.Append(SOut.Long(sMSMTSent.SMSMTSentNum)); sbRow.Append(",");
				}
				sbRow.Append("'"+SOut.String(sMSMTSent.GuidMessage)+"'"); sbRow.Append(",");
				sbRow.Append("'"+SOut.String(sMSMTSent.GuidBatch)+"'"); sbRow.Append(",");
				sbRow.Append(SOut.Long   (sMSMTSent.RegistrationKeyNum)); sbRow.Append(",");
				sbRow.Append(SOut.Long   (sMSMTSent.CustPatNum)); sbRow.Append(",");
				sbRow.Append(SOut.Long   (sMSMTSent.ClinicNum)); sbRow.Append(",");
				sbRow.Append(SOut.Bool   (sMSMTSent.IsTimeSensitive)); sbRow.Append(",");
				sbRow.Append(SOut.Int    ((int)sMSMTSent.MsgType)); sbRow.Append(",");
				sbRow.Append("'"+SOut.String(sMSMTSent.CustSenderIP)+"', ");
				sbRow.Append("'"+SOut.String(sMSMTSent.PhonePat)+"', ");
				sbRow.Append("'"+SOut.String(sMSMTSent.PhoneProv)+"', ");
				sbRow.Append(SOut.Int    (sMSMTSent.MsgParts)); sbRow.Append(",");
				sbRow.Append(SOut.Float  (sMSMTSent.MsgCostEuro)); sbRow.Append(",");
				sbRow.Append(SOut.Float  (sMSMTSent.MsgChargeUSD)); sbRow.Append(",");
				sbRow.Append(SOut.DateT  (sMSMTSent.DateTimeEntry)); sbRow.Append(",");
				sbRow.Append(SOut.DateT  (sMSMTSent.DateTimeSendAttempt)); sbRow.Append(",");
				sbRow.Append(SOut.Float  (sMSMTSent.MsgDiscountUSD)+", ");
				sbRow.Append("'"+SOut.String(sMSMTSent.MessageId)+"'");
				sbRow.Append(")");
				// The extra 1 covers the comma that may be appended before this row. The check is
				// made before appending, so a sent statement never includes the row that would
				// have pushed it over the cap.
				if(sbCommands.Length+sbRow.Length+1 > TableBase.MaxAllowedPacketCount) {
					DataCore.NonQ(sbCommands.ToString());
					sbCommands=null;
				}
				else {
					if(hasComma) {
						sbCommands.Append(",");
					}
					sbCommands.Append(sbRow.ToString());
					// The last statement is sent only after the final row has been appended.
					// Earlier statements are sent only from the size check above.
					if(i == listSMSMTSents.Count-1) {
						//Executes on last iteration
						DataCore.NonQ(sbCommands.ToString());
					}
					i++;
				}
			}
		}

		///<summary>Updates one SMSMTSent in the database.</summary>
		public static void Update(SMSMTSent sMSMTSent){
			// Writes every column from the object, whether it changed or not. The key appears only
			// in the WHERE clause and is never changed.
			string command="UPDATE smsmtsent SET "
				+"GuidMessage       = '"+SOut.String(sMSMTSent.GuidMessage)+"', "
				+"GuidBatch         = '"+SOut.String(sMSMTSent.GuidBatch)+"', "
				+"RegistrationKeyNum= "+SOut.Long   (sMSMTSent.RegistrationKeyNum)+", "
				+"CustPatNum        = "+SOut.Long   (sMSMTSent.CustPatNum)+", "
				+"ClinicNum         = "+SOut.Long   (sMSMTSent.ClinicNum)+", "
				+"IsTimeSensitive   = "+SOut.Bool   (sMSMTSent.IsTimeSensitive)+", "
				+"MsgType           = "+SOut.Int    ((int)sMSMTSent.MsgType)+", "
				+"CustSenderIP      = '"+SOut.String(sMSMTSent.CustSenderIP)+"', "
				+"PhonePat          = '"+SOut.String(sMSMTSent.PhonePat)+"', "
				+"PhoneProv         = '"+SOut.String(sMSMTSent.PhoneProv)+"', "
				+"MsgParts          = "+SOut.Int    (sMSMTSent.MsgParts)+", "
				+"MsgCostEuro       = "+SOut.Float  (sMSMTSent.MsgCostEuro)+", "
				+"MsgChargeUSD      = "+SOut.Float  (sMSMTSent.MsgChargeUSD)+", "
				+"DateTimeEntry     = "+SOut.DateT  (sMSMTSent.DateTimeEntry)+", "
				+"DateTimeSendAttempt= "+SOut.DateT (sMSMTSent.DateTimeSendAttempt)+", "
				+"MsgDiscountUSD    = "+SOut.Float  (sMSMTSent.MsgDiscountUSD)+", "
				+"MessageId         = '"+SOut.String(sMSMTSent.MessageId)+"' "
				+"WHERE SMSMTSentNum = "+SOut.Long(sMSMTSent.SMSMTSentNum);
			DataCore.NonQ(command);
		}

		///<summary>Updates one SMSMTSent in the database.  Uses an old object to compare to, and only alters changed fields.  This prevents collisions and concurrency problems in heavily used tables.  Returns true if an update occurred.</summary>
		public static bool Update(SMSMTSent sMSMTSent,SMSMTSent oldSMSMTSent) {
			// Builds the SET list only from fields that differ between the two objects. For
			// example, if only PhonePat and MsgParts differ, command becomes "PhonePat =
			// '...',MsgParts = n" and no other column is touched.
			string command="";
			if(sMSMTSent.GuidMessage != oldSMSMTSent.GuidMessage) {
				// A comma is added only when an earlier assignment is already present, so the list
				// never starts or ends with one.
				if(command!="") { command+=",";}
				command+="GuidMessage = '"+SOut.String(sMSMTSent.GuidMessage)+"'";
			}
			if(sMSMTSent.GuidBatch != oldSMSMTSent.GuidBatch) {
				if(command!="") { command+=",";}
				command+="GuidBatch = '"+SOut.String(sMSMTSent.GuidBatch)+"'";
			}
			if(sMSMTSent.RegistrationKeyNum != oldSMSMTSent.RegistrationKeyNum) {
				if(command!="") { command+=",";}
				command+="RegistrationKeyNum = "+SOut.Long(sMSMTSent.RegistrationKeyNum)+"";
			}
			if(sMSMTSent.CustPatNum != oldSMSMTSent.CustPatNum) {
				if(command!="") { command+=",";}
				command+="CustPatNum = "+SOut.Long(sMSMTSent.CustPatNum)+"";
			}
			if(sMSMTSent.ClinicNum != oldSMSMTSent.ClinicNum) {
				if(command!="") { command+=",";}
				command+="ClinicNum = "+SOut.Long(sMSMTSent.ClinicNum)+"";
			}
			if(sMSMTSent.IsTimeSensitive != oldSMSMTSent.IsTimeSensitive) {
				if(command!="") { command+=",";}
				command+="IsTimeSensitive = "+SOut.Bool(sMSMTSent.IsTimeSensitive)+"";
			}
			if(sMSMTSent.MsgType != oldSMSMTSent.MsgType) {
				if(command!="") { command+=",";}
				command+="MsgType = "+SOut.Int(((int)sMSMTSent.MsgType))+"";
			}
			if(sMSMTSent.CustSenderIP != oldSMSMTSent.CustSenderIP) {
				if(command!="") { command+=",";}
				command+="CustSenderIP = '"+SOut.String(sMSMTSent.CustSenderIP)+"'";
			}
			if(sMSMTSent.PhonePat != oldSMSMTSent.PhonePat) {
				if(command!="") { command+=",";}
				command+="PhonePat = '"+SOut.String(sMSMTSent.PhonePat)+"'";
			}
			if(sMSMTSent.PhoneProv != oldSMSMTSent.PhoneProv) {
				if(command!="") { command+=",";}
				command+="PhoneProv = '"+SOut.String(sMSMTSent.PhoneProv)+"'";
			}
			if(sMSMTSent.MsgParts != oldSMSMTSent.MsgParts) {
				if(command!="") { command+=",";}
				command+="MsgParts = "+SOut.Int(sMSMTSent.MsgParts)+"";
			}
			// Float fields are compared with exact inequality, so any difference at all, however
			// small, causes that column to be written.
			if(sMSMTSent.MsgCostEuro != oldSMSMTSent.MsgCostEuro) {
				if(command!="") { command+=",";}
				command+="MsgCostEuro = "+SOut.Float(sMSMTSent.MsgCostEuro)+"";
			}
			if(sMSMTSent.MsgChargeUSD != oldSMSMTSent.MsgChargeUSD) {
				if(command!="") { command+=",";}
				command+="MsgChargeUSD = "+SOut.Float(sMSMTSent.MsgChargeUSD)+"";
			}
			if(sMSMTSent.DateTimeEntry != oldSMSMTSent.DateTimeEntry) {
				if(command!="") { command+=",";}
				command+="DateTimeEntry = "+SOut.DateT(sMSMTSent.DateTimeEntry)+"";
			}
			if(sMSMTSent.DateTimeSendAttempt != oldSMSMTSent.DateTimeSendAttempt) {
				if(command!="") { command+=",";}
				command+="DateTimeSendAttempt = "+SOut.DateT(sMSMTSent.DateTimeSendAttempt)+"";
			}
			if(sMSMTSent.MsgDiscountUSD != oldSMSMTSent.MsgDiscountUSD) {
				if(command!="") { command+=",";}
				command+="MsgDiscountUSD = "+SOut.Float(sMSMTSent.MsgDiscountUSD)+"";
			}
			if(sMSMTSent.MessageId != oldSMSMTSent.MessageId) {
				if(command!="") { command+=",";}
				command+="MessageId = '"+SOut.String(sMSMTSent.MessageId)+"'";
			}
			// When nothing differs, no query is sent and false tells the caller no update
			// happened.
			if(command=="") {
				return false;
			}
			// The WHERE clause uses the new object's key, so both objects are expected to describe
			// the same row.
			command="UPDATE smsmtsent SET "+command
				+" WHERE SMSMTSentNum = "+SOut.Long(sMSMTSent.SMSMTSentNum);
			DataCore.NonQ(command);
			return true;
		}

		///<summary>Deletes one SMSMTSent from the database.</summary>
		public static void Delete(long sMSMTSentNum) {
			// Removes the row by primary key only; rows in any other table are not touched here.
			string command="DELETE FROM smsmtsent "
				+"WHERE SMSMTSentNum = "+SOut.Long(sMSMTSentNum);
			DataCore.NonQ(command);
		}

	}
}
