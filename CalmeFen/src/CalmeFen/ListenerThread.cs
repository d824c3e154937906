/*
 * Runs the accept loop of a TCP listener service and holds its process-wide settings as static
 * properties. The setters take a lock, return early when the value is unchanged, and the timeout
 * and port setters raise static events after a change. Run loops until Stop signals the reset
 * event: it loads configuration until that succeeds, binds or rebinds the TcpListener when the
 * port differs, sends heartbeats, periodically validates with HQ, which may change the timeout or
 * stop the loop, then waits up to one timeout for a connection and hands it to
 * ListenerSocket.StartThread. After the loop it closes the listener, records a signal and invokes
 * the done callback.
 */
using CodeBase;
using WeldaNex;
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;

namespace CalmeFen {
	public class ListenerThread {

		private ListenerStatusArgs _onStatus;

		public static EventHandler SocketTimeoutChanged;
		public static EventHandler ListenerPortChanged;
		/// <summary>
		/// Manual-reset, so once Stop sets it, it stays signaled; both the Run loop and
		/// AcceptSocketStart poll it.
		/// </summary>
		private System.Threading.ManualResetEvent _manualResetEvent=new System.Threading.ManualResetEvent(false);
		private TcpListener _tcpListener;
		private EventHandler _onThreadDone;
		private static int _listenerPort=11000;
		private static int _socketTimeoutMS=10000;//10 second socket read/write timeout is long enough to not time out under most cirumstances, but short enough to not clog threads if it does.
		private static string _listenerTestData="test";
		private static string _spoofListenerIP="";
		/// <summary>
		/// Guards test data, spoof IP, timeout, port and EndPremature; UseDatabase and
		/// ValidateListenerWithHQ use _lockUseDatabase instead.
		/// </summary>
		private static readonly object _lockConfigListener=new object();
		private static bool _endPremature=false;
		private static bool _useDatabase=true;
		private static readonly object _lockUseDatabase=new object();
		private static bool _validateListenerWithHQ=true;

		public ListenerThread(ListenerStatusArgs onNewStatus, EventHandler onThreadDone) {
			_onStatus=onNewStatus;
			_onThreadDone=onThreadDone;
		}

		public static string ListenerTestData {
			get {
				// The default is always replaced by the locked read.
				string returnTestData="test";
				lock(_lockConfigListener) {
					returnTestData=_listenerTestData;
				}
				return returnTestData;
			}
			set {
				lock(_lockConfigListener) {
					if(_listenerTestData==value) {
						return;
					}
					_listenerTestData=value;
				}
			}
		}

		public static string SpoofListenerIP {
			get {
				string returnSpoofIP="";
				lock(_lockConfigListener) {
					returnSpoofIP=_spoofListenerIP;
				}
				return returnSpoofIP;
			}
			set {
				lock(_lockConfigListener) {
					if(_spoofListenerIP==value) {
						return;
					}
					_spoofListenerIP=value;
				}
			}
		}

		public static int SocketTimeoutMS {
			get {
				int returnTimeout;
				lock(_lockConfigListener) {
					returnTimeout=_socketTimeoutMS;
				}
				return returnTimeout;
			}
			set {
				lock(_lockConfigListener) {
					if(_socketTimeoutMS==value) {
						return;
					}
					// Values under 1000 are raised to 1000, for example 500 stores 1000. The
					// equality check compares the raw value, so setting 500 while 1000 is stored
					// still passes and raises the event.
					_socketTimeoutMS=Math.Max(1000,value);
				}
				// Raised outside the lock with a null sender, only after the stored value was
				// written.
				if(SocketTimeoutChanged!=null) {
					SocketTimeoutChanged.Invoke(null,new EventArgs());
				}
			}
		}

		public static int ListenerPort {
			get {
				int returnPort;
				lock(_lockConfigListener) {
					returnPort=_listenerPort;
				}
				return returnPort;
			}
			set {
				lock(_lockConfigListener) {
					if(_listenerPort==value) {
						return;
					}
					// No range check here; Run compares this against the port it last bound and
					// restarts the listener on a difference.
					_listenerPort=value;
				}
				if(ListenerPortChanged!=null) {
					ListenerPortChanged.Invoke(null,new EventArgs());
				}
			}
		}

