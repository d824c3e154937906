using BelraRoLib;
using CalmeFen;
using CodeBase;
using System;
using System.Runtime.InteropServices;
using System.ServiceProcess;

namespace BelraRo {
	public class EConnectorService:ServiceBase {
		private ListenerManagerThread _threadListenerManager;
		private readonly Logger.IWriteLine _log;
		/// <summary>
		/// Set once a stop has begun, so OnStop and the manager's exit handler stop the service
		/// only once.
		/// </summary>
		private bool _wasStopped=false;
		private System.ComponentModel.IContainer components;
		[FlagsAttribute]
		public enum EXECUTION_STATE:uint {
			
			ES_AWAYMODE_REQUIRED=0x00000040,

			ES_CONTINUOUS=0x80000000,

			ES_DISPLAY_REQUIRED=0x00000002,

			ES_SYSTEM_REQUIRED=0x00000001
		}

		[DllImport("kernel32.dll",CharSet=CharSet.Auto,SetLastError=true)]
		static extern EXECUTION_STATE SetThreadExecutionState(EXECUTION_STATE esFlags);

		public EConnectorService(ListenerManagerThread listenerManagerThread,Logger.IWriteLine log) {
			InitializeComponent();
			_threadListenerManager=listenerManagerThread;
			_log=log;
		}

		private void KeepSystemAwake() {
			try {
				//This will force the system to stay awake.
				//It will not allow the system to automatically sleep (or hibernate).
				//This setting will be removed automatically when the process ends.
				_log.WriteLine("Setting the no-sleep override.",LogLevel.Info);
				// ES_CONTINUOUS keeps the flag in force until it is changed or the process ends;
				// without it the call only resets the idle timer once. The returned previous state
				// is ignored.
				SetThreadExecutionState(EXECUTION_STATE.ES_CONTINUOUS | EXECUTION_STATE.ES_SYSTEM_REQUIRED);
			}
			catch(Exception ex) {
				_log.WriteLine(MiscUtils.GetExceptionText(ex),LogLevel.Error);
			}
		}

		protected override void OnStart(string []args) {
			// Called outside the try below because it handles its own errors, so failing to set
			// the flag never blocks startup.
			KeepSystemAwake();
			try {
				_log.WriteLine("BelraRo Service is starting.",LogLevel.Info);
				_threadListenerManager.Start();
			}
			catch(Exception ex) {
				_log.WriteLine(MiscUtils.GetExceptionText(ex),LogLevel.Error);
				// A start failure stops the service, so it does not keep running without the
				// listener manager.
				Stop();
			}
		}
		
		protected override void OnStop() {
			try {
				if(_wasStopped) {
					return;
				}
				// Set before the manager is stopped, so an exit event raised while it stops
				// returns early instead of calling Stop() again.
				_wasStopped=true;
				_log.WriteLine("BelraRo Service has stopped.",LogLevel.Info);
				_threadListenerManager.Stop();
			} catch(Exception ex) {
				_log.WriteLine(MiscUtils.GetExceptionText(ex),LogLevel.Error);
			}
		}

		///<summary>If the listener thread manager exits then we need to stop the service.</summary>
		public void OnListenerThreadManagerExit(object sender,EventArgs e) {
			if(_wasStopped) {
				return;
			}//The service has already been stopped
			//The listener thread manager has stopped working (critical error) and we should stop
			Stop();
		}

		protected override void Dispose(bool disposing) {
			if(disposing && components!=null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			ServiceName="BelraRo";
		}
	}
}
