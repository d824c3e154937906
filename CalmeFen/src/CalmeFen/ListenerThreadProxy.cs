using CodeBase;
using DataConnectionBase;
using DrameVex;
using WeldaNex;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Web;
using System.Xml;
using System.Xml.XPath;
using CalmeFen.TableTypes;

namespace CalmeFen {
	internal class ListenerThreadProxy {
		///<summary>Will be null if Stop(), before calling Start() or after receiving an ExitHandler(). Will be valid after calling Start() and no
		///ExitHandler has been received.</summary>
		private ODThread _thread=null;
		///<summary>Used to lock _listPrefHQs so the object is thread safe.</summary>
		private readonly object _lock=new object();
		private const string THREAD_NAME="EConnectorProxyThread";
		private const string SOCKET_NAME="ODSocketRemoteImmortal";
		///<summary>Preferences read from the database.  Do not edit outside of ListPrefHQs property setter for purposes of thread safety.</summary>
		private List <CalmeFen.TableTypes.PreferenceHQ>  _listPrefHQs=new List<CalmeFen.TableTypes.PreferenceHQ>();
		///<summary>Used to retry listener initialize errors every six hours.</summary>
		private DateTime _dateLastFail=DateTime.MinValue;
		///<summary>If null, then a new socket will get created.</summary>
		private ProxyRemoteImmortal _socket=null;
		private bool _isListenerInit=false;
		private DateTime _dateTimeLastHeartbeat;
		private TimeSpan _heartbeatInterval;
		private DateTime _dateTimeLastFailure;
		private LogLevel _logLevelInitialized;
		private AutoResetEvent _autoResetEvent=new AutoResetEvent(false);

		public System.EventHandler ListenerThreadProxyExit=null;

		///<summary>Set this to the collection of preference rows.  Thread safe.</summary>
		public List<PreferenceHQ> ListPrefHQs {
			set {
				lock(_lock) {
					_listPrefHQs=value;
				}
			}
		}

		///<summary>The final socket that this class manages under the layers of sockets.  Returns null if the socket has not been created.</summary>
		public ProxyRemoteImmortal Socket {
			get {
				return _socket;
			}
		}

		public void Start() {
			if(_thread!=null) {
				throw new Exception("A thread is already running.  Stop the thread first.");
			}
			_thread=new ODThread(_loop);
			_thread.TimeIntervalMS=1;
			_thread.Name="ConnectorProxyThread";
			_thread.AddExceptionHandler(_handleException);
			_thread.AddExitHandler(_handleExit);
			_thread.Start(true);
		}

		public void Stop() {
			_autoResetEvent.Set();
			if(_thread==null) {
				return;
			}
			_thread.QuitAsync();
		}

		private void _connectAfterConnectAsync(ODSocketAbs socket) {}
		private void _connectAfterConnectAsync(object sender,EventArgs e) {}
		private void _disconnectBeforeDisconnectAsync(ODSocketAbs socket) {}
		private void _connectAfterConnectAsync(ODSocketAbs socket,System.Net.IPEndPoint localEP,System.Net.IPEndPoint remoteEP) {}
		private void _disconnectBeforeDisconnectAsync(object sender,EventArgs e) {}
		private void _disconnectBeforeDisconnectAsync(ODSocketAbs socket,System.Net.IPEndPoint localEP,System.Net.IPEndPoint remoteEP) {}
		private void _monitorComplete(ODSocketAbs socket) {
			_autoResetEvent.Set();
		}

		private void _appendAllMessagesMaintainTimes(ODSocketAbs socket,LogLevel logLevel,string status,string dataContext) {
			ODSocketAbs.WriteLog(socket,logLevel,status,dataContext,"ListenerThreadProxy",()=>logLevel>LogWeb.LogLevelOfApplication,null);
		}

		private void _flushMessagesMaintainTimes(ODSocketAbs socket,LogLevel logLevel,string status,string dataContext) {
			ODSocketAbs.WriteLog(socket,logLevel,status,dataContext,"ListenerThreadProxy",()=>logLevel>LogWeb.LogLevelOfApplication,null);
		}