		public static bool EndPremature {
			get {
				bool isEndPrematurely;
				lock(_lockConfigListener) {
					isEndPrematurely=_endPremature;
				}
				return isEndPrematurely;
			}
			set {
				lock(_lockConfigListener) {
					if(_endPremature==value) {
						return;
					}
					_endPremature=value;
				}
			}
		}

		public static bool UseDatabase {
			get {
				bool retVal=true;
				lock(_lockUseDatabase) {
					retVal=_useDatabase;
				}
				return retVal;
			}
			set {
				lock(_lockUseDatabase) {
					if(_useDatabase==value) {
						return;
					}
					_useDatabase=value;
				}
			}
		}

		public static bool ValidateListenerWithHQ {
			get {
				bool returnValidateListenerWithHQ;
				lock(_lockUseDatabase) {
					returnValidateListenerWithHQ=_validateListenerWithHQ;
				}
				return returnValidateListenerWithHQ;
			}
			set {
				lock(_lockUseDatabase) {
					if(_validateListenerWithHQ==value) {
						return;								
					}
					_validateListenerWithHQ=value;
				}
			}
		}

		private void OnStatusChanged(LogLevel logLevel,MessageFrom from,string status,string dataContext) {
			_onStatus(logLevel,from,status,dataContext);
		}

		private void OnStatusChanged(LogLevel logLevel,MessageFrom from,string status) {
			OnStatusChanged(logLevel,from,status,"");
		}

		/// <summary>
		/// Only signals; Run exits after its current pass, since both of its waits poll this event.
		/// </summary>
		public void Stop() {
			_manualResetEvent.Set();
		}

