#region using
using System;
using System.Collections.Generic;
using System.Linq;
using CalmeFen.TableTypes;
using WeldaNex;
using CodeBase;
#endregion
namespace CalmeFen {
	public partial class ListenerManagerThread {
		///<summary>Provides a constant stream of status updates from the individual threads running within the ListenerService</summary>
		public delegate void StatusArgs(bool _isDbInitialized
			,WeldaNex.ListenerServiceType _listenerType
			,bool _isListenerThreadProxyRunning
			,bool _isListenerThreadRunning
			,bool _isStopping
			,List<PreferenceHQ> _listPrefHQs
			,DateTime _dateTimeLastMonitorCheck
			,DateTime _dateTimeLastListenerTypeCheck
			,DateTime _dateTimeLastSignalProcessed
			,DateTime _lastInitFailure
			,TimeSpan _listenerThreadMonitorFrequency
			,TimeSpan _listenerTypeCheckFrequency
			,DateTime _dateTimeLastStatus
			,ProxyRemoteImmortal _immortalSocket);

		#region Fields

		#region Fields - Private

		private ODThread _mainThread;
		private bool _stopRequested;
		private const string _mainThreadName					="EConnectorManagerThread";
		private const string _oldListenerThreadName		="OldListenerThread";
		private const string _xWebThreadName					="XWebMain";
		private const string _payConnectThreadName		="PayConnectMain";
		private bool _isInitDone;
		private ListenerThread _listenerThread;
		private System.Threading.Thread _listenerThreadMain;
		private ListenerThreadProxy _listenerThreadProxy;
		private bool _isPastConfirmationRequestsCallMade;
		private bool _isEmailProcessKilledResume;
		private List<WorkerThread> _workerThreads				= new List<WorkerThread>();
		private List<PreferenceHQ> _listPrefHQs					= new List<PreferenceHQ>();
		private DateTime _dateTimeLastStatus					= DateTime.MinValue;
		private DateTime _dateTimeLastMonitorCheck				= DateTime.MinValue;
		private DateTime _dateTimeLastListenerTypeCheck			= DateTime.MinValue;
		private DateTime _dateTimeLastListenerTypeFailure		= DateTime.MinValue;
		private DateTime _lastInitFailure						= DateTime.MinValue;
		private DateTime _dateTimeLastSignalProcessed			= DateTime.MinValue;
		private DateTime _dateTimeLastFullDayProcessed			= DateTime.MinValue;
		private TimeSpan _listenerThreadMonitorFrequency		= TimeSpan.FromMinutes(5);
		private TimeSpan _listenerTypeCheckFrequency			= TimeSpan.FromHours(6);
		private TimeSpan _listenerThreadSignalFrequency			= TimeSpan.FromMinutes(5);
		private WeldaNex.ListenerServiceType _listenerType=WeldaNex.ListenerServiceType.DisabledByHQ;
		private EventHandler _threadExit;
		private StatusArgs _onStatus;
		private bool _isXWebInputDelegateAdded;
		private bool _isPayConnectInputDelegateAdded;
		#endregion Fields - Private

		#endregion Fields

		#region Constructors
		public ListenerManagerThread(EventHandler onThreadExit) {
			this._threadExit=onThreadExit;
		}
		#endregion Constructors

		#region Proprieties

		#region Proprieties - Private

		//(True) - if Listener Thread has been initialized and is currently listening unsecure ports.
		//(False) - if Listener Thread is not initialized.
		private bool _isListenerThreadRunning { get { return this._listenerThread!=null && this._listenerThreadMain!=null; } }
		//(True) - if Listener Proxy has been initialized and is currently listening for proxy on secure ports.
		//(False) - if Listener Proxy is not initialized.
		private bool _isListenerThreadProxyRunning { get { return this._listenerThreadProxy!=null; } }

		#endregion Proprieties - Private

		#endregion Proprieties

		#region Methods

		#region Methods - Public

		/// <summary>
		/// Call this method to begin running this thread to manage and monitor the Listener Service.
		/// </summary>
		public void Start(){
			// Start may be called only once per run. The exit handler clears _mainThread, so Start
			// can be called again after that.
			if(this._mainThread!=null) {
				throw new Exception("Thread already running.");
			}
			this._mainThread=new ODThread(new ODThread.WorkerDelegate(this.Main));
			// A one-millisecond interval makes Main run almost without pause. Each part of Main
			// keeps its own time gate.
			this._mainThread.TimeIntervalMS=1;
			this._mainThread.Name=_mainThreadName;			
			this._mainThread.AddExceptionHandler(new ODThread.ExceptionDelegate(this._listenerThread_ExceptionThrown));
			this._mainThread.AddExitHandler(new ODThread.WorkerDelegate(this.MainThread_Exit));
			this._mainThread.Start(true);
		}

		/// <summary>
		/// Stop has been requested and should be expected to happen soon.
		/// </summary>
		public void Stop() {
			if(this._mainThread==null) { //If thread.Stop is called when null, then the ListenerService thread Run() will not stop running.
				return;
			}
			this._mainThread.QuitAsync();
		}

		/// <summary>
		/// Use to request a delegate to call when the status changes.
		/// Pass a null action_status to turn off status updates, if attached.
		/// </summary>
		public void SetStatusInterval(StatusArgs onStatus,TimeSpan statusFrequency) {
			this._onStatus=onStatus;
			this._listenerThreadSignalFrequency=statusFrequency;
		}

		#endregion Methods - Public

		#region Methods - Private
		
