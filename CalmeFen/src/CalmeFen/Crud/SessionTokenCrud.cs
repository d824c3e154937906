#region Using Statements
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using WeldaNex;
using CalmeFen.TableTypes;
using DataConnectionBase;
#endregion using Statements

namespace CalmeFen.Crud {
	/// <summary>
	/// Static data access for the sessiontoken table, with a primary key SessionTokenNum and one
	/// text column Token. Every command is built as SQL text, and values pass through SOut before
	/// they are joined in.
	/// </summary>
	public class SessionTokenCrud {
		///<summary>Gets one SessionToken object from the database using the primary key.  Returns null if not found.</summary>
		public static SessionToken SelectOne(long sessionTokenNum) {
			string command="SELECT * FROM sessiontoken "
				+"WHERE SessionTokenNum = "+SOut.Long(sessionTokenNum);
			// A missing key gives an empty list, and the method returns null instead of throwing.
			List<SessionToken> listSessionTokens=TableToList(DataCore.GetTable(command));
			if(listSessionTokens.Count==0) {
				return null;
			}
			return listSessionTokens[0];
		}

		///<summary>Gets one SessionToken object from the database using a query.</summary>
		public static SessionToken SelectOne(string command) {
			// Raw SQL is refused for web clients, so they cannot run arbitrary queries through
			// this path.
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query: "+command);
			}
			List<SessionToken> listSessionTokens=TableToList(DataCore.GetTable(command));
			if(listSessionTokens.Count==0) {
				return null;
			}
			return listSessionTokens[0];
		}