		public void Run() {
			DateTime lastHQConnection=DateTime.MinValue;
			DateTime lastHeartbeatDateTime=DateTime.MinValue;
			DateTime lastSocketStartFail=DateTime.MinValue;
			// 6 hours gives 360 minutes; a successful HQ validation overwrites this through its
			// out parameter.
			int changeListenerEvery=(int)TimeSpan.FromHours(6).TotalMinutes;
			TimeSpan heartbeatInterval=TimeSpan.FromMinutes(5);
			// Tracks the port the listener is actually bound to, as returned by
			// StartTcpListenerSocket.
			int listenerPort=-1;
			bool configChanged=false;
			bool configNormal=false;
			bool alreadyLoggedConfigComplete=false;
			do {
				// After a failure, work is skipped until a full SocketTimeoutMS has passed, while
				// the loop keeps polling Stop every millisecond; MinValue makes the first pass run
				// at once.
				if(DateTime.Now.Subtract(lastSocketStartFail).TotalMilliseconds>=ListenerThread.SocketTimeoutMS) {
					try {
						//We have not successfully started a listener thread in the last timout period (or ever)
						if(!configNormal) {
							// Loaded only until one pass succeeds; setting ListenerPort from the
							// preference can raise ListenerPortChanged.
							InitWebCore.InitListener(ODFileUtils.CombinePaths(AppDomain.CurrentDomain.BaseDirectory,"ConfigListener.xml"),AppDomain.CurrentDomain.BaseDirectory);
							//Refresh the Pref Cache
							WeldaNex.Prefs.RefreshCache();
							ListenerPort=PrefC.GetInt(PrefName.ListenerPort);
							configNormal=true;
						}
					}
					catch(Exception ex) {
						// Logged once, so repeated configuration failures do not flood the status
						// output.
						if(!alreadyLoggedConfigComplete) {
							OnStatusChanged(LogLevel.Error,MessageFrom.server,"Failed to find Upddate Server Address. Reason: "+ex.Message);
						}
						alreadyLoggedConfigComplete=true;
						lastSocketStartFail=DateTime.Now;
						// In a do-while, continue jumps to the condition, so Stop is still
						// honored.
						continue;
					}
					try {
						if(!configChanged) {
							StartTcpListenerSocket(out listenerPort);
							configChanged=true;
						}
						// Rebinds when the port setting changed after the last bind.
						if(ListenerPort!=listenerPort) {
							//ListenerPort configuration has changed
							StartTcpListenerSocket(out listenerPort);
						}
						// Heartbeats start only once lastHQConnection has been set, then repeat at
						// most every 5 minutes.
						if(lastHQConnection!=DateTime.MinValue) {
							if(DateTime.Now.Subtract(lastHeartbeatDateTime)>heartbeatInterval) {
								WeldaNex.EServiceSignals.InsertHeartbeatForService(eServiceCode.ListenerService);
								lastHeartbeatDateTime=DateTime.Now;
							}
						}
						if(ValidateListenerWithHQ) {
							// Because lastHQConnection starts at MinValue the elapsed minutes are
							// huge, so validation runs on the first pass.
							if((int)DateTime.Now.Subtract(lastHQConnection).TotalMinutes>changeListenerEvery) {
								//Initially run HQ validation if we've never run it before.
								int newTimeoutMS=0;
								bool forceTimeoutUpdate=false;
								bool forceExit=false;
								bool isHQValidated=false;
								try {
									InitWebCore.ValidateListenerService(Assembly.GetExecutingAssembly().GetName().Version,SpoofListenerIP,out newTimeoutMS,
										out changeListenerEvery,out forceTimeoutUpdate,out forceExit);
									lastHQConnection=DateTime.Now;
									isHQValidated=true;
									WeldaNex.EServiceSignals.InsertHeartbeatForService(eServiceCode.ListenerService);
									lastHeartbeatDateTime=DateTime.Now;
									// The break leaves the loop and goes to the shutdown steps
									// after it.
									if(forceExit) {
										InsertListenerEServiceSignal(eServiceSignalSeverity.Error,
											"ListenerService IS NO LONGER SUPPORTED\r\nListener service version too low.  Please update","ListenerServiceOutOfDate");
										break;//Stop listener
									}
								}
								catch(Exception ex) {
									OnStatusChanged(LogLevel.Error,MessageFrom.server,ex.Message);
									// Only stops if forceTimeoutUpdate was set true before the
									// call threw.
									if(forceTimeoutUpdate) {
										OnStatusChanged(LogLevel.Error,MessageFrom.server,"CalmeFen Failed to Load.  Killing Listener process.");
										InsertListenerEServiceSignal(eServiceSignalSeverity.Error,"Listener failed to load.  Stopping listener.",ex.Message);
										break;
									}
									// Never validated yet: wait 60 seconds and retry from the top
									// of the loop, or stop if Stop is signaled during the wait.
									if(lastHQConnection==DateTime.MinValue) {
										TimeSpan timeout=TimeSpan.FromSeconds(60);
										OnStatusChanged(LogLevel.Error,MessageFrom.server,"Reaching server.  Sleeping for "+(int)timeout.TotalSeconds+" seconds");
										InsertListenerEServiceSignal(eServiceSignalSeverity.Warning,
											"Listener error.  Cannot Connect to update HQ.  Retrying again in "+timeout.TotalMinutes+" minutes.",ex.Message);
										if(_manualResetEvent.WaitOne(timeout)) {
											OnStatusChanged(LogLevel.Error,MessageFrom.server,"Closing ThreadForm, the listener has ended.");
											break;//Stop listener
										}
										continue;
									}
									else {
										// After an earlier success, a failure counts as an
										// attempt, so the next validation waits another
										// changeListenerEvery minutes.
										lastHQConnection=DateTime.Now;
									}
									InsertListenerEServiceSignal(eServiceSignalSeverity.Warning,
										"Listener error.  Local port configuration detected to be incorrect.  Local listener will be restarted.  Restarting in "+changeListenerEvery+" minutes.",
										ex.Message);
								}
								// Only after a successful validation. The setter clamps, so an HQ
								// value of 0 stores 1000, and the listener is rebound.
								if(isHQValidated && newTimeoutMS!=SocketTimeoutMS) {
									SocketTimeoutMS=newTimeoutMS;
									//Set the timeout to the value that HQ tells us to
									StartTcpListenerSocket(out listenerPort);
								}
							}
						}
						// Integer division shows whole seconds, for example 10000 ms shows 10.
						OnStatusChanged(LogLevel.Verbose,MessageFrom.server,"Listening on port: "+ListenerPort.ToString()+" with a timeout of "+(SocketTimeoutMS/1000).ToString()+" seconds\r\n");
						// The result is ignored; each pass accepts at most one connection.
						AcceptSocketStart();
					}
					catch(Exception ex) {
						OnStatusChanged(LogLevel.Error,MessageFrom.server,"Error: "+ex.Message);
						lastSocketStartFail=DateTime.Now;
					}
				}
			} while(!_manualResetEvent.WaitOne(1));
			// Reached when Stop was signaled or a break left the loop.
			CloseTcpListenerSocket();
			OnStatusChanged(LogLevel.Info,MessageFrom.server,"Background thread ended cleanly");
			InsertListenerEServiceSignal(eServiceSignalSeverity.Critical,"Stopping background thread cleanly.","Error");
			_onThreadDone(this,new EventArgs());
		}