		/// <summary>
		/// A status message was sent by the Listener Thread.  It is logged when its level is within the application's log level.
		/// </summary>
		private void _listenerThread_OnStatus(CodeBase.LogLevel logLevel,MessageFrom from,string status,string dataContext) {
			if(logLevel<=LogWeb.LogLevelOfApplication) {
				String logMessage=status;
				if(!String.IsNullOrEmpty(dataContext)) {
					logMessage+="data:"+dataContext;
				}
				CodeBase.Logger.WriteLine(logMessage,_mainThreadName);
			}
		}

		/// <summary>
		/// Thrown if the Listener Thread exits because of an exception.  This class will handle this event and restart.
		/// </summary>
		private void Listener_StoppedListening(object sender,EventArgs e) {
			// Clearing both references makes _isListenerThreadRunning false, so the next monitor
			// pass starts a new listener if the type is still Normal.
			this._stopRequested			=false;
			this._listenerThread		=null;//Set both to null; therefore, they will be refreshed as soon as possible.
			this._listenerThreadMain	=null;
			this._listenerThread_UpdateStatus(false);
		}

		/// <summary>
		/// Thrown if the Listener Proxy exits for any reason.  This class will handle this event and restart.
		/// </summary>
		private void ListenerProxy_Exited(object sender, EventArgs e) {
			this._stopRequested=false;
			this._listenerThreadProxy=null;
			this._listenerThread_UpdateStatus(false);
		}

		/// <summary>
		/// At least one exception was thrown from a manager thread.  The exception is logged and the manager thread will keep running.
		/// </summary>
		private void _listenerThread_ExceptionThrown(Exception e){
			CodeBase.Logger.WriteException(e,_mainThreadName);
		}
		
		/// <summary>
		/// A log message object was generated by a monitor.
		/// </summary>
		private void _listenerThread_OnInformation(object sender,CodeBase.Logger.LoggerEventArgs e) {
			if(e.LogLevel>LogWeb.LogLevelOfApplication) {
				return;
			}
			CodeBase.Logger.WriteLine(e.Data,LogWeb.LogNameOfListener);
		}

		/// <summary>
		/// A log message object was generated by the Listener Proxy Thread.
		/// </summary>
		private void ListenerProxy_OnInformation(object sender, CodeBase.Logger.LoggerEventArgs e) {
			if(e.LogLevel>LogWeb.LogLevelOfApplication) {
				return;
			}
			CodeBase.Logger.WriteLine(e.Data, LogWeb.LogNameOfListener);
		}

		/// <summary>
		/// Event generated by XWebs.
		/// </summary>
		private void xwebs_OnInformation(object sender,CodeBase.Logger.LoggerEventArgs e) {
			if(e.LogLevel>LogWeb.LogLevelOfApplication) {
				return;
			}
			CodeBase.Logger.WriteLine(e.Data,LogWeb.LogNameOfListener);
		}

		/// <summary>
		/// Exit handler of the main thread.  Shuts all services down and notifies the owner that this thread has exited.
		/// </summary>
		private void MainThread_Exit(ODThread odThread) {
			// The main thread is cleared first so that Start can be called again after exit. Stop
			// also becomes a no-op during shutdown.
			this._mainThread=null;
			if(this._listenerThreadProxy!=null) {
				this._listenerThreadProxy.Stop();
			}
			if(this._listenerThread!=null) {
				this._listenerThread.Stop();
			}
			try {//We need to be sure to allow the thread to stop before continuing and disconnecting from the database.
				// Joining the listener thread before the worker threads and the email process are
				// shut down gives it up to eight seconds to stop on its own. Only after that is it
				// aborted.
				if(this._listenerThreadMain!=null && !this._listenerThreadMain.Join(TimeSpan.FromSeconds(8))) {
					this._listenerThreadMain.Abort();
				}
			}
			catch(Exception ex) {
				_listenerThread_ExceptionThrown(ex);
			}
			this._shutDownWorkerThreads();
			if(PrefC.GetBool(PrefName.AllowRestartListenerProcess)) {
				CodeBase.ODException.SwallowAnyException(() =>//Kill the email process without restarting it.
				{
					EmailManager.Manager?.KillAndRestartProcess(false);
				});
			}
			this._listenerThread_UpdateStatus();
			this._threadExit(this,new EventArgs());
		}

		/// <summary>
		/// Sends the current status to the status delegate, if one is attached.  When throttled, the status is sent at most once per status interval.
		/// </summary>
		private void _listenerThread_UpdateStatus(bool doThrottle=false) {
			// A throttled status is sent at most once per status interval. Unthrottled calls, used
			// on state changes, always send and reset the timer.
			if(doThrottle && DateTime.Now.Subtract(this._dateTimeLastStatus)<this._listenerThreadSignalFrequency) {
				return;
			}
			this._dateTimeLastStatus=DateTime.Now;
			this._onStatus?.Invoke(this._isInitDone,this._listenerType,this._isListenerThreadProxyRunning,this._isListenerThreadRunning,this._stopRequested
				,this._listPrefHQs,this._dateTimeLastMonitorCheck,this._dateTimeLastListenerTypeCheck,this._dateTimeLastSignalProcessed,this._lastInitFailure
				,this._listenerThreadMonitorFrequency,this._listenerTypeCheckFrequency,this._dateTimeLastStatus
				,this._listenerThreadProxy==null ? null : this._listenerThreadProxy.Socket);
		}

