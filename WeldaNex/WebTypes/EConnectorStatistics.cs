using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace WeldaNex.WebTypes {
	///<summary>Statistics that an eConnector sends about the computer it runs on.</summary>
	public class EConnectorStatistics {
		public string ComputerName;

		///<summary>Sends HQ the statistics of the computer the eConnector runs on, as a JSON list of one; the eConnector does this once a day.</summary>
		public static void UpdateEConnectorStats() {
			List<EConnectorStatistics> listStats=new List<EConnectorStatistics> { new EConnectorStatistics { ComputerName=System.Environment.MachineName } };
			WebServiceMainHQProxy.GetWebServiceMainHQInstance().SetEConnectorStatsAsync(JsonConvert.SerializeObject(listStats));
		}

		///<summary>Reads a JSON list of statistics.</summary>
		public static List<EConnectorStatistics> DeserializeListFromJson(string json) {
			return JsonConvert.DeserializeObject<List<EConnectorStatistics>>(json)??new List<EConnectorStatistics>();
		}

		///<summary>One entry per computer: the last one in the list.</summary>
		public static List<EConnectorStatistics> GroupByComputerName(List<EConnectorStatistics> listStats) {
			return listStats.GroupBy(x => x.ComputerName).Select(x => x.Last()).ToList();
		}
	}
}
