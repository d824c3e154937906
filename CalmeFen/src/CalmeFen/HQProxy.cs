using Newtonsoft.Json;
using WeldaNex;
using DrameVex;
using CalmeFen.TableTypes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using CodeBase;
using DataConnectionBase;
using CalmeFen.Crud;

namespace CalmeFen
{
    public class HQProxy
    {
        #region Fields - Private
        private CentralConnection _centralConnection;
        private ODThread _odThread;
        private Object _objLock;
        private ProxyListenerImmortal _listenerImmortal;
        private ProxyListenerResponse _listenerResponse;
        private ProxyListenerRequest _listenerRequest;
        private HQProxyStatusArgs _onStatus;
        private DateTime _dateTimeLastHeartbeatIntervalCheck;
        private bool _isProxyInstStatusUpdated;
        private int _maxResponseSendAttempts;
        private List<EServiceAccount> _listEServiceAccounts;
        private List<ProxyThreadDef> _heartbeatsToQueue;
        private List<EServiceSignalHQ> _eServiceSignalHQsToQueue;
        private Dictionary<long, string> _dictRegKeyToVersion;
        private List<ProxyConnectionSummary.ProxyConnection> _newOpenedConnections;
        private List<ProxyConnectionSummary.ProxyConnection> _newClosedConnections;
        private DateTime _dateTimeLastCacheRefresh;
        private TimeSpan _frequencyCacheRefresh;
        private Random _randomGen;
        private CodeBase.LogLevel _logLevel;
        private ManualResetEvent _manualReset;
        private bool _hasLoopExited;
        private DateTime _dateTimeToPruneLoggerFiles;
        #endregion Fields - Private

        public HQProxy(HQProxyStatusArgs onStatus)
        {
            _onStatus = onStatus;
            _objLock = new Object();
            _manualReset = new ManualResetEvent(true);
            _listEServiceAccounts = new List<EServiceAccount>();
            _heartbeatsToQueue = new List<ProxyThreadDef>();
            _eServiceSignalHQsToQueue = new List<EServiceSignalHQ>();
            _dictRegKeyToVersion = new Dictionary<long, string>();
            _newOpenedConnections = new List<ProxyConnectionSummary.ProxyConnection>();
            _newClosedConnections = new List<ProxyConnectionSummary.ProxyConnection>();
            _randomGen = new Random();
        }

        #region Properties - Public

        /// <summary>The frequency with which the immortal listener sends acknowledgements.</summary>
        public TimeSpan AckFrequencyImmortal
        {
            get
            {
                if (_listenerImmortal == null)
                {
                    return TimeSpan.MaxValue;
                }

                return _listenerImmortal.AckFrequency;
            }
            set
            {
                if (_listenerImmortal == null)
                {
                    return;
                }

                _listenerImmortal.AckFrequency = value;
            }
        }

        /// <summary>Sockets will drop the connection if the connection has  no incoming or outgoing socket usage over this amount of time.</summary>
        public TimeSpan SocketTimeoutImmortal
        {
            get
            {
                if (_listenerImmortal == null)
                {
                    return TimeSpan.MaxValue;
                }

                return _listenerImmortal.SocketTimeout;
            }
            set
            {
                if (_listenerImmortal == null || value == TimeSpan.MaxValue)
                {
                    return;
                }

                _listenerImmortal.SocketTimeout = value;
            }
        }

        /// <summary>Gets a value indicating if the immortal listener thread(s) are running.</summary>
        public bool IsImmortalListenerRunning
        {
            get
            {
                return _listenerImmortal != null && _listenerImmortal.IsRunning;
            }
        }

        /// <summary>Gets a value indicating if the response listener thread(s) are running.</summary>
        public bool IsResponseListenerRunning
        {
            get
            {
                return _listenerResponse != null && _listenerResponse.IsRunning;
            }
        }

        /// <summary>Gets a value indicating if the request listener thread(s) are running.</summary>
        public bool IsRequestListenerRunning
        {
            get
            {
                return _listenerRequest != null && _listenerRequest.IsRunning;
            }
        }

        /// <summary>Gets a value indicating if any of the three listeners for this application; Immortal, Request, and Response are currently running.</summary>
        public bool IsProxyRunning
        {
            get
            {
                return IsImmortalListenerRunning || IsResponseListenerRunning || IsRequestListenerRunning;
            }
        }

        /// <summary>The current log level.</summary>
        public CodeBase.LogLevel LogLevel
        {
            get
            {
                return _logLevel;
            }
        }

        /// <summary>The maximum times we will attempt to send a response packet to a connected socket.  After this the response packet will get dropped.</summary>
        public int MaxResponseSendAttempts
        {
            get
            {
                int value = 0;
                lock (_objLock)
                {
                    value = _maxResponseSendAttempts;
                }

                return Math.Max(1, value);
            }
            set
            {
                lock (_objLock)
                {
                    _maxResponseSendAttempts = value;
                }
            }
        }
        #endregion Properties - Public

        #region Methods - Public
        #region Methods - Public - Start/Stop