		/// <summary>
		/// Main thread of the entire Listener Service.
		/// Manages status, restarts worker threads as needed, and starts/stops listening.
		/// </summary>
		private void Main(ODThread odThread) {
			//Main Code
			this._listenerThread_UpdateStatus(doThrottle:true);

			//As fast as possible, we need to listen on standard unsecure ports.
			if(!this._isInitDone) {
				try {
					string configPath = CodeBase.ODFileUtils.CombinePaths(AppDomain.CurrentDomain.BaseDirectory, "QuareViaServer.config");
					InitWebCore.InitListener(configPath,AppDomain.CurrentDomain.BaseDirectory);
					// _isInitDone is set before the version check. After a version mismatch stops
					// the thread, init is therefore never attempted again in this instance.
					this._isInitDone=true;
					try {//Check that our API version matches the database version. If it doesn't do not start listening for connections.
						String curDBVersion=PrefC.GetString(PrefName.DataBaseVersion);
						String apiVersion=System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
						String logString="API version "+apiVersion.ToString()+" and database version "+curDBVersion+". ";
						if(String.Compare(curDBVersion,apiVersion)!=0) {
							LogWeb.InsertLog(CodeBase.LogLevel.Error,"DB Version does not match the API.",logString);
							LogWeb.InsertLog(CodeBase.LogLevel.Error,"Closing all API listeners.");
							Stop();
							return;
						}
						else {
							LogWeb.InsertLog(CodeBase.LogLevel.Error,"DB Version and API match.",logString);
						}
					}
					catch {

					}
				}
				catch(Exception ex) {//This likely means there is no Database or authentication information is stored in the Setting table.
					// Init failures are retried on every pass of Main, but they are logged at most
					// once per six hours. _lastInitFailure starts at MinValue, so the first
					// failure is always logged.
					if(DateTime.Now.Subtract(this._lastInitFailure) > TimeSpan.FromHours(6)) {
						_listenerThread_ExceptionThrown(ex);
						this._lastInitFailure=DateTime.Now;
					}
					return;
				}
			}

			//Infrequently
			if(DateTime.Now.Subtract(this._dateTimeLastListenerTypeCheck) > this._listenerTypeCheckFrequency) { 
				try {
					string listenerServiceTypeServicesURI=PrefC.GetString(PrefName.EServicesListenerServiceServerURI);
					// An empty URI skips the host check. A URI naming a different computer puts up
					// a single alert, replacing any identical ones, and stops the manager so that
					// two services do not both handle signals and add jobs.
					if(!string.IsNullOrWhiteSpace(listenerServiceTypeServicesURI.ToLower()) 
						&& !ODEnvironment.IdIsThisComputer(listenerServiceTypeServicesURI.ToLower())) 
					{
						//if the listener service is installed on a machine other than the one that hosts the parent application.
						string machineName=Environment.MachineName;
						var serverNames=new {
							alertDescription="This is not the highest priority listener service directory.",
							stringItemValue=
								"Data from this database can not be retrieved. If not installed, the directory must be created. This listener service is installed on the computer '"
								+machineName+"' which is different from where this listener service's settings point to "
								+listenerServiceTypeServicesURI,
						};
						//Replace any matching alert with a new one.
						List<AlertItem> listAlertItems=AlertItems.RefreshForType(AlertType.ListenerService);
						listAlertItems=listAlertItems.FindAll(x => x.ItemValue.ToLower()==serverNames.stringItemValue.ToLower() && x.Description==serverNames.alertDescription);
						if(listAlertItems.Count > 0) {
							listAlertItems.ForEach(x => AlertItems.Delete(x.AlertItemNum));
						}
						AlertItems.Insert(new AlertItem() {
							Type = AlertType.ListenerService,
							Actions = ActionType.MarkAsRead|ActionType.Delete|ActionType.ShowItemValue,
							Description = serverNames.alertDescription,
							Severity = SeverityType.Normal,
							ItemValue = serverNames.stringItemValue,
						});
						LogWeb.InsertLog(CodeBase.LogLevel.Error,"Listener Service Directories not pointing to the same machine.",
							"This listener service is installed on the computer '"
								+ machineName + "' which is different from where this listener service's settings point to "
								+ listenerServiceTypeServicesURI);//Log information to be able to trouble shoot.
						Stop();//We don't want to run since we see two sources of information. Don't Wait and Handle Signals. Double adding jobs.
						return;
					}
					//This will determine what type of service should be running.
					this._checkListenerServiceType_SetListener();
				}
				catch(Exception ex) {
					// Type-check failures are logged at most once per five minutes. Main returns
					// early, so the daily stats, the monitor check and the worker threads wait
					// until the check succeeds.
					if(DateTime.Now.Subtract(this._dateTimeLastListenerTypeFailure) > TimeSpan.FromMinutes(5)) {//Only log the exception once per five minutes.
						_listenerThread_ExceptionThrown(ex);
						this._dateTimeLastListenerTypeFailure=DateTime.Now;
					}
					return;
				}
			}

			//Once per day.
			if(DateTime.Now.Date!=this._dateTimeLastFullDayProcessed.Date) {
				try {
					// The day is stamped before the call, so a failure is not retried until the
					// next calendar day.
					this._dateTimeLastFullDayProcessed=DateTime.Now;
					WeldaNex.WebTypes.EConnectorStatistics.UpdateEConnectorStats();
				}
				catch(Exception ex) {
					_listenerThread_ExceptionThrown(ex);
				}
			}

			//Basic Monitoring - Controls status and starting/stopping the Listeners.
			if(DateTime.Now.Subtract(this._dateTimeLastMonitorCheck) > this._listenerThreadMonitorFrequency) {
				this._ensureValidProxyThenRunSetListeningStatus();//This will determine what should be running and either start or stop dependent upon ListenerServiceType.
			}

			//Additionally Required Monitoring
			this._lookForEmailKill();

			//Worker Threads - This will manage the worker threads and actions in which they perform.
			this._handleWorkerThreadsAndMonitoring();
		}