		///<summary>Gets a list of SessionToken objects from the database using a query.</summary>
		public static List<SessionToken> SelectMany(string command) {
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query: "+command);
			}
			return TableToList(DataCore.GetTable(command));
		}

		///<summary>Converts a list of SessionToken into a DataTable to be used for XML remoting.</summary>
		public static DataTable ListToTable(List<SessionToken> listSessionTokens,string tableName="") {
			if(string.IsNullOrEmpty(tableName)) {
				tableName="SessionToken";
			}
			DataTable table=new DataTable(tableName);
			table.Columns.Add("SessionTokenNum");
			table.Columns.Add("Token");
			foreach(SessionToken sessionToken in listSessionTokens) {
				// Columns are written in the same order they were added, and the key goes out as
				// text through SOut.
				table.Rows.Add(new object[] { SOut.Long(sessionToken.SessionTokenNum),sessionToken.Token });
			}
			return table;
		}

		///<summary>Converts a DataTable to a list of objects.</summary>
		public static List<SessionToken> TableToList(DataTable table) {
			List<SessionToken> listSessionTokens=new List<SessionToken>();
			SessionToken sessionToken;
			for(int i=0;i<table.Rows.Count;i++) {
				sessionToken=new SessionToken();
				// The second argument of SIn.Long is passed as true. Its effect on empty or bad
				// text rests on SIn.
				sessionToken.SessionTokenNum= SIn.Long (table.Rows[i]["SessionTokenNum"].ToString(),true);
				sessionToken.Token                = SIn.String  (table.Rows[i]["Token"].ToString());
				listSessionTokens.Add(sessionToken);
			}
			return listSessionTokens;
		}

		///<summary>Inserts one SessionToken into the database.  Returns the new priKey.</summary>
		public static long Insert(SessionToken sessionToken) {
			return Insert(sessionToken,false);
		}

		///<summary>Inserts one SessionToken into the database.  Provides option to use the existing priKey.</summary>
		public static long Insert(SessionToken sessionToken,bool useExistingPK) {
			string command="INSERT INTO sessiontoken (";
			if(useExistingPK) {
				command+="SessionTokenNum,";
			}
			command+="Token) VALUES(";
			if(useExistingPK) {
				command+=SOut.Long(sessionToken.SessionTokenNum)+", ";
			}
			command+=
				 "'"+SOut.String(sessionToken.Token)+"')";
			if(useExistingPK) {
				// With useExistingPK the caller's key is sent as is, and the object is left
				// unchanged.
				DataCore.NonQ(command);
			}
			else {
				// Without an explicit key, the id returned by NonQ is written back onto the
				// object, so the caller's instance carries the new key.
				sessionToken.SessionTokenNum=DataCore.NonQ(command,true);
			}
			return sessionToken.SessionTokenNum;
		}

		///<summary>Inserts many SessionTokens into the database.  Uses bulk insert which is much faster than Insert for many items.</summary>
		public static void InsertMany(List<SessionToken> listSessionTokens) {
			InsertMany(listSessionTokens,false);
		}

		///<summary>Inserts many SessionTokens into the database.  Provides option to use the existing priKey.  Uses bulk insert which is much faster than Insert for
		///many items.</summary>
		public static void InsertMany(List<SessionToken> listSessionTokens,bool useExistingPK) {
			StringBuilder sbCommands=null;
			int index=0;
			while(index<listSessionTokens.Count) {
				SessionToken sessionToken=listSessionTokens[index];
				// A new row buffer is built on every pass, including a retry after a flush, so the
				// row text is always rebuilt from the object.
				StringBuilder sbRow=new StringBuilder("(");//Gradually builds the string of each value. We can't insert it directly, because we have to remove the last comma first.
				bool hasComma=false;
				if(sbCommands==null) {
					sbCommands=new StringBuilder();
					sbCommands.Append("INSERT INTO sessiontoken (");
					if(useExistingPK) {
						sbCommands.Append("SessionTokenNum,");
					}
					sbCommands.Append("Token) VALUES ");
				}
				else {
					// Every row after the first in one statement needs a leading comma. It is only
					// appended once the row is known to fit.
					hasComma=true;
				}
				if(useExistingPK) {
					sbRow.Append(SOut.Long(sessionToken.SessionTokenNum));
					sbRow.Append(",");
				}
				sbRow.Append("'"+SOut.String(sessionToken.Token)+"'");
				sbRow.Append(")");
				// When adding this row plus its comma would pass TableBase.MaxAllowedPacketCount,
				// the statement built so far runs without this row. index is not advanced, so the
				// next pass starts a fresh INSERT with this same row as its first value.
				if(sbCommands.Length+sbRow.Length+1>TableBase.MaxAllowedPacketCount) {
					DataCore.NonQ(sbCommands.ToString());
					sbCommands=null;
				}
				else {
					if(hasComma) {
						sbCommands.Append(",");
					}
					sbCommands.Append(sbRow.ToString());
					// Only the last row triggers the final send. An empty list never enters the
					// loop and runs nothing. A single row that is too big on its own still joins a
					// fresh statement, because the check then fails only when the header and row
					// together pass the limit.
					if(index==listSessionTokens.Count-1) {//Last item in the list, insert whatever is remaining
						DataCore.NonQ(sbCommands.ToString());
					}
					index++;//Increment index, because two completed if statements means nothing is getting inserted this round
				}
			}
		}

		///<summary>Updates one SessionToken in the database.</summary>
		public static void Update(SessionToken sessionToken) {
			string command="UPDATE sessiontoken SET "
				+"Token                = '"+SOut.String(sessionToken.Token)+"'"
				+" WHERE SessionTokenNum = "+SOut.Long(sessionToken.SessionTokenNum);
			DataCore.NonQ(command);
		}

		///<summary>Updates one SessionToken in the database.  Compares oldSessionToken to the object in the database and only changes what is different.  Returns false if no changes are made.</summary>
		public static bool Update(SessionToken sessionToken,SessionToken oldSessionToken) {
			string command="";
			// Token is the only column, so the command is either empty or holds this single
			// assignment. The comma guard has no effect here.
			if(sessionToken.Token != oldSessionToken.Token) {
				if(command!="") { command+=",";}
				command+="Token = '"+SOut.String(sessionToken.Token)+"'";
			}
			// Nothing differs, so no database call is made and the method returns false.
			if(command=="") {
				return false;
			}
			command="UPDATE sessiontoken SET "+command
				+" WHERE SessionTokenNum = "+SOut.Long(sessionToken.SessionTokenNum);
			DataCore.NonQ(command);
			return true;
		}

		///<summary>Deletes one SessionToken from the database.</summary>
		public static void Delete(long sessionTokenNum) {
			string command="DELETE FROM sessiontoken "
				+"WHERE SessionTokenNum = "+SOut.Long(sessionTokenNum);
			DataCore.NonQ(command);
		}
	}
}