        /// <summary>Calls the StartImmortalListener, StartRequestListener and StartResponseListener with the same parameters.</summary>
        /// <param name="portImmortal">The TCP/IP port that will be listening on the immortal socket.</param>
        /// <param name="portRequest">The TCP/IP port that will be listening for incoming request sockets.</param>
        /// <param name="portResponse">The TCP/IP port that will be listening for incoming response sockets.</param>
        /// <param name="onStatusFromImmortal">The delegate function that contains all status information returned by the immortal socket listener.</param>
        /// <param name="onStatusFromRequest">The delegate function that contains all status information returned by the request socket listener.</param>
        /// <param name="onStatusFromResponse">The delegate function that contains all status information returned by the response socket listener.</param>
        /// <param name="onSocketImmortalLocalConnected">The action to perform when the connection event happens for the immortal socket.</param>
        /// <param name="onSocketRequestLocalConnected">The action to perform when the connection event happens for the request socket.</param>
        /// <param name="onSocketResponseLocalConnected">The action to perform when the connection event happens for the response socket.</param>
        /// <param name="onSocketImmortalLocalExited">The action to perform when the exit event happens for the immortal socket.</param>
        /// <param name="onSocketRequestLocalExited">The action to perform when the exit event happens for the request socket.</param>
        /// <param name="onSocketResponseLocalExited">The action to perform when the exit event happens for the response socket.</param>
        /// <param name="onListenerImmortalExited">The action to perform when the exit event happens in the listener thread for the immortal socket.</param>
        /// <param name="onListenerRequestExited">The action to perform when the exit event happens in the listener thread for the request socket.</param>
        /// <param name="onListenerResponseExited">The action to perform when the exit event happens in the listener thread for the response socket.</param>
        /// <param name="onListenerImmortalStarted">The action to perform when the start event happens in the listener thread for the immortal socket.</param>
        /// <param name="onListenerRequestStarted">The action to perform when the start event happens in the listener thread for the request socket.</param>
        /// <param name="onListenerResponseStarted">The action to perform when the start event happens in the listener thread for the response socket.</param>
        /// <param name="socketTimeoutMS">Sockets will drop the connection if the connection has  no incoming or outgoing socket usage over this amount of time (measured in milliseconds).</param>
        /// <param name="transmissionTimeoutMS">The amount of time (in milliseconds) allotted to transmit a request or response packet.</param>
        /// <param name="ackFrequencyMS">The frequency (in milliseconds) of acknowledgements.</param>
        /// <param name="immortalKeepAliveFrequencyMS">The frequency (in milliseconds) with which the local and remote connections keep themselves alive by only communicating with each other.</param>
        /// <param name="immortalInitRequestThrottleMS">The time (in milliseconds) between accepting each initial immortal request (for the entire listener).</param>
        public void StartAllListeners(int portImmortal, int portRequest, int portResponse, ODSocketAbs.ODSocketStatusArgs onStatusFromImmortal, ODSocketAbs.ODSocketStatusArgs onStatusFromRequest, ODSocketAbs.ODSocketStatusArgs onStatusFromResponse, ODSocketAbs.ODSocketConnectedArgs onSocketImmortalLocalConnected, ODSocketAbs.ODSocketConnectedArgs onSocketRequestLocalConnected, ODSocketAbs.ODSocketConnectedArgs onSocketResponseLocalConnected, ODSocketAbs.ODSocketArgs onSocketImmortalLocalExited, ODSocketAbs.ODSocketArgs onSocketRequestLocalExited, ODSocketAbs.ODSocketArgs onSocketResponseLocalExited, ODSocketAbs.ODSocketArgs onListenerImmortalExited, ODSocketAbs.ODSocketArgs onListenerRequestExited, ODSocketAbs.ODSocketArgs onListenerResponseExited, ODSocketAbs.ODSocketArgs onListenerImmortalStarted, ODSocketAbs.ODSocketArgs onListenerRequestStarted, ODSocketAbs.ODSocketArgs onListenerResponseStarted, int socketTimeoutMS, int transmissionTimeoutMS, int ackFrequencyMS, int immortalKeepAliveFrequencyMS, int immortalInitRequestThrottleMS)
        {
            StartImmortalListener(portImmortal, onStatusFromImmortal, onSocketImmortalLocalConnected, onSocketImmortalLocalExited, onListenerImmortalExited, onListenerImmortalStarted, socketTimeoutMS, transmissionTimeoutMS, ackFrequencyMS, immortalKeepAliveFrequencyMS, immortalInitRequestThrottleMS);
            StartRequestListener(portRequest, onStatusFromRequest, onSocketRequestLocalConnected, onSocketRequestLocalExited, onListenerRequestExited, onListenerRequestStarted, socketTimeoutMS, transmissionTimeoutMS, ackFrequencyMS);
            StartResponseListener(portResponse, onStatusFromResponse, onSocketResponseLocalConnected, onSocketResponseLocalExited, onListenerResponseExited, onListenerResponseStarted, socketTimeoutMS, transmissionTimeoutMS, ackFrequencyMS);
        }

        /// <summary>Stops all listeners and returns the event that is set once the worker thread has exited.</summary>
        public ManualResetEvent StopAllListeners()
        {
            StopImmortalListener();
            StopRequestListener();
            StopResponseListener();
            return _manualReset;
        }

