/*
 * Maps the shortguidlookup table to ShortGuidLookup objects by building SQL text and running it
 * through DataCore. Reads go through DataCore.GetTable and then TableToList, which turns each row
 * into an object, while writes build INSERT, UPDATE or DELETE strings and send them with
 * DataCore.NonQ. ListToTable goes the other way, packing objects into a DataTable whose column
 * names are the same ones TableToList reads. The class holds no state, so its static methods can
 * be called in any order.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Data;
using WeldaNex;
using CalmeFen.TableTypes;
using DataConnectionBase;
#endregion using Statements

namespace CalmeFen.Crud {
	public class ShortGuidLookupCrud {
		///<summary>Gets one ShortGuidLookup object from the database using the primary key.  Returns null if not found.</summary>
		public static ShortGuidLookup SelectOne(long shortGuidLookupNum) {
			// Only the numeric key goes into the query, so unlike the string overloads this one is
			// not blocked for the ClientWeb role.
			string command="SELECT * FROM shortguidlookup "
				+"WHERE ShortGuidLookupNum = "+SOut.Long(shortGuidLookupNum);
			List<ShortGuidLookup> listShortGuidLookups=TableToList(DataCore.GetTable(command));
			// No matching row yields null rather than an exception, so callers must check for it.
			if(listShortGuidLookups.Count==0) {
				return null;
			}
			return listShortGuidLookups[0];
		}

		///<summary>Gets one ShortGuidLookup object from the database using a query.</summary>
		public static ShortGuidLookup SelectOne(string command) {
			// Raw SQL from the caller is refused when running as a ClientWeb remoting client; such
			// callers get an ApplicationException carrying the query text instead of a result.
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query: "+command);
			}
			List<ShortGuidLookup> listShortGuidLookups=TableToList(DataCore.GetTable(command));
			if(listShortGuidLookups.Count==0) {
				return null;
			}
			// Any rows after the first that the query returns are dropped.
			return listShortGuidLookups[0];
		}

		///<summary>Gets a list of ShortGuidLookup objects from the database using a query.</summary>
		public static List<ShortGuidLookup> SelectMany(string command) {
			// Same ClientWeb guard as SelectOne(string); an empty result gives an empty list, not
			// null.
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query: "+command);
			}
			return TableToList(DataCore.GetTable(command));
		}

		///<summary>Converts a list of ShortGuidLookup into a DataTable to be used for XML remoting.</summary>
		public static DataTable ListToTable(List<ShortGuidLookup> listShortGuidLookups,string tableName="") {
			// A null or empty name both fall back to "ShortGuidLookup".
			if(string.IsNullOrEmpty(tableName)) {
				tableName="ShortGuidLookup";
			}
			DataTable table=new DataTable(tableName);
			table.Columns.Add("ShortGuidLookupNum");
			table.Columns.Add("RegistrationKeyNum");
			table.Columns.Add("ClinicNum");
			table.Columns.Add("EServiceCode");
			table.Columns.Add("ShortGUID");
			table.Columns.Add("DateTimeExpiration");
			table.Columns.Add("Url");
			foreach(ShortGuidLookup shortGuidLookup in listShortGuidLookups) {
				// EServiceCode is written here as its integer value, while Insert and Update store
				// its name; TableToList accepts both because Enum.Parse reads a numeric string
				// such as "2" as well as a member name.
				table.Rows.Add(new object[] { SOut.Long(shortGuidLookup.ShortGuidLookupNum),SOut.Long(shortGuidLookup.RegistrationKeyNum),SOut.Long(shortGuidLookup.ClinicNum),SOut.Int((int)shortGuidLookup.EServiceCode),shortGuidLookup.ShortGUID,SOut.DateT(shortGuidLookup.DateTimeExpiration),shortGuidLookup.Url });
			}
			return table;
		}

		///<summary>Converts a DataTable to a list of objects.</summary>
		public static List<ShortGuidLookup> TableToList(DataTable table) {
			List<ShortGuidLookup> listShortGuidLookups=new List<ShortGuidLookup>();
			ShortGuidLookup shortGuidLookup;
			// Columns are read by name, so the table must carry all seven that ListToTable
			// creates.
			for(int i=0;i<table.Rows.Count;i++) {
				shortGuidLookup=new ShortGuidLookup();
				shortGuidLookup.ShortGuidLookupNum= SIn.Long (table.Rows[i]["ShortGuidLookupNum"].ToString(),true);
				shortGuidLookup.RegistrationKeyNum= SIn.Long (table.Rows[i]["RegistrationKeyNum"].ToString(),true);
				shortGuidLookup.ClinicNum         = SIn.Long (table.Rows[i]["ClinicNum"].ToString(),true);
				string tservicecode = table.Rows[i]["EServiceCode"].ToString();
				// The text "None" maps straight to 0, and any string Enum.Parse rejects also falls
				// back to 0 instead of throwing, so an unreadable value quietly becomes the zero
				// code.
				if(tservicecode == "None") shortGuidLookup.EServiceCode= 0;
				else { try {shortGuidLookup.EServiceCode = (eServiceCode)Enum.Parse(typeof(eServiceCode),tservicecode); } catch { shortGuidLookup.EServiceCode = 0; } }
				shortGuidLookup.ShortGUID         = SIn.String  (table.Rows[i]["ShortGUID"].ToString());
				shortGuidLookup.DateTimeExpiration= SIn.DateT   (table.Rows[i]["DateTimeExpiration"].ToString());
				shortGuidLookup.Url               = SIn.String  (table.Rows[i]["Url"].ToString());
				listShortGuidLookups.Add(shortGuidLookup);
			}
			return listShortGuidLookups;
		}

		///<summary>Inserts one ShortGuidLookup into the database.  Returns the new priKey.</summary>
		public static long Insert(ShortGuidLookup shortGuidLookup) {
			// Shortcut that lets the database choose the key.
			return Insert(shortGuidLookup,false);
		}

		///<summary>Inserts one ShortGuidLookup into the database.  Provides option to use the existing priKey.</summary>
		public static long Insert(ShortGuidLookup shortGuidLookup,bool useExistingPK) {
			string command="INSERT INTO shortguidlookup (";
			// When true, the caller's ShortGuidLookupNum is sent as the first column; when false
			// the column is left out so the database assigns it.
			if(useExistingPK) {
				command+="ShortGuidLookupNum,";
			}
			command+="RegistrationKeyNum,ClinicNum,EServiceCode,ShortGUID,DateTimeExpiration,Url) VALUES(";
			if(useExistingPK) {
				command+=SOut.Long(shortGuidLookup.ShortGuidLookupNum)+", ";
			}
			// Values must follow the column order above: two numbers, the enum name quoted as
			// text, the GUID, the expiration date inserted as SOut.DateT returns it with no quotes
			// added here, then the URL.
			command+=
				     SOut.Long  (shortGuidLookup.RegistrationKeyNum)+", "
				+    SOut.Long  (shortGuidLookup.ClinicNum)+", "
				+"'"+SOut.String(shortGuidLookup.EServiceCode.ToString())+"', "
				+"'"+SOut.String(shortGuidLookup.ShortGUID)+"', "
				+    SOut.DateT (shortGuidLookup.DateTimeExpiration)+", "
				+"'"+SOut.String(shortGuidLookup.Url)+"')";
			if(useExistingPK) {
				DataCore.NonQ(command);
			}
			else {
				// The value DataCore.NonQ returns with true is stored back on the passed object,
				// so the caller's object carries its new key after the call.
				shortGuidLookup.ShortGuidLookupNum=DataCore.NonQ(command,true);
			}
			return shortGuidLookup.ShortGuidLookupNum;
		}

		///<summary>Updates one ShortGuidLookup in the database.</summary>
		public static void Update(ShortGuidLookup shortGuidLookup) {
			// Writes every column whether or not it changed, matched on ShortGuidLookupNum; a key
			// with no row updates nothing.
			string command="UPDATE shortguidlookup SET "
				+"RegistrationKeyNum = "  +SOut.Long  (shortGuidLookup.RegistrationKeyNum)+", "
				+"ClinicNum = "           +SOut.Long  (shortGuidLookup.ClinicNum)+", "
				+"EServiceCode = '"       +SOut.String(shortGuidLookup.EServiceCode.ToString())+"', "
				+"ShortGUID = '"          +SOut.String(shortGuidLookup.ShortGUID)+"', "
				+"DateTimeExpiration = "  +SOut.DateT (shortGuidLookup.DateTimeExpiration)+", "
				+"Url = '"                +SOut.String(shortGuidLookup.Url)+"' "
				+"WHERE ShortGuidLookupNum = "+SOut.Long(shortGuidLookup.ShortGuidLookupNum);
			DataCore.NonQ(command);
		}

		///<summary>Updates one ShortGuidLookup in the database.  Compares oldShortGuidLookup to the object in the database and only changes what is different.  Returns false if no changes are made.</summary>
		public static bool Update(ShortGuidLookup shortGuidLookup,ShortGuidLookup oldShortGuidLookup) {
			// Compares against the passed old copy, not a fresh database read. Each differing
			// field appends "column = value", with a comma only before the second and later ones;
			// if just ClinicNum and Url differ, the SET part becomes "ClinicNum = <value>,Url =
			// '<value>'".
			string command="";
			if(shortGuidLookup.RegistrationKeyNum != oldShortGuidLookup.RegistrationKeyNum) {
				if(command!="") { command+=",";}
				command+="RegistrationKeyNum = "+SOut.Long(shortGuidLookup.RegistrationKeyNum)+"";
			}
			if(shortGuidLookup.ClinicNum != oldShortGuidLookup.ClinicNum) {
				if(command!="") { command+=",";}
				command+="ClinicNum = "+SOut.Long(shortGuidLookup.ClinicNum)+"";
			}
			if(shortGuidLookup.EServiceCode != oldShortGuidLookup.EServiceCode) {
				if(command!="") { command+=",";}
				command+="EServiceCode = '"+SOut.String(shortGuidLookup.EServiceCode.ToString())+"'";
			}
			if(shortGuidLookup.ShortGUID != oldShortGuidLookup.ShortGUID) {
				if(command!="") { command+=",";}
				command+="ShortGUID = '"+SOut.String(shortGuidLookup.ShortGUID)+"'";
			}
			if(shortGuidLookup.DateTimeExpiration != oldShortGuidLookup.DateTimeExpiration) {
				if(command!="") { command+=",";}
				command+="DateTimeExpiration = "+SOut.DateT(shortGuidLookup.DateTimeExpiration)+"";
			}
			if(shortGuidLookup.Url != oldShortGuidLookup.Url) {
				if(command!="") { command+=",";}
				command+="Url = '"+SOut.String(shortGuidLookup.Url)+"'";
			}
			// Nothing differed, so no query is sent and false tells the caller nothing was
			// written.
			if(command=="") {
				return false;
			}
			command="UPDATE shortguidlookup SET "+command
				+" WHERE ShortGuidLookupNum = "+SOut.Long(shortGuidLookup.ShortGuidLookupNum);
			DataCore.NonQ(command);
			return true;
		}

		///<summary>Deletes one ShortGuidLookup from the database.</summary>
		public static void Delete(long shortGuidLookupNum) {
			// Removes at most the one row with this key; an unknown key deletes nothing.
			string command="DELETE FROM shortguidlookup "
				+"WHERE ShortGuidLookupNum = "+SOut.Long(shortGuidLookupNum);
			DataCore.NonQ(command);
		}
	}
}
