/*
 * Polls the database row for this machine on a background thread and keeps the running HQProxy
 * listeners matched to it. The polling step compares the fetched row with the cached copy in
 * _cacheProxyInst. Any difference makes it stop the current HQProxy and start a new one when the
 * row is active. Start must come first to create the thread. Stop shuts down the listeners and
 * asks the thread to quit, and the thread's exit handler clears _odThread so that Start can
 * succeed again. Log calls from the loop and from listener callbacks all go through one helper
 * that picks a log subdirectory and skips messages above the running proxy's log level.
 */
using System;
using System.Web;
using System.Net;

using DrameVex;
using CodeBase;
using WeldaNex;

namespace CalmeFen {
    ///<summary>Designed to manage the HQProxy service and keep it up to date with changes made to the proxy instance.</summary>
    public class HQProxyMonitor {
        ///<summary>Directory for logs written by this thread.</summary>
        public const string LOG_DIRECTORY = "ProxyService";
        /// <summary>
        /// Last row read from the database; null until a row is seen, after a delete, or after a
        /// failed restart, which makes the next pass treat the row as changed.
        /// </summary>
        private TableTypes.ProxyInstance _cacheProxyInst;
        /// <summary>
        /// Proxy whose listeners are running; null whenever no listeners have been started by this
        /// monitor.
        /// </summary>
        private HQProxy _hqProxy;
        /// <summary>
        /// Callbacks handed to every HQProxy this monitor starts; set once per Start.
        /// </summary>
        private ProxyEvents _proxyEvents;
        private ODThread _odThread;
        /// <summary>
        /// MinValue makes the first pass run at once instead of waiting out the refresh rate.
        /// </summary>
        private DateTime _lastRun=DateTime.MinValue;
        /// <summary>
        /// Starts at one minute; after the first full pass it becomes 5 seconds when something
        /// changed or 10 seconds when nothing did.
        /// </summary>
        private TimeSpan _refreshRate=TimeSpan.FromMinutes(1);


        ///<summary>True if the monitor is currently running.</summary>
        public bool IsRunning {
            get {
                // Only the thread's exit handler clears _odThread, so this stays true after Stop
                // until the thread has actually exited.
                return _odThread!=null;
            }
        }

        ///<summary>Starts the monitor and spawns new worker thread.  Returns true if the monitor was started.  Monitor is already running = false.  All events concerning the proxy service are processed through this monitor. Null for levels that do not need to have events handled.</summary>
        public bool Start(ProxyEvents proxyEvents=null){
            try {
                // The throw is caught below, so a second call logs and returns false rather than
                // raising.
                if(_odThread!=null) {
                    throw new Exception("Already running.");
                }
                //Initialize default events.  If events aren't passed into this method then every event does nothing.
                _proxyEvents=proxyEvents??new ProxyEvents(
					(ODSocketAbs socket,IPEndPoint localEP,IPEndPoint remoteEP)=>{},
					(ODSocketAbs socket,IPEndPoint localEP,IPEndPoint remoteEP)=>{},
					(ODSocketAbs socket,IPEndPoint localEP,IPEndPoint remoteEP)=>{},
					(ODSocketAbs socket)=>{},
					(ODSocketAbs socket)=>{},
					(ODSocketAbs socket)=>{},
					(ODSocketAbs socket)=>{},
					(ODSocketAbs socket)=>{},
					(ODSocketAbs socket)=>{},
					(ODSocketAbs socket)=>{},
					(ODSocketAbs socket)=>{},
					(ODSocketAbs socket)=>{}
				);
                _odThread=new ODThread(1,_LoopingHQProxyInstancesThread);
                _odThread.AddExceptionHandler(new ODThread.ExceptionDelegate((Exception e)=>{
                    Logger.WriteException(e,"HQProxyMonitor");
                }));
                // Clears _odThread when the thread ends, which is what lets IsRunning turn false
                // and Start run again.
                _odThread.AddExitHandler(_HQProxyMonitorExitHandler);
                _odThread.Name="HQProxyMonitorThread";
                _odThread.Start(true);
                return true;
            }
            catch(Exception ex) {
                Logger.WriteException(ex,"HQProxyMonitor failed getting started.");
                return false;
            }
        }

