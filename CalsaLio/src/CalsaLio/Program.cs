/*
 * Parses up to four optional arguments, starts an EmailProcessor on the named pipe, then blocks
 * until the processor signals exit before stopping threads and closing the logger.
 */
using CodeBase;
using System;
using System.Threading;

namespace CalsaLio
{
	public class Program
	{
		///<summary>
		///Parameters:
		///args[0] = string PipeName
		///args[1] = LogLevel logging
		///args[2] = int emailSendTimeoutMs
		///args[3] = int lifetime in minutes
		///</summary>
		public static void Main(string[] args)
		{
			string pipeName = args.Length > 0 ? args[0] : "CalsaLioPipe";
			// A missing or unparsable level falls back to Error.
			LogLevel logLevel = Enum.TryParse(args.Length > 1 ? args[1] : "Error", out LogLevel r) ? r : LogLevel.Error;
			int? emailSendTimeoutMs = null;
			if (args.Length > 2 && int.TryParse(args[2], out int emailSendTimeout))
			{
				emailSendTimeoutMs = emailSendTimeout;
			}

			TimeSpan? lifetime = null;
			if (args.Length > 3 && int.TryParse(args[3], out int lifetimeMinutes))
			{
				lifetime = TimeSpan.FromMinutes(lifetimeMinutes);
			}
			AutoResetEvent resetEvent = new AutoResetEvent(false);
			EmailProcessor processor = new EmailProcessor(resetEvent, pipeName, logLevel, emailSendTimeoutMs, lifetime);
			processor.Init();
			// OnExit sets this event when the pipe disconnects, a kill command is answered or the
			// lifetime expires.
			resetEvent.WaitOne();
			ODThread.QuitSyncAllOdThreads(0);
			Logger.CloseLogger();
		}
	}
}
