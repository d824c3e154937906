// Stand-in for HQ's main web service (WebServiceMainHQ) and the client the office uses for it, which are not part of this code.
// No call leaves this machine: each one is recorded in Sent. HQ's answer to which clinics are allowed an eService (a paid
// subscription) is none. Compiled into WeldaNex/WeldaNex.csproj.
using System.Collections.Generic;

namespace WeldaNex {
	public partial class WebServiceMainHQProxy {
		///<summary>Each call made, as its name and arguments.</summary>
		public static List<string> Sent=new List<string>();
		///<summary>The address the instance was made for.</summary>
		public string Url;

		public static WebServiceMainHQProxy GetWebServiceMainHQInstance(string url="") {
			return new WebServiceMainHQProxy { Url=url };
		}

		///<summary>Tells HQ about a failure of the eConnector, the payload made by PayloadHelper.</summary>
		public void ProcessEConnectorFailoverAsync(string payload) {
			lock(Sent) {
				Sent.Add("ProcessEConnectorFailoverAsync "+payload);
			}
		}

		///<summary>The clinics among listClinicNums that HQ allows the eService: none, as for an office without the subscription.</summary>
		public static List<long> GetEServiceClinicsAllowed(List<long> listClinicNums,eServiceCode eService) {
			lock(Sent) {
				Sent.Add("GetEServiceClinicsAllowed "+string.Join(",",listClinicNums)+" "+eService);
			}
			return new List<long>();
		}

		///<summary>HQ's web service tests its connection to the named database and answers "Success" or the error. No HQ web service
		///runs here, so the answer is that it could not be reached.</summary>
		public string TestConnectionDb(string dbName) {
			lock(Sent) {
				Sent.Add("TestConnectionDb "+dbName);
			}
			return "Could not reach the HQ web service at "+Url;
		}
	}
}
