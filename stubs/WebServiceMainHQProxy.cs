// Stand-in for HQ's main web service (WebServiceMainHQ) and the client the office uses for it, which are not part of this code.
// No call leaves this machine: each one is recorded in Sent. HQ's answer to which clinics are allowed an eService (a paid
// subscription) is none unless a test sets ListClinicsAllowed. Compiled into WeldaNex/WeldaNex.csproj.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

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

		///<summary>The clinics signed up for an eService: none, as for an office without the subscription, unless a test sets them.</summary>
		public static List<long> ListClinicsAllowed=new List<long>();

		///<summary>The clinics that HQ allows the eService: those of ListClinicsAllowed.</summary>
		public static List<long> GetEServiceClinicsAllowed(List<long> listClinicNums,eServiceCode eService) {
			lock(Sent) {
				Sent.Add("GetEServiceClinicsAllowed "+string.Join(",",listClinicNums)+" "+eService);
			}
			return new List<long>(ListClinicsAllowed);
		}

		///<summary>HQ's web service tests its connection to the named database and answers "Success" or the error. No HQ web service
		///runs here, so the answer is that it could not be reached.</summary>
		public string TestConnectionDb(string dbName) {
			lock(Sent) {
				Sent.Add("TestConnectionDb "+dbName);
			}
			return "Could not reach the HQ web service at "+Url;
		}

		///<summary>Which kind of eConnector the office runs, as the element of a ListenerServiceType number: the appSetting EConnectorType
		///(Normal, one that listens itself, when not set; Proxy, one connected to HQ's proxy), whatever eServices the payload plans.</summary>
		public string GetEConnectorType(string payload) {
			Record("GetEConnectorType "+payload);
			ListenerServiceType type=(ListenerServiceType)System.Enum.Parse(typeof(ListenerServiceType),
				System.Configuration.ConfigurationManager.AppSettings["EConnectorType"]??ListenerServiceType.Normal.ToString());
			return "<ListenerServiceType>"+(int)type+"</ListenerServiceType>";
		}

		///<summary>HQ's preferences for a listener proxy, as the list of PreferenceHQ rows (short tags) that the office reads: the appSetting
		///ListenerProxyPrefs, NAME=VALUE pairs split by ';' (none when not set).</summary>
		public string RequestListenerProxyPrefs(string payload) {
			Record("RequestListenerProxyPrefs "+payload);
			string retVal="<ListOfPreferenceHQ>";
			foreach(string pair in (System.Configuration.ConfigurationManager.AppSettings["ListenerProxyPrefs"]??"").Split(new[] { ';' },System.StringSplitOptions.RemoveEmptyEntries)) {
				string[] arrayPair=pair.Split('=');
				retVal+="<PreferenceHQ><K>0</K><A>"+System.Security.SecurityElement.Escape(arrayPair[0])+"</A><B>"+System.Security.SecurityElement.Escape(arrayPair[1])+"</B><C></C></PreferenceHQ>";
			}
			return retVal+"</ListOfPreferenceHQ>";
		}

		///<summary>A text to a patient's phone, handed to HQ to send through its gateway. Answers with the message's GUID.</summary>
		public string SendSms(long clinicNum,string phoneNumber,string msgText) {
			Record("SendSms "+clinicNum+" "+phoneNumber+" "+msgText);
			return System.Guid.NewGuid().ToString();
		}

		///<summary>The statistics of the eConnector's computer as JSON, which HQ keeps for the office.</summary>
		public void SetEConnectorStatsAsync(string json) {
			Record("SetEConnectorStatsAsync "+json);
		}

		///<summary>The office's eServices setup as HQ keeps it. refreshCache asks HQ to send it anew. No eService is enabled, as for an office without the subscription.</summary>
		public static EServiceSetup.SignupOut GetEServiceSetupFull(SignupPortalPermission permission,bool refreshCache) {
			Record("GetEServiceSetupFull "+permission+" "+refreshCache);
			return new EServiceSetup.SignupOut { EServices=new List<EServiceSetup.SignupOut.SignupOutEService>() };
		}

		///<summary>Whether HQ's web service answers: this stand-in does, in process.</summary>
		public static bool CanReachWebService() {
			Record("CanReachWebService");
			return true;
		}

		///<summary>HQ texts the Web Sched ASAP messages of the payload and answers the list as listAsapCommsToSendResult: each entry to text
		///comes back with the SmsToMobile sent, under a new GUID.</summary>
		public string WebSchedAsapSend(string payload) {
			Record("WebSchedAsapSend "+payload);
			XElement list=XElement.Parse(payload).Descendants("listAsapCommsToSend").FirstOrDefault()??new XElement("listAsapCommsToSend");
			XElement result=new XElement("listAsapCommsToSendResult",list.Nodes());
			foreach(XElement asapCommLite in result.Elements().Elements()) {
				if(asapCommLite.Element("DoSendText")?.Value=="true") {
					asapCommLite.Add(new XElement("SmsToMobileMsg",new XElement("PatNum",(string)asapCommLite.Element("PatNum")),
						new XElement("GuidMessage",System.Guid.NewGuid().ToString()),new XElement("MobilePhoneNumber",(string)asapCommLite.Element("PhonePat")),
						new XElement("MsgType",SmsMessageSource.WebSchedASAP),new XElement("MsgText",(string)asapCommLite.Element("SmsText")),
						new XElement("ClinicNum",(string)asapCommLite.Element("ClinicNum"))));
				}
			}
			return result.ToString();
		}

		private static void Record(string call) {
			lock(Sent) {
				Sent.Add(call);
			}
		}
	}
}