		/// <summary>
		/// This method allows adding new threads, starting and stopping of existing threads, and monitoring the status of existing threads.
		/// The following is what is required to create a new worker thread.
		///  Necessary Arguments (parameters):
		///   -worker delegate method to call
		///   -name of the thread (unique to other exist worker threads)
		///   -how often the thread should run
		///   -the last date time it ran - this is used for threads that monitor/process events from a date and is OPTIONAL
		/// The worker thread will have one additional requirement:
		///   -All exceptions thrown must be caught in the delegate holding the main code for the thread. Important do NOT throw the exception again.
		///    The Monitor handles managing thread exceptions that criticially exit worker threads.  Always log the exception.
		/// </summary>
		private void _handleWorkerThreadsAndMonitoring() {
			// This runs on every pass of Main, but _threadAdd ignores names that already exist.
			// Each worker is therefore created only once, and any frequency passed later is
			// ignored. Workers that read their frequency from a preference set it again
			// themselves.
			this._threadAdd(this._mainLoop_processSignals,"ChangeSignalProcessing",TimeSpan.FromSeconds(1));
			this._threadAdd(this._mainLoop_runReminders,"RunReminders",TimeSpan.FromMinutes(10));
			this._threadAdd(this._mainLoop_prepAutomaticWebSchedNotifications,"PrepAutomaticWebSchedNotifications",TimeSpan.FromMinutes(10));
			this._threadAdd(this._mainLoop_runWebSchedRecallReminders,"WebSchedRecallReminders",TimeSpan.FromSeconds(PrefC.GetInt(PrefName.WebSchedRecallRequestPeriod)));
			// A one-millisecond interval hands scheduling to the monitor's OnThreadRun. The
			// monitor can also be woken through the WakeupMonitor event.
			this._threadAdd(this._mainLoop_checkXWebMonitor,_xWebThreadName,TimeSpan.FromMilliseconds(1));
			this._threadAdd(this._mainLoop_checkPayConnectMonitor,_payConnectThreadName,TimeSpan.FromMilliseconds(1));
			this._threadAdd(this._mainLoop_runConfirmations,"RunConfirmations",TimeSpan.FromMinutes(10));
			//run registered subscriptions
			DateTime lastFhirSubscriptionCheck=DataConnectionBase.SIn.DateT(WeldaNex.ProgramProperties.GetPropVal(Programs.GetCur(ProgramName.EHR).ProgramNum,"LastFhirSubscriptionCheck"));
			this._threadAdd(this._runFhirSubscriptions,"FhirSubscriptions",TimeSpan.FromMinutes(1),lastFhirSubscriptionCheck);
			this._threadAdd(this._mainLoop_sendWebSchedsAsap,"B4688_SendWebSchedsAsap",TimeSpan.FromSeconds(PrefC.GetInt(PrefName.ConfirmationEmailCheckFrequencySeconds)));
			this._threadAdd(this._mainLoop_handleConfirmationsApptChanged,"B5289_SignalProcessing",TimeSpan.FromMinutes(10));
			this._threadAdd(this._mainLoop_runPatientPortalInvites,"B11013_ConfirmationRequests",TimeSpan.FromHours(1));
			this._threadAdd(this._mainLoop_checkAlertNewClinicsFeatureEnabled,"EServiceAlertCheck",TimeSpan.FromHours(6));
			if(PrefC.IsODHQ) {
				this._threadAdd(this._mainLoop_sendEmailAlerts,"SendEmailAlerts",TimeSpan.FromMinutes(1));
			}
		}

		///<summary>Determines which type of Listener Service this is in order for the mainLoop to decipher what type of thread to run.</summary>
		private void _checkListenerServiceType_SetListener() {
			// This loop runs only once, since every path ends in break. If the HQ call or the
			// deserialize throws, the check time is not updated, so the check is tried again on
			// the next pass of Main.
			while(true) {
				WeldaNex.ListenerServiceType ListenerServiceTypeNew= Serializing.aaGeneralTypes.DeserializePrimitiveOrThrow<WeldaNex.ListenerServiceType>
					(WebServiceMainHQProxy.GetWebServiceMainHQInstance().GetEConnectorType(
						Serializing.aaGeneralTypes.SerializePrimitive<string>(PrefC.GetString(PrefName.EServicesPlanned))));
				if(this._listenerType != ListenerServiceTypeNew) {
					this._listenerType=ListenerServiceTypeNew;
					// Resetting the monitor time to MinValue makes the next pass of Main run the
					// monitor check at once. That way, a switch between Normal and Proxy happens
					// without waiting up to the five-minute monitor interval.
					this._dateTimeLastMonitorCheck=DateTime.MinValue;//This causes the main method to immediately process a change to or from the Listener Proxy.
				}
				this._dateTimeLastListenerTypeCheck=DateTime.Now;
				break;
			}
		}

