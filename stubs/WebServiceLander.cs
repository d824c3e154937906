// Stand-in for the maker's lander web service (WebServiceLander.asmx) and its client, which is not part of this code.
// The client's address comes from the setting CalmeFen_WebServiceLander_WebServiceLander (localhost); no call leaves
// this machine. ProcessRequest answers every request with the service's error form (WebLanderException), so a version
// check through it is always refused. Compiled into CalmeFen/CalmeFen.csproj.
using System.ComponentModel;
using System.Xml;

namespace CalmeFen.WebServiceLander {
	public class WebServiceLander {
		public string Url=Properties.Settings.Default.CalmeFen_WebServiceLander_WebServiceLander;
		public int Timeout=100000;

		public XmlNode ProcessRequest(string request) {
			return DtoWebLander.BuildErrorOutput("The lander service is not available.").DocumentElement;
		}
	}

	public class GetAvailableVersionsCompletedEventArgs:AsyncCompletedEventArgs {
		internal GetAvailableVersionsCompletedEventArgs(System.Exception exception,bool cancelled,object userState)
			:base(exception,cancelled,userState) {
		}
	}

	public class ProcessRequestCompletedEventArgs:AsyncCompletedEventArgs {
		internal ProcessRequestCompletedEventArgs(System.Exception exception,bool cancelled,object userState)
			:base(exception,cancelled,userState) {
		}
	}
}