        /// <summary>Starts the local socket and listens for immortal sockets.</summary>
        /// <param name="portImmortal">The TCP/IP port that will be listening on the socket.</param>
        /// <param name="onStatusFromImmortal">The delegate function that contains all status information returned by the socket listener.</param>
        /// <param name="onSocketImmortalLocalConnected">The action to perform when the connection event happens.</param>
        /// <param name="onSocketImmortalLocalExited">The action to perform when the exit event happens.</param>
        /// <param name="onListenerImmortalExited">The action to perform when the exit event happens in the listener thread.</param>
        /// <param name="onListenerImmortalStarted">The action to perform when the start event happens in the listener thread.</param>
        /// <param name="socketTimeoutMS">Sockets will drop the connection if the connection has  no incoming or outgoing socket usage over this amount of time (measured in milliseconds).</param>
        /// <param name="transmissionTimeoutMS">The amount of time (in milliseconds) allotted to transmit a request or response packet.</param>
        /// <param name="ackFrequencyMS">The frequency (in milliseconds) of acknowledgements.</param>
        /// <param name="keepAliveFrequencyMS">The frequency (in milliseconds) with which the local and remote connections keep themselves alive by only communicating with each other.</param>
        /// <param name="initRequestThrottleMS">The time (in milliseconds) between accepting each initial immortal request (for the entire listener).</param>
        public void StartImmortalListener(int portImmortal, ODSocketAbs.ODSocketStatusArgs onStatusFromImmortal, ODSocketAbs.ODSocketConnectedArgs onSocketImmortalLocalConnected, ODSocketAbs.ODSocketArgs onSocketImmortalLocalExited, ODSocketAbs.ODSocketArgs onListenerImmortalExited, ODSocketAbs.ODSocketArgs onListenerImmortalStarted, int socketTimeoutMS, int transmissionTimeoutMS, int ackFrequencyMS, int keepAliveFrequencyMS, int initRequestThrottleMS)
        {
            StartThreadWorkerIfNecessary();
            if (_listenerImmortal != null && _listenerImmortal.IsRunning)
            {
                AppendLogLocal("Immortal Listener is already running.", "IsRunning");
                return;
            }
            _manualReset.Reset();
            AppendLogLocal("Starting immortal listener...", "Starting");
            _dateTimeLastHeartbeatIntervalCheck = DateTime.Now;
            _listenerImmortal = new ProxyListenerImmortal(socketTimeoutMS, transmissionTimeoutMS, ackFrequencyMS, keepAliveFrequencyMS, initRequestThrottleMS, "ImmortalListener", onStatusFromImmortal, onListenerImmortalExited, onListenerImmortalStarted, portImmortal, onSocketImmortalLocalConnected, onSocketImmortalLocalExited, this);
            _listenerImmortal.Start();
            AppendLogLocal("Immortal listener started.", "Starting");
        }

        /// <summary>Stops the listener thread and closes all socket connections managed under this listener.</summary>
        public void StopImmortalListener()
        {
            AppendLogLocal("Stopping immortal listener...", "Stopping");

            if (_listenerImmortal != null)
            {
                _listenerImmortal.Stop();
            }

            StopThreadWorkerIfNecessary();
        }

        /// <summary>Starts the local socket and listens for request sockets.</summary>
        /// <param name="portRequest">The TCP/IP port that will be listening on the socket.</param>
        /// <param name="onStatusFromRequest">The delegate function that contains all status information returned by the socket listener.</param>
        /// <param name="onSocketRequestLocalConnected">The action to perform when the connection event happens.</param>
        /// <param name="onSocketRequestLocalExited">The action to perform when the exit event happens.</param>
        /// <param name="onListenerRequestExited">The action to perform when the exit event happens in the listener thread.</param>
        /// <param name="onListenerRequestStarted">The action to perform when the start event happens in the listener thread.</param>
        /// <param name="socketTimeoutMS">Sockets will drop the connection if the connection has  no incoming or outgoing socket usage over this amount of time (measured in milliseconds).</param>
        /// <param name="transmissionTimeoutMS">The amount of time (in milliseconds) allotted to transmit a request or response packet.</param>
        /// <param name="ackFrequencyMS">The frequency (in milliseconds) of acknowledgements.</param>
        public void StartRequestListener(int portRequest, ODSocketAbs.ODSocketStatusArgs onStatusFromRequest, ODSocketAbs.ODSocketConnectedArgs onSocketRequestLocalConnected, ODSocketAbs.ODSocketArgs onSocketRequestLocalExited, ODSocketAbs.ODSocketArgs onListenerRequestExited, ODSocketAbs.ODSocketArgs onListenerRequestStarted, int socketTimeoutMS, int transmissionTimeoutMS, int ackFrequencyMS)
        {
            StartThreadWorkerIfNecessary();
            if (_listenerRequest != null && _listenerRequest.IsRunning)
            {
                AppendLogLocal("Request Listener is already running.", "IsRunning");
                return;
            }

            AppendLogLocal("Starting request listener...", "Starting");
            _listenerRequest = new ProxyListenerRequest(socketTimeoutMS, transmissionTimeoutMS, ackFrequencyMS, "RequestListener", onStatusFromRequest, onListenerRequestExited, onListenerRequestStarted, portRequest, onSocketRequestLocalConnected, onSocketRequestLocalExited, this);
            _listenerRequest.Start();
            AppendLogLocal("Request listener started.", "Starting");
        }

        /// <summary>Stops the listener thread and closes all socket connections managed under this listener.</summary>
        public void StopRequestListener()
        {
            StopThreadWorkerIfNecessary();

            if (_listenerRequest != null)
            {
                _listenerRequest.Stop();
            }
        }

        /// <summary>Starts the local socket and listens for response sockets.</summary>
        /// <param name="portResponse">The TCP/IP port that will be listening on the socket.</param>
        /// <param name="onStatusFromResponse">The delegate function that contains all status information returned by the socket listener.</param>
        /// <param name="onSocketResponseLocalConnected">The action to perform when the connection event happens.</param>
        /// <param name="onSocketResponseLocalExited">The action to perform when the exit event happens.</param>
        /// <param name="onListenerResponseExited">The action to perform when the exit event happens in the listener thread.</param>
        /// <param name="onListenerResponseStarted">The action to perform when the start event happens in the listener thread.</param>
        /// <param name="socketTimeoutMS">Sockets will drop the connection if the connection has  no incoming or outgoing socket usage over this amount of time (measured in milliseconds).</param>
        /// <param name="transmissionTimeoutMS">The amount of time (in milliseconds) allotted to transmit a request or response packet.</param>
        /// <param name="ackFrequencyMS">The frequency (in milliseconds) of acknowledgements.</param>
        public void StartResponseListener(int portResponse, ODSocketAbs.ODSocketStatusArgs onStatusFromResponse, ODSocketAbs.ODSocketConnectedArgs onSocketResponseLocalConnected, ODSocketAbs.ODSocketArgs onSocketResponseLocalExited, ODSocketAbs.ODSocketArgs onListenerResponseExited, ODSocketAbs.ODSocketArgs onListenerResponseStarted, int socketTimeoutMS, int transmissionTimeoutMS, int ackFrequencyMS)
        {
            StartThreadWorkerIfNecessary();
            if (_listenerResponse != null && _listenerResponse.IsRunning)
            {
                throw new Exception("Response Listener is already running.");
            }

            AppendLogLocal("Starting response listener...", "Starting");
            _listenerResponse = new ProxyListenerResponse(socketTimeoutMS, transmissionTimeoutMS, ackFrequencyMS, "ResponseListener", onStatusFromResponse, onListenerResponseExited, onListenerResponseStarted, portResponse, onSocketResponseLocalConnected, onSocketResponseLocalExited, this);
            _listenerResponse.Start();
        }

