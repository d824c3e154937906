using System;
using CodeBase;

namespace CalmeFen {
	public partial class ListenerManagerThread {
		///<summary>Raised when the manager thread exits, so that the service hosting it can stop.</summary>
		public event EventHandler ThreadExiting;

		///<summary>The manager as the eConnector's Program makes it: its exit raises ThreadExiting.</summary>
		public ListenerManagerThread(Serialization.JsonSerialize jsonSerialize,Logger.IWriteLine log) {
			this._threadExit=(sender,e) => ThreadExiting?.Invoke(sender,e);
			//The automated messages go out through the email process that Main keeps running.
			WeldaNex.AutoComm.GetEmailSender=() => EmailManager.Manager;
		}
	}
}
