// Stand-in for the maker's update server web service (Service1.asmx) and its client, which is not part of this code.
// Url is kept as the caller sets it (the UpdateServerAddress preference) but no call leaves this machine.
// ValidatePatientPortalOffice is HQ's check of the office's registration key and version: it always refuses, answering
// with the service's reply form carrying the refusal as its Response. RequestPatientPortalURL, which looks up the office's
// patient portal by its registration key, answers with an Error. Compiled into CalmeFen/CalmeFen.csproj.
using System.Net;

namespace CalmeFen.com.ixnovex {
	public class Service1 {
		public string Url;
		public IWebProxy Proxy;

		public string ValidatePatientPortalOffice(string request) {
			return "<PatientPortalOffice><Response>The registration key could not be validated.</Response></PatientPortalOffice>";
		}

		public string RequestPatientPortalURL(string request) {
			return "<Response><Error>The registration key could not be validated.</Error></Response>";
		}
	}
}
