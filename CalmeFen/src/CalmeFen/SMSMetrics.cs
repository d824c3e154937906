using DataConnectionBase;
using CalmeFen.Crud;
using CalmeFen.TableTypes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalmeFen {
	/// <summary>
	/// Data access for the smsmetric table; every read goes through fsp, which also deserializes
	/// each row's MetricsJson.
	/// </summary>
	public class SMSMetrics {

		#region Static Methods

		[DtoIgnoreWebCore(Ignore = DtoIgnoreWebCoreAttribute.IgnoreType.IgnoreBoth)]
		private static List<SMSMetric> fsp(DateTime dateFrom, DateTime dateTo, params long[] regKeyNums) {
			#region Lines
			#endregion Lines
			#region Main
			// Any date before 1880 is treated as "from the beginning", so DateTime.MinValue
			// callers are clamped to a real date before it reaches SQL.
			if(dateFrom.Year < 1880) {
				dateFrom = new DateTime(2015, 07, 01);//This was the release date for the SMS Metric functionality.
			}
			// Both bounds are inclusive and rows come back oldest first. An empty regKeyNums array
			// yields "IN()", which MySQL rejects, so callers must pass at least one key.
			List<SMSMetric> retVal = SMSMetricCrud.SelectMany(
				"SELECT * FROM smsmetric "
				+ "WHERE DateUsage>=" + SOut.Date(dateFrom, true) + " "
				+ "AND DateUsage<=" + SOut.Date(dateTo, true) + " "
				+ "AND RegistrationKeyNum IN(" + string.Join(",", regKeyNums) + ") "
				+ "ORDER BY DateUsage");
			// MetricsInst is populated only here; rows from SMSMetricCrud used directly carry only
			// the raw JSON.
			retVal.ForEach(x => x.MetricsInst = SMSMetric.Metrics.Deserialize(x.MetricsJson));
			return retVal;
			#endregion Main
		}

		///<summary>Gets the broadcast monitor metrics (regKeyNum -1) for the last 31 days.</summary>
		public static List<SMSMetric> GetBroadcastMonitorCache() {
			#region Lines
			#endregion Lines
			#region Main
			// Covers today minus 31 days through today, e.g. run on March 31 it starts March 1; -1
			// is the broadcast monitor's key.
			return fsp(DateTime.Today.Subtract(TimeSpan.FromDays(31)), DateTime.Today, -1);
			#endregion Main
		}

		///<summary>Gets the entire table for the given regkeynum, regardless of when the metric file was created.</summary>
		public static List<SMSMetric> GetSingleRegKeyCache(long regKeyNum) {
			#region Lines
			#endregion Lines
			#region Main
			return fsp(DateTime.MinValue, DateTime.Today, regKeyNum);
			#endregion Main
		}

		///<summary>Gets entire table for all given regkeynums, regardless of when the metric file was created.</summary>
		public static List<SMSMetric> GetMultiRegKeyCache(List<long> regKeyNums) {
			#region Lines
			#endregion Lines
			#region Main
			return fsp(DateTime.MinValue, DateTime.Today, regKeyNums.ToArray());
			#endregion Main
		}

		public static long Insert(SMSMetric smsMetric) {
			#region Lines
			#endregion Lines
			#region Main
			return SMSMetricCrud.Insert(smsMetric);
			#endregion Main
		}

		/// <summary>
		/// The old copy is passed alongside the new one, presumably so only changed columns are
		/// written.
		/// </summary>
		public static void Update(SMSMetric smsMetricNew, SMSMetric smsMetricOld) {
			#region Lines
			#endregion Lines
			#region Main
			SMSMetricCrud.Update(smsMetricNew, smsMetricOld);
			#endregion Main
		}

		#endregion Static Methods
	}
}
