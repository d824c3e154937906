using System;
using System.Threading;
using CalmeFen;

namespace HQProxyService {
	///<summary>HQ's proxy service: creates HQProxyMonitor and calls Start, which starts HQProxy's listeners from the proxyinstance row of this machine
	///(ConnectionStore.xml names the database). Runs until Enter is pressed, or until killed when its input is not a terminal.</summary>
	class Program {
		static void Main(string[] args) {
			HQProxyMonitor monitor=new HQProxyMonitor();
			if(!monitor.Start()) {
				Console.WriteLine("HQProxyMonitor did not start.");
				return;
			}
			Console.WriteLine("HQProxyMonitor started on "+Environment.MachineName+".");
			if(Console.IsInputRedirected) {
				Thread.Sleep(Timeout.Infinite);
			}
			Console.ReadLine();
			monitor.Stop();
		}
	}
}
