using CodeBase;
using DataConnectionBase;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using WeldaNex;

namespace CalmeFen {
	///<summary>Handles validating, connecting to the db and logging. The web service is in control of initializing all of this, similar to FormOpenDental being open in the desktop version.</summary>
	public class InitWebCore {
		/// <summary>
		/// Static, so one successful initialization serves every later request in the process; it
		/// is never reset, so a failed database connection leaves it false and the next call
		/// retries.
		/// </summary>
		private static bool _hasInitialized=false;
		private static string _ehrDllPath;
		private static string _applicationPath;
		public static string EhrDllPath {
			get {
				if(String.IsNullOrEmpty(_ehrDllPath)) {
					throw new Exception("EhrDllPath not set.");
				}
				return _ehrDllPath;
			}
		}

		public static string ApplicationPath {
			get {
				if(String.IsNullOrEmpty(_applicationPath)) {
					throw new Exception("ApplicationPath not set.");
				}
				return _applicationPath;
			}
		}
		
		public static void InitListener(string ehrDllPath,string applicationPath) {
			Init(ehrDllPath,applicationPath,doThrowOnFail:true);
		}

		///<summary>Initializes and connects to the database. Returns true if already initialized before calling this method or if initialization was successful now. Returns false if an exception occurred and doThrowOnFail is false.  Stores the EHR DLL path and application path and logs them whenever one of them changes.</summary>
		public static bool Init(string ehrDllPath,string applicationPath,bool doThrowOnFail,bool doConnectDb=true) {
			// The paths are stored even when initialization is skipped or fails, and the finally
			// block logs them in all of those cases.
			bool hasPathChanged=false;
			try {
				if(_ehrDllPath!=ehrDllPath) {
					_ehrDllPath=ehrDllPath;
					hasPathChanged=true;
				}
				if(_applicationPath!=applicationPath) {
					_applicationPath=applicationPath;
					hasPathChanged=true;
				}
				//Do not (re)initialize if everything has already been initialized.
				if(_hasInitialized) {
					return true;
				}
				ODInitialize.Initialize();
				Security.CurUser=new Userod(){
					UserNum=0,//The web service ALWAYS uses UserNum of 0 which is interpreted as eService
					EServiceType=EServiceTypes.EConnector,
				};
				LogWeb.SetApplicationLogLevelLocal();
				if(doConnectDb) {
					//Since this method only ever gets used by short lived methods like the listener, there is no need to check IsAutoRetryMode here.
					DataConnection.ConnectionRetryTimeoutSeconds=10;
					DataConnection.DoThrowOnAutoRetryTimeout=true;
					DbConnection.GetConnectionLocal();
					LogWeb.InsertLog(LogLevel.Information,"Web Service has connected to a database.",DataConnection.GetServerName()+" Database: "+DataConnection.GetDatabaseName());
				}
				// Set only after every step succeeded, including the database connection when
				// requested.
				_hasInitialized=true;
				return true;
			}
			catch(Exception ex) {
				if(doThrowOnFail) {
					// Rethrowing with "throw ex" resets the stack trace to this method.
					throw ex;
				}
				// In non-throwing mode the failure is only logged, and false lets the caller
				// decide what to do.
				LogWeb.InsertException(ex);
				return false;
			}
			finally {
				if(hasPathChanged) {
					LogWeb.InsertLog(LogLevel.Information,"Web Service set the EhrDllPath:",_ehrDllPath);
					LogWeb.InsertLog(LogLevel.Information,"Web Service set the ApplicationPath:",_applicationPath);
				}
			}
		}

		///<summary>Validates that the web service supports this subApplication. Set subApplication and call this to validate that the client invoking a webservice is actually speaking with the webservice and not with an uninitialized empty webservice.</summary>
		public static void ValidateWebService(string subApplication) {
			// These outputs are discarded; only the listener path uses them.
			int listenerSocketTimeOutMS;
			int listenerHeartBeatFreqMinutes;
			bool doQuitListener;
			bool listenerHasNewIp;
			ValidateService(
				fromListener:false,
				listenerVersion:new Version(),
				spoofListenerIP:"",
				subApplication:subApplication,
				custListenerSocketTimeoutMS:out listenerSocketTimeOutMS,
				custListenerHeartbeatFrequencyMinutes:out listenerHeartBeatFreqMinutes,
				quitListener:out doQuitListener,
				hasIpChanged:out listenerHasNewIp
			);
		}