		///<summary>Runs on the worker thread.</summary>
		private void _loop(ODThread odThread) {
			if(!_isListenerInit) {
				try {
					//Initializes LogWeb.LogLevelOfApplication so if an exception gets thrown we will be able to log it.
					InitWebCore.InitListener(ODFileUtils.CombinePaths(AppDomain.CurrentDomain.BaseDirectory,"ListenerConfig.xml"),AppDomain.CurrentDomain.BaseDirectory);
					_logLevelInitialized=LogWeb.LogLevelOfApplication;
					_isListenerInit=true;
				}
				catch(Exception ex) {
					if(DateTime.Now.Subtract(_dateLastFail)>TimeSpan.FromHours(6)) {
						_handleException(ex);
						_dateLastFail=DateTime.Now;
					}
					return;
				}
			}
			int socketTimeoutMS=SIn.Int(_listPrefHQs.FirstOrDefault(x=>x.PrefName==PreferenceHQs.GetDbPrefName(PrefNameHQ.SocketTimeoutMilliseconds)).ValueString,true);
			int transmissionTimeoutMS=SIn.Int(_listPrefHQs.FirstOrDefault(x=>x.PrefName==PreferenceHQs.GetDbPrefName(PrefNameHQ.TransmissionTimeoutMilliseconds)).ValueString,true);
			int ackFrequencyNoBufferMS=SIn.Int(_listPrefHQs.FirstOrDefault(x=>x.PrefName==PreferenceHQs.GetDbPrefName(PrefNameHQ.AckFrequencyMilliseconds)).ValueString,true);
			string remoteIP=SIn.String(_listPrefHQs.FirstOrDefault(x=>x.PrefName==PreferenceHQs.GetDbPrefName(PrefNameHQ.IPImmortalListener)).ValueString);
			int remotePort=SIn.Int(_listPrefHQs.FirstOrDefault(x=>x.PrefName==PreferenceHQs.GetDbPrefName(PrefNameHQ.PortImmortalListener)).ValueString,true);
			int connReqTimeoutMS=SIn.Int(_listPrefHQs.FirstOrDefault(x=>x.PrefName==PreferenceHQs.GetDbPrefName(PrefNameHQ.ConnectRequestTimeoutMilliseconds)).ValueString,true);
			string resIp=SIn.String(_listPrefHQs.FirstOrDefault(x=>x.PrefName==PreferenceHQs.GetDbPrefName(PrefNameHQ.IPResponseListener)).ValueString);
			int resPort=SIn.Int(_listPrefHQs.FirstOrDefault(x=>x.PrefName==PreferenceHQs.GetDbPrefName(PrefNameHQ.PortResponseListener)).ValueString,true);
			TimeSpan routeKeepAliveAfter=TimeSpan.FromMilliseconds(SIn.Int(_listPrefHQs.FirstOrDefault(x=>x.PrefName==PreferenceHQs.GetDbPrefName(PrefNameHQ.RouterKeepAliveAfterMilliseconds)).ValueString,true));
			TimeSpan routeKeepAliveInterval=TimeSpan.FromMilliseconds(SIn.Int(_listPrefHQs.FirstOrDefault(x=>x.PrefName==PreferenceHQs.GetDbPrefName(PrefNameHQ.RouterKeepAliveIntervalMilliseconds)).ValueString,true));
			if(_socket==null) {
				_socket=new ProxyRemoteImmortal(
					socketTimeoutMS,
					transmissionTimeoutMS,
					"ProxyRemoteImmortal",
					new ODSocketAbs.ODSocketStatusArgs(_flushMessagesMaintainTimes),
					new ODSocketAbs.ODSocketArgs(_monitorComplete),
					new ODSocketAbs.ODSocketConnectedArgs(_disconnectBeforeDisconnectAsync),
					new EventHandler(_disconnectBeforeDisconnectAsync),
					remoteIP,
					remotePort,
					resIp,
					resPort,
					connReqTimeoutMS,
					routeKeepAliveAfter,
					routeKeepAliveInterval,
					ackFrequencyNoBufferMS,
					new ODSocketAbs.ODSocketConnectedArgs(_connectAfterConnectAsync),
					new ODSocketAbs.ODSocketArgs(_disconnectBeforeDisconnectAsync),
					new EventHandler(_connectAfterConnectAsync),
					new ODSocketAbs.ODSocketArgs(_connectAfterConnectAsync),
					true);
				_socket.Start();
			}
			//If timeouts changed, need to recreate ProxyRemote.
			else if(TimeSpan.FromMilliseconds(socketTimeoutMS)!=_socket.SocketTimeout
				|| TimeSpan.FromMilliseconds(transmissionTimeoutMS)!=_socket.TransmissionTimeout
				|| TimeSpan.FromMilliseconds(connReqTimeoutMS)!=_socket.ConnectionRequestTimeout
				|| ackFrequencyNoBufferMS!=_socket.AckFrequencyNoBufferMS
				|| routeKeepAliveAfter!=_socket.KeepAliveAfter
				|| routeKeepAliveInterval!=_socket.KeepAliveInterval
				|| remoteIP!=_socket.RemoteIP
				|| remotePort!=_socket.RemotePort
				|| resIp!=_socket.ResponseIP
				|| resPort!=_socket.ResponsePort)
			{
				_appendAllMessagesMaintainTimes(null,LogLevel.Error,"Response/Timeout settings changed in the preference table.\r\nStopping ProxyRemote now.","1");
				_cleanupProxySocket();
				return;
			}
			if(DateTime.Now.Subtract(_dateTimeLastHeartbeat)>_heartbeatInterval && _socket!=null && _socket.IsConnected && _socket.IsRegKeyNumValid) {	
				WeldaNex.EServiceSignals.InsertHeartbeatForService(eServiceCode.ListenerService);
				_dateTimeLastHeartbeat=DateTime.Now;
			}
		}

