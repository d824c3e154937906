using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Text;
using DataConnectionBase;
using WeldaNex;

namespace CalmeFen.Crud{
	public class EmployeeContactCrud {
		#region Methods - Public

		///<summary>Gets one EmployeeContact from the db.</summary>
		public static CalmeFen.TableTypes.EmployeeContact SelectOne(long employeeContactNum){
			List<CalmeFen.TableTypes.EmployeeContact> list=TableToList(WeldaNex.DataCore.GetTable("SELECT * FROM employeecontact WHERE EmployeeContactNum = "+SOut.Long(employeeContactNum)+""));
			// Zero rows gives null. Only the first row is returned when more than one match.
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets one EmployeeContact from the db.</summary>
		public static CalmeFen.TableTypes.EmployeeContact SelectOne(string command){
			// Direct SQL from the caller is refused in the ServerWeb remoting role, and the
			// rejected query is included in the message.
			if(RemotingClient.RemotingRole==RemotingRole.ServerWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query: "+command);
			}
			List<CalmeFen.TableTypes.EmployeeContact> list=TableToList(WeldaNex.DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets a list of EmployeeContacts from the db.</summary>
		public static List<CalmeFen.TableTypes.EmployeeContact> SelectMany(string command){
			if(RemotingClient.RemotingRole == RemotingRole.ServerWeb) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query: "+command);
			}
			return TableToList(WeldaNex.DataCore.GetTable(command));
		}

		///<summary>Converts a list of EmployeeContact into a DataTable.</summary>
		public static DataTable ListToTable(List<CalmeFen.TableTypes.EmployeeContact> listEmployeeContacts,string tableName="") {
			// A null or empty table name falls back to "EmployeeContact".
			if(string.IsNullOrEmpty(tableName)) {
				tableName = "EmployeeContact";
			}
			DataTable table=new DataTable(tableName);
			table.Columns.Add("EmployeeContactNum");
			table.Columns.Add("Name");
			table.Columns.Add("PhoneNumber");
			foreach(CalmeFen.TableTypes.EmployeeContact employeeContact in listEmployeeContacts) {
				table.Rows.Add(new object[] {
					SOut.Long  (employeeContact.EmployeeContactNum),
					            employeeContact.Name,
					            employeeContact.PhoneNumber,
				});
			}
			return table;
		}

		///<summary>Converts a DataTable to a list of EmployeeContacts.</summary>
		public static List<CalmeFen.TableTypes.EmployeeContact> TableToList(DataTable table){
			List<CalmeFen.TableTypes.EmployeeContact> retVal=new List<CalmeFen.TableTypes.EmployeeContact>();
			CalmeFen.TableTypes.EmployeeContact employeeContact;
			for(int i=0;i<table.Rows.Count;i++) {
				employeeContact=new CalmeFen.TableTypes.EmployeeContact();
				employeeContact.EmployeeContactNum= SIn.Long  (table.Rows[i]["EmployeeContactNum"].ToString(),true);
				employeeContact.Name             = SIn.String(table.Rows[i]["Name"].ToString());
				employeeContact.PhoneNumber      = SIn.String(table.Rows[i]["PhoneNumber"].ToString());
				retVal.Add(employeeContact);
			}
			return retVal;
		}

		///<summary>Inserts one EmployeeContact into the db. Does not use the primary key. Returns the new primary key.</summary>
		public static long Insert(CalmeFen.TableTypes.EmployeeContact employeeContact){
			return Insert(employeeContact,false);
		}

		///<summary>Inserts one EmployeeContact into the db. Supports using a pre-existing primary key.  Returns the new or existing primary key.</summary>
		public static long Insert(CalmeFen.TableTypes.EmployeeContact employeeContact,bool useExistingPK) {
			string command="INSERT INTO employeecontact (";
			// The key column and key value are added under the same flag so the column list and
			// VALUES list stay aligned.
			if(useExistingPK) {
				command+="EmployeeContactNum,";
			}
			command+="Name,PhoneNumber) VALUES(";
			if(useExistingPK) {
				command+=SOut.Long(employeeContact.EmployeeContactNum)+", ";
			}
			// Name and PhoneNumber are written inline as quoted text through SOut.String, with no
			// parameters, so a null value is passed straight to SOut.String.
			command+=
				 "'"+SOut.String(employeeContact.Name)+"', "+
				 "'"+SOut.String(employeeContact.PhoneNumber)+"')";
			if(useExistingPK) {
				WeldaNex.DataCore.NonQ(command);
			}
			else {
				// The key produced by the insert is stored on the passed object and returned. With
				// useExistingPK the caller's own key is returned unchanged.
				employeeContact.EmployeeContactNum=WeldaNex.DataCore.NonQ(command,true);
			}
			return employeeContact.EmployeeContactNum;
		}

		///<summary>Inserts many EmployeeContacts into the db.</summary>
		public static void InsertMany(List<CalmeFen.TableTypes.EmployeeContact> listEmployeeContacts) {
			InsertMany(listEmployeeContacts,false);
		}

		///<summary>Inserts many EmployeeContacts into the db. Provides option to use the existing primary key.</summary>
		public static void InsertMany(List<CalmeFen.TableTypes.EmployeeContact> listEmployeeContacts,bool useExistingPK) {
			StringBuilder sbCommands=null;
			int index = 0;
			// An empty list sends nothing. Each batch after the first starts again with its own
			// column list.
			while(index < listEmployeeContacts.Count) {
				CalmeFen.TableTypes.EmployeeContact employeeContact=listEmployeeContacts[index];
				StringBuilder sbRow=new StringBuilder("(");
				bool hasComma=false;
				if(sbCommands==null) {
					sbCommands=new StringBuilder();
					sbCommands.Append("INSERT INTO employeecontact (");
					if(useExistingPK) {
						sbCommands.Append("EmployeeContactNum,");
					}
					sbCommands.Append("Name,PhoneNumber) VALUES ");
				}
				else {
					hasComma=true;
				}
				if(useExistingPK) {
					sbRow.Append(SOut.Long(employeeContact.EmployeeContactNum)); sbRow.Append(",");
				}
				sbRow.Append("'"+SOut.String(employeeContact.Name)+"'"); sbRow.Append(",");
				sbRow.Append("'"+SOut.String(employeeContact.PhoneNumber)+"'");
				sbRow.Append(")");
				// Same batching rule as the bulk insert for connector stats. The row that would
				// overflow the batch is retried as the start of a new statement, because the index
				// only advances when a row is appended.
				if(sbCommands.Length+sbRow.Length+1 > TableBase.MaxAllowedPacketCount) {
					WeldaNex.DataCore.NonQ(sbCommands.ToString());
					sbCommands=null;
				}
				else {
					if(hasComma) {
						sbCommands.Append(",");
					}
					sbCommands.Append(sbRow.ToString());
					// The final row flushes the pending batch. Batches that filled up earlier were
					// already sent.
					if(index==listEmployeeContacts.Count-1) {
						WeldaNex.DataCore.NonQ(sbCommands.ToString());
					}
					index++;
				}
			}
		}

		///<summary>Updates one EmployeeContact in the database.</summary>
		public static void Update(CalmeFen.TableTypes.EmployeeContact employeeContact) {
			// Both fields are always written, whether or not they changed.
			string command="UPDATE employeecontact SET "
				+"Name             =  '"+SOut.String(employeeContact.Name)+"', "
				+"PhoneNumber      =  '"+SOut.String(employeeContact.PhoneNumber)+"' "
				+"WHERE EmployeeContactNum = "+SOut.Long(employeeContact.EmployeeContactNum);
			WeldaNex.DataCore.NonQ(command);
		}

		///<summary>Updates one EmployeeContact in the database. Uses an old object to compare to, and only alters changed fields. This prevents collisions and concurrency problems in heavily used tables. Returns true if an update occurred.</summary>
		public static bool Update(CalmeFen.TableTypes.EmployeeContact employeeContact,CalmeFen.TableTypes.EmployeeContact oldEmployeeContact) {
			string command="";
			// Only changed fields are written. For example, a changed PhoneNumber alone gives
			// "UPDATE employeecontact SET PhoneNumber = '...' WHERE EmployeeContactNum = 7".
			if(employeeContact.Name != oldEmployeeContact.Name) {
				if(command!="") { command+=",";}
				command+="Name = '"+SOut.String(employeeContact.Name)+"'";
			}
			if(employeeContact.PhoneNumber != oldEmployeeContact.PhoneNumber) {
				if(command!="") { command+=",";}
				command+="PhoneNumber = '"+SOut.String(employeeContact.PhoneNumber)+"'";
			}
			// No field changed, so no statement is sent and the method reports false.
			if(command=="") {
				return false;
			}
			command="UPDATE employeecontact SET "+command
				+" WHERE EmployeeContactNum = "+SOut.Long(employeeContact.EmployeeContactNum);
			WeldaNex.DataCore.NonQ(command);
			return true;
		}

		///<summary>Deletes one EmployeeContact from the database.</summary>
		public static void Delete(long employeeContactNum){
			string command="DELETE FROM employeecontact WHERE EmployeeContactNum = "+SOut.Long(employeeContactNum);
			WeldaNex.DataCore.NonQ(command);
		}

		#endregion Methods - Public
	}
}