        /// <summary>Stops the listener thread and closes all socket connections managed under this listener.</summary>
        public void StopResponseListener()
        {
            StopThreadWorkerIfNecessary();

            if (_listenerResponse != null)
            {
                _listenerResponse.Stop();
            }
        }

        /// <summary>Returns the immortal listener thread which is actively connected to the specified registration key.</summary>
        public ProxyLocalImmortal GetImmortalThreadByRegKeyNum(long regKeyNum)
        {
            if (_listenerImmortal == null)
            {
                throw new Exception("The immortal listener must be started.");
            }

            return _listenerImmortal.GetImmortalThreadByRegKeyNum(regKeyNum);
        }

        /// <summary>Returns the immortal listener thread which is handling the specified transmission ID.</summary>
        public ProxyLocalImmortal GetImmortalThreadByTransmissionID(UInt16 transmissionID)
        {
            if (_listenerImmortal == null)
            {
                throw new Exception("The immortal listener must be started.");
            }

            return _listenerImmortal.GetImmortalThreadByTransmissionID(transmissionID);
        }

        /// <summary>Throws exceptions if the patient portal has not been updated to meet the minimum version requirement.</summary>
        public void ValidatePatientPortalPayload(long registrationKeyNum, string dtoIn)
        {
            if (!dtoIn.Contains("PatientPortalInvites")) //Only validate PatientPortal requests.
            {
                return;
            }

            EServiceAccount eServiceAccount = null;
            lock (_objLock)
            {
                if (_dateTimeLastCacheRefresh == DateTime.MinValue)
                {
                    throw new Exception("A refresh of the central server's cache has not been successful since this web application has been started.");
                }

                eServiceAccount = _listEServiceAccounts.FirstOrDefault(x => x.RegistrationKeyNum == registrationKeyNum);
            }

            if (eServiceAccount == null)
            {
                throw new Exception("In ValidatePatientPortalPayload, registration key not found: " + registrationKeyNum);
            }

            if (eServiceAccount.DateTimeLastHeartbeatPortalInvites.Year < 1880) //The eService program has never run before.
            {
                return;
            }

            Version version;
            if (!Version.TryParse(eServiceAccount.ProgramVersion, out version))
            {
                return;
            }

            bool isTooOld = false;
            if (version.Major == 17 && version.Minor == 4 && version.Build < 95)
            {
                isTooOld = true;
            }
            else if (version.Major == 18 && version.Minor == 1 && version.Build < 62)
            {
                isTooOld = true;
            }
            else if (version.Major == 18 && version.Minor == 2 && version.Build < 47)
            {
                isTooOld = true;
            }
            else if (version.Major == 18 && version.Minor == 3 && version.Build < 26)
            {
                isTooOld = true;
            }
            if (isTooOld)
            {
                throw new ODException("Update your eService Server to use the patient portal.", ODException.ErrorCodes.NotDefined);
            }
        }

        /// <summary>Throws an exception if the registrationKey is unknown, disabled or sent an invalid program version.
        /// Returns the RegistrationKeyNum once validated.</summary>
        public long ValidateRemoteAccountInfo(ODSocketSettingsRemote remoteSettings)
        {
            if (remoteSettings == null || string.IsNullOrEmpty(remoteSettings.RegistrationKey))
            {
                throw new Exception("Socket connection from unknown remote client");
            }

            string registrationKeyTemp = remoteSettings.RegistrationKey;
            if (!remoteSettings.UseDatabase)
            {
                long regKeyNum = _randomGen.Next();
                if (registrationKeyTemp.Contains("Mock"))
                {
                    string[] keyArr = registrationKeyTemp.Split(':');
                    if (keyArr.Length >= 2 && int.TryParse(keyArr[1], out int customerTestNum))
                    {
                        regKeyNum = customerTestNum;
                    }
                    AppendLogRemote("Bypassing DB to connect with customer: " + registrationKeyTemp, "custestnum=" + regKeyNum);
                    return regKeyNum;
                }
            }
            EServiceAccount account = null;
            lock (_objLock)
            {
                if (_dateTimeLastCacheRefresh == DateTime.MinValue)
                {
                    throw new Exception("A refresh of the central server's cache has not been successful since this web application has been started.");
                }

                account = _listEServiceAccounts.FirstOrDefault(x => x.RegKey == registrationKeyTemp);
            }

            if (account == null)
            {
                AppendLogRemote("Access denied to registration key: " + registrationKeyTemp, "AccessDenied");
                throw new Exception("Access Denied to registration key: " + registrationKeyTemp);
            }

            try { new Version(remoteSettings.ProgramVersion); }
            catch { throw new Exception("Ignoring off-cycle request of remove eService with invalid program version: " + remoteSettings.RegistrationKey + ". " + remoteSettings.ProgramVersion); }

            QueueLocalHeartbeat(account.RegistrationKeyNum, remoteSettings.ProgramVersion);
            if (account.DateDisabled.Year > 1880)
            {
                AppendLogRemote("Blocked connection from disabled registrationkey: " + registrationKeyTemp, "AccessBlocked");
                throw new Exception("Access Blocked to registration key: " + registrationKeyTemp);
            }

            AppendLogRemote("Authorized remote registration key: " + registrationKeyTemp, "RegistrationKeyNum=" + account.RegistrationKeyNum);
            QueueLocalHeartbeat(account.RegistrationKeyNum);
            return account.RegistrationKeyNum;
        }

