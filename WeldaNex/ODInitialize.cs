using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;

namespace WeldaNex {
	public class ODInitialize {
		///<summary>Set by tests that must not start other processes, like the email process.</summary>
		public static bool IsRunningInUnitTest;

		///<summary>Prepares a program that runs without a user: web requests it makes may use TLS 1.2.</summary>
		public static void Initialize() {
			ServicePointManager.SecurityProtocol|=SecurityProtocolType.Tls12;
		}

		///<summary>Answers every load of the named assembly, whatever version is asked for, with the one already loaded or else the file at path.</summary>
		public static void FixPackageAssembly(string assemblyName,string path) {
			AppDomain.CurrentDomain.AssemblyResolve+=(sender,args) => {
				if(new AssemblyName(args.Name).Name!=assemblyName) {
					return null;
				}
				Assembly assembly=AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(x => x.GetName().Name==assemblyName);
				if(assembly==null && File.Exists(path)) {
					assembly=Assembly.LoadFrom(path);
				}
				return assembly;
			};
		}
	}
}