		///<summary>If a listener proxy is running, refreshes the prefs and updates the proxy object.</summary>
		private void _refreshListenerThreadProxyPrefs(){
			try {
				this._listPrefHQs=Serializing.aaGeneralTypes.DeserializePrimitiveListOrThrow<PreferenceHQ>
					(WebServiceMainHQProxy.GetWebServiceMainHQInstance().RequestListenerProxyPrefs(
						Serializing.aaGeneralTypes.SerializePrimitive<string>(null)));
				if(this._isListenerThreadProxyRunning) {
					this._listenerThreadProxy.ListPrefHQs=this._listPrefHQs;
				}
			}
			catch(Exception ex) {
				this._listenerThread_ExceptionThrown(ex);
			}
		}
		

		///<summary>Starts the listener or the listener proxy, depending on the listener type, if it is not already running.</summary>
		private void _setListeningStatus() {
			// This loop also runs only once. An unknown listener type throws and is logged here,
			// so nothing is started for that type.
			while(true) {
				try {
					switch(this._listenerType) {
						//If the old listener should be listening, check if it is listening. 
						//If so, ignore.  If not, listen.
						case WeldaNex.ListenerServiceType.Normal:
							if(this._isListenerThreadRunning) {//If listener thread is listening.
								break;//nothing to do
							}
							try {//To start this listener.
								this._listenerThread=new ListenerThread(new ListenerStatusArgs(this._listenerThread_OnStatus),new EventHandler(this.Listener_StoppedListening));
								this._listenerThreadMain=new System.Threading.Thread(new System.Threading.ThreadStart(this._listenerThread.Run));
								this._listenerThreadMain.Name=_oldListenerThreadName;
								this._listenerThreadMain.Start();
								CodeBase.Logger.WriteLine("Start listening.",LogWeb.LogNameOfListener);
							}
							catch(Exception ex) {
								_listenerThread_ExceptionThrown(ex);
								this._listenerThread.Stop();
							}
							break;
						//If the proxy should be listening, check if it is listening.
						//If so, ignore. If not, listen.
						case WeldaNex.ListenerServiceType.Proxy:
							if(this._isListenerThreadProxyRunning) {//If listener thread proxy is listening.
								break;//nothing to do
							}
							try {//To start this proxy.
								this._listenerThreadProxy=new ListenerThreadProxy();
								this._listenerThreadProxy.ListenerThreadProxyExit+=new System.EventHandler(this.ListenerProxy_Exited);
								this._refreshListenerThreadProxyPrefs();
								this._listenerThreadProxy.Start();
								CodeBase.Logger.WriteLine("Start listening.",LogWeb.LogNameOfListenerProxy);
							}
							catch(Exception ex) {
								this._listenerThread_ExceptionThrown(ex);
								this._listenerThreadProxy.Stop();
							}
							break;
						default:
							throw new Exception("Invalid Listener type: "+this._listenerType.ToString());
					}
				}
				catch(Exception ex) {
					this._listenerThread_ExceptionThrown(ex);
				}
				break;
			}
		}

		///<summary>Starts listening if nothing is running.  Otherwise stops whatever should not be running for the current listener type.</summary>
		private void _ensureValidProxyThenRunSetListeningStatus() {
			// The loop body always returns or throws on its first pass. While a stop is in
			// progress, nothing is checked or started until the exit handler clears
			// _stopRequested.
			while(true) {
				if(this._stopRequested) {
					return;
				}
				this._dateTimeLastMonitorCheck=DateTime.Now;
				// Nothing is stopped while nothing runs. The start call starts the listener or
				// proxy only for Normal or Proxy. For NoListener or DisabledByHQ it throws inside
				// the start call and the exception is logged.
				if(!this._isListenerThreadProxyRunning && !this._isListenerThreadRunning) {
					this._setListeningStatus();
					return;
				}
				switch(this._listenerType) {
					case WeldaNex.ListenerServiceType.Normal:
						//Only the old listener should run.
						this.stopRequestProxyListening();
						return;
					case WeldaNex.ListenerServiceType.Proxy:
						//Only the proxy should run.  Its prefs are refreshed.
						this.stopRequestOldListening();
						this._refreshListenerThreadProxyPrefs();
						return;
					case WeldaNex.ListenerServiceType.NoListener:
					case WeldaNex.ListenerServiceType.DisabledByHQ:
						//Nothing should run.
						this.stopRequestProxyListening();
						this.stopRequestOldListening();
						return;
					default:
						throw new Exception("Invalid Listener type: "+this._listenerType.ToString());
				}
			}
		}

		///<summary>Request that we stop listening on normal ports for standard web traffic.</summary>
		private void stopRequestOldListening() {
			if(this._stopRequested || !this._isListenerThreadRunning) {//thread is already closing down. Do not send request again.
				return;//Or the listener thread is not running.
			}
			// _stopRequested blocks further monitor actions until Listener_StoppedListening or
			// ListenerProxy_Exited clears it. Setting the monitor time to MinValue means the
			// restart check runs on the first pass after that.
			this._stopRequested=true;
			this._dateTimeLastMonitorCheck=DateTime.MinValue;
			this._listenerThread_UpdateStatus(false);
			this._listenerThread.Stop();
		}

		///<summary>Request that we stop listening on secure ports for web traffic forwarded requests from our HQ web service.</summary>
		private void stopRequestProxyListening() {
			if(this._stopRequested || !this._isListenerThreadProxyRunning) {//thread is already closing down. Do not send request again.
				return;//Or this does not make sense because the proxy thread is not running and it's not running on this port.
			}
			this._stopRequested=true;
			this._dateTimeLastMonitorCheck=DateTime.MinValue;
			this._listenerThread_UpdateStatus(false);
			this._listenerThreadProxy.Stop();
		}		

