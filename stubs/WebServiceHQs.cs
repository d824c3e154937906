// Stand-in for HQ's web service as the office calls it (WebServiceHQs), which is not part of this code. No call leaves
// this machine. GetFeaturesForCustomer is HQ's list of the eService features the office's registration key has: the
// stand-in answers with an empty list, as for an office without a subscription. Compiled into CalmeFen/CalmeFen.csproj.
using System.Data;

namespace CalmeFen {
	public class WebServiceHQs {
		public static DataTable GetFeaturesForCustomer(Credentials credentials,string registrationKey) {
			return new DataTable("EServiceFeatures");
		}
	}
}
