using System;
using CodeBase;

namespace BelraRoLib {
	///<summary>The eConnector's log: writes each line through the log writer it is made with. It is also given how to name a clinic and whether clinics
	///are on, for lines about one clinic; no caller writes such lines yet.</summary>
	public class ClinicLogger:Logger.IWriteLine {
		private Logger.IWriteLine _log;

		public ClinicLogger(Logger.IWriteLine log,Func<long,string> getClinicAbbr,Func<bool> hasClinicsEnabled) {
			_log=log;
		}

		public void WriteLine(string data,LogLevel logLevel,string subDirectory="") {
			_log.WriteLine(data,logLevel,subDirectory);
		}
	}
}