		///<summary>Adds a worker thread unless a worker thread with the same name already exists.</summary>
		///<param name="worker">The delegate that will be invoked with the WorkerThread it runs on.</param>
		///<param name="threadName">The name of the thread to be created within this method.</param>
		///<param name="threadRunFrequency">How long should the wait period be before the next running of the thread.</param>
		///<param name="dateTimeLastRan">Used when the thread should continue from the last time it ran.</param>
		private void _threadAdd(Action<WorkerThread> worker,string threadName,TimeSpan threadRunFrequency,DateTime dateTimeLastRan=new DateTime()){
			// Names must be unique. The first registration under a name always wins.
			if(this._workerThreads.Any(x=>x.Thread.Name==threadName)){
				return;
			}
			this._workerThreads.Add(new WorkerThread(worker,threadName,threadRunFrequency,dateTimeLastRan));
		}

		///<summary>Requests have been made by the main thread to close down all started worker threads.</summary>
		private void _shutDownWorkerThreads(){
			this._workerThreads.ForEach(x=>x.Thread.QuitAsync());
			this._workerThreads.Clear();
		}

		///<summary>If the pref to restart the email process is on, kills and restarts the email process once an hour on a separate thread.</summary>
		private void _lookForEmailKill() {
			// The exit handler reads this preference as a bool, but here it counts as on only when
			// it equals 1.
			bool r=PrefC.GetInt(PrefName.AllowRestartListenerProcess)==1;
			EmailManager.Manager=EmailManager.Manager??new EmailManager(r,PrefC.GetString(PrefName.DataBaseVersion));
			if(r) {
				//If sufficient time has passed, kill the email process and let the process restart.
				if(EmailManager.Manager.TimeLastRestarted.AddHours(1)<DateTime.Now && !this._isEmailProcessKilledResume) {
					this._isEmailProcessKilledResume=true;
					ODThread timerEmail=new ODThread(o => {
						EmailManager.Manager.KillAndRestartProcess(true);//We want to make sure to start back up since we know this is on.
					});
					timerEmail.AddExceptionHandler(new ODThread.ExceptionDelegate(this._mainExceptionThrown));
					timerEmail.AddExitHandler(new ODThread.WorkerDelegate(this._timerEmail_ThreadExitHandler));
					timerEmail.Name="EMAIL REParent Process";
					timerEmail.Start(true);
				}
			}
		}

		#region Methods - Calling Back - Worker Threads
		///<summary>Calls back to invoked delegate with all the necessary arguments.</summary>
		private void _mainLoop_runConfirmations(WorkerThread w){
			AutoComm.RunConfirmations(new CodeBase.LogWriter(LogWeb.LogLevelOfApplication,w.LogDirectory),w.ThreadRunFrequency);
		}

		///<summary>Calls back to invoked delegate with all the necessary arguments.</summary>
		private void _mainLoop_runReminders(WorkerThread w){
			AutoComm.RunReminders(new CodeBase.LogWriter(LogWeb.LogLevelOfApplication,w.LogDirectory),w.ThreadRunFrequency);
		}

		///<summary>Prepares automatic Web Sched notifications.</summary>
		private void _mainLoop_prepAutomaticWebSchedNotifications(WorkerThread w){
			List<string> result=AutoComm.PrepAutomaticWebSchedNotifications(new CodeBase.LogWriter(LogWeb.LogLevelOfApplication,w.LogDirectory));
			// Errors returned are joined with no separator and thrown. The worker's catch then
			// logs them to the worker's log directory.
			if(result.Count>0){//Any returned errors are thrown so that they get logged.
				throw new Exception(String.Join("",result));
			}
		}

		///<summary>Refreshes signals for the web.  Cleans up the CCD directory at most once every three minutes.</summary>
		private void _mainLoop_processSignals(WorkerThread w) {
			Signalods.RefreshForWeb();
			// Signals are refreshed every second, but the CCD cleanup runs only when more than
			// three minutes have passed since the last cleanup.
			if(DateTime.Now.Subtract(this._dateTimeLastSignalProcessed)<=TimeSpan.FromMinutes(3)) {
				return;
			}
			this._dateTimeLastSignalProcessed=DateTime.Now;
			EhrCCDs.CleanupCcdDirectory();
		}

		///<summary>Sends Web Sched recall reminders.</summary>
		private void _mainLoop_runWebSchedRecallReminders(WorkerThread w){
			// The current frequency is passed first, and only then is it reloaded from the
			// preference. A changed period therefore takes effect from the next run.
			AutoComm.RunWebSchedRecallReminders(new CodeBase.LogWriter(LogWeb.LogLevelOfApplication,w.LogDirectory),w.ThreadRunFrequency);
			//Set in case the frequency was changed.
			w.ThreadRunFrequency=TimeSpan.FromSeconds(PrefC.GetInt(PrefName.WebSchedRecallRequestPeriod));
		}

		///<summary>Sends Web Sched ASAP messages.</summary>
		private void _mainLoop_sendWebSchedsAsap(WorkerThread w){
			new AutoCommWebSchedASAP(new CodeBase.LogWriter(LogWeb.LogLevelOfApplication,w.LogDirectory),false)
				.Send();
		}

		///<summary>Handles confirmation requests for appointments that have changed.</summary>
		private void _mainLoop_handleConfirmationsApptChanged(WorkerThread w) {
			WeldaNex.ConfirmationRequests.HandleConfirmationsApptChanged();
		}