		///<summary>Closes _socket by calling Stop.</summary>
		private void _cleanupProxySocket() {
			if(_socket==null) {
				return;
			}
			_socket.Stop();
			_autoResetEvent.WaitOne();//Wait until the socket signals that monitoring is done.
			_socket=null;
		}

		///<summary>Called by this thread instances ODThread when an exception has been thrown.</summary>
		private void _handleException(Exception e) {
			Logger.WriteException(e,"Exception on ConnectorProxyThread, will now continue.");
		}

		///<summary>Called by this thread instances ODThread when the ODThread exits and is done looping.</summary>
		private void _handleExit(ODThread odThread) {
			_thread=null;
			WeldaNex.EServiceSignals.Insert(new EServiceSignal() {
				Description="Proxy listener stopped.  See EConnector log.",
				IsProcessed=true,
				ReasonCategory=0,
				ReasonCode=0,
				ServiceCode=(int)eServiceCode.ListenerService,
				Severity=eServiceSignalSeverity.Critical,
				Tag="N/A",
				SigDateTime=MiscData.GetNowDateTime()
			});
			_appendAllMessagesMaintainTimes(null,LogLevel.Error,"EConnector service stopped, will no longer pass Phone Objects to the listener.","N/A");
			_cleanupProxySocket();
			if(ListenerThreadProxyExit!=null) {
				ListenerThreadProxyExit(this,new EventArgs());
			}
		}
	}

	public partial class LogWeb {
		///<summary>Log load errors.</summary>
		private const int EVENT_ERROR_LOAD=100;
		///<summary>Log changes to logging preferences.</summary>
		private const int EVENT_APPLICATION_LOG_LEVEL_FROM_FILE=101;
		///<summary>Log processing of method calls.</summary>
		public const int EVENT_LOG_PROCESS_METHOD=102;
		///<summary>Log when the listener service starts.</summary>
		public const int EVENT_LISTENER_SERVICE_STARTED=103;
		///<summary>Log when the listener service stops.</summary>
		public const int EVENT_LISTENER_SERVICE_STOPPED=104;

		private const string LOG_SOURCE="OpenDentWeb";
		///<summary>Holds an in memory value to the current log level (it may be different than the XML value).</summary>
		public static LogLevel LogLevelOfApplication=LogLevel.Error;
		///<summary>Holds an in memory value to whether to log traffic.</summary>
		public static bool DoTrafficLog=false;
		///<summary>Holds the message props of this log entry.</summary>
		public string Message;
		///<summary>Holds the callstack to the log call generating this entry.</summary>
		public string CallStack;
		///<summary>Attempts to hold the data relevant to this log.  Determines format of content.</summary>
		public string DataContext;
		///<summary>Holds the log level of this log entry.</summary>
		public LogLevel LogLevelOfEntry;
		///<summary>Holds the log level of the application at the time the entry is logged.</summary>
		public LogLevel LogLevelOfApplicationCur;
		///<summary>Holds the string of the function name that called this log call.  If the message is a exception message, this string holds the 
		///function name where the exception is thrown.</summary>
		public string FunctionName;
		///<summary>Holds a boolean for whether or not this message is for an exception.</summary>
		public bool IsException;

