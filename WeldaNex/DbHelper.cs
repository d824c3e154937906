using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DataConnectionBase;

namespace WeldaNex {
	///<summary>Pieces of MySQL commands.</summary>
	public class DbHelper {
		///<summary>Starts a parameter's name in a command.</summary>
		public static string ParamChar {
			get { return "@"; }
		}

		///<summary>The database's current date and time.</summary>
		public static string Now() {
			return "NOW()";
		}

		///<summary>The database's current date.</summary>
		public static string Curdate() {
			return "CURDATE()";
		}

		public static string Year(string date) {
			return "YEAR("+date+")";
		}

		///<summary>The date as a quoted date literal.</summary>
		public static string Date(DateTime date) {
			return SOut.Date(date);
		}

		public static string Concat(params string[] values) {
			return "CONCAT("+string.Join(",",values)+")";
		}

		public static string CastToChar(string column) {
			return "CAST("+column+" AS CHAR)";
		}

		///<summary>The date column plus the given number of minutes (a number or an expression).</summary>
		public static string DateAddMinute(string date,string minutes) {
			return "DATE_ADD("+date+",INTERVAL "+minutes+" MINUTE)";
		}

		///<summary>The date column plus the span, to the second.</summary>
		public static string DateAddTimeSpan(string date,TimeSpan span) {
			return "DATE_ADD("+date+",INTERVAL "+SOut.Long((long)span.TotalSeconds)+" SECOND)";
		}

		///<summary>Compares the day of a datetime column with the day of dateTime.</summary>
		public static string DateTConditionColumn(string column,ConditionOperator conditionOperator,DateTime dateTime) {
			switch(conditionOperator) {
				case ConditionOperator.Equals:
					return "("+column+">="+SOut.Date(dateTime)+" AND "+column+"<"+SOut.Date(dateTime.Date.AddDays(1))+")";
			}
			throw new NotSupportedException(conditionOperator.ToString());
		}

		///<summary>Limits the rows of a command (in MySQL the same as LimitAnd).</summary>
		public static string LimitWhere(int count) {
			return " LIMIT "+SOut.Int(count);
		}

		///<summary>Limits the rows of a command that may end in ORDER BY.</summary>
		public static string LimitAnd(int count) {
			return " LIMIT "+SOut.Int(count);
		}

		///<summary>SELECT of every column of the table (named as its type, any case) except the given ones.</summary>
		public static string GetSelectCommandStringFromTableMySql(string tableName,string[] columnsExcluded) {
			DataTable table=DataCore.GetTable("SHOW COLUMNS FROM "+tableName.ToLower());
			List<string> listColumns=table.Rows.OfType<DataRow>().Select(x => x["Field"].ToString())
				.Where(x => !columnsExcluded.Contains(x,StringComparer.OrdinalIgnoreCase)).ToList();
			return "SELECT "+string.Join(",",listColumns)+" FROM "+tableName.ToLower();
		}
	}

	public enum ConditionOperator {
		Equals
	}
}