        /// <summary>Queue a signal for insert later.</summary>
        public void QueueEServiceSignalHQ(string desc, int reasonCode, ProxyThreadDef fromThread, eServiceSignalSeverity severity, string tag, DateTime timestamp)
        {
            EServiceSignalHQ signal = new EServiceSignalHQ();
            signal.CustPatNum = -1;
            signal.RegistrationKeyNum = -1;
            signal.Description = desc;
            signal.ReasonCode = reasonCode;
            signal.ReasonCategory = (int)fromThread;
            signal.ServiceCode = (int)eServiceCode.HQProxyService;
            signal.Severity = severity;
            signal.Tag = tag;
            signal.SigDateTime = DateTime.Now;
            signal.IsProcessed = (severity == eServiceSignalSeverity.Working);
            lock (_objLock)
            {
                _eServiceSignalHQsToQueue.Add(signal);
            }
            AppendLogRemote("Queued signal for insert later.", JsonConvert.SerializeObject(signal));
        }

        /// <summary>Queue a heartbeat for insert later.</summary>
        public void QueueHeartbeat(ProxyThreadDef proxyThreadDef)
        {
            lock (_objLock)
            {
                _heartbeatsToQueue.Add(proxyThreadDef);
            }
        }
        #endregion Methods - Public - Start/Stop


        #endregion Methods - Public

        #region Methods - Private

        /// <summary>Saves the updated program version for the passed in registration key number.  This is checked during the next cache refresh.</summary>
        private void QueueLocalHeartbeat(long regKeyNum, string programVersion)
        {
            lock (_objLock)
            {
                _dictRegKeyToVersion[regKeyNum] = programVersion;
            }
        }

        /// <summary>Queues a newly opened connection for the passed in registration key number.</summary>
        private void QueueLocalHeartbeat(long regKeyNum)
        {
            lock (_objLock)
            {
                _newOpenedConnections.Add(new ProxyConnectionSummary.ProxyConnection
                {
                    RegKeyNum = regKeyNum,
                    DateTimeConnected = DateTime.Now,
                });
            }
        }

        /// <summary>Queues a closed connection for the passed in registration key number.</summary>
        public void QueueClosedConnection(long regKeyNum)
        {
            lock (_objLock)
            {
                _newClosedConnections.Add(new ProxyConnectionSummary.ProxyConnection
                {
                    RegKeyNum = regKeyNum,
                    DateTimeConnected = DateTime.Now,
                });
            }
        }

        /// <summary>Spawns a thread to run all the status thread. This method begins the proxy's update loop.</summary>
        private void StartThreadWorkerIfNecessary()
        {
            if (_odThread != null)
            {
                return;
            }

            _odThread = new ODThread(WorkerMethod);
            _odThread.AddExceptionHandler(ExceptionHandler);
            _odThread.AddExitHandler(ExitHandler);
            _odThread.TimeIntervalMS = 1;
            _odThread.Name = "HQProxyThread";
            _odThread.Start(true);
        }

        /// <summary>Call this method to quit the immortal status thread and stop all data processing in the thread.</summary>
        private void StopThreadWorkerIfNecessary()
        {
            try
            {
                if (_odThread == null)
                {
                    return;
                }

                _odThread.QuitAsync();
            }
            catch { }
        }

        /// <summary>Called when the WorkerMethod loop exits.</summary>
        private void ExitHandler(ODThread odThread)
        {
            AppendLogLocal("Exiting HQ Proxy.  Deleting all remembered registration key staleness.  Next refresh will get fresh EServiceAccounts from HQ.", "Exiting");
            _dateTimeLastCacheRefresh = DateTime.MinValue;
            _hasLoopExited = true;
            WorkerMethod(odThread);

            lock (_objLock)
            {
                _dateTimeLastCacheRefresh = DateTime.MinValue;
                _centralConnection = null;
            }

            _odThread = null;

            _hasLoopExited = false;
            _manualReset.Set();
        }

        /// <summary>Called whenever the current thread is exiting because of an unhandled exception.</summary>
        private void ExceptionHandler(Exception e)
        {
            AppendLogLocal(e.Message, "ExceptionHandler");
        }

        /// <summary>Appends a log and a status argument to any listeners of the status argument handler.</summary>
        private void AppendLogLocal(string error, string dataContext = "")
        {
            _onStatus(CodeBase.LogLevel.Error, error, dataContext);
        }

        /// <summary>Appends an informational log.</summary>
        private void AppendLogRemote(string error, string dataContext = "")
        {
            _onStatus(CodeBase.LogLevel.Information, error, dataContext);
        }

        /// <summary>Appends a verbose log.</summary>
        private void AppendLogLocalVerbose(string error, string dataContext = "")
        {
            _onStatus(CodeBase.LogLevel.Verbose, error, dataContext);
        }

