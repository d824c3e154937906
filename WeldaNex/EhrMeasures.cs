using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using DataConnectionBase;

namespace WeldaNex {
	///<summary>Reads the ehrmeasure table: each row holds one measure's counts for one provider, day and stage.</summary>
	public class EhrMeasures {
		///<summary>The stage 1 measures of the provider, each summed over the days from dateStart to dateEnd.</summary>
		public static List<EhrMeasure> SelectAll(DateTime dateStart,DateTime dateEnd,long provNum) {
			return SelectStage(1,dateStart,dateEnd,provNum);
		}

		///<summary>The stage 2 measures, as SelectAll.</summary>
		public static List<EhrMeasure> SelectAllMu2(DateTime dateStart,DateTime dateEnd,long provNum) {
			return SelectStage(2,dateStart,dateEnd,provNum);
		}

		///<summary>The stage 3 measures, as SelectAll.</summary>
		public static List<EhrMeasure> SelectAllMu2Mod(DateTime dateStart,DateTime dateEnd,long provNum) {
			return SelectStage(3,dateStart,dateEnd,provNum);
		}

		///<summary>The type's name as words: "ProblemList" gives "Problem List".</summary>
		public static string MeasureTypeTitleHelper(EhrMeasureType measureType) {
			return Regex.Replace(measureType.ToString(),"(?<=[a-z])(?=[A-Z])"," ");
		}

		///<summary>A count that is -1 (does not apply) on any day is -1 for the range.</summary>
		private static List<EhrMeasure> SelectStage(int stage,DateTime dateStart,DateTime dateEnd,long provNum) {
			string command="SELECT MeasureType,MAX(Objective) Objective,MAX(Measure) Measure,IF(MIN(Numerator)<0,-1,SUM(Numerator)) Numerator,"
				+"IF(MIN(Denominator)<0,-1,SUM(Denominator)) Denominator,MAX(PercentThreshold) PercentThreshold FROM ehrmeasure "
				+"WHERE Stage=@Stage AND ProvNum=@ProvNum AND DateMeasure BETWEEN @DateStart AND @DateEnd GROUP BY MeasureType ORDER BY MeasureType";
			DataTable table=DataCore.GetTable(command,new OdSqlParameter("Stage",OdDbType.Text,stage),new OdSqlParameter("ProvNum",OdDbType.Text,provNum),
				new OdSqlParameter("DateStart",OdDbType.Text,dateStart.Date),new OdSqlParameter("DateEnd",OdDbType.Text,dateEnd.Date));
			return table.Rows.OfType<DataRow>().Select(x => new EhrMeasure {
				MeasureType=SIn.Enum<EhrMeasureType>(x["MeasureType"].ToString()),
				Objective=x["Objective"].ToString(),
				Measure=x["Measure"].ToString(),
				Numerator=SIn.Int(x["Numerator"].ToString()),
				Denominator=SIn.Int(x["Denominator"].ToString()),
				PercentThreshold=SIn.Int(x["PercentThreshold"].ToString())
			}).ToList();
		}
	}
}