		///<summary>Sends patient portal invites.  Confirmation requests of past appointments are expired once before the first run.</summary>
		private void _mainLoop_runPatientPortalInvites(WorkerThread w) {
			// Confirmation requests of past appointments are expired only on the first run in this instance, before the invites
			// are sent.
			if(!this._isPastConfirmationRequestsCallMade) {
				AutoComm.ConfirmationRequestsOfPastAppts.CallFromEConnector();
				this._isPastConfirmationRequestsCallMade=true;
			}
			AutoComm.RunPatientPortalInvites(new CodeBase.LogWriter(LogWeb.LogLevelOfApplication,w.LogDirectory),w.ThreadRunFrequency);
		}
		#endregion Methods - Calling Back - Worker Threads

		///<summary>Callback from the timer above to allow this worker thread to capture event that killed the process early and log the error.</summary>
		private void _mainExceptionThrown(System.Exception ex) {
			this._listenerThread_ExceptionThrown(ex);
		}

		///<summary>Allows the email process to be killed again once the thread that killed it has exited.</summary>
		private void _timerEmail_ThreadExitHandler(ODThread o) {
			this._isEmailProcessKilledResume=false;
		}

		#region Methods - XWebs
		private void _mainLoop_checkXWebMonitor(WorkerThread w) {
			// Handlers are attached only once. Attaching them on every run would log each event
			// several times and wake the thread several times.
			if(!this._isXWebInputDelegateAdded) {
				WeldaNex.WebTypes.Shared.XWeb.XWebs.InputEvent+=new EventHandler<CodeBase.Logger.LoggerEventArgs>(this.xwebs_OnInformation);
				WeldaNex.WebTypes.Shared.XWeb.XWebs.OutputEvent+=new EventHandler<CodeBase.Logger.LoggerEventArgs>(this.xwebs_OnInformation);
				XWebs.Monitor.LoggerEvent+=new EventHandler<CodeBase.Logger.LoggerEventArgs>(this._listenerThread_OnInformation);
				WeldaNex.WebTypes.Shared.XWeb.XWebs.WakeupMonitor+=(o,e)=>w.Thread.Wakeup();
				this._isXWebInputDelegateAdded=true;
			}
			XWebs.Monitor.OnThreadRun(w.Thread);
		}
		#endregion Methods - XWebs

		#region Methods - PayConnect
		///<summary>PayConnect listener thread.</summary>
		private void _mainLoop_checkPayConnectMonitor(WorkerThread w) {
			if(!this._isPayConnectInputDelegateAdded) {
				WeldaNex.PayConnect.Monitor.LoggerEvent+=new EventHandler<CodeBase.Logger.LoggerEventArgs>(this._listenerThread_OnInformation);
				WeldaNex.PayConnect.WakeupWebPaymentsMonitor+=(o,e)=>w.Thread.Wakeup();
				this._isPayConnectInputDelegateAdded=true;
			}
			WeldaNex.PayConnect.Monitor.OnThreadRun(w.Thread);
		}
		#endregion Methods - PayConnect

		#region Methods - FHIR
		///<summary>Processes FHIR subscriptions at the frequency set in the EHR program properties.</summary>
		private void _runFhirSubscriptions(WorkerThread w) {
			double minutes=DataConnectionBase.SIn.Double(WeldaNex.ProgramProperties.GetPropVal(Programs.GetCur(ProgramName.EHR).ProgramNum,"FhirSubscriptionFrequency"),false);
			// The frequency is set again on every run so a change made in the front end takes
			// effect without a restart. For example, a value of 2.5 gives a run every 150 seconds.
			w.ThreadRunFrequency=TimeSpan.FromMinutes(minutes);//set in case the frequency was changed in front end
			// Zero means subscriptions are turned off. The frequency is set to ten minutes so a
			// thread with a zero interval does not keep checking, and nothing is processed or
			// stamped.
			if(minutes==0) {
				w.ThreadRunFrequency=TimeSpan.FromMinutes(10);//Turned off; check again in 10 minutes.
				return;
			}
			CodeBase.LogWriter writer=new CodeBase.LogWriter(LogWeb.LogLevelOfApplication,w.LogDirectory);
			// The window starts five seconds before the previous run began, so a change stamped
			// close to the last boundary is processed twice rather than missed. On the first run
			// it starts from the LastFhirSubscriptionCheck value that was passed in when the
			// thread was added.
			BrideZo.DataInterface.Subscriptions.ProcessSubscriptions(w.PreviousDateLastRan.AddSeconds(-5),writer);
			//After processing all subscriptions, update the last time we processed subscriptions
			WeldaNex.ProgramProperties.UpdateProgramPropertyWithValue(WeldaNex.ProgramProperties.GetPropByDesc("LastFhirSubscriptionCheck",WeldaNex.ProgramProperties.GetForProgram(Programs.GetCur(ProgramName.EHR).ProgramNum)),
				DataConnectionBase.SOut.DateT(DateTime.Now,false));
		}
		#endregion Methods - FHIR

		#region Methods - Email
		private void _mainLoop_sendEmailAlerts(WorkerThread w) {
			WeldaNex.ConnectionStore.SetDbT(WeldaNex.ConnectionNames.localhost);
			ErrorAlertSubscribers.SendEmailAlerts(new CodeBase.LogWriter(LogWeb.LogLevelOfApplication,w.LogDirectory) { 
				EndWriteLine = (data, level) => {
					if(level != CodeBase.LogLevel.Error) {
						return;
					}
					//Errors are sent to HQ as a signal.
					EServiceSignalHQs.InsertSignalForHQ(data,ErrorType.PostErrorsHQ,EServiceCode.ErrorsHQ,(int)SeverityType.Normal,"");
				}
			},null);
		}
		#endregion Methods - Email

