using System;
using CodeBase;

namespace CalmeFen {
	///<summary>Stand-in until src/CalmeFen/ListenerThreadProxy.cs builds (it waits on the eConnector's proxy socket): that file holds the real LogWeb.
	///EmailManager needs only this level. Delete this file, and its line in CalmeFen.csproj, when ListenerThreadProxy.cs leaves NotBuilt.targets.</summary>
	public class LogWeb {
		public static LogLevel LogLevelOfApplication=LogLevel.Error;

		///<summary>Writes the exception with its context to the Error log. DtoException needs this.</summary>
		public static void InsertException(Exception e,string dataContext) {
			Logger.WriteLine(dataContext+"\r\n"+e,LogLevel.Error);
		}

		///<summary>Writes the message at the level. MobileAppVersions needs this.</summary>
		public static void InsertLog(LogLevel logLevel,string message) {
			Logger.WriteLine(message,logLevel);
		}
	}
}
