using System;
using System.Collections.Generic;
using System.Linq;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads rows of the procedurecode table, with ProcCatDescript filled from the category's definition.</summary>
	public class ProcedureCodes {
		private static List<ProcedureCode> GetList(string where,params OdSqlParameter[] parameters) {
			string command="SELECT procedurecode.*,definition.ItemName FROM procedurecode LEFT JOIN definition ON definition.DefNum=procedurecode.ProcCat"
				+(where=="" ? "" : " WHERE "+where)+" ORDER BY procedurecode.ProcCode";
			System.Data.DataTable table=DataCore.GetTable(command,parameters);
			List<ProcedureCode> retVal=RowCrud.TableToList<ProcedureCode>(table);
			for(int i=0;i<retVal.Count;i++) {
				retVal[i].ProcCatDescript=table.Rows[i]["ItemName"].ToString();
			}
			return retVal;
		}

		///<summary>The code with the number; a new empty code when none.</summary>
		public static ProcedureCode GetProcCode(long codeNum) {
			return GetList("procedurecode.CodeNum="+SOut.Long(codeNum)).FirstOrDefault()??new ProcedureCode();
		}

		///<summary>The code with the text (such as D0120); a new empty code when none.</summary>
		public static ProcedureCode GetProcCode(string procCode) {
			return GetList("procedurecode.ProcCode="+DbHelper.ParamChar+"procCode",new OdSqlParameter("procCode",OdDbType.Text,procCode)).FirstOrDefault()??new ProcedureCode();
		}

		///<summary>The codes whose text is in the list.</summary>
		public static List<ProcedureCode> GetProcCodes(List<string> listProcCodes) {
			if(listProcCodes.Count==0) {
				return new List<ProcedureCode>();
			}
			return GetList("procedurecode.ProcCode IN ("+string.Join(",",listProcCodes.Select((x,i) => DbHelper.ParamChar+"p"+i))+")",
				listProcCodes.Select((x,i) => new OdSqlParameter("p"+i,OdDbType.Text,x)).ToArray());
		}

		public static ProcedureCode GetFirstOrDefault(Func<ProcedureCode,bool> match) {
			return GetList("").FirstOrDefault(match);
		}

		public static List<ProcedureCode> GetWhere(Func<ProcedureCode,bool> match) {
			return GetList("").Where(match).ToList();
		}
	}
}
