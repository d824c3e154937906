/*
 * Registers the program as a Windows service when an installer tool loads this assembly. It runs
 * the service as LocalSystem with automatic start, and names it from a "/ServiceName="
 * command-line argument if one is given, otherwise from a fixed default.
 */
using System;
using System.Configuration.Install;
using System.ServiceProcess;
using System.ComponentModel;

namespace BelraRo {
	[RunInstaller(true)]
	public class ProjectInstaller : Installer {
		private ServiceInstaller serviceInstaller1;
		private ServiceProcessInstaller processInstaller;

		public ProjectInstaller() {
			processInstaller=new ServiceProcessInstaller();
			serviceInstaller1=new ServiceInstaller();
			// Service will run under system account
			processInstaller.Account=ServiceAccount.LocalSystem;
			// Service will have Start Type of Automatic
			serviceInstaller1.StartType=ServiceStartMode.Automatic;
			serviceInstaller1.ServiceName="ZenveLinCustListener";
			string[] args=Environment.GetCommandLineArgs();
			// The loop never breaks, so if several arguments match, the last one sets the name.
			for(int i=0;i<args.Length;i++) {
				if(args[i].StartsWith("/ServiceName")) {
					// For example, "/ServiceName=Foo" gives "Foo".
					serviceInstaller1.ServiceName=args[i].Substring(13);//13 gets us past the "/ServiceName="
				}
			}
			Installers.Add(serviceInstaller1);
			Installers.Add(processInstaller);
		}

	}
}