        /// <summary>Gets the latest preferences from HQ.
        /// Also updates the _listEServiceAccounts local cache of customer account information.</summary>
        private bool TryRefreshCentralCache()
        {
            try
            {
                //Load preferences from HQ
                PreferenceHQs.RefreshCache();
                _logLevel = (CodeBase.LogLevel)PreferenceHQs.GetInt(PrefNameHQ.HqProxyLogLevel);
                AppendLogLocalVerbose("Log level set.", "LogLevel");

                DateTime dateTimeNow = DateTime.Now;
                if (dateTimeNow.Subtract(_dateTimeLastHeartbeatIntervalCheck) < TimeSpan.FromMinutes(3))
                {
                    _frequencyCacheRefresh = TimeSpan.FromSeconds(10);//When first booting up the service, set a faster refresh for the first bit of time.
                }
                else
                {
                    _frequencyCacheRefresh = TimeSpan.FromMinutes(PreferenceHQs.GetDouble(PrefNameHQ.FrequencyCacheUpdateMinutes));
                }

                List<EServiceAccount> listEServiceAccounts = GetAllEServiceAccountsFromHQ();
                List<long> connectedRightNow = new List<long>();
                List<ProxyConnectionSummary.ProxyConnection> recentConnections = new List<ProxyConnectionSummary.ProxyConnection>();
                List<ProxyConnectionSummary.ProxyConnection> recentDisonnects = new List<ProxyConnectionSummary.ProxyConnection>();

                lock (_objLock)
                {
                    recentConnections.AddRange(_newOpenedConnections);
                    _newOpenedConnections.Clear();

                    recentDisonnects.AddRange(_newClosedConnections);
                    _newClosedConnections.Clear();
                }

                //Load connected registration keys from the immortal listener.
                if (_listenerImmortal != null)
                {
                    connectedRightNow = _listenerImmortal.GetConnectedRegistrationKeyNums();
                }

                ProxyConnectionSummary summary = SaveEServiceMonitorLog(connectedRightNow, recentConnections, recentDisonnects);
                long proxyInstanceNum = summary == null || summary.ProxyInst == null ? 0 : summary.ProxyInst.ProxyInstanceNum;

                dateTimeNow = DateTime.Now;
                DateTime dateTimeLocalHeartBeatMax = dateTimeNow.Subtract(TimeSpan.FromMinutes(PreferenceHQs.GetInt(PrefNameHQ.LocalHeartbeatIntervalMinutes)));
                foreach (EServiceAccount account in listEServiceAccounts)
                {
                    EServiceAccount accountOrig = account.Copy();
                    bool isAccountChanged = false;
                    if (connectedRightNow.Contains(account.RegistrationKeyNum) && account.DateTimeLastHeartbeatProxy < dateTimeLocalHeartBeatMax)
                    {
                        account.DateTimeLastHeartbeatProxy = DateTime.Now;
                        isAccountChanged = true;
                    }
                    if (connectedRightNow.Contains(account.RegistrationKeyNum) && account.ProxyInstanceNum != proxyInstanceNum)//if connected here
                    {
                        account.ProxyInstanceNum = proxyInstanceNum;
                        isAccountChanged = true;
                    }
                    if (!connectedRightNow.Contains(account.RegistrationKeyNum) && account.ProxyInstanceNum == proxyInstanceNum)//if NOT connected here, but table indicates it was
                    {
                        account.ProxyInstanceNum = 0;
                        isAccountChanged = true;
                    }
                    if (_hasLoopExited && account.ProxyInstanceNum != 0 && account.ProxyInstanceNum == proxyInstanceNum)//if the worker loop has exited and account is flagged here
                    {
                        account.ProxyInstanceNum = 0;
                        isAccountChanged = true;
                    }

                    ProxyConnectionSummary.ProxyConnection lastConnnection = recentConnections.LastOrDefault(x => x.RegKeyNum == account.RegistrationKeyNum);
                    if (lastConnnection != null)
                    {
                        account.DateTimeLastHeartbeatProxy = lastConnnection.DateTimeConnected;
                        isAccountChanged = true;
                    }

                    lock (_objLock)
                    {
                        if (_dictRegKeyToVersion.TryGetValue(account.RegistrationKeyNum, out string programVersion))
                        {
                            //We previously saved a different program version than which is currently saved in HQ DB.  Update the EServiceAccountHQ row.
                            if (account.ProgramVersion != programVersion && Version.TryParse(programVersion, out Version parsedVersion))
                            {
                                account.ProgramVersion = programVersion;
                                isAccountChanged = true;
                            }
                        }
                        _dictRegKeyToVersion.Remove(account.RegistrationKeyNum);
                    }

                    if (isAccountChanged)
                    {
                        EServiceAccounts.Update(account, accountOrig);
                    }
                }

                lock (_objLock)
                {
                    _listEServiceAccounts = new List<EServiceAccount>(listEServiceAccounts);
                }

                return true;
            }
            catch (Exception e)
            {
                ExceptionHandler(e);
            }

            return false;
        }

        /// <summary>Cleans up the logger directory if it has been at least 24 hours since the last time this method was called.</summary>
        private void PruneSerilogFiles()
        {
            if (DateTime.Now.Subtract(_dateTimeToPruneLoggerFiles) < TimeSpan.FromHours(24))
            {
                return;
            }
            _dateTimeToPruneLoggerFiles = DateTime.Now;
            CodeBase.Logger.CleanupLoggerDirectoryAsync(0, IsThreadWorkerIdle, null, null, 30);
        }

        /// <summary>Generic method to run the HQ Proxy Thread Loop.</summary>
        private void WorkerMethod(ODThread odThread)
        {
            if (!TryInitializeDatabaseObject())
            {
                //We had a problem connecting to the database.  Just move on to try again next cycle.  The error has already been logged.
                return;
            }

            RecordQueuedHeartbeats();
            RecordQueuedSignals();

            if (DateTime.Now.Subtract(_dateTimeLastCacheRefresh) > _frequencyCacheRefresh)
            {
                if (TryRefreshCentralCache())
                {
                    _dateTimeLastCacheRefresh = DateTime.Now;
                }
            }

            PruneSerilogFiles();
        }