		public LogWeb() {
		}

		///<summary>Returns a copy of this object.</summary>
		public LogWeb Copy() {
			return (LogWeb)MemberwiseClone();
		}

		///<summary>Assembles all of the object's contents into a neatly wrapped set of strings.</summary>
		public override string ToString() {
			string ret="Message: "+Message;
			if(!string.IsNullOrEmpty(FunctionName)) {
				ret+="\r\nFunctionName: "+FunctionName;
			}
			ret+="\r\nIsException: "+IsException.ToString();
			ret+="\r\nLogLevelOfApplication: "+LogLevelOfApplicationCur.ToString();
			ret+="\r\nLogLevelOfEntry: "+LogLevelOfEntry.ToString();
			if(!string.IsNullOrEmpty(DataContext)) {
				ret+="\r\nDataContext: "+DataContext;
			}
			if(!string.IsNullOrEmpty(CallStack)) {
				ret+="\r\nCallStack: "+CallStack;
			}
			return ret;
		}

		public static EventLogEntryType GetEventLogEntryTypeFromLogLevel(LogLevel logLevel) {
			if(LogLevel.Error==logLevel) return EventLogEntryType.Error;
			return EventLogEntryType.Information;
		}

		///<summary>Sets the application log level from the web config file.</summary>
		public static void SetApplicationLogLevelLocal() {
			SetApplicationLogLevelFromFile(DbConnection.QuareViaConfigFile);
		}

		public static void SetTrafficLogLevelLocal(GetBool testWebServiceProdDbConnection) {
			try {
				if(File.Exists(ODFileUtils.CombinePaths(InitWebCore.ApplicationPath,"UtilityCreateTrafficFile.txt"))) {
					DoTrafficLog=false;
					return;
				}
				if(testWebServiceProdDbConnection==null) {
					DoTrafficLog=false;
					return;
				}
				DoTrafficLog=testWebServiceProdDbConnection();
			}
			catch(Exception e) {
				InsertException(e,
					"Web service log level was not updated.  "+"\r\n"+
					"Unable to determine the value of the preference \"WebServiceLogTraffic\".");
				DoTrafficLog=false;
			}
		}

		///<summary>Sets the application log level from the file indicated.</summary>
		public static void SetApplicationLogLevelFromFile(string xmlFile) {
			try {
				if(!File.Exists(xmlFile)) {
					throw new ApplicationException("Xml File not found.");
				}
				XmlDocument doc=new XmlDocument();
				doc.Load(xmlFile);
				//Extract the new value of Application.Logging.LogLevel.
				XPathNavigator navi=doc.CreateNavigator().SelectSingleNode("QuareVia/LogApp/LogLevel");
				if(navi==null) {
					throw new Exception("Node 'LogApp/LogLevel' not found in config file.");
				}
				LogLevel retVal;
				if(!Enum.TryParse(navi.Value,out retVal))
					throw new Exception("Node 'LogApp/LogLevel' is not set properly.  Value: "+navi.Value);
				//Update LogLevelOfApplication if different from existing.
				if(retVal!=LogLevelOfApplication) {
					LogLevelOfApplication=retVal;
					InsertLog(LogLevel.Error,"LogLevelOfApplication changed on application start: "+LogLevelOfApplication.ToString(),"101",EVENT_APPLICATION_LOG_LEVEL_FROM_FILE);
				}
			}
			catch(Exception ex) {
				ODExceptionExtensions.DoNothing(ex);
				LogLevelOfApplication=LogLevel.Error;
			}
		}

		///<summary>Determines if the given source is a registered event log source.</summary>
		private static bool _isRegisteredSource(string logDisplayName,string source,int eventID,TimeSpan newerThan) {
			//See if the source is registered
			foreach(EventLog eventLog in EventLog.GetEventLogs()) {
				if(string.Compare(eventLog.LogDisplayName,logDisplayName,true)!=0) {
					continue;
				}
				foreach(EventLogEntry entry in eventLog.Entries) {
					if(string.Compare(entry.Source,source,true)!=0) {
						continue;
					}
					if(entry.EventID==eventID) {
						DateTime now=DateTime.Now;
						if(now.Subtract(entry.TimeGenerated)<newerThan) {
							return true;
						}
					}
				}
			}
			return false;
		}

