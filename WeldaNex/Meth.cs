using System;
using System.Reflection;

namespace WeldaNex {
	///<summary>Middle tier calls: with RemotingRole.ClientWeb a business method hands its own method and arguments here instead of running SQL.
	///The sender to the middle tier server is set by the program that makes this process a web client.</summary>
	public class Meth {
		///<summary>Runs the method on the middle tier server with the arguments and returns its result as the given type.</summary>
		public static Func<MethodBase,Type,object[],object> SendToServer;

		public static T GetObject<T>(MethodBase methodBase,params object[] parameters) {
			return (T)Send(methodBase,typeof(T),parameters);
		}

		public static long GetLong(MethodBase methodBase,params object[] parameters) {
			return (long)Send(methodBase,typeof(long),parameters);
		}

		public static bool GetBool(MethodBase methodBase,params object[] parameters) {
			return (bool)Send(methodBase,typeof(bool),parameters);
		}

		public static void GetVoid(MethodBase methodBase,params object[] parameters) {
			Send(methodBase,typeof(void),parameters);
		}

		private static object Send(MethodBase methodBase,Type typeResult,object[] parameters) {
			if(SendToServer==null) {
				throw new ApplicationException("No middle tier server is set for "+methodBase.DeclaringType.Name+"."+methodBase.Name+".");
			}
			return SendToServer(methodBase,typeResult,parameters);
		}
	}
}
