using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace CodeBase {
	///<summary>Runs a worker delegate on a background thread, once or repeatedly every TimeIntervalMS. Started threads are kept in a static registry so they can be found by group name and quit together.</summary>
	public class ODThread {
		public delegate void WorkerDelegate(ODThread odThread);
		public delegate void ExceptionDelegate(Exception e);
		private static readonly List<ODThread> _listThreads=new List<ODThread>();
		private static readonly object _lockThreads=new object();
		private readonly WorkerDelegate _worker;
		private readonly AutoResetEvent _eventWakeup=new AutoResetEvent(false);
		private readonly object _lockHandlers=new object();
		private ExceptionDelegate _onException;
		private WorkerDelegate _onExit;
		private Thread _thread;
		private ApartmentState _apartmentState=ApartmentState.MTA;
		private bool _isAutoCleanup;
		private volatile bool _hasQuit;
		///<summary>Milliseconds to wait between runs of the worker. 0 or less runs the worker once.</summary>
		public volatile int TimeIntervalMS;
		public string Name="";
		public string GroupName="";
		///<summary>The parameters given to the constructor.</summary>
		public object[] Parameters;

		///<summary>True once QuitAsync or QuitSync has been called, or the thread has finished.</summary>
		public bool HasQuit {
			get { return _hasQuit; }
		}

		public ODThread(WorkerDelegate worker) : this(0,worker) {
		}

		public ODThread(int timeIntervalMS,WorkerDelegate worker,params object[] parameters) {
			TimeIntervalMS=timeIntervalMS;
			_worker=worker;
			Parameters=parameters;
		}

		///<summary>Called with any exception the worker throws. While a handler is attached, a repeating thread keeps running after an exception; without one the thread ends.</summary>
		public void AddExceptionHandler(ExceptionDelegate onException) {
			lock(_lockHandlers) {
				_onException+=onException;
			}
		}

		///<summary>Called on the thread once the worker loop has ended.</summary>
		public void AddExitHandler(WorkerDelegate onExit) {
			lock(_lockHandlers) {
				_onExit+=onExit;
			}
		}

		///<summary>Must be called before Start.</summary>
		public void SetApartmentState(ApartmentState apartmentState) {
			_apartmentState=apartmentState;
		}

		///<summary>Starts the thread. When isAutoCleanup is true the thread is removed from the registry as soon as it exits, otherwise it stays there until QuitSync or QuitSyncAllOdThreads.</summary>
		public void Start(bool isAutoCleanup=false) {
			if(_thread!=null) {
				throw new Exception("Thread already started: "+Name);
			}
			_isAutoCleanup=isAutoCleanup;
			_thread=new Thread(Run);
			_thread.IsBackground=true;
			if(!string.IsNullOrEmpty(Name)) {
				_thread.Name=Name;
			}
			_thread.SetApartmentState(_apartmentState);
			lock(_lockThreads) {
				_listThreads.Add(this);
			}
			_thread.Start();
		}

		private void Run() {
			try {
				while(!_hasQuit) {
					try {
						_worker(this);
					}
					catch(Exception e) {
						ExceptionDelegate onException;
						lock(_lockHandlers) {
							onException=_onException;
						}
						if(onException==null) {
							break;
						}
						onException(e);
					}
					if(TimeIntervalMS<=0 || _hasQuit) {
						break;
					}
					Wait(TimeIntervalMS);
				}
			}
			finally {
				_hasQuit=true;
				WorkerDelegate onExit;
				lock(_lockHandlers) {
					onExit=_onExit;
				}
				try {
					onExit?.Invoke(this);
				}
				finally {
					if(_isAutoCleanup) {
						RemoveThread(this);
					}
				}
			}
		}

		///<summary>Blocks the calling thread up to timeoutMS. Returns early when Wakeup, QuitAsync or QuitSync is called.</summary>
		public void Wait(int timeoutMS) {
			_eventWakeup.WaitOne(timeoutMS);
		}

		///<summary>Ends the current wait between runs so the worker runs again right away.</summary>
		public void Wakeup() {
			_eventWakeup.Set();
		}

		///<summary>Asks the thread to stop after the current run of the worker and returns at once. With isAutoCleanup it also leaves the registry when it exits.</summary>
		public void QuitAsync(bool isAutoCleanup=false) {
			_isAutoCleanup|=isAutoCleanup;
			_hasQuit=true;
			_eventWakeup.Set();
		}

		///<summary>Asks the thread to stop and waits up to timeoutMS for it to finish. The thread is then removed from the registry.</summary>
		public void QuitSync(int timeoutMS) {
			QuitAsync();
			Join(timeoutMS);
			RemoveThread(this);
		}

		///<summary>Waits up to timeoutMS for the thread to finish. Returns true if it has finished or was never started.</summary>
		public bool Join(int timeoutMS) {
			if(_thread==null || _thread==Thread.CurrentThread) {
				return _thread==null;
			}
			return _thread.Join(Math.Max(0,timeoutMS));
		}

		private static void RemoveThread(ODThread odThread) {
			lock(_lockThreads) {
				_listThreads.Remove(odThread);
			}
		}

		///<summary>Returns the started threads in the given group that are still registered.</summary>
		public static List<ODThread> GetThreadsByGroupName(string groupName) {
			lock(_lockThreads) {
				return _listThreads.FindAll(x => x.GroupName==groupName);
			}
		}

		///<summary>Waits up to timeoutMS in total for every thread of the group to finish. If doQuitAfterTimeout, threads still running afterwards are asked to quit.</summary>
		public static void JoinThreadsByGroupName(int timeoutMS,string groupName,bool doQuitAfterTimeout) {
			DateTime dateTimeEnd=DateTime.Now.AddMilliseconds(timeoutMS);
			foreach(ODThread odThread in GetThreadsByGroupName(groupName)) {
				if(!odThread.Join((int)Math.Max(0,(dateTimeEnd-DateTime.Now).TotalMilliseconds)) && doQuitAfterTimeout) {
					odThread.QuitAsync();
				}
			}
		}

		///<summary>Asks every registered thread to quit, waits up to timeoutMS for each, and clears the registry.</summary>
		public static void QuitSyncAllOdThreads(int timeoutMS) {
			List<ODThread> listThreads;
			lock(_lockThreads) {
				listThreads=new List<ODThread>(_listThreads);
			}
			listThreads.ForEach(x => x.QuitAsync());
			listThreads.ForEach(x => x.QuitSync(timeoutMS));
		}

		///<summary>Runs the actions on numThreads threads (all at once when 0) and waits up to timeout for them to finish. Actions not started by then are skipped. Exceptions from an action go to onException.</summary>
		public static void RunParallel(List<Action> listActions,TimeSpan timeout,int numThreads=0,Action<Exception> onException=null) {
			ConcurrentQueue<Action> queueActions=new ConcurrentQueue<Action>(listActions);
			string groupName="RunParallel-"+Guid.NewGuid().ToString();
			int countThreads=(numThreads<=0 ? listActions.Count : Math.Min(numThreads,listActions.Count));
			for(int i=0;i<countThreads;i++) {
				ODThread odThread=new ODThread(o => {
					while(!o.HasQuit && queueActions.TryDequeue(out Action action)) {
						try {
							action();
						}
						catch(Exception e) {
							onException?.Invoke(e);
						}
					}
				});
				odThread.Name=groupName+"-"+i;
				odThread.GroupName=groupName;
				odThread.Start(true);
			}
			JoinThreadsByGroupName((int)timeout.TotalMilliseconds,groupName,true);
		}
	}
}
