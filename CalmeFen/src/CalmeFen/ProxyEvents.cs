/*
 * Gathers twelve socket and listener callbacks into one object that can be handed around as a
 * unit. The constructor copies each argument into the public field in the same position. Because
 * the fields stay public and writable, callers can swap single handlers after construction.
 */
using DrameVex;

namespace CalmeFen {
  /// <summary>
  /// Holds one connected, exited, started callback set for each of the three channels: immortal,
  /// request, response.
  /// </summary>
  public class ProxyEvents {
		/// <summary>
		/// Only the connected callbacks use the connected-args delegate type. The exited and
		/// started callbacks share the plain args type.
		/// </summary>
		public ODSocketAbs.ODSocketConnectedArgs OnSocketImmortalLocalConnected;
		public ODSocketAbs.ODSocketConnectedArgs OnSocketRequestLocalConnected;
		public ODSocketAbs.ODSocketConnectedArgs OnSocketResponseLocalConnected;
		/// <summary>
		/// These fire for the local socket on each channel, not for that channel's listener.
		/// </summary>
		public ODSocketAbs.ODSocketArgs OnSocketImmortalLocalExited;
		public ODSocketAbs.ODSocketArgs OnSocketRequestLocalExited;
		public ODSocketAbs.ODSocketArgs OnSocketResponseLocalExited;
		/// <summary>
		/// Listener callbacks come in exited and started pairs per channel, declared here as all
		/// exited first, then all started.
		/// </summary>
		public ODSocketAbs.ODSocketArgs OnListenerImmortalExited;
		public ODSocketAbs.ODSocketArgs OnListenerRequestExited;
		public ODSocketAbs.ODSocketArgs OnListenerResponseExited;
		public ODSocketAbs.ODSocketArgs OnListenerImmortalStarted;
		public ODSocketAbs.ODSocketArgs OnListenerRequestStarted;
		public ODSocketAbs.ODSocketArgs OnListenerResponseStarted;

		/// <summary>
		/// All twelve callbacks are positional and share types within each group, so swapped
		/// arguments still compile but wire events to the wrong channel.
		/// </summary>
		public ProxyEvents(ODSocketAbs.ODSocketConnectedArgs onSocketImmortalLocalConnected,
			ODSocketAbs.ODSocketConnectedArgs onSocketRequestLocalConnected,
			ODSocketAbs.ODSocketConnectedArgs onSocketResponseLocalConnected,
			ODSocketAbs.ODSocketArgs onSocketImmortalLocalExited,
			ODSocketAbs.ODSocketArgs onSocketRequestLocalExited,
			ODSocketAbs.ODSocketArgs onSocketResponseLocalExited,
			ODSocketAbs.ODSocketArgs onListenerImmortalExited,
			ODSocketAbs.ODSocketArgs onListenerRequestExited,
			ODSocketAbs.ODSocketArgs onListenerResponseExited,
			ODSocketAbs.ODSocketArgs onListenerImmortalStarted,
			ODSocketAbs.ODSocketArgs onListenerRequestStarted,
			ODSocketAbs.ODSocketArgs onListenerResponseStarted
			) {
			// Nothing here checks for null, so a null argument leaves its field null, and invoking
			// that field throws NullReferenceException.
			OnSocketImmortalLocalConnected=onSocketImmortalLocalConnected;
			OnSocketRequestLocalConnected=onSocketRequestLocalConnected;
			OnSocketResponseLocalConnected=onSocketResponseLocalConnected;
			OnSocketImmortalLocalExited=onSocketImmortalLocalExited;
			OnSocketRequestLocalExited=onSocketRequestLocalExited;
			OnSocketResponseLocalExited=onSocketResponseLocalExited;
			OnListenerImmortalExited=onListenerImmortalExited;
			OnListenerRequestExited=onListenerRequestExited;
			OnListenerResponseExited=onListenerResponseExited;
			OnListenerImmortalStarted=onListenerImmortalStarted;
			OnListenerRequestStarted=onListenerRequestStarted;
			OnListenerResponseStarted=onListenerResponseStarted;
		}
	}
}
