using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;

namespace CodeBase {
	public static class ODMethodsT {
		///<summary>Returns obj, else objDefault, else a new T when both are null.</summary>
		public static T Coalesce<T>(T obj,T objDefault=null) where T:class,new() {
			return obj??objDefault??new T();
		}

		///<summary>Returns valueNew when value equals valueIf, otherwise value.</summary>
		public static T ValueIf<T>(T value,T valueIf,T valueNew) {
			return EqualityComparer<T>.Default.Equals(value,valueIf) ? valueNew : value;
		}
	}

	public static class ODMathLib {
		public static T Max<T>(T a,T b) where T:IComparable<T> {
			return a.CompareTo(b)>=0 ? a : b;
		}

		public static T Min<T>(T a,T b) where T:IComparable<T> {
			return a.CompareTo(b)<=0 ? a : b;
		}
	}

	///<summary>One shared random generator, safe to use from any thread.</summary>
	public static class ODRandom {
		private static readonly Random _random=new Random();

		///<summary>A number from minValue up to but not including maxValue.</summary>
		public static int Next(int minValue,int maxValue) {
			lock(_random) {
				return _random.Next(minValue,maxValue);
			}
		}
	}

	public static class ODStructConsts {
		///<summary>Bytes in a uint.</summary>
		public const int UINT_SIZE=sizeof(uint);
	}

	public class ODTuple<T1,T2> {
		public T1 Item1;
		public T2 Item2;

		public ODTuple(T1 item1,T2 item2) {
			Item1=item1;
			Item2=item2;
		}
	}

	public static class ODEnvironment {
		///<summary>True if id (a computer name, an IP address, or a URI whose host is one of those) names this computer.</summary>
		public static bool IdIsThisComputer(string id) {
			string host=id.Trim();
			if(Uri.TryCreate(host,UriKind.Absolute,out Uri uri) && !string.IsNullOrEmpty(uri.Host)) {
				host=uri.Host;
			}
			host=host.Trim('\\','/').ToLower();
			List<string> listNames=new List<string> { "localhost",Environment.MachineName.ToLower(),Dns.GetHostName().ToLower() };
			if(listNames.Contains(host) || listNames.Any(x => host.StartsWith(x+"."))) {
				return true;
			}
			if(!IPAddress.TryParse(host,out IPAddress ipAddress)) {
				return false;
			}
			return IPAddress.IsLoopback(ipAddress)
				|| NetworkInterface.GetAllNetworkInterfaces().SelectMany(x => x.GetIPProperties().UnicastAddresses).Any(x => x.Address.Equals(ipAddress));
		}
	}

	public static class ServicesHelper {
		///<summary>The name of the Windows service that runs in this process. Uses WMI, so it throws on other systems and when the process is not a service.</summary>
		public static string GetCurrentProcessServiceName() {
			int processId=Process.GetCurrentProcess().Id;
			using(ManagementObjectSearcher searcher=new ManagementObjectSearcher("SELECT Name FROM Win32_Service WHERE ProcessId="+processId)) {
				foreach(ManagementObject service in searcher.Get()) {
					return service["Name"].ToString();
				}
			}
			throw new Exception("No service runs in process "+processId+".");
		}
	}

	///<summary>The local time of this computer.</summary>
	public static class DateTime_ {
		public static DateTime Now {
			get { return DateTime.Now; }
		}
	}
}