        /// <summary>Saves the proxy connection summary for this machine and returns it.  Returns null on failure.</summary>
        private ProxyConnectionSummary SaveEServiceMonitorLog(List<long> connectedRegKeyNums, List<ProxyConnectionSummary.ProxyConnection> newOpenedConnections, List<ProxyConnectionSummary.ProxyConnection> newClosedConnections)
        {
            AppendLogLocalVerbose("About to write monitor log.", "SaveEServiceMonitorLog");

            try
            {
                //Get Proxy Connection Summary from database
                ProxyConnectionSummary summary = ProxyConnectionSummary.GetFromDb(Environment.MachineName, InitializationErrorHandler);

                //Append the pertinent info
                summary.ConnectedRightNow = connectedRegKeyNums;
                summary.EstablsihedConnections.AddRange(newOpenedConnections);
                summary.EstablsihedConnections.RemoveAll(x => x.DateTimeConnected < DateTime.Today);

                summary.BrokenConnections.AddRange(newClosedConnections);
                summary.BrokenConnections.RemoveAll(x => x.DateTimeConnected < DateTime.Today);

                summary.EstablsihedConnections = summary.EstablsihedConnections.OrderBy(x => x.DateTimeConnected).ToList();
                summary.BrokenConnections = summary.BrokenConnections.OrderBy(x => x.DateTimeConnected).ToList();

                summary.DateTimeUpdate = DateTime.Now;

                //Save the Proxy Connection Summary.
                ProxyConnectionSummary.SaveToDb(summary, InitializationSuccessHandler, SaveErrorHandler);

                try
                {
                    if (!_isProxyInstStatusUpdated)
                    {
                        //Expected to throw exceptions on non-windows computers.
                        summary.ProxyInst.ServiceDirectory = AppDomain.CurrentDomain.BaseDirectory;
                        summary.ProxyInst.ServiceName = ServicesHelper.GetCurrentProcessServiceName();
                        ProxyInstances.UpdateServiceInfo(summary.ProxyInst);
                        _isProxyInstStatusUpdated = true;
                    }
                }
                catch (Exception ex)
                {
                    AppendLogLocal("Failed to get local service information: " + MiscUtils.GetExceptionText(ex), "ServiceInfo");
                }

                return summary;
            }
            catch (Exception ex)
            {
                AppendLogLocal("Failed to write monitor log: " + ex.Message, "SaveEServiceMonitorLog");
            }

            return null;
        }

        private bool IsThreadWorkerIdle() { return _odThread == null; }

        private void InitializationErrorHandler(Exception exception)
        {
            AppendLogLocal("ErrorHandler: " + exception.Message, "GetFromDb");
        }

        private void InitializationSuccessHandler(string logMessage)
        {
            AppendLogLocalVerbose(logMessage, "SaveToDb");
        }

        private void SaveErrorHandler(Exception exception)
        {
            AppendLogLocal("Failed to save proxy summary: " + exception.Message, "SaveToDb");
        }

        /// <summary>Attempts to initialize the _centralConnection.  If it was successful, this method will return true.</summary>
        private bool TryInitializeDatabaseObject()
        {
            try
            {
                if (_centralConnection == null)
                {
                    _centralConnection = ConnectionStore.SetDbT(ConnectionNames.CustomersHQ);
                    AppendLogLocal("Db connected 'OpenDentHQ'.", "DbConnected");
                    return true;
                }

                return true;
            }
            catch (Exception ex)
            {
                AppendLogLocal(ex.Message, "TryInitializeDatabaseObject");
                _centralConnection = null;
            }

            return false;
        }

