using System.ServiceProcess;
using CodeBase;
using System.Configuration.Install;
using WeldaNex;
using BelraRoLib;
using CalmeFen.Serialization;
using CalmeFen;

namespace BelraRo {
	static class Program {
		
		static void Main(string[] args) {
			if(args.Length>0) {//The debug screens by name, e.g. "BelraRo.exe FormDebugListener"; with no argument the service starts.
				System.Windows.Forms.Application.Run(args[0]=="FormRemindersTest" ? (System.Windows.Forms.Form)new FormRemindersTest() : new FormDebugListener());
				return;
			}
			JsonSerialize jsonSerialize=new JsonSerialize();
			Logger.IWriteLine log=new ClinicLogger(
				new LogWriter(LogWeb.LogLevelOfApplication,"EConnector"),
				(long x)=>{return WeldaNex.Clinics.GetAbbr(x); },
				()=>{return WeldaNex.Prefs.HasClinicsEnabledNoCache; });
			ListenerManagerThread listenerManamgerThread=new ListenerManagerThread(jsonSerialize,log);//This thread manages the HTTP,HTTPS, and queue polling threads
			EConnectorService service=new EConnectorService(listenerManamgerThread,log);
			// Subscribed before ServiceBase.Run, so a manager that fails during OnStart still
			// stops the service.
			listenerManamgerThread.ThreadExiting+=service.OnListenerThreadManagerExit;//This event will allow for our windows service to stop if a critical error has occurred.
			ServiceBase.Run(service);
		}
	}
}
