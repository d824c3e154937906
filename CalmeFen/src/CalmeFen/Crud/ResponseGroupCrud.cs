using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using WeldaNex;
using CalmeFen.TableTypes;

namespace CalmeFen.Crud {
	/// <summary>
	/// Data access for the responsegroup table. Every value is written into the SQL text, and
	/// FKeyType is stored by its enum name rather than its number.
	/// </summary>
	public class ResponseGroupCrud {
		///<summary>Gets one ResponseGroup object from the database using the primary key.  Returns null if not found.</summary>
		public static ResponseGroup SelectOne(long responseGroupNum) {
			string command="SELECT * FROM responsegroup "
				+"WHERE ResponseGroupNum = "+POut.Long(responseGroupNum);
			List<ResponseGroup> list=TableToList(DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets one ResponseGroup object from the database using a query.</summary>
		public static ResponseGroup SelectOne(string command) {
			// Raw SQL from a caller is refused under the web server role.
			if(RemotingClient.RemotingRole==RemotingRole.ServerWeb) {
				throw new ApplicationException("Not allowed to send sql directly. Rewrite the calling class to not use this query: "+command);
			}
			List<ResponseGroup> list=TableToList(DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets a list of ResponseGroup objects from the database using a query.</summary>
		public static List<ResponseGroup> SelectMany(string command) {
			// Raw SQL from a caller is refused under the web server role.
			if(RemotingClient.RemotingRole==RemotingRole.ServerWeb) {
				throw new ApplicationException("Not allowed to send sql directly. Rewrite the calling class to not use this query: "+command);
			}
			return TableToList(DataCore.GetTable(command));
		}

		///<summary>Converts a list of ResponseGroup into a DataTable.</summary>
		public static DataTable ListToTable(List<ResponseGroup> listResponseGroups,string tableName="") {
			if(string.IsNullOrEmpty(tableName)) {
				tableName="ResponseGroup";
			}
			DataTable table=new DataTable(tableName);
			table.Columns.Add("ResponseGroupNum");
			table.Columns.Add("EmployeeContactNum");
			table.Columns.Add("ResponseOrder");
			table.Columns.Add("FKey");
			table.Columns.Add("FKeyType");
			foreach(ResponseGroup responseGroup in listResponseGroups) {
				table.Rows.Add(new object[] {
					POut.Long  (responseGroup.ResponseGroupNum),
					POut.Long  (responseGroup.EmployeeContactNum),
					POut.Int   (responseGroup.ResponseOrder),
					POut.Long  (responseGroup.FKey),
					POut.Int   ((int)responseGroup.FKeyType),
				});
			}
			return table;
		}

		///<summary>Converts a DataTable to a list of objects.</summary>
		public static List<ResponseGroup> TableToList(DataTable table) {
			List<ResponseGroup> list=new List<ResponseGroup>();
			for(int i=0;i<table.Rows.Count;i++) {
				ResponseGroup responseGroup=new ResponseGroup();
				responseGroup.ResponseGroupNum = PIn.Long  (table.Rows[i]["ResponseGroupNum"].ToString(),true);
				responseGroup.EmployeeContactNum= PIn.Long  (table.Rows[i]["EmployeeContactNum"].ToString(),true);
				responseGroup.ResponseOrder    = PIn.Int   (table.Rows[i]["ResponseOrder"].ToString(),true);
				responseGroup.FKey             = PIn.Long  (table.Rows[i]["FKey"].ToString(),true);
				string fKeyType                = table.Rows[i]["FKeyType"].ToString();
				// A blank or unrecognized FKeyType falls back to Device rather than failing the
				// whole list.
				if(fKeyType=="") {
					responseGroup.FKeyType=FKeyTypeHM.Device;
				}
				else {
				 try {
					// Enum.Parse also accepts a number in text form, so a numeric value in the
					// table is read as that enum value.
					responseGroup.FKeyType=(FKeyTypeHM)Enum.Parse(typeof(FKeyTypeHM),fKeyType);
				 	}
				 	catch {
					responseGroup.FKeyType=FKeyTypeHM.Device;
					}
				}
				list.Add(responseGroup);
			}
			return list;
		}

		///<summary>Inserts one ResponseGroup into the database.  Returns the new priKey.</summary>
		public static long Insert(ResponseGroup responseGroup) {
			return Insert(responseGroup,false);
		}

		///<summary>Inserts one ResponseGroup into the database.  Provides option to use the existing priKey.</summary>
		public static long Insert(ResponseGroup responseGroup,bool useExistingPK) {
			StringBuilder strbuild=new StringBuilder("INSERT INTO responsegroup (");
			if(useExistingPK) {
				strbuild.Append("ResponseGroupNum,");
			}
			strbuild.Append("EmployeeContactNum,ResponseOrder,FKey,FKeyType) VALUES(");
			if(useExistingPK) {
				strbuild.Append(POut.Long  (responseGroup.ResponseGroupNum)+", ");
			}
			strbuild.Append(
				 POut.Long  (responseGroup.EmployeeContactNum)+", "
				+POut.Int   (responseGroup.ResponseOrder)+", "
				+POut.Long  (responseGroup.FKey)+", "
				+"'"+POut.String(responseGroup.FKeyType.ToString())+"')");
			if(useExistingPK) {
				DataCore.NonQ(strbuild.ToString());
			}
			else {
				responseGroup.ResponseGroupNum=DataCore.NonQ(strbuild.ToString(),true);
			}
			return responseGroup.ResponseGroupNum;
		}

		///<summary>Inserts multiple ResponseGroups into the database.  Provides option to use the existing primary keys.
		///Minimizes database calls by combining all inserts into as few calls as possible.</summary>
		public static void InsertMany(List<ResponseGroup> listResponseGroups) {
			InsertMany(listResponseGroups,false);
		}

		///<summary>Inserts multiple ResponseGroups into the database.  Provides option to use the existing primary keys.
		///Minimizes database calls by combining all inserts into as few calls as possible.</summary>
		public static void InsertMany(List<ResponseGroup> listResponseGroups,bool useExistingPK) {
			StringBuilder strbuild=null;
			int i=0;
			// Rows are packed into one multi-row INSERT until adding the next row would go over
			// TableBase.MaxAllowedPacketCount. The pending statement is then sent and a new one is
			// started with the same row.
			while(i<listResponseGroups.Count) {
				ResponseGroup responseGroup=listResponseGroups[i];
				StringBuilder sbRow=new StringBuilder("(");
				bool hasComma=false;
				// A null builder means a new statement is starting, so the first row gets no
				// leading comma.
				if(strbuild==null) {
					strbuild=new StringBuilder("INSERT INTO responsegroup (");
					if(useExistingPK) {
						strbuild.Append("ResponseGroupNum,");
					}
					strbuild.Append("EmployeeContactNum,ResponseOrder,FKey,FKeyType) VALUES");
				}
				else {
					hasComma=true;
				}
				if(useExistingPK) {
					sbRow.Append(POut.Long(responseGroup.ResponseGroupNum)); sbRow.Append(",");
				}
				sbRow.Append(POut.Long(responseGroup.EmployeeContactNum)); sbRow.Append(",");
				sbRow.Append(POut.Int(responseGroup.ResponseOrder)); sbRow.Append(",");
				sbRow.Append(POut.Long(responseGroup.FKey)); sbRow.Append(",");
				sbRow.Append("'"+POut.String(responseGroup.FKeyType.ToString())+"'");
				sbRow.Append(")");
				// The +1 allows for the comma before the row. When the limit is hit, i does not
				// advance, so the same row is retried in a fresh statement.
				if(strbuild.Length+sbRow.Length+1>TableBase.MaxAllowedPacketCount) {
					DataCore.NonQ(strbuild.ToString());
					strbuild=null;
				}
				else {
					if(hasComma) {
						strbuild.Append(",");
					}
					strbuild.Append(sbRow.ToString());
					//Finish the insert.
					if(i==listResponseGroups.Count-1) {
						DataCore.NonQ(strbuild.ToString());
					}
					// The index advances only once the row has been added to a statement.
					i++;
				}
			}
		}

		///<summary>Updates one ResponseGroup in the database.</summary>
		public static void Update(ResponseGroup responseGroup) {
			// Every column is written whether or not it changed.
			string command="UPDATE responsegroup SET "
				+"EmployeeContactNum= "+POut.Long  (responseGroup.EmployeeContactNum)+", "
				+"ResponseOrder    = "+POut.Int   (responseGroup.ResponseOrder)+", "
				+"FKey             = "+POut.Long  (responseGroup.FKey)+", "
				+"FKeyType         = '"+POut.String(responseGroup.FKeyType.ToString())+"' "
				+"WHERE ResponseGroupNum = "+POut.Long(responseGroup.ResponseGroupNum);
			DataCore.NonQ(command);
		}

		///<summary>Updates one ResponseGroup in the database.  Uses an old object to compare to, and only alters changed fields.  This helps prevent collisions instead of Update(ResponseGroup responseGroup).</summary>
		public static bool Update(ResponseGroup responseGroup,ResponseGroup oldResponseGroup) {
			string command="";
			// Only the fields that differ from the old copy go into SET, joined by commas.
			if(responseGroup.EmployeeContactNum != oldResponseGroup.EmployeeContactNum) {
				if(command!="") { command+=",";}
				command+="EmployeeContactNum = "+POut.Long(responseGroup.EmployeeContactNum)+"";
			}
			if(responseGroup.ResponseOrder != oldResponseGroup.ResponseOrder) {
				if(command!="") { command+=",";}
				command+="ResponseOrder = "+POut.Int(responseGroup.ResponseOrder)+"";
			}
			if(responseGroup.FKey != oldResponseGroup.FKey) {
				if(command!="") { command+=",";}
				command+="FKey = "+POut.Long(responseGroup.FKey)+"";
			}
			if(responseGroup.FKeyType != oldResponseGroup.FKeyType) {
				if(command!="") { command+=",";}
				command+="FKeyType = '"+POut.String(responseGroup.FKeyType.ToString())+"'";
			}
			// Returns false without a database call when nothing differs.
			if(command=="") {
				return false;
			}
			command="UPDATE responsegroup SET "+command
				+" WHERE ResponseGroupNum = "+POut.Long(responseGroup.ResponseGroupNum);
			DataCore.NonQ(command);
			return true;
		}

		///<summary>Deletes one ResponseGroup from the database.</summary>
		public static void Delete(long responseGroupNum) {
			string command="DELETE FROM responsegroup "
				+"WHERE ResponseGroupNum = "+POut.Long(responseGroupNum);
			DataCore.NonQ(command);
		}
	}
}
