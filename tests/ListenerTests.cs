/*
 * Runs the eConnector's listener and HQ's proxy on loopback against the office and Customer
 * databases. The first test stores a uniquely named pref, starts ListenerThread on a background
 * thread and polls until it answers a DtoGetTable request. It then checks that a malformed request
 * gets a DtoException while the listener keeps serving, and stops it through its exit callback.
 * The second test seeds proxyinstance, eserviceaccounthq, registrationkeyhq and preferencehq,
 * starts HQProxyMonitor and an office-side ProxyRemoteImmortal, and sends a ProxyRemoteRequest
 * through both. It then polls the Customer tables until a refresh records the connection and
 * heartbeats.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml;
using CalmeFen;
using CodeBase;
using DrameVex;
using WeldaNex;
using Xunit;

namespace Tests {
	///<summary>The eConnector's ListenerThread on loopback, answered through ListenerSocket and DtoManage from the office database (WebModules_QuareVia.config
	///beside the tests). HQ's check of the registration key is off, as FormDebugListener turns it off. Needs db/start.sh first.</summary>
	[Collection("Listener")]
	public class ListenerTests {
		/// <summary>
		/// Both Send and the ListenerPort pref use this port, so the listener binds where requests
		/// go.
		/// </summary>
		private const int _port=18011;

		/// <summary>
		/// A new negotiator for each request; it throws while nothing listens on the port, which
		/// the retry loop below relies on.
		/// </summary>
		private static string Send(string request) {
			return new DtoNegotiator("127.0.0.1",_port,5000,5000,10000).ProcessNegotiatorTransaction(request);
		}

		/// <summary>
		/// The response is a DataTable whose XML holds the pref's name and value, which the asserts
		/// search for.
		/// </summary>
		private static string PrefRequest(string prefName) {
			return new DtoGetTable { MethodName="Prefs.GetPrefByName",Params=new List<DtoObject> { new DtoObject(prefName,"string") } }.Serialize();
		}

		/// <summary>
		/// The root element's name tells a DataTable answer from a DtoException; input that is not
		/// well-formed XML throws here.
		/// </summary>
		private static string Root(string xml) {
			XmlDocument doc=new XmlDocument();
			doc.LoadXml(xml);
			return doc.DocumentElement.Name;
		}

		[Fact]
		public void DtoNegotiator_GetsRowsFromDatabase_MalformedGetsErrorAndListenerGoesOn() {
			// A random suffix keeps this row apart from those left by earlier runs.
			string prefName="ListenerTest"+Guid.NewGuid().ToString("N").Substring(0,8);
			string value=Guid.NewGuid().ToString("N");
			PrefsTests.SetPref(PrefName.ListenerPort.ToString(),_port.ToString());
			PrefsTests.SetPref(prefName,value);
			// A static switch, set before Run starts so the listener does not check the
			// registration key with HQ.
			ListenerThread.ValidateListenerWithHQ=false;
			List<string> listStatus=new List<string>();
			ManualResetEvent done=new ManualResetEvent(false);
			// The status callback runs on the listener's thread, so the list is only touched under
			// a lock; the second callback marks the end of Run.
			ListenerThread listener=new ListenerThread((level,from,status,context) => { lock(listStatus) { listStatus.Add(status); } },(o,e) => done.Set());
			new Thread(listener.Run) { IsBackground=true }.Start();
			try {
				string response=null;
				// Up to 100 tries at 100 ms, about 10 seconds, for the port to open.
				for(int i=0;i<100 && response==null;i++) {//The listener binds its port after it reads ListenerPort.
					try {
						response=Send(PrefRequest(prefName));
					}
					catch(Exception) {
						Thread.Sleep(100);
					}
				}
				Assert.NotNull(response);
				Assert.Equal("DataTable",Root(response));
				Assert.Contains(prefName,response);
				Assert.Contains(value,response);
				// Truncated XML, so it cannot be deserialized.
				string error=Send("<DtoGetTable><MethodName>");
				Assert.Equal("DtoException",Root(error));
				Assert.Contains("There was an error deserializing the dto string",error);
				// The same request after the error shows the listener is still serving.
				Assert.Contains(value,Send(PrefRequest(prefName)));
			}
			finally {
				listener.Stop();
				// Stop only asks the thread to end; the wait of up to 30 seconds lets it finish
				// and report its last status.
				Assert.True(done.WaitOne(TimeSpan.FromSeconds(30)));
			}
			lock(listStatus) {
				Assert.Contains("Background thread ended cleanly",listStatus);
			}
		}
			///<summary>Proxy mode on loopback: HQProxyMonitor starts HQ's listeners from a proxyinstance row of this machine (tests/ConnectionStore.xml), the office end
		///(ProxyRemoteImmortal, as ListenerThreadProxy makes it) keeps its connection to them with a registration key HQ's accounts hold (eserviceaccounthq, registrationkeyhq),
		///and a ProxyRemoteRequest with UseHqProxy comes back through both with rows of the office database. HQProxy's cache refresh (every 10 seconds at first) records the
		///connection on the account and in the day's summary, which the next refresh keeps, and its listeners' heartbeats in eservicesignalhq.</summary>
		[Fact]
		public void HQProxy_ProxyRemoteRequestWithUseHqProxy_GetsRowsFromOffice() {
			string prefName="ProxyTest"+Guid.NewGuid().ToString("N").Substring(0,8);
			string value=Guid.NewGuid().ToString("N");
			long regKeyNum=4242;
			string regKey="PROXYTEST"+regKeyNum;
			// One second early, in MySQL's datetime text, as the lower bound that heartbeats
			// written during this test must reach.
			string start=DateTime.Now.AddSeconds(-1).ToString("yyyy-MM-dd HH:mm:ss");
			PrefsTests.SetPref(prefName,value);
			string machineName=Environment.MachineName;
			// Deleting before inserting lets repeated runs start from the same rows. The office
			// connects to ports 18041 and 18043, and the request goes to 18042.
			DataAction.GetT(() => DataCore.NonQ("DELETE FROM proxyinstance WHERE MachineName=@name; INSERT INTO proxyinstance (MachineName,IsActive,IPImmortalListener,"
				+"IPResponseListener,IPRequestListener,PortImmortalListener,PortResponseListener,PortRequestListener,SocketTimeoutMS,TransmissionTimeoutMS,AckFrequencyMS,"
				+"KeepAliveFrequencyMS,InitRequestThrottleMS,ServiceName,ServiceDirectory) VALUES (@name,1,'127.0.0.1','127.0.0.1','127.0.0.1',18041,18043,18042,10000,10000,"
				+"5000,5000,100,'HQProxyService',''); DELETE FROM eserviceaccounthq WHERE RegistrationKeyNum="+regKeyNum+"; INSERT INTO eserviceaccounthq (RegistrationKeyNum,RegKey) "
				+"VALUES ("+regKeyNum+",@key); REPLACE INTO registrationkeyhq (RegistrationKeyNum,IsValid) VALUES ("+regKeyNum+",1)",new OdSqlParameter("name",OdDbType.Text,machineName),
				new OdSqlParameter("key",OdDbType.Text,regKey)),ConnectionNames.Customer);
			// Inserted only where the name is missing, so HQ's existing settings are kept.
			foreach(string prefHQ in new[] { "TransmissionTimeoutMilliseconds=10000","FrequencyCacheUpdateMinutes=1","LocalHeartbeatIntervalMinutes=5","HqProxyLogLevel=2" }) {//HQ's settings of its proxy
				DataAction.GetT(() => DataCore.NonQ("INSERT INTO preferencehq (PrefName,ValueString,Comments) SELECT @name,@value,'' FROM DUAL "
					+"WHERE NOT EXISTS (SELECT * FROM preferencehq WHERE PrefName=@name)",new OdSqlParameter("name",OdDbType.Text,prefHQ.Split('=')[0]),
					new OdSqlParameter("value",OdDbType.Text,prefHQ.Split('=')[1])),ConnectionNames.Customer);
			}
			InitWebCore.InitListener("",AppDomain.CurrentDomain.BaseDirectory);
			// Saved so the finally block can restore them; a missing row gives null, restored as
			// an empty string.
			string regKeyOld=DataCore.GetScalar("SELECT ValueString FROM preference WHERE PrefName='RegistrationKey'");
			string programVersionOld=DataCore.GetScalar("SELECT ValueString FROM preference WHERE PrefName='ProgramVersion'");
			PrefsTests.SetPref(PrefName.RegistrationKey.ToString(),regKey);
			PrefsTests.SetPref(PrefName.ProgramVersion.ToString(),typeof(ProxyRemoteImmortal).Assembly.GetName().Version.ToString());//the office sends it, as the eConnector's start sets it
			WeldaNex.Prefs.RefreshCache();
			HQProxyMonitor monitor=new HQProxyMonitor();
			ManualResetEvent validated=new ManualResetEvent(false);
			ProxyRemoteImmortal office=null;
			try {
				Assert.True(monitor.Start());
				office=new ProxyRemoteImmortal(10000,10000,"ProxyRemoteImmortal",(socket,level,status,context) => { },socket => { },(socket,localEP,remoteEP) => { },
					(o,e) => { },"127.0.0.1",18041,"127.0.0.1",18043,5000,TimeSpan.FromSeconds(30),TimeSpan.FromSeconds(30),5000,(socket,localEP,remoteEP) => { },
					socket => { },(o,e) => { },socket => validated.Set(),true);
				office.Start();
				// Set only once HQ's end has accepted the registration key, which must happen
				// before a request can be routed to this office.
				Assert.True(validated.WaitOne(TimeSpan.FromSeconds(30)));
				Assert.Equal(regKeyNum,office.RegistrationKeyNum);
				// UseHqProxy is true and regKeyNum picks the office connection that HQ relays the
				// request to.
				string response=new ProxyRemoteRequest(10000,10000,"ProxyRemoteRequest",(socket,level,status,context) => { },socket => { },(socket,localEP,remoteEP) => { },
					(o,e) => { },"127.0.0.1",18042,10000,true,regKeyNum,PrefRequest(prefName)).ProcessOrThrow(false);
				Assert.Equal("DataTable",Root(response));
				Assert.Contains(value,response);
				string Customer(string command) {
					return DataAction.GetT(() => DataCore.GetScalar(command,new OdSqlParameter("name",OdDbType.Text,machineName),new OdSqlParameter("start",OdDbType.Text,start)),
						ConnectionNames.Customer);
				}
				string proxyInstanceNum=Customer("SELECT ProxyInstanceNum FROM proxyinstance WHERE MachineName=@name");
				string accountProxyInstanceNum="";
				// Up to 60 polls at 500 ms, about 30 seconds, for a cache refresh to tie the
				// account to this proxy instance.
				for(int i=0;i<60 && accountProxyInstanceNum!=proxyInstanceNum;i++) {
					Thread.Sleep(500);
					accountProxyInstanceNum=Customer("SELECT ProxyInstanceNum FROM eserviceaccounthq WHERE RegistrationKeyNum="+regKeyNum+" AND DateTimeLastHeartbeatProxy>=@start");
				}
				Assert.Equal(proxyInstanceNum,accountProxyInstanceNum);
				string dateTimeHeartbeat=Customer("SELECT DateTimeHeartbeat FROM proxyinstance WHERE MachineName=@name");
				// Waits for DateTimeHeartbeat to change, that is for another refresh, after which
				// proxysummary should hold the connection.
				for(int i=0;i<60 && Customer("SELECT DateTimeHeartbeat FROM proxyinstance WHERE MachineName=@name")==dateTimeHeartbeat;i++) {
					Thread.Sleep(500);
				}
				// The key is matched exactly as it is spelled in the stored summary JSON.
				Assert.Contains("\"EstablsihedConnections\":[{\"A\":"+regKeyNum+",",Customer("SELECT ConnectionSummary FROM proxysummary WHERE ProxyInstanceNum="+proxyInstanceNum));
				Assert.NotEqual("0",Customer("SELECT COUNT(*) FROM eservicesignalhq WHERE ServiceCode="+(int)eServiceCode.HQProxyService+" AND SigDateTime>=@start"));
			}
			finally {
				// The office end is null when monitor.Start failed its assert.
				office?.Stop();
				monitor.Stop();
				PrefsTests.SetPref(PrefName.RegistrationKey.ToString(),regKeyOld??"");
				PrefsTests.SetPref(PrefName.ProgramVersion.ToString(),programVersionOld??"");
				WeldaNex.Prefs.RefreshCache();
			}
		}
	}
}