		/// <summary>
		/// Insertion errors are only reported, so a failed signal write does not end the loop.
		/// </summary>
		private void InsertListenerEServiceSignal(eServiceSignalSeverity status,string desc,string tag) {
			try {
				WeldaNex.EServiceSignals.Insert(new EServiceSignal() {
					Description=desc,
					IsProcessed=true,
					ReasonCategory=0,
					ReasonCode=0,
					ServiceCode=(int)eServiceCode.ListenerService,
					Severity=status,
					Tag=tag,
					SigDateTime=DateTime.Now
				});
			}
			catch(Exception ex) {
				OnStatusChanged(LogLevel.Error,MessageFrom.server,ex.Message);
			}
		}

		///<summary>Calls CloseTcpListenerSocket() and starts listening on the current ListenerPort.  Outputs the listener port used.</summary>
		private void StartTcpListenerSocket(out int listenerPort) {
			// The port is read before the old listener is closed, so the value handed back matches
			// the port bound below.
			listenerPort=ListenerPort;
			CloseTcpListenerSocket();
			IPEndPoint ipEndPoint=new IPEndPoint(IPAddress.Any,listenerPort);//listens to whatever port the customer assigns in their internet router
			OnStatusChanged(LogLevel.Info,MessageFrom.server,"EndPoint reset: "+ipEndPoint.ToString());
			_tcpListener=new TcpListener(ipEndPoint);
			// Any exception from enabling NAT traversal is swallowed and the listener still
			// starts.
			ODException.SwallowAnyException(() => _tcpListener.AllowNatTraversal(true));//Windows only: Mono on Linux does not support the option.
			_tcpListener.Start();
		}

		///<summary>Waits up to the socket timeout for a new remote TCP connection and starts a thread for it.  Returns true if a connection was accepted.  Throws exception if this.StartTcpListenerSocket() was never called first.</summary>
		private bool AcceptSocketStart() {
			if(_tcpListener==null) {
				throw new Exception("Call to StartTcpListenerSocket() must be made before calling this method.");
			}
			DateTime operationStarted=DateTime.Now;
			// Pending is polled instead of blocking in AcceptTcpClient so that both the timeout
			// and Stop are noticed, checking about every millisecond.
			while(!_tcpListener.Pending()) {
				//If _tcpListener.Pending has timed out
				if(DateTime.Now.Subtract(operationStarted).TotalMilliseconds>SocketTimeoutMS) {
					return false;
				}
				if(_manualResetEvent.WaitOne(1)) {
					//The ManualResetEvent was set meaning NetworkThread is trying to shut us down.
					return false;
				}
			}
			//A remote socket has been located
			ListenerSocket.StartThread(_tcpListener.AcceptTcpClient(),SocketTimeoutMS,_onStatus);
			return true;
		}

		///<Summary>Closing or closed port.</Summary>
		private void CloseTcpListenerSocket() {
			try {
				if(_tcpListener!=null) {
					OnStatusChanged(LogLevel.Info,MessageFrom.server,@"Closing socket "+((IPEndPoint)_tcpListener.LocalEndpoint).Port.ToString());
					_tcpListener.Stop();//This will close the current port or do a NO-OP
				}
			}
			catch(Exception ex) {
				OnStatusChanged(LogLevel.Error,MessageFrom.server,"Socket close error: "+ex.Message);
			}
		}

	}
}
