/*
 * Runs one APIService under the Windows service host, logging from verbose level upward.
 */
using CodeBase;
using System.ServiceProcess;

namespace ZalviTor {
	internal static class Program {
		static void Main() {
			ServiceBase.Run(new APIService(new LogWriter(LogLevel.Verbose,"APIService")));
		}
	}
}
