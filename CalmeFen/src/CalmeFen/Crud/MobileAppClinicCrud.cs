/*
 * Maps rows of the mobileappclinic table to MobileAppClinic objects and back, covering its fifteen
 * columns. Reads send SQL through DataCore.GetTable and turn the returned DataTable into objects
 * with TableToList. Writes build SQL text by concatenating values formatted with SOut and run it
 * through DataCore.NonQ. All members are static and share no state. The overloads that take raw
 * SQL text refuse to run when the remoting role is ServerWeb.
 */
using CodeBase;
using DataConnectionBase;
using WeldaNex;
using CalmeFen.TableTypes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace CalmeFen.Crud {
	public class MobileAppClinicCrud {
		///<summary>Gets one MobileAppClinic object from the database using the primary key.  Returns null if not found.</summary>
		public static MobileAppClinic SelectOne(long mobileAppClinicNum) {
			// The key is formatted with SOut.Long and appended unquoted, so the WHERE clause
			// compares against a plain numeric literal.
			string command="SELECT * FROM mobileappclinic "
				+"WHERE MobileAppClinicNum = "+SOut.Long(mobileAppClinicNum);
			List<MobileAppClinic> listMobileAppClinics=TableToList(DataCore.GetTable(command));
			// A missing key yields null rather than an empty object, so callers must null-check
			// the result.
			if(listMobileAppClinics.Count==0) {
				return null;
			}
			return listMobileAppClinics[0];
		}

		///<summary>Gets one MobileAppClinic object from the database using a query.</summary>
		public static MobileAppClinic SelectOne(string command) {
			// Raw SQL is rejected when this process runs as ServerWeb. The primary-key overload
			// above builds its own SQL and skips this check.
			if(RemotingClient.RemotingRole==RemotingRole.ServerWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query: \r\n"+command);
			}
			// Only the first returned row is kept. If the query matches several rows, which one
			// comes first depends on the query's own ordering.
			List<MobileAppClinic> listMobileAppClinics=TableToList(DataCore.GetTable(command));
			if(listMobileAppClinics.Count==0) {
				return null;
			}
			return listMobileAppClinics[0];
		}

		///<summary>Gets a list of MobileAppClinic objects from the database using a query.</summary>
		public static List<MobileAppClinic> SelectMany(string command) {
			if(RemotingClient.RemotingRole==RemotingRole.ServerWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query: \r\n"+command);
			}
			// When no rows match, this returns an empty list, never null.
			List<MobileAppClinic> listMobileAppClinics=TableToList(DataCore.GetTable(command));
			return listMobileAppClinics;
		}

		///<summary>Converts a list of MobileAppClinic into a DataTable.</summary>
		public static DataTable ListToTable(List<MobileAppClinic> listMobileAppClinics,string tableName="") {
			// A null or empty name both fall back to the type name.
			if(string.IsNullOrEmpty(tableName)) {
				tableName="MobileAppClinic";
			}
			DataTable table=new DataTable(tableName);
			// Columns are added without a type, so DataTable makes each a string column. The
			// values below are stored as SOut-formatted text, not as typed values.
			table.Columns.Add("MobileAppClinicNum");
			table.Columns.Add("RegistrationKeyNum");
			table.Columns.Add("ClinicNum");
			table.Columns.Add("CustPatNum");
			table.Columns.Add("Username");
			table.Columns.Add("PasswordHashed");
			table.Columns.Add("ClinicToken");
			table.Columns.Add("ClinicTokenExpiration");
			table.Columns.Add("TwoFactorPhoneNumber");
			table.Columns.Add("TwoFactorEmail");
			table.Columns.Add("TwoFactorAuthCode");
			table.Columns.Add("TwoFactorAuthCodeExpiration");
			table.Columns.Add("NumberAuthCodeAttempts");
			table.Columns.Add("NumberLoginAttempts");
			table.Columns.Add("LastFailedLoginAttempt");
			// Each array's order must match the column order above, because rows are added by
			// position, not by name. ClinicTokenExpiration goes through SOut.Date while the other
			// three date fields use SOut.DateT.
			foreach(MobileAppClinic mobileAppClinic in listMobileAppClinics) {
				table.Rows.Add(new object[] {
					SOut.Long(mobileAppClinic.MobileAppClinicNum),
					SOut.Long(mobileAppClinic.RegistrationKeyNum),
					SOut.Long(mobileAppClinic.ClinicNum),
					SOut.Long(mobileAppClinic.CustPatNum),
					mobileAppClinic.Username,
					mobileAppClinic.PasswordHashed,
					mobileAppClinic.ClinicToken,
					SOut.Date(mobileAppClinic.ClinicTokenExpiration),
					mobileAppClinic.TwoFactorPhoneNumber,
					mobileAppClinic.TwoFactorEmail,
					mobileAppClinic.TwoFactorAuthCode,
					SOut.DateT(mobileAppClinic.TwoFactorAuthCodeExpiration),
					SOut.Int(mobileAppClinic.NumberAuthCodeAttempts),
					SOut.Int(mobileAppClinic.NumberLoginAttempts),
					SOut.DateT(mobileAppClinic.LastFailedLoginAttempt),
				});
			}
			return table;
		}

		///<summary>Converts a DataTable to a list of objects.</summary>
		public static List<MobileAppClinic> TableToList(DataTable table) {
			List<MobileAppClinic> listMobileAppClinics=new List<MobileAppClinic>();
			MobileAppClinic mobileAppClinic;
			for(int i=0;i<table.Rows.Count;i++) {
				mobileAppClinic=new MobileAppClinic();
				// Each field is read by column name, so the table must carry every column named
				// here, whether it came from ListToTable or a SELECT. A missing column makes the
				// DataRow indexer throw. ClinicTokenExpiration is parsed with SIn.Date while the
				// other date fields use SIn.DateT.
				mobileAppClinic.MobileAppClinicNum= SIn.Long  (table.Rows[i]["MobileAppClinicNum"].ToString(),true);
				mobileAppClinic.RegistrationKeyNum= SIn.Long  (table.Rows[i]["RegistrationKeyNum"].ToString(),true);
				mobileAppClinic.ClinicNum        = SIn.Long  (table.Rows[i]["ClinicNum"].ToString(),true);
				mobileAppClinic.CustPatNum       = SIn.Long  (table.Rows[i]["CustPatNum"].ToString(),true);
				mobileAppClinic.Username         = SIn.String(table.Rows[i]["Username"].ToString());
				mobileAppClinic.PasswordHashed   = SIn.String(table.Rows[i]["PasswordHashed"].ToString());
				mobileAppClinic.ClinicToken      = SIn.String(table.Rows[i]["ClinicToken"].ToString());
				mobileAppClinic.ClinicTokenExpiration=SIn.Date(table.Rows[i]["ClinicTokenExpiration"].ToString());
				mobileAppClinic.TwoFactorPhoneNumber=SIn.String(table.Rows[i]["TwoFactorPhoneNumber"].ToString());
				mobileAppClinic.TwoFactorEmail   = SIn.String(table.Rows[i]["TwoFactorEmail"].ToString());
				mobileAppClinic.TwoFactorAuthCode= SIn.String(table.Rows[i]["TwoFactorAuthCode"].ToString());
				mobileAppClinic.TwoFactorAuthCodeExpiration=SIn.DateT(table.Rows[i]["TwoFactorAuthCodeExpiration"].ToString());
				mobileAppClinic.NumberAuthCodeAttempts=SIn.Int   (table.Rows[i]["NumberAuthCodeAttempts"].ToString(),true);
				mobileAppClinic.NumberLoginAttempts=SIn.Int   (table.Rows[i]["NumberLoginAttempts"].ToString(),true);
				mobileAppClinic.LastFailedLoginAttempt=SIn.DateT(table.Rows[i]["LastFailedLoginAttempt"].ToString());
				listMobileAppClinics.Add(mobileAppClinic);
			}
			return listMobileAppClinics;
		}

		///<summary>Inserts one MobileAppClinic into the database.  Returns the new priKey.</summary>
		public static long Insert(MobileAppClinic mobileAppClinic) {
			// Passing false lets the database assign the key. The Insert overload below then
			// writes that key back onto the object.
			return Insert(mobileAppClinic,false);
		}

		///<summary>Inserts one MobileAppClinic into the database.  Provides option to use the existing priKey.</summary>
		public static long Insert(MobileAppClinic mobileAppClinic,bool useExistingPK) {
			string command="INSERT INTO mobileappclinic (";
			// The key column name here and its value at the next check must be added together or
			// not at all. Otherwise the column list and VALUES list would differ in length.
			if(useExistingPK) {
				command+="MobileAppClinicNum,";
			}
			command+="RegistrationKeyNum,ClinicNum,CustPatNum,Username,PasswordHashed,ClinicToken,ClinicTokenExpiration,TwoFactorPhoneNumber,TwoFactorEmail,"
				+"TwoFactorAuthCode,TwoFactorAuthCodeExpiration,NumberAuthCodeAttempts,NumberLoginAttempts,LastFailedLoginAttempt) VALUES(";
			if(useExistingPK) {
				command+=SOut.Long(mobileAppClinic.MobileAppClinicNum)+",";
			}
			// String fields are wrapped in single quotes around SOut.String output. Numbers and
			// dates are appended bare, relying on SOut.Long, SOut.Int, SOut.Date and SOut.DateT to
			// produce literal SQL text.
			command+=
				     SOut.Long(mobileAppClinic.RegistrationKeyNum)+","
				+    SOut.Long(mobileAppClinic.ClinicNum)+","
				+    SOut.Long(mobileAppClinic.CustPatNum)+","
				+"'"+SOut.String(mobileAppClinic.Username)+"',"
				+"'"+SOut.String(mobileAppClinic.PasswordHashed)+"',"
				+"'"+SOut.String(mobileAppClinic.ClinicToken)+"',"
				+    SOut.Date(mobileAppClinic.ClinicTokenExpiration)+","
				+"'"+SOut.String(mobileAppClinic.TwoFactorPhoneNumber)+"',"
				+"'"+SOut.String(mobileAppClinic.TwoFactorEmail)+"',"
				+"'"+SOut.String(mobileAppClinic.TwoFactorAuthCode)+"',"
				+    SOut.DateT(mobileAppClinic.TwoFactorAuthCodeExpiration)+","
				+    SOut.Int(mobileAppClinic.NumberAuthCodeAttempts)+","
				+    SOut.Int(mobileAppClinic.NumberLoginAttempts)+","
				+    SOut.DateT(mobileAppClinic.LastFailedLoginAttempt)+")";
			// With an existing key, the object is left as is and its own key is returned.
			// Otherwise the value NonQ returns is stored into the caller's object, so the object
			// is changed by this call.
			if(useExistingPK) {
				DataCore.NonQ(command);
			}
			else {
				mobileAppClinic.MobileAppClinicNum=DataCore.NonQ(command,true);
			}
			return mobileAppClinic.MobileAppClinicNum;
		}

		///<summary>Inserts many MobileAppClinics into the database.</summary>
		public static void InsertMany(List<MobileAppClinic> listMobileAppClinics) {
			// Forwards with useExistingPK false. Unlike Insert, keys assigned by the database are
			// not written back onto the objects.
			InsertMany(listMobileAppClinics,false);
		}

		///<summary>Inserts many MobileAppClinics into the database.  Provides option to use the existing priKey.</summary>
		public static void InsertMany(List<MobileAppClinic> listMobileAppClinics,bool useExistingPK) {
			// Builds multi-row INSERT statements and sends each one before it would exceed
			// TableBase.MaxAllowedPacketCount. A null builder means the next row must start a new
			// statement with its own column header. An empty list never enters the loop, so
			// nothing is sent.
			StringBuilder sbCommands=null;
			int index=0;
			int countRows=0;
			// The index only advances when a row is appended. When a row does not fit, the pending
			// statement is sent and the same row is retried at the top of a fresh statement.
			while(index<listMobileAppClinics.Count) {
				MobileAppClinic mobileAppClinic=listMobileAppClinics[index];
				StringBuilder sbRow=new StringBuilder("(");
				bool hasComma=false;
				if(sbCommands==null) {
					sbCommands=new StringBuilder();
					sbCommands.Append("INSERT INTO mobileappclinic (");
					if(useExistingPK) {
						sbCommands.Append("MobileAppClinicNum,");
					}
					sbCommands.Append("RegistrationKeyNum,ClinicNum,CustPatNum,Username,PasswordHashed,ClinicToken,ClinicTokenExpiration,TwoFactorPhoneNumber,TwoFactorEmail,"
						+"TwoFactorAuthCode,TwoFactorAuthCodeExpiration,NumberAuthCodeAttempts,NumberLoginAttempts,LastFailedLoginAttempt) VALUES");
				}
				else {
					// A builder that already exists holds at least the header and possibly earlier
					// rows, so this row needs a comma before it. The first row of each statement
					// gets none.
					hasComma=true;
				}
				if(useExistingPK) {
					sbRow.Append(SOut.Long(mobileAppClinic.MobileAppClinicNum)); sbRow.Append(",");
				}
				sbRow.Append(SOut.Long(mobileAppClinic.RegistrationKeyNum)); sbRow.Append(",");
				sbRow.Append(SOut.Long(mobileAppClinic.ClinicNum)); sbRow.Append(",");
				sbRow.Append(SOut.Long(mobileAppClinic.CustPatNum)); sbRow.Append(",");
				sbRow.Append("'"+SOut.String(mobileAppClinic.Username)+"'"); sbRow.Append(",");
				sbRow.Append("'"+SOut.String(mobileAppClinic.PasswordHashed)+"'"); sbRow.Append(",");
				sbRow.Append("'"+SOut.String(mobileAppClinic.ClinicToken)+"'"); sbRow.Append(",");
				sbRow.Append(SOut.Date(mobileAppClinic.ClinicTokenExpiration)); sbRow.Append(",");
				sbRow.Append("'"+SOut.String(mobileAppClinic.TwoFactorPhoneNumber)+"'"); sbRow.Append(",");
				sbRow.Append("'"+SOut.String(mobileAppClinic.TwoFactorEmail)+"'"); sbRow.Append(",");
				sbRow.Append("'"+SOut.String(mobileAppClinic.TwoFactorAuthCode)+"'"); sbRow.Append(",");
				sbRow.Append(SOut.DateT(mobileAppClinic.TwoFactorAuthCodeExpiration)); sbRow.Append(",");
				sbRow.Append(SOut.Int(mobileAppClinic.NumberAuthCodeAttempts)); sbRow.Append(",");
				sbRow.Append(SOut.Int(mobileAppClinic.NumberLoginAttempts)); sbRow.Append(",");
				sbRow.Append(SOut.DateT(mobileAppClinic.LastFailedLoginAttempt)); sbRow.Append(")");
				// The +1 accounts for the comma that would be added before this row. For example,
				// if three rows are pending and the fourth would push the length past the limit,
				// those three are sent, the builder is cleared, and the fourth starts the next
				// statement without a comma.
				if(sbCommands.Length+sbRow.Length+1 > TableBase.MaxAllowedPacketCount) {
					DataCore.NonQ(sbCommands.ToString());
					sbCommands=null;
				}
				else {
					if(hasComma) {
						sbCommands.Append(",");
					}
					sbCommands.Append(sbRow.ToString());
					// The final statement is sent only when the last list item has been appended.
					// Earlier statements are sent by the overflow branch above.
					if(index==listMobileAppClinics.Count-1) {
						DataCore.NonQ(sbCommands.ToString());
					}
					index++;
				}
			}
		}

		///<summary>Updates one MobileAppClinic in the database.</summary>
		public static void Update(MobileAppClinic mobileAppClinic) {
			// Every non-key column is rewritten from the object whether or not it changed. The row
			// is picked by MobileAppClinicNum, which is never itself updated.
			string command="UPDATE mobileappclinic SET "
				+"RegistrationKeyNum    =  "+SOut.Long(mobileAppClinic.RegistrationKeyNum)+", "
				+"ClinicNum             =  "+SOut.Long(mobileAppClinic.ClinicNum)+", "
				+"CustPatNum            =  "+SOut.Long(mobileAppClinic.CustPatNum)+", "
				+"Username              = '"+SOut.String(mobileAppClinic.Username)+"', "
				+"PasswordHashed        = '"+SOut.String(mobileAppClinic.PasswordHashed)+"', "
				+"ClinicToken           = '"+SOut.String(mobileAppClinic.ClinicToken)+"', "
				+"ClinicTokenExpiration =  "+SOut.Date(mobileAppClinic.ClinicTokenExpiration)+", "
				+"TwoFactorPhoneNumber  = '"+SOut.String(mobileAppClinic.TwoFactorPhoneNumber)+"', "
				+"TwoFactorEmail        = '"+SOut.String(mobileAppClinic.TwoFactorEmail)+"', "
				+"TwoFactorAuthCode     = '"+SOut.String(mobileAppClinic.TwoFactorAuthCode)+"', "
				+"TwoFactorAuthCodeExpiration=  "+SOut.DateT(mobileAppClinic.TwoFactorAuthCodeExpiration)+", "
				+"NumberAuthCodeAttempts=  "+SOut.Int(mobileAppClinic.NumberAuthCodeAttempts)+", "
				+"NumberLoginAttempts   =  "+SOut.Int(mobileAppClinic.NumberLoginAttempts)+", "
				+"LastFailedLoginAttempt=  "+SOut.DateT(mobileAppClinic.LastFailedLoginAttempt)+" "
				+"WHERE MobileAppClinicNum = "+SOut.Long(mobileAppClinic.MobileAppClinicNum);
			DataCore.NonQ(command);
		}

		///<summary>Updates one MobileAppClinic in the database.  Uses an old object to compare to, and only alters changed fields.  This prevents collisions and concurrency problems in heavily used tables.  Returns true if an update occurred.</summary>
		public static bool Update(MobileAppClinic mobileAppClinic,MobileAppClinic oldMobileAppClinic) {
			// Builds the SET clause from only the fields that differ between the two objects,
			// putting a comma before each piece after the first. String fields compare by value
			// with !=. For example, if only NumberLoginAttempts went from 2 to 3, the result is
			// "UPDATE mobileappclinic SET NumberLoginAttempts = 3 WHERE MobileAppClinicNum = …",
			// with the number formatted by SOut.Int. The key is taken from the new object and is
			// not compared.
			string command="";
			if(mobileAppClinic.RegistrationKeyNum != oldMobileAppClinic.RegistrationKeyNum) {
				if(command!="") { command+=",";}
				command+="RegistrationKeyNum = "+SOut.Long(mobileAppClinic.RegistrationKeyNum)+"";
			}
			if(mobileAppClinic.ClinicNum != oldMobileAppClinic.ClinicNum) {
				if(command!="") { command+=",";}
				command+="ClinicNum = "+SOut.Long(mobileAppClinic.ClinicNum)+"";
			}
			if(mobileAppClinic.CustPatNum != oldMobileAppClinic.CustPatNum) {
				if(command!="") { command+=",";}
				command+="CustPatNum = "+SOut.Long(mobileAppClinic.CustPatNum)+"";
			}
			if(mobileAppClinic.Username != oldMobileAppClinic.Username) {
				if(command!="") { command+=",";}
				command+="Username = '"+SOut.String(mobileAppClinic.Username)+"'";
			}
			if(mobileAppClinic.PasswordHashed != oldMobileAppClinic.PasswordHashed) {
				if(command!="") { command+=",";}
				command+="PasswordHashed = '"+SOut.String(mobileAppClinic.PasswordHashed)+"'";
			}
			if(mobileAppClinic.ClinicToken != oldMobileAppClinic.ClinicToken) {
				if(command!="") { command+=",";}
				command+="ClinicToken = '"+SOut.String(mobileAppClinic.ClinicToken)+"'";
			}
			if(mobileAppClinic.ClinicTokenExpiration != oldMobileAppClinic.ClinicTokenExpiration) {
				if(command!="") { command+=",";}
				command+="ClinicTokenExpiration = "+SOut.Date(mobileAppClinic.ClinicTokenExpiration)+"";
			}
			if(mobileAppClinic.TwoFactorPhoneNumber != oldMobileAppClinic.TwoFactorPhoneNumber) {
				if(command!="") { command+=",";}
				command+="TwoFactorPhoneNumber = '"+SOut.String(mobileAppClinic.TwoFactorPhoneNumber)+"'";
			}
			if(mobileAppClinic.TwoFactorEmail != oldMobileAppClinic.TwoFactorEmail) {
				if(command!="") { command+=",";}
				command+="TwoFactorEmail = '"+SOut.String(mobileAppClinic.TwoFactorEmail)+"'";
			}
			if(mobileAppClinic.TwoFactorAuthCode != oldMobileAppClinic.TwoFactorAuthCode) {
				if(command!="") { command+=",";}
				command+="TwoFactorAuthCode = '"+SOut.String(mobileAppClinic.TwoFactorAuthCode)+"'";
			}
			if(mobileAppClinic.TwoFactorAuthCodeExpiration != oldMobileAppClinic.TwoFactorAuthCodeExpiration) {
				if(command!="") { command+=",";}
				command+="TwoFactorAuthCodeExpiration = "+SOut.DateT(mobileAppClinic.TwoFactorAuthCodeExpiration)+"";
			}
			if(mobileAppClinic.NumberAuthCodeAttempts != oldMobileAppClinic.NumberAuthCodeAttempts) {
				if(command!="") { command+=",";}
				command+="NumberAuthCodeAttempts = "+SOut.Int(mobileAppClinic.NumberAuthCodeAttempts)+"";
			}
			if(mobileAppClinic.NumberLoginAttempts != oldMobileAppClinic.NumberLoginAttempts) {
				if(command!="") { command+=",";}
				command+="NumberLoginAttempts = "+SOut.Int(mobileAppClinic.NumberLoginAttempts)+"";
			}
			if(mobileAppClinic.LastFailedLoginAttempt != oldMobileAppClinic.LastFailedLoginAttempt) {
				if(command!="") { command+=",";}
				command+="LastFailedLoginAttempt = "+SOut.DateT(mobileAppClinic.LastFailedLoginAttempt)+"";
			}
			// When nothing differs, no SQL is sent and false tells the caller that no write took
			// place.
			if(command=="") {
				return false;
			}
			command="UPDATE mobileappclinic SET "+command
				+" WHERE MobileAppClinicNum = "+SOut.Long(mobileAppClinic.MobileAppClinicNum);
			DataCore.NonQ(command);
			return true;
		}

		///<summary>Deletes one MobileAppClinic from the database.</summary>
		public static void Delete(long mobileAppClinicNum) {
			// Deletes by primary key only. This code does not check whether a matching row
			// existed.
			string command="DELETE FROM mobileappclinic "
				+"WHERE MobileAppClinicNum = "+SOut.Long(mobileAppClinicNum);
			DataCore.NonQ(command);
		}

	}
}
