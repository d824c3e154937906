using System.Reflection;

namespace CalmeFen {
	public partial class LogWeb {
		///<summary>The log folder of the listener and of the monitors the eConnector runs.</summary>
		public const string LogNameOfListener="Listener";
		///<summary>The log folder of the listener proxy.</summary>
		public const string LogNameOfListenerProxy="ListenerProxy";

		///<summary>The version of this library, which the listener requests of DtoManage carry as their name.</summary>
		public static string CurProductVersion() {
			return Assembly.GetExecutingAssembly().GetName().Version.ToString();
		}
	}
}