		///<summary>Validates that the web service supports the listening service. Set listenerVersion and call ths to validate that the connected client has done their job to pass a compatible listener version number as well as having a compatible web service for the context.</summary>
		public static void ValidateListenerService(Version listenerVersion, string spoofListenerIP, out int custListenerSocketTimeoutMS
			,out int custListenerHeartbeatFrequencyMinutes ,out bool quitListener, out bool hasIpChanged) 
		{
			ValidateService(
				fromListener:true,
				listenerVersion:listenerVersion,
				spoofListenerIP:spoofListenerIP,
				subApplication:"Listener",
				custListenerSocketTimeoutMS:out custListenerSocketTimeoutMS,
				custListenerHeartbeatFrequencyMinutes:out custListenerHeartbeatFrequencyMinutes,
				quitListener:out quitListener,
				hasIpChanged:out hasIpChanged
			);
		}

		private static void ValidateService(bool fromListener,Version listenerVersion,string spoofListenerIP,string subApplication,out int custListenerSocketTimeoutMS,out int custListenerHeartbeatFrequencyMinutes,out bool quitListener,out bool hasIpChanged) {
			quitListener=false;
			// Defaults returned when validation succeeds but the server omits or garbles a
			// setting: 10000 ms and 360 minutes.
			custListenerSocketTimeoutMS=10*1000;//10 seconds
			custListenerHeartbeatFrequencyMinutes=6*60;//6 hours
			hasIpChanged=false;
			// Preferences are reread on every validation so edited server, proxy and registration
			// settings take effect without a restart.
			WeldaNex.Prefs.RefreshCache();
			CalmeFen.com.ixnovex.Service1 odService=new CalmeFen.com.ixnovex.Service1();
			odService.Url=PrefC.GetString(PrefName.UpdateServerAddress);
			// Proxy credentials are applied only when a proxy address is configured.
			if(PrefC.GetString(PrefName.UpdateWebProxyAddress)!="") {
				IWebProxy proxy=new WebProxy(PrefC.GetString(PrefName.UpdateWebProxyAddress));
				ICredentials credentials=new NetworkCredential(PrefC.GetString(PrefName.UpdateWebProxyUserName),PrefC.GetString(PrefName.UpdateWebProxyPassword));
				proxy.Credentials=credentials;
				odService.Proxy=proxy;
			}
			string officeVersion=PrefC.GetString(PrefName.ProgramVersion);
			XmlWriterSettings settings=new XmlWriterSettings();
			settings.Indent=true;
			settings.IndentChars="    ";
			StringBuilder strBuild=new StringBuilder();
			using(XmlWriter writer=XmlWriter.Create(strBuild,settings)) {
				writer.WriteStartElement("PatientPortalOfficeWebServiceRequest");
				writer.WriteStartElement("SubApplication");
				writer.WriteString(subApplication);
				writer.WriteEndElement();
				writer.WriteStartElement("ClinicNum");
				writer.WriteString(PrefC.GetString(PrefName.PatientPortalListenerClinicNum));
				writer.WriteEndElement();
				writer.WriteStartElement("CustomerNum");
				writer.WriteString(PrefC.GetString(PrefName.RegistrationKeyCustomerNumber));
				writer.WriteEndElement();
				writer.WriteStartElement("RegKeyEncrypted");
				writer.WriteString(PrefC.GetString(PrefName.RegistrationKey));
				writer.WriteEndElement();
				writer.WriteStartElement("OfficeVersion");
				writer.WriteString(officeVersion);
				writer.WriteEndElement();
				writer.WriteStartElement("SpoofIp");
				writer.WriteString(spoofListenerIP);
				writer.WriteEndElement();
				// Only a listener sends its timeout and version; a plain web service request
				// carries neither element.
				if(fromListener) {
					writer.WriteStartElement("ServerTimeOut");
					writer.WriteString(PrefC.GetString(PrefName.PatientPortalListenerServerTimeOut));
					writer.WriteEndElement();
					writer.WriteStartElement("ListenerVersion");
					writer.WriteString(listenerVersion.ToString());
					writer.WriteEndElement();
				}
				writer.WriteEndElement();//PatientPortalOfficeWebServiceRequest
			}
			string serverVersionResp="";
			try {
				LogWeb.InsertLog(LogLevel.Information,"Beginning request to validate web service version. subApplication: "+subApplication,strBuild.ToString());
				serverVersionResp=odService.ValidatePatientPortalOffice(strBuild.ToString());
			}
			catch(Exception ex) {
				string userMsg="There was a problem connecting to the OpenDental web server.  Error message: ";
				LogWeb.InsertException(ex,userMsg+"\r\n"+strBuild.ToString());
				// Rethrown as a plain Exception carrying the connection message, after the full
				// request has been logged.
				throw new Exception(userMsg+" "+ex.Message);
			}
			LogWeb.InsertLog(LogLevel.Information,"Data received from request to validate web service version. subApplication: "+subApplication,serverVersionResp);
			// The version check runs only after the server call, so a mismatched listener still
			// reaches the update server and its request is logged before it is told to quit.
			if(fromListener && string.Compare(officeVersion,listenerVersion.ToString())!=0) {
				quitListener=true;
				throw new Exception("Invalid Patient Portal version. Your listener version number is "+listenerVersion.ToString()+
					" which does not match the web service's version number of "+officeVersion+"."
				);
			}
			XmlDocument xdPatPort=new XmlDocument();
			xdPatPort.LoadXml(serverVersionResp);
			bool doQuit=false;
			XmlNode node=xdPatPort.SelectSingleNode("//PatientPortalOffice/QuitListener");
			// Read before checking Response so the quit flag can be reported alongside a failure
			// message.
			if(node!=null && node.InnerText.ToLower()=="true") {
				doQuit=true;
			}
			//General Response
			node=xdPatPort.SelectSingleNode("//PatientPortalOffice/Response");
			// A reply without a Response node is treated as an error and the whole document is
			// included in the message.
			if(node==null) {
				throw new Exception("Web Service Error:\r\n"+xdPatPort.OuterXml);
			}
			if(node.InnerText!="Success") {
				// quitListener is set only on a non-Success response; on success it stays false
				// even if the server sent QuitListener.
				quitListener=doQuit;
				throw new Exception(node.InnerText);
			}
			//We are done getting a response from the web service excepting the listener below:
			if(fromListener) {
				//Since the response from the web service was successful, try and grab the custom settings to return.
				node=xdPatPort.SelectSingleNode("//PatientPortalOffice/ServerTimeOut");
				// An unparsable value falls back to the same 10-second default, because a failed
				// TryParse leaves the out value at 0.
				if(node==null || !int.TryParse(node.InnerText,out custListenerSocketTimeoutMS)) {
					LogWeb.InsertLog(LogLevel.Error,"Error getting new custom timeout data from response.",serverVersionResp);
					custListenerSocketTimeoutMS=(int)TimeSpan.FromSeconds(10).TotalMilliseconds;
				}
				node=xdPatPort.SelectSingleNode("//PatientPortalOffice/HeartBeatFreq");
				// Same fallback for the heartbeat: 6 hours gives 360 minutes.
				if(node==null || !int.TryParse(node.InnerText,out custListenerHeartbeatFrequencyMinutes)) {
					LogWeb.InsertLog(LogLevel.Error,"Error getting new HeartBeatFreq data from response.",serverVersionResp);
					custListenerHeartbeatFrequencyMinutes=(int)TimeSpan.FromHours(6).TotalMinutes;
				}
				node=xdPatPort.SelectSingleNode("//PatientPortalOffice/HasIpChanged");
				// A missing HasIpChanged node leaves hasIpChanged false.
				if(node!=null && SIn.Bool(node.InnerText)) {
					LogWeb.InsertLog(LogLevel.Error,"Remote IP Address has changed.",serverVersionResp);
					hasIpChanged=true;
				}
			}
		}
		
