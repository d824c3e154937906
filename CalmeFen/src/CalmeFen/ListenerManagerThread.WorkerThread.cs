using System;
using CodeBase;

namespace CalmeFen {
	public partial class ListenerManagerThread {
		private partial class WorkerThread {
			///<summary>Starts the thread named threadName that runs worker whenever threadRunFrequency has passed since its last run (dateTimeLastRan at first),
			///checking once a second. The worker's errors go to the log folder of the thread's name.</summary>
			public WorkerThread(Action<WorkerThread> worker,string threadName,TimeSpan threadRunFrequency,DateTime dateTimeLastRan) {
				DateTimeLastRan=dateTimeLastRan;
				ThreadRunFrequency=threadRunFrequency;
				LogDirectory=threadName;
				WorkerRunContext context=new WorkerRunContext { owner=this,worker=worker };
				Thread=new ODThread(1000,context.RunWorkerIfDue);
				Thread.Name=threadName;
				Thread.AddExceptionHandler(context.LogWorkerException);
				Thread.Start(true);
			}
		}
	}
}