        ///<summary>Stops the monitor and destroys the running thread.  Appropriately stops listeners and exits all threads, working or looping as fast as possible.</summary>
        public void Stop()
        {
            // Unlike the polling loop, this does not wait on the result of StopAllListeners, and
            // it leaves _hqProxy set.
            if(_hqProxy!=null && _hqProxy.IsProxyRunning) {
                _hqProxy.StopAllListeners();
            }
            if(_odThread!=null) {
                _odThread.QuitAsync(true);
            }
        }

        private void _LoopingHQProxyInstancesThread(ODThread odThread) {
            // The thread keeps calling this method; every call before the refresh interval has
            // passed returns here without doing anything.
            if(DateTime.Now.Subtract(_lastRun)<_refreshRate) {
                //Not time to refresh yet.  Return control to the thread.
                return;
            }
            _lastRun=DateTime.Now;
            // Set on every pass before ProxyInstances.GetOne reads this machine's row.
            ConnectionStore.SetDbT(ConnectionNames.localhost_admin);
            Action<string> log=delegate(string reason) {
                _StatusChangeHandler(LogLevel.Error,reason,"HQProxyMonitor");
            };
            // Any logChanged call sets this, and that triggers the stop and restart below.
            bool hasChanged=false;
            Action<string> logChanged=delegate(string reason) {
                log(reason);
                hasChanged=true;
            };
            string thisMachineName=Environment.MachineName;
            log("This machine name: "+thisMachineName);
            TableTypes.ProxyInstance dbProxyInst=ProxyInstances.GetOne(thisMachineName);//null if there is no database entry for this machine.
            // Both null counts as a change, so while no row exists each pass logs it and the rate
            // stays at 5 seconds.
            if(_cacheProxyInst==null && dbProxyInst==null) {
                logChanged("No proxy instance created yet for machine: "+thisMachineName);
            }
            if(_cacheProxyInst==null && dbProxyInst!=null) {
                logChanged("New proxy instance created for machine: "+thisMachineName);
            }
            if(_cacheProxyInst!=null && dbProxyInst==null) {
                logChanged("Proxy instance for machine deleted: "+thisMachineName);
            }
            // Each differing field is logged as old->new. All fields are checked, so one pass can
            // log several changes.
            if(dbProxyInst!=null && _cacheProxyInst!=null) {//if instance exists now check and see if any properties changed
                if(_cacheProxyInst.IsActive!=dbProxyInst.IsActive) {
                    logChanged("Active set to: "+_cacheProxyInst.IsActive.ToString()+"->"+dbProxyInst.IsActive.ToString());
                }
                // Two inactive copies also mark a change. A row that stays inactive therefore
                // keeps the 5 second rate and restarts nothing, because no proxy is started for
                // it.
                if(!_cacheProxyInst.IsActive && !dbProxyInst.IsActive) {
                    logChanged("Nothing to change as instance is not active.");
                }
                if(_cacheProxyInst.IPImmortalListener!=dbProxyInst.IPImmortalListener) {
                    logChanged("IPImmortalListener set to: "+_cacheProxyInst.IPImmortalListener+"->"+dbProxyInst.IPImmortalListener);
                }
                if(_cacheProxyInst.IPResponseListener!=dbProxyInst.IPResponseListener) {
                    logChanged("IPResponseListener set to: "+_cacheProxyInst.IPResponseListener+"->"+dbProxyInst.IPResponseListener);
                }
                if(_cacheProxyInst.IPRequestListener!=dbProxyInst.IPRequestListener) {
                    logChanged("IPRequestListener set to: "+_cacheProxyInst.IPRequestListener+"->"+dbProxyInst.IPRequestListener);
                }
                if(_cacheProxyInst.PortImmortalListener!=dbProxyInst.PortImmortalListener) {
                    logChanged("PortImmortalListener set to: "+_cacheProxyInst.PortImmortalListener.ToString()+"->"+dbProxyInst.PortImmortalListener.ToString());
                }
                if(_cacheProxyInst.PortResponseListener!=dbProxyInst.PortResponseListener) {
                    logChanged("PortResponseListener set to: "+_cacheProxyInst.PortResponseListener.ToString()+"->"+dbProxyInst.PortResponseListener.ToString());
                }
                if(_cacheProxyInst.PortRequestListener!=dbProxyInst.PortRequestListener) {
                    logChanged("PortRequestListener set to: "+_cacheProxyInst.PortRequestListener.ToString()+"->"+dbProxyInst.PortRequestListener.ToString());
                }
                if(_cacheProxyInst.SocketTimeoutMS!=dbProxyInst.SocketTimeoutMS) {
                    logChanged("SocketTimeoutMS set to: "+_cacheProxyInst.SocketTimeoutMS.ToString()+"->"+dbProxyInst.SocketTimeoutMS.ToString());
                }
                if(_cacheProxyInst.TransmissionTimeoutMS!=dbProxyInst.TransmissionTimeoutMS) {
                    logChanged("TransmissionTimeoutMS set to: "+_cacheProxyInst.TransmissionTimeoutMS.ToString()+"->"+dbProxyInst.TransmissionTimeoutMS.ToString());
                }
                if(_cacheProxyInst.AckFrequencyMS!=dbProxyInst.AckFrequencyMS) {
                    logChanged("AckFrequencyMS set to: "+_cacheProxyInst.AckFrequencyMS.ToString()+"->"+dbProxyInst.AckFrequencyMS.ToString());
                }
                if(_cacheProxyInst.KeepAliveFrequencyMS!=dbProxyInst.KeepAliveFrequencyMS) {
                    logChanged("KeepAliveFrequencyMS set to: "+_cacheProxyInst.KeepAliveFrequencyMS.ToString()+"->"+dbProxyInst.KeepAliveFrequencyMS.ToString());
                }
                if(_cacheProxyInst.InitRequestThrottleMS!=dbProxyInst.InitRequestThrottleMS) {
                    logChanged("InitRequestThrottleMS set to: "+_cacheProxyInst.InitRequestThrottleMS.ToString()+"->"+dbProxyInst.InitRequestThrottleMS.ToString());
                }
            }
            if(!hasChanged) {
                // Example: with the initial one-minute rate, a first pass that finds no difference
                // waits 10 seconds before the next check.
                _refreshRate=TimeSpan.FromSeconds(10);//Only speed down if there is no change.
                log("No change to settings this refresh.");
                return;
            }
            try {
                _refreshRate=TimeSpan.FromSeconds(5);//An actual change has occured.  Check again quicker.
                // The cache is updated before the restart so the next pass compares against the
                // values now in use.
                _cacheProxyInst=dbProxyInst;
                if(_hqProxy!=null) {
                    log("HQ proxy is running, stopping all listeners...");
                    // Waits up to 10000 ms for the stop to complete. The reference is dropped
                    // whether or not it finished, so a slow stop only shows up in the log.
                    if(_hqProxy.StopAllListeners().WaitOne(10000)) {
                        log("Successfully stopped HQ proxy.");
                    }
                    else {
                        log("Failed to stop HQ proxy.");
                    }
                    _hqProxy=null;
                }
                // A deleted row leaves the listeners stopped until a row for this machine appears
                // again.
                if(_cacheProxyInst==null) {
                    log("Cache Proxy Instance is null.");
                    return;
                }
                log("dbProxy.IsActive: "+_cacheProxyInst.IsActive.ToString());
                // An inactive row leaves _hqProxy null, which also disables log-level filtering in
                // the log helper.
                if(_cacheProxyInst.IsActive) {
                    log("Starting HQProxy listeners.");
                    _hqProxy=new HQProxy(_HQProxyExitHandler);
                    _hqProxy.StartAllListeners(
                        _cacheProxyInst.PortImmortalListener,
                        _cacheProxyInst.PortRequestListener,
                        _cacheProxyInst.PortResponseListener,
                        _ListenerExceptionHandler,
                        _HQProxyExitHandler,
                        _StatusChangeHandler,
                        _proxyEvents.OnSocketImmortalLocalConnected,
                        _proxyEvents.OnSocketRequestLocalConnected,
                        _proxyEvents.OnSocketResponseLocalConnected,
                        _proxyEvents.OnSocketImmortalLocalExited,
                        _proxyEvents.OnSocketRequestLocalExited,
                        _proxyEvents.OnSocketResponseLocalExited,
                        _proxyEvents.OnListenerImmortalExited,
                        _proxyEvents.OnListenerRequestExited,
                        _proxyEvents.OnListenerResponseExited,
                        _proxyEvents.OnListenerImmortalStarted,
                        _proxyEvents.OnListenerRequestStarted,
                        _proxyEvents.OnListenerResponseStarted,
                        _cacheProxyInst.SocketTimeoutMS,
                        _cacheProxyInst.TransmissionTimeoutMS,
                        _cacheProxyInst.AckFrequencyMS,
                        _cacheProxyInst.KeepAliveFrequencyMS,
                        _cacheProxyInst.InitRequestThrottleMS);
                }
            }
            catch(Exception ex) {
                log("ERROR: "+ex.Message);
                // Clearing the cache makes the next pass see a difference from any existing row,
                // so the restart is attempted again.
                _cacheProxyInst=null;
            }
        }
        