		///<summary>Verifies whether the reseller login credentials are valid.</summary>
		public static void ValidateResellerRegistration(string userNameEncrypted, string passwordEncrypted) {
			// Null input throws NullReferenceException here rather than the message below.
			if(userNameEncrypted.Trim()=="" || passwordEncrypted.Trim()=="") {
				throw new ApplicationException("UserName and/or password is not filled. Please Try Again.");
			}
			string userNameDecode="";
			string passwordDecode="";
			string key="YOUR_DECRYPTION_KEY";
			// Both values must decrypt; either failure gives one message, so the caller cannot
			// tell which field was bad.
			if(!ODCrypt.Encryption.DecryptString(userNameEncrypted,true,out userNameDecode,ref key) || !ODCrypt.Encryption.DecryptString(passwordEncrypted,true,out passwordDecode,ref key)) {
				throw new ApplicationException("UserName and/or password encryption error. Please Try Again.");
			}
			userNameDecode=ODCrypt.Encryption.DecodeForUnicode(userNameDecode);
			passwordDecode=ODCrypt.Encryption.DecodeForUnicode(passwordDecode);
			Reseller reseller=Resellers.GetOneByUsername(userNameDecode);
			if(reseller==null) {
				throw new ApplicationException("You have not registered OpenDental at HQ dentals or you have not registered your reseller yet. Please register before loging into the program.");
			}
			long resellerNum=reseller.ResellerNum;
			// A reseller row with a ResellerNum below 1 is treated as unregistered, the same as no
			// row.
			if(resellerNum<1) {
				throw new ApplicationException("You have not registered OpenDental at HQ dentals or you have not registered your reseller yet. Please register before loging into the program. ResellerNum: "+resellerNum);
			}
			//Validation complete. Recheck the password to allow login.
			if(!Authentication.CheckPassword(reseller,passwordDecode)) {
				throw new ApplicationException("UserName and/or password are not correct. Please Try Again.");
			}
		}
		
	}
}
