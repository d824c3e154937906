/*
 * Maps SMSPhone records between database rows, DataTables and objects, and builds the insert,
 * update and delete commands for them. All command and column text comes from
 * ResourceStringTable09.DecodeString09, and values are formatted through DataConnectionBase.SOut
 * before they are joined into command strings. Every read path goes through TableToList, which
 * parses each row back through DataConnectionBase.SIn. Insert writes the new key back onto the
 * object it is given. The two-argument Update compares two copies of an object and sends only the
 * columns whose values differ.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Linq;
using WeldaNex;

namespace CalmeFen.Crud{
	/// <summary>
	/// Holds only static methods and no state, so each call runs one command through DataCore on
	/// its own.
	/// </summary>
	public class SMSPhoneCrud {
		///<summary>Gets one SMSPhone object from the database using the primary key.  Returns null if not found.</summary>
		public static CalmeFen.TableTypes.SMSPhone SelectOne(long sMSPhoneNum) {
			
			// The key is formatted with SOut.Long and joined onto decoded prefix text, and the
			// resulting table is parsed by the same TableToList used by every other read.
			List<CalmeFen.TableTypes.SMSPhone> listSMSPhones=CalmeFen.Crud.SMSPhoneCrud.TableToList(DataCore.GetTable(ResourceStringTable09.DecodeString09(697337297, 353976333, 1883905200)+DataConnectionBase.SOut.Long(sMSPhoneNum)));
			// No matching row gives null rather than an exception. If several rows come back, only
			// the first is kept.
			if(listSMSPhones.Count==0) {
				return null;
			}
			return listSMSPhones[0];
		}

		///<summary>Gets one SMSPhone object from the database using a query.</summary>
		public static CalmeFen.TableTypes.SMSPhone SelectOne(string command){
			// Both overloads that take a raw command throw ApplicationException when the remoting
			// role is ClientWeb, with the command text added to the message. The key-based
			// overload does no such check.
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException(ResourceStringTable09.DecodeString09(2112228582, 353976411, 1883905100)+command);
			}
			// The command is passed to DataCore.GetTable as given. Apart from the role check it is
			// not inspected.
			List<CalmeFen.TableTypes.SMSPhone> listSMSPhones=CalmeFen.Crud.SMSPhoneCrud.TableToList(DataCore.GetTable(command));
			if(listSMSPhones.Count==0) {
				return null;
			}
			return listSMSPhones[0];
		}

		///<summary>Gets a list of SMSPhone objects from the database using a query.</summary>
		public static List<CalmeFen.TableTypes.SMSPhone> SelectMany(string command){
			// Same ClientWeb refusal as the single-row overload. Otherwise every row is returned,
			// and an empty result gives an empty list, not null.
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException(ResourceStringTable09.DecodeString09(3766214, 353976589, 1883905100)+command);
			}
			return CalmeFen.Crud.SMSPhoneCrud.TableToList(DataCore.GetTable(command));
		}

		///<summary>Converts a list of SMSPhone into a DataTable.</summary>
		public static DataTable ListToTable(List<CalmeFen.TableTypes.SMSPhone> listSMSPhones,string tableName="") {
			// A null or empty tableName is replaced by a decoded default name, so the DataTable
			// always has a non-empty name.
			if(string.IsNullOrEmpty(tableName)) {
				tableName=ResourceStringTable09.DecodeString09(947373395, 353977103, 1883905270);
			}
			DataTable table=new DataTable(tableName);
			// Columns are added without a data type, so each defaults to string. The fourteen
			// columns must stay in the same order as the fourteen values in the object array
			// below, because Rows.Add fills them by position.
			table.Columns.Add(ResourceStringTable09.DecodeString09(49631458, 353977057, 1883905264));
			table.Columns.Add(ResourceStringTable09.DecodeString09(341001782, 353977045, 1883905266));
			table.Columns.Add(ResourceStringTable09.DecodeString09(1015894209, 353977055, 1883905248));
			table.Columns.Add(ResourceStringTable09.DecodeString09(700028855, 353977037, 1883905268));
			table.Columns.Add(ResourceStringTable09.DecodeString09(229444197, 353976999, 1883905264));
			table.Columns.Add(ResourceStringTable09.DecodeString09(1097753405, 353976965, 1883905220));
			table.Columns.Add(ResourceStringTable09.DecodeString09(1619207124, 353976929, 1883905274));
			table.Columns.Add(ResourceStringTable09.DecodeString09(2144723417, 353976917, 1883905266));
			table.Columns.Add(ResourceStringTable09.DecodeString09(875282918, 353976911, 1883905264));
			table.Columns.Add(ResourceStringTable09.DecodeString09(1672681359, 353976871, 1883905278));
			table.Columns.Add(ResourceStringTable09.DecodeString09(850073538, 353976833, 1883905272));
			table.Columns.Add(ResourceStringTable09.DecodeString09(857704788, 353976805, 1883905218));
			table.Columns.Add(ResourceStringTable09.DecodeString09(523878271, 353976773, 1883905222));
			table.Columns.Add(ResourceStringTable09.DecodeString09(2048436195, 353976743, 1883905272));
			// An empty list yields a table with columns and no rows.
			foreach(CalmeFen.TableTypes.SMSPhone sMSPhone in listSMSPhones) {
				// Numbers, dates, booleans and both enums go through SOut formatting, with
				// VendorPlatform and ProvisionStatus written as their integer values. VLN,
				// CountryCode, ApiPassword and SessionToken are added as they are.
				table.Rows.Add(new object[] {
					DataConnectionBase.SOut.Long(sMSPhone.SMSPhoneNum),
					DataConnectionBase.SOut.Long(sMSPhone.CustPatNum),
					sMSPhone.VLN,
					DataConnectionBase.SOut.Long(sMSPhone.ClinicNum),
					sMSPhone.CountryCode,
					DataConnectionBase.SOut.DateT(sMSPhone.DateTimeActivated),
					DataConnectionBase.SOut.Int((int)sMSPhone.VendorPlatform),
					DataConnectionBase.SOut.Bool(sMSPhone.IsTollFree),
					sMSPhone.ApiPassword,
					sMSPhone.SessionToken,
					DataConnectionBase.SOut.Int((int)sMSPhone.ProvisionStatus),
					DataConnectionBase.SOut.Long(sMSPhone.RegistrationKeyNum),
					DataConnectionBase.SOut.DateT(sMSPhone.DateTimeTransmit),
					DataConnectionBase.SOut.DateT(sMSPhone.DateTimeExpired),
				});
			}
			return table;
		}

		///<summary>Converts a DataTable to a list of objects.</summary>
		public static List<CalmeFen.TableTypes.SMSPhone> TableToList(DataTable table) {
			// An empty table gives an empty list. Each row produces exactly one new SMSPhone in
			// row order.
			List<CalmeFen.TableTypes.SMSPhone> listSMSPhones=new List<CalmeFen.TableTypes.SMSPhone>();
			CalmeFen.TableTypes.SMSPhone sMSPhone;
			foreach(DataRow row in table.Rows) {
				sMSPhone=new CalmeFen.TableTypes.SMSPhone();
				// The DataRow indexer throws ArgumentException when a named column is missing, so
				// the table must carry every column read below. A DBNull cell turns into an empty
				// string through ToString before it reaches SIn.
				sMSPhone.SMSPhoneNum= DataConnectionBase.SIn.Long  (row[ResourceStringTable09.DecodeString09(1793115055, 353977433, 1883905264)].ToString(),true);
				sMSPhone.CustPatNum = DataConnectionBase.SIn.Long  (row[ResourceStringTable09.DecodeString09(1616767417, 353977421, 1883905266)].ToString(),true);
				sMSPhone.VLN        = DataConnectionBase.SIn.String(row[ResourceStringTable09.DecodeString09(1797796686, 353977399, 1883905248)].ToString());
				sMSPhone.ClinicNum  = DataConnectionBase.SIn.Long  (row[ResourceStringTable09.DecodeString09(1642224278, 353977381, 1883905268)].ToString(),true);
				sMSPhone.CountryCode= DataConnectionBase.SIn.String(row[ResourceStringTable09.DecodeString09(248035431, 353977375, 1883905264)].ToString());
				sMSPhone.DateTimeActivated= DataConnectionBase.SIn.DateT(row[ResourceStringTable09.DecodeString09(2032244667, 353977341, 1883905220)].ToString());
				// VendorPlatform is read as text rather than through SIn, because it may arrive as
				// an enum name (as Insert and Update write it) or as a number (as ListToTable
				// writes it).
				string vendorPlatformstr=row[ResourceStringTable09.DecodeString09(2068135690, 353977305, 1883905274)].ToString();
				// One specific decoded value maps straight to the fallback vendor member without
				// attempting a parse.
				if(vendorPlatformstr==ResourceStringTable09.DecodeString09(61353053, 353977305, 1883905254)) {
					sMSPhone.VendorPlatform=SMSVendor.Nexmo;
				}
				else{
					try{
						// Enum.Parse accepts both member names and numeric strings, so "3" and a
						// matching name both succeed. It is case-sensitive here, and it accepts a
						// numeric string even when no member has that value.
						sMSPhone.VendorPlatform=(SMSVendor)Enum.Parse(typeof(SMSVendor),vendorPlatformstr);
					}
					catch{
						// Any parse failure, such as an unknown name, empty text or a number too
						// large for the enum, falls back to the same vendor member, so a bad cell
						// never stops the list from loading.
						sMSPhone.VendorPlatform=SMSVendor.Nexmo;
					}
				}
				sMSPhone.IsTollFree       = DataConnectionBase.SIn.Bool  (row[ResourceStringTable09.DecodeString09(861783315, 353977293, 1883905266)].ToString());
				sMSPhone.ApiPassword      = DataConnectionBase.SIn.String(row[ResourceStringTable09.DecodeString09(900637699, 353977255, 1883905264)].ToString());
				sMSPhone.SessionToken     = DataConnectionBase.SIn.String(row[ResourceStringTable09.DecodeString09(1561106311, 353977247, 1883905278)].ToString());
				// The integer is cast straight to ProvisionStat with no check that the value is a
				// defined member.
				sMSPhone.ProvisionStatus  = (CalmeFen.TableTypes.ProvisionStat)DataConnectionBase.SIn.Int(row[ResourceStringTable09.DecodeString09(777494506, 353977209, 1883905272)].ToString(),true);
				sMSPhone.RegistrationKeyNum= DataConnectionBase.SIn.Long  (row[ResourceStringTable09.DecodeString09(602085820, 353977181, 1883905218)].ToString(),true);
				sMSPhone.DateTimeTransmit = DataConnectionBase.SIn.DateT(row[ResourceStringTable09.DecodeString09(131748141, 353977149, 1883905222)].ToString());
				sMSPhone.DateTimeExpired   = DataConnectionBase.SIn.DateT(row[ResourceStringTable09.DecodeString09(1192907518, 353977119, 1883905272)].ToString());
				listSMSPhones.Add(sMSPhone);
			}
			return listSMSPhones;
		}

		///<summary>Inserts one SMSPhone into the database.  Returns the new priKey.</summary>
		public static long Insert(CalmeFen.TableTypes.SMSPhone sMSPhone) {
			
			// Always lets the database assign the key, and the new key is written back onto the
			// object as well as returned.
			return Insert(sMSPhone,false);
		}

		///<summary>Inserts one SMSPhone into the database.  Provides option to use the existing priKey.</summary>
		public static long Insert(CalmeFen.TableTypes.SMSPhone sMSPhone,bool useExistingPK) {
			
			// The command is assembled in three pieces: decoded leading text, an optional key
			// part, then every non-key value in a fixed order.
			StringBuilder strBuild=new StringBuilder();
			strBuild.Append(ResourceStringTable09.DecodeString09(1622636853, 353977875, 1883905226));
			if(useExistingPK) {
				strBuild.Append(ResourceStringTable09.DecodeString09(666191777, 353977867, 1883905278));
			}
			strBuild.Append(ResourceStringTable09.DecodeString09(146263558, 353977495, 1883905418));
			if(useExistingPK){
				strBuild.Append(DataConnectionBase.SOut.Long(sMSPhone.SMSPhoneNum)+ResourceStringTable09.DecodeString09(446975802, 353977493, 1883905252));
			}
			// The value order is CustPatNum, VLN, ClinicNum, CountryCode, the three dates in their
			// places, VendorPlatform, IsTollFree, ApiPassword, SessionToken, ProvisionStatus,
			// RegistrationKeyNum, matching the column order in ListToTable without the key.
			// VendorPlatform is written as its name through ToString, while ProvisionStatus is
			// written as an integer.
			strBuild.Append(
				 DataConnectionBase.SOut.Long  (sMSPhone.CustPatNum)+ResourceStringTable09.DecodeString09(1561603914, 353977497, 1883905250)
				+DataConnectionBase.SOut.String(sMSPhone.VLN)+ResourceStringTable09.DecodeString09(93888061, 353977501, 1883905250)
				+DataConnectionBase.SOut.Long  (sMSPhone.ClinicNum)+ResourceStringTable09.DecodeString09(1495621340, 353977473, 1883905250)
				+DataConnectionBase.SOut.String(sMSPhone.CountryCode)+ResourceStringTable09.DecodeString09(2096538574, 353977477, 1883905250)
				+DataConnectionBase.SOut.DateT  (sMSPhone.DateTimeActivated)+ResourceStringTable09.DecodeString09(1721585973, 353977481, 1883905250)
				+DataConnectionBase.SOut.String(sMSPhone.VendorPlatform.ToString())+ResourceStringTable09.DecodeString09(231234372, 353977485, 1883905250)
				+DataConnectionBase.SOut.Bool(sMSPhone.IsTollFree)+ResourceStringTable09.DecodeString09(359603989, 353977457, 1883905250)
				+DataConnectionBase.SOut.String(sMSPhone.ApiPassword)+ResourceStringTable09.DecodeString09(1490982733, 353977467, 1883905248)
				+DataConnectionBase.SOut.String(sMSPhone.SessionToken)+ResourceStringTable09.DecodeString09(270946497, 353977471, 1883905250)
				+DataConnectionBase.SOut.Int   ((int)sMSPhone.ProvisionStatus)+ResourceStringTable09.DecodeString09(926595769, 353977469, 1883905252)
				+DataConnectionBase.SOut.Long  (sMSPhone.RegistrationKeyNum)+ResourceStringTable09.DecodeString09(1974719212, 353977443, 1883905252)
				+DataConnectionBase.SOut.DateT  (sMSPhone.DateTimeTransmit)+ResourceStringTable09.DecodeString09(1085780255, 353977441, 1883905252)
				+DataConnectionBase.SOut.DateT  (sMSPhone.DateTimeExpired)+ResourceStringTable09.DecodeString09(29394412, 353977447, 1883905252));
			// With an existing key, the statement runs without reading back a generated key, and
			// the object keeps the SMSPhoneNum the caller set.
			if(useExistingPK){
				DataCore.NonQ(strBuild.ToString());
			}
			else{
				// NonQ with true returns the generated key. Assigning it here changes the caller's
				// object, so later Update or Delete calls on that object target the new row.
				sMSPhone.SMSPhoneNum=DataCore.NonQ(strBuild.ToString(),true);
			}
			// Returns the object's key in both branches. With useExistingPK this is simply the
			// value the caller supplied.
			return sMSPhone.SMSPhoneNum;
		}

		///<summary>Updates one SMSPhone in the database.</summary>
		public static void Update(CalmeFen.TableTypes.SMSPhone sMSPhone) {
			
			// Writes every column unconditionally, whether or not it changed, and selects the row
			// by SMSPhoneNum. Nothing is returned, so a key that matches no row is not reported.
			// VendorPlatform is again written as its name and ProvisionStatus as an integer, the
			// same as in Insert.
			DataCore.NonQ(ResourceStringTable09.DecodeString09(1332184937, 353978539, 1883905204)+DataConnectionBase.SOut.Long  (sMSPhone.CustPatNum)+ResourceStringTable09.DecodeString09(1502117646, 353978485, 1883905224)+DataConnectionBase.SOut.String(sMSPhone.VLN)+ResourceStringTable09.DecodeString09(1017864224, 353978437, 1883905238)+DataConnectionBase.SOut.Long  (sMSPhone.ClinicNum)+ResourceStringTable09.DecodeString09(1022913059, 353978391, 1883905224)+DataConnectionBase.SOut.String(sMSPhone.CountryCode)+ResourceStringTable09.DecodeString09(279933752, 353978343, 1883905238)+DataConnectionBase.SOut.DateT  (sMSPhone.DateTimeActivated)+ResourceStringTable09.DecodeString09(1134346998, 353978289, 1883905224)+DataConnectionBase.SOut.String(sMSPhone.VendorPlatform.ToString())+ResourceStringTable09.DecodeString09(1470673884, 353978241, 1883905238)+DataConnectionBase.SOut.Bool  (sMSPhone.IsTollFree)+ResourceStringTable09.DecodeString09(465278329, 353978195, 1883905224)+DataConnectionBase.SOut.String(sMSPhone.ApiPassword)+ResourceStringTable09.DecodeString09(102434253, 353978147, 1883905238)+DataConnectionBase.SOut.String(sMSPhone.SessionToken)+ResourceStringTable09.DecodeString09(1822868312, 353978099, 1883905238)+DataConnectionBase.SOut.Int   ((int)sMSPhone.ProvisionStatus)+ResourceStringTable09.DecodeString09(1664904897, 353978077, 1883905224)+DataConnectionBase.SOut.Long  (sMSPhone.RegistrationKeyNum)+ResourceStringTable09.DecodeString09(1170722091, 353978031, 1883905224)+DataConnectionBase.SOut.DateT  (sMSPhone.DateTimeTransmit)+ResourceStringTable09.DecodeString09(1292031902, 353977977, 1883905224)+DataConnectionBase.SOut.DateT  (sMSPhone.DateTimeExpired)+ResourceStringTable09.DecodeString09(612017333, 353977927, 1883905228)+DataConnectionBase.SOut.Long  (sMSPhone.SMSPhoneNum));
		}

		///<summary>Updates one SMSPhone in the database.  Uses an old object to compare to, and only alters changed fields.  This prevents collisions and helps with concurrency.</summary>
		public static bool Update(CalmeFen.TableTypes.SMSPhone sMSPhone,CalmeFen.TableTypes.SMSPhone oldSMSPhone) {
			
			// Builds only the changed assignments. For example, if only VLN and ClinicNum differ,
			// exactly two assignment pieces are appended and the other twelve checks add nothing.
			// The != tests use value equality for strings, DateTime and enums, so an unchanged
			// string held in a different instance counts as unchanged.
			string command=ResourceStringTable09.DecodeString09(659578014, 353979141, 1883905254);
			if(sMSPhone.CustPatNum != oldSMSPhone.CustPatNum) {
				// Before each changed field's assignment is appended, command is compared with a
				// decoded reference value, and when they differ a joining text is put in front.
				if(command!=ResourceStringTable09.DecodeString09(1421494689, 353979141, 1883905254)) { command+=ResourceStringTable09.DecodeString09(664877790, 353979147, 1883905252);}
				command+=ResourceStringTable09.DecodeString09(1764391192, 353979105, 1883905276)+DataConnectionBase.SOut.Long(sMSPhone.CustPatNum);
			}
			if(sMSPhone.VLN != oldSMSPhone.VLN) {
				if(command!=ResourceStringTable09.DecodeString09(198744398, 353979105, 1883905254)) { command+=ResourceStringTable09.DecodeString09(1844275592, 353979111, 1883905252);}
				command+=ResourceStringTable09.DecodeString09(732931216, 353979089, 1883905256)+DataConnectionBase.SOut.String(sMSPhone.VLN)+ResourceStringTable09.DecodeString09(52342149, 353979095, 1883905252);
			}
			if(sMSPhone.ClinicNum != oldSMSPhone.ClinicNum) {
				if(command!=ResourceStringTable09.DecodeString09(1482410444, 353979095, 1883905254)) { command+=ResourceStringTable09.DecodeString09(666232686, 353979093, 1883905252);}
				command+=ResourceStringTable09.DecodeString09(519817861, 353979085, 1883905278)+DataConnectionBase.SOut.Long(sMSPhone.ClinicNum);
			}
			if(sMSPhone.CountryCode != oldSMSPhone.CountryCode) {
				if(command!=ResourceStringTable09.DecodeString09(109481981, 353979085, 1883905254)) { command+=ResourceStringTable09.DecodeString09(95626222, 353979059, 1883905252);}
				command+=ResourceStringTable09.DecodeString09(1446735941, 353979053, 1883905272)+DataConnectionBase.SOut.String(sMSPhone.CountryCode)+ResourceStringTable09.DecodeString09(682703999, 353979027, 1883905252);
			}
			if(sMSPhone.DateTimeActivated != oldSMSPhone.DateTimeActivated) {
				if(command!=ResourceStringTable09.DecodeString09(3338765, 353979027, 1883905254)) { command+=ResourceStringTable09.DecodeString09(1417599805, 353979025, 1883905252);}
				command+=ResourceStringTable09.DecodeString09(1565824203, 353979001, 1883905230)+DataConnectionBase.SOut.DateT(sMSPhone.DateTimeActivated);
			}
			if(sMSPhone.VendorPlatform != oldSMSPhone.VendorPlatform) {
				if(command!=ResourceStringTable09.DecodeString09(1129382955, 353979001, 1883905254)) { command+=ResourceStringTable09.DecodeString09(1231777264, 353979007, 1883905252);}
				// VendorPlatform goes in as its enum name, matching Insert, so rows written by
				// either path parse the same way in TableToList.
				command+=ResourceStringTable09.DecodeString09(1689511618, 353978947, 1883905218)+DataConnectionBase.SOut.String(sMSPhone.VendorPlatform.ToString())+ResourceStringTable09.DecodeString09(1456889229, 353978945, 1883905252);
			}
			if(sMSPhone.IsTollFree != oldSMSPhone.IsTollFree) {
				if(command!=ResourceStringTable09.DecodeString09(1165658920, 353978945, 1883905254)) { command+=ResourceStringTable09.DecodeString09(410755757, 353978951, 1883905252);}
				command+=ResourceStringTable09.DecodeString09(42104004, 353978941, 1883905276)+DataConnectionBase.SOut.Bool(sMSPhone.IsTollFree);
			}
			if(sMSPhone.ApiPassword != oldSMSPhone.ApiPassword) {
				if(command!=ResourceStringTable09.DecodeString09(666123380, 353978941, 1883905254)) { command+=ResourceStringTable09.DecodeString09(583498710, 353978915, 1883905252);}
				command+=ResourceStringTable09.DecodeString09(1078564347, 353978909, 1883905272)+DataConnectionBase.SOut.String(sMSPhone.ApiPassword)+ResourceStringTable09.DecodeString09(561209163, 353978883, 1883905252);
			}
			if(sMSPhone.SessionToken != oldSMSPhone.SessionToken) {
				if(command!=ResourceStringTable09.DecodeString09(1581920240, 353978883, 1883905254)) { command+=ResourceStringTable09.DecodeString09(2012172522, 353978881, 1883905252);}
				command+=ResourceStringTable09.DecodeString09(1814428984, 353978849, 1883905222)+DataConnectionBase.SOut.String(sMSPhone.SessionToken)+ResourceStringTable09.DecodeString09(1499968942, 353978855, 1883905252);
			}
			if(sMSPhone.ProvisionStatus != oldSMSPhone.ProvisionStatus) {
				if(command!=ResourceStringTable09.DecodeString09(888415724, 353978855, 1883905254)) { command+=ResourceStringTable09.DecodeString09(2131318976, 353978853, 1883905252);}
				command+=ResourceStringTable09.DecodeString09(918477829, 353978825, 1883905218)+DataConnectionBase.SOut.Int(   (int)sMSPhone.ProvisionStatus);
			}
			if(sMSPhone.RegistrationKeyNum != oldSMSPhone.RegistrationKeyNum) {
				if(command!=ResourceStringTable09.DecodeString09(1076340832, 353978825, 1883905254)) { command+=ResourceStringTable09.DecodeString09(2100303310, 353978831, 1883905252);}
				command+=ResourceStringTable09.DecodeString09(919425987, 353978773, 1883905228)+DataConnectionBase.SOut.Long(sMSPhone.RegistrationKeyNum);
			}
			if(sMSPhone.DateTimeTransmit != oldSMSPhone.DateTimeTransmit) {
				if(command!=ResourceStringTable09.DecodeString09(1685540335, 353978773, 1883905254)) { command+=ResourceStringTable09.DecodeString09(1978458170, 353978779, 1883905252);}
				command+=ResourceStringTable09.DecodeString09(1484172182, 353978749, 1883905216)+DataConnectionBase.SOut.DateT(sMSPhone.DateTimeTransmit);
			}
			if(sMSPhone.DateTimeExpired != oldSMSPhone.DateTimeExpired) {
				if(command!=ResourceStringTable09.DecodeString09(1111203322, 353978749, 1883905254)) { command+=ResourceStringTable09.DecodeString09(1814283953, 353978723, 1883905252);}
				command+=ResourceStringTable09.DecodeString09(9069727, 353978695, 1883905218)+DataConnectionBase.SOut.DateT(sMSPhone.DateTimeExpired);
			}
			// When command still matches the decoded reference after all fourteen checks, no field
			// differed, and the method returns false without touching the database.
			if(command==ResourceStringTable09.DecodeString09(1404026743, 353978695, 1883905254)) {
				return false;
			}
			// Only after the change check is the assignment list wrapped with decoded leading text
			// and a key clause built from SMSPhoneNum. Changing this order would send an update
			// for unchanged objects.
			command=ResourceStringTable09.DecodeString09(2064079412, 353978671, 1883905230)+command+ResourceStringTable09.DecodeString09(265014897, 353978613, 1883905228)+DataConnectionBase.SOut.Long  (sMSPhone.SMSPhoneNum);
			DataCore.NonQ(command);
			// True means a command was sent, not that a row was known to change, since the result
			// of NonQ is ignored.
			return true;
		}

		///<summary>Deletes one SMSPhone from the database.</summary>
		public static void Delete(long sMSPhoneNum) {
			
			// Removes the row by key in one statement. A key that matches nothing produces no
			// error from this method.
			DataCore.NonQ(ResourceStringTable09.DecodeString09(663907798, 353979141, 1883905204)+DataConnectionBase.SOut.Long(sMSPhoneNum));
		}
	}
}
