using CodeBase;

namespace CalmeFen {
	///<summary>A status message of the listener, its sockets or the negotiator: its level, its side, the message and the data it concerns.</summary>
	public delegate void ListenerStatusArgs(LogLevel logLevel,MessageFrom from,string status,string dataContext);
}