		#region Methods - eServices Alert
		///<summary>When clinics have changed, replaces the eServices alert with an overview of the enabled eServices per clinic.</summary>
		private void _mainLoop_checkAlertNewClinicsFeatureEnabled(WorkerThread w) {
			List<AlertItem> listAlertItems=AlertItems.RefreshForType(AlertType.ClinicsChangedInternal);
			// The ClinicsChangedInternal alert acts as a trigger. When there is none, nothing is
			// done. When there are some, they are all deleted before the overview is built, so one
			// change gives one overview.
			if(listAlertItems.Count<=0) {
				return;
			}
			string warningMessage;
			foreach(AlertItem alertItem in listAlertItems) {
				AlertItems.Delete(alertItem.AlertItemNum);
			}
			List<IGrouping<long,WebServiceMainHQProxy.EServiceSetup.SignupOut.SignupOutEService>> listClinicsEnabled=WebServiceMainHQProxy
				.GetEServiceSetupFull(SignupPortalPermission.FullPermissions,false).EServices
				.FindAll(x => x.IsEnabled)
				.GroupBy(x => x.ClinicNum)
				.ToList();
			warningMessage="Patient Portal Alert:(needs formatting)"+"\r";
			foreach(IGrouping<long,WebServiceMainHQProxy.EServiceSetup.SignupOut.SignupOutEService> clinicEnabled in listClinicsEnabled) {
				// Clinic number 0 is shown as HQ. An unknown clinic number also falls back to the
				// HQ abbreviation.
				if(clinicEnabled.Key!=0) {
					warningMessage=warningMessage+ODMethodsT.Coalesce(WeldaNex.Clinics.GetFirstOrDefault(x => x.ClinicNum==clinicEnabled.Key,false),new Clinic() { Abbr="HQ" }).Abbr+"\r";
				}
				else {
					warningMessage+="HQ"+"\r";
				}
				// When the patient portal is enabled for a clinic, only that service is listed for
				// it. Otherwise every enabled service is listed.
				if(clinicEnabled.Any(x => x.EService==eServiceCode.PatientPortal)) {
					warningMessage=warningMessage+"\t"+eServiceCode.PatientPortal.GetDescription()+"\r";
				}
				else {
					foreach(WebServiceMainHQProxy.EServiceSetup.SignupOut.SignupOutEService eService in clinicEnabled.ToList()) {
						warningMessage=warningMessage+"\t"+eService.EService.GetDescription()+"\r";
					}
				}
			}
			if(!string.IsNullOrEmpty(warningMessage)) {
				if(PrefC.HasClinicsEnabled) {
					warningMessage="Clinics and eServices setup overview:"+"\r"+warningMessage;
				}
				else {
					warningMessage="Checkline eServices setup overview:"+"\r"+warningMessage;
				}
			}
			WebServiceMainHQProxy.GetEServiceSetupFull(SignupPortalPermission.FullPermissions,true);
			if(!string.IsNullOrEmpty(warningMessage)) {
				AlertItems.Insert(new AlertItem() {
					Description = warningMessage,
					Type = AlertType.ClinicsChanged,
					Severity = SeverityType.Warning,
					Actions = ActionType.MarkAsRead | ActionType.OpenForm | ActionType.Delete,
					FormToOpen = FormType.FormEServicesSetup,
					ItemValue = nameof(FormType.FormEServicesSetup)+(PrefC.HasClinicsEnabled?" 2":" 0")
				});
			}
		}
		#endregion Methods - eServices Alert

		#endregion Methods - Private

		#endregion Methods

		#region Property Classes - Private

		///<summary></summary>
		private partial class WorkerThread{
			private DateTime DateTimeLastRan;
			public DateTime PreviousDateLastRan;
			public TimeSpan ThreadRunFrequency;
			public readonly ODThread Thread;
			public readonly string LogDirectory;

			///<summary>Runs the worker on its thread once the run frequency has passed since the last run.</summary>
			internal sealed class WorkerRunContext {
				public WorkerThread owner;
				public Action<WorkerThread> worker;

				internal void RunWorkerIfDue(ODThread o) {
					try {
						// A worker runs only when strictly more than ThreadRunFrequency has passed
						// since its last run. DateTimeLastRan starts at the value passed to the
						// constructor, so a default DateTime makes the first check due at once.
						// Any exception is logged to the worker's own log directory and swallowed,
						// so one failing worker never ends its thread.
						if(DateTime.Now.Subtract(owner.DateTimeLastRan)<=owner.ThreadRunFrequency) {
							return;
						}
						// PreviousDateLastRan is captured before DateTimeLastRan moves forward, so
						// the worker can see when its previous run began. FHIR processing reads it
						// as the lower bound of its window.
						owner.PreviousDateLastRan=owner.DateTimeLastRan;
						owner.DateTimeLastRan=DateTime.Now;
						worker(owner);
					}
					catch(Exception ex) {
						CodeBase.Logger.WriteException(ex,owner.LogDirectory);
					}
				}

				internal void LogWorkerException(Exception e) {
					CodeBase.Logger.WriteException(e,owner.LogDirectory);
				}
			}
		}

		#endregion Property Classes - Private
	}
}