        /// <summary>
        /// These overloads all feed the five-argument helper and differ only in the log directory.
        /// Exit handlers write to ProxyService\ExitHandlers, listener exceptions to
        /// ProxyService\ExceptionHandlers, and the rest to LOG_DIRECTORY.
        /// </summary>
        private void _StatusChangeHandler(LogLevel logLevel,string status,string dataContext) {
            _StatusChangeHandler(null,logLevel,status,dataContext,LOG_DIRECTORY);
        }

        private void _HQProxyExitHandler(LogLevel logLevel,string status,string dataContext) {
            _StatusChangeHandler(null,logLevel, status, dataContext,"ProxyService\\ExitHandlers");
        }

        private void _StatusChangeHandler(ODSocketAbs socket,LogLevel logLevel,string status,string dataContext) {
            _StatusChangeHandler(socket, logLevel, status, dataContext, LOG_DIRECTORY);
        }

        private void _ListenerExceptionHandler(ODSocketAbs socket,LogLevel logLevel,string status,string dataContext) {
            _StatusChangeHandler(socket,logLevel,status,dataContext,"ProxyService\\ExceptionHandlers");
        }

        private void _HQProxyExitHandler(ODSocketAbs socket,LogLevel logLevel,string status,string dataContext) {
            _StatusChangeHandler(socket,logLevel,status,dataContext,"ProxyService\\ExitHandlers");
        }

        /// <summary>
        /// Shared sink for the monitor's own messages and the callbacks given to HQProxy; a null
        /// socket is passed for messages from the monitor itself.
        /// </summary>
        private void _StatusChangeHandler(ODSocketAbs socket,LogLevel logLevel,string status,string dataContext,string directory) {
            // Any exception thrown while logging is discarded, so a logging failure cannot break
            // the polling loop or a listener callback.
            ODException.SwallowAnyException(() => {
                //Skip logging when the level is more verbose than the proxy's log level.
                Func<bool> shouldSkipLogging=() => _hqProxy!=null && logLevel > _hqProxy.LogLevel;
                ODSocketAbs.WriteLog(socket,logLevel,status,dataContext,directory,shouldSkipLogging,null);
            });
        }

        /// <summary>
        /// Runs when the worker thread ends, including after Stop's QuitAsync.
        /// </summary>
        private void _HQProxyMonitorExitHandler(ODThread o) {
            _odThread=null;
        }
    }
}
