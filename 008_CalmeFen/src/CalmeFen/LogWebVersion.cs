using System.Reflection;

namespace CalmeFen {
	public partial class LogWeb {
		///<summary>The version of this library, which the listener requests of DtoManage carry as their name.</summary>
		public static string CurProductVersion() {
			return Assembly.GetExecutingAssembly().GetName().Version.ToString();
		}
	}
}