		///<summary>Formats a stack trace correctly for logging.  Sets stackTrace and functionName out variables.</summary>
		private static void _formatCallStack(StackTrace stack,out string stackTrace,out string functionName) {
			stackTrace="";
			functionName="";
			int callstackDepth=0;
			for(int i=0;i<stack.FrameCount;i++) {
				MethodBase callingMethod=stack.GetFrame(i).GetMethod();
				//Ignore all the methods in the LogWeb class.
				if(callingMethod.DeclaringType.Name.ToLower()==typeof(LogWeb).Name.ToLower()) {
					continue;
				}
				callstackDepth++;
				String thisFunctionName=callingMethod.DeclaringType.Name+"."+callingMethod.Name;
				stackTrace+=callstackDepth.ToString()+"] "+thisFunctionName+";";
				if(string.IsNullOrEmpty(functionName)) {
					functionName=thisFunctionName;
				}
				//Only insert the first five levels of the callstack.
				if(callstackDepth>=5) {
					break;
				}
			}
		}

		///<summary>An overload for InsertException with default log source and id.</summary>
		public static void InsertException(Exception e) {
			InsertException(e,"Exception");
		}

		///<summary>An overload for InsertException with default log source and id.</summary>
		public static void InsertException(Exception e,string dataContext) {
			InsertException(e,dataContext,0);
		}

		public static void InsertException(Exception e,string dataContext,int eventID) {
			try {
				LogWeb logOD=new LogWeb();
				string stackTrace="";
				//Functionname for exceptions defaults to the Function that throws the exception.
				string functionName="";
				_formatCallStack(new StackTrace(e),out stackTrace,out functionName);
				logOD.CallStack=stackTrace;
				logOD.DataContext=dataContext;
				logOD.FunctionName=functionName;
				logOD.IsException=true;
				logOD.LogLevelOfApplicationCur=LogWeb.LogLevelOfApplication;
				logOD.LogLevelOfEntry=LogLevel.Error;
				logOD.Message=e.Message;
				_rHandleExceptionForEventLog(logOD,eventID);
			}
			catch {
				//Logging functions should never throw exceptions.
			}
		}

		///<summary>An overload for InsertLog with default log source and id.</summary>
		public static void InsertLog(LogLevel logLevel,string message) {
			InsertLog(logLevel,message,"InsertLog");
		}

		///<summary>An overload for InsertLog with default log source and id.</summary>
		public static void InsertLog(LogLevel logLevel,string message,string dataContext) {
			InsertLog(logLevel,message,dataContext,0);
		}

		public static void InsertLog(LogLevel logLevel,string message,string dataContext,int eventID) {
			try {
				LogWeb logOD=new LogWeb();
				string stackTrace="";
				//Default for functionName is to take first function in the callstack that is not from the LogWeb class.
				string functionName="";
				_formatCallStack(new StackTrace(),out stackTrace,out functionName);
				logOD.CallStack=stackTrace;
				logOD.DataContext=dataContext;
				logOD.FunctionName=functionName;
				logOD.IsException=false;
				logOD.LogLevelOfApplicationCur=LogWeb.LogLevelOfApplication;
				logOD.LogLevelOfEntry=logLevel;
				logOD.Message=message;
				_rHandleExceptionForEventLog(logOD,eventID);
			}
			catch {
				//Logging functions should never throw exceptions.
			}
		}

		///<summary>Inserts a listener event for debugging or tracking purposes.</summary>
		public static void InsertListenerEvent(ODSocketAbs socket,LogLevel logLevel,string status,string dataContext) {
			InsertLog(logLevel,"Opal Listener Socket Event ("+(socket==null?"null":socket.Name)+"): "+status,dataContext);
		}

		///<summary>If this method encounters an exception, there is nothing to do but swallow it.  Otherwise the main program from where the logging method is being called would crash due to a secondary exception being thrown.</summary>
		private static void _rHandleExceptionForEventLog(LogWeb logod,int eventID) {
			if(logod.LogLevelOfEntry>LogWeb.LogLevelOfApplication) {
				return;
			}
			try {
				Logger.WriteLine(logod.ToString(),"LogWeb");
			}
			catch {
			}
		}
	}
}