        private void RecordQueuedHeartbeats()
        {
            try
            {
                List<ProxyThreadDef> queuedHeartbeats;
                lock (_objLock)
                {
                    queuedHeartbeats = new List<ProxyThreadDef>(_heartbeatsToQueue.Distinct());
                    _heartbeatsToQueue.Clear();
                }

                foreach (ProxyThreadDef proxyThreadDef in queuedHeartbeats)
                {
                    AppendLogLocalVerbose("HQ Heartbeat Insert: ", proxyThreadDef.ToString());
                    EServiceSignalHQs.InsertHeartbeatForService(eServiceCode.HQProxyService, (int)proxyThreadDef);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler(ex);
            }
        }

        private void RecordQueuedSignals()
        {
            try
            {
                List<EServiceSignalHQ> eServiceSignalHQs;
                lock (_objLock)
                {
                    eServiceSignalHQs = new List<EServiceSignalHQ>(_eServiceSignalHQsToQueue);
                    _eServiceSignalHQsToQueue.Clear();
                }

                foreach (EServiceSignalHQ signal in eServiceSignalHQs)
                {
                    AppendLogLocalVerbose("HQ Signal Insert: ", JsonConvert.SerializeObject(signal));
                    EServiceSignalHQs.Insert(signal, TimeSpan.MinValue);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler(ex);
            }
        }

        private List<EServiceAccount> GetAllEServiceAccountsFromHQ()
        {
            DataTable eServiceAccountsTable = DataCore.GetTable(@"SELECT eServiceAccountNum, RegistrationKeyNum, RegKey, DateDisabled, DateTimeLastHeartbeatProxy, DateTimeLastHeartbeatPortalInvites, ProgramVersion, ProxyInstanceNum
			    FROM eserviceaccounthq 
			    WHERE RegistrationKeyNum 
			    IN (SELECT RegistrationKeyNum FROM registrationkeyhq WHERE IsValid=1)");

            var queryResult = from DataRow accountRow in eServiceAccountsTable.Rows
                              select new EServiceAccount
                              {
                                  EServiceAccountNum = SIn.Long(accountRow["eServiceAccountNum"].ToString(), true),
                                  RegistrationKeyNum = SIn.Long(accountRow["RegistrationKeyNum"].ToString(), true),
                                  RegKey = SIn.String(Convert.ToString(accountRow["RegKey"]).ToString()),
                                  DateDisabled = SIn.Date(Convert.ToString(accountRow["DateDisabled"]).ToString()),
                                  DateTimeLastHeartbeatProxy = SIn.DateT(Convert.ToString(accountRow["DateTimeLastHeartbeatProxy"]).ToString()),
                                  DateTimeLastHeartbeatPortalInvites = SIn.DateT(Convert.ToString(accountRow["DateTimeLastHeartbeatPortalInvites"]).ToString()),
                                  ProgramVersion = SIn.String(Convert.ToString(accountRow["ProgramVersion"]).ToString()),
                                  ProxyInstanceNum = SIn.Long(accountRow["ProxyInstanceNum"].ToString(), true)
                              };

            return queryResult.ToList();
        }

        #endregion Methods - Private

        #region Types - Public
        /// <summary>Used as a way for threads to log and monitor applied usage.</summary>
        /// <param name="logLevel">The priority level at which to log the status.</param>
        /// <param name="status">The status string to send.</param>
        public delegate void HQProxyStatusArgs(CodeBase.LogLevel logLevel, string status, string dataContext);
        #endregion Types - Public

        #region Classes - Public

        public class ProxyConnectionSummary
        {

            private const bool _isRemoveFalse = false;
            ///<summary>The dates' format in the saved summary: SaveToDb writes it, GetFromDb reads it.</summary>
            private const string DateFormat = "yyyy-MM-dd HH:mm:ss fff";
            public DateTime DateTimeUpdate;
            public List<ProxyConnection> EstablsihedConnections = new List<ProxyConnection>();
            public List<ProxyConnection> BrokenConnections = new List<ProxyConnection>();
            public List<long> ConnectedRightNow;
            [JsonIgnore]
            public ProxyInstance ProxyInst;

            /// <summary>Retrieves all current summary information about the the local proxy service to save for future reference.</summary>
            public static ProxyConnectionSummary GetFromDb(string machineName, Action<Exception> onException = null)
            {
                ProxyConnectionSummary summary = null;
                ProxyInstance proxyInstance = null;
                try
                {
                    proxyInstance = ProxyInstances.GetOne(machineName);
                    if (proxyInstance == null)
                    {
                        throw new Exception("Proxy instance not found.  MachineName: " + machineName);
                    }

                    ProxySummary proxySummary = ProxySummaryCrud.SelectOne("SELECT * FROM proxysummary WHERE ProxyInstanceNum = " + SOut.Long(proxyInstance.ProxyInstanceNum) + " LIMIT 1");
                    if (proxySummary == null)
                    {
                        throw new Exception("ProxySummary not found for machine " + machineName);
                    }
                    if (string.IsNullOrEmpty(proxySummary.ConnectionSummary))
                    {
                        throw new Exception("No data for proxysummary.");
                    }
                    summary = JsonConvert.DeserializeObject<ProxyConnectionSummary>(proxySummary.ConnectionSummary, new JsonSerializerSettings { DateFormatString = DateFormat });
                }
                catch (Exception ex)
                {
                    if (onException != null)
                    {
                        onException(ex);
                    }
                }
                if (summary == null)
                {
                    summary = new ProxyConnectionSummary();
                }

                if (proxyInstance != null)
                {
                    summary.ProxyInst = proxyInstance;
                }
                else
                {
                    summary.ProxyInst = new ProxyInstance
                    {
                        IsNew = true,
                        IsActive = false,
                        MachineName = machineName
                    };
                }
                return summary;
            }

            public static void SaveToDb(ProxyConnectionSummary summary, Action<string> onVerboseLog = null, Action<Exception> onException = null)
            {
                //Save changes back to the DB.
                string jsonConnectionSummary = "";
                { //Create summary json
                    try
                    {
                        //Serialize the updated class.
                        JsonSerializerSettings settings = new JsonSerializerSettings
                        {
                            NullValueHandling = NullValueHandling.Ignore,
                            DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate,
                            DateFormatString = DateFormat,
                        };

                        string serialized = JsonConvert.SerializeObject(summary, Formatting.None, settings);
                        int numChars = serialized.Length / 1024;
                        jsonConnectionSummary = serialized;
                        int numCharsSaved = jsonConnectionSummary.Length / 1024;

                        if (onVerboseLog != null)
                        {
                            onVerboseLog("Serialized proxy summary: " + numChars + "KB, saving " + numCharsSaved + "KB.");
                        }
                    }
                    catch (Exception ex)
                    {
                        if (onException != null)
                        {
                            onException(ex);
                        }
                        jsonConnectionSummary = "";
                    }
                }

                if (summary.ProxyInst.IsNew)
                {
                    summary.ProxyInst.DateTimeHeartbeat = DateTime.Now;
                    ProxyInstances.Insert(summary.ProxyInst);
                }
                else
                {
                    ProxyInstances.UpdateHeartbeat(summary.ProxyInst.ProxyInstanceNum, DateTime.Now);
                }

                ProxyInstances.UpsertProxySummary(summary.ProxyInst.ProxyInstanceNum, jsonConnectionSummary);
                ProxyConnectionAttempts.CleanUpStaleConnectionsForProxyInstanceNum(summary.ProxyInst.ProxyInstanceNum);
            }

            public class ProxyConnection
            {
                /// <summary>The regkey this connection corresponds to.</summary>
                [JsonProperty(PropertyName = "A")]
                public long RegKeyNum;
                /// <summary>An approximate time that the connection occurred.</summary>
                [JsonProperty(PropertyName = "B")]
                public DateTime DateTimeConnected;
            }
        }

        #endregion Classes - Public
    }
}
