/*
 * Accepts request connections. For each accepted TcpClient it builds a ProxyLocalRequest that gets
 * this listener's timeouts and the shared HQProxy. Its heartbeats and exit signals are tagged as
 * Request.
 */
using System.Net.Sockets;
using CodeBase;
using DrameVex;

namespace CalmeFen {
  ///<summary>Is used to access ProxyRequests sent through individual request connections.</summary>
  public class ProxyListenerRequest:ProxyListenerAbs<ProxyLocalRequest> {
      public ProxyListenerRequest(int socketTimeoutMS,int transmissionTimeoutMS,int ackFrequencyMS,string name,ODSocketAbs.ODSocketStatusArgs onNewStatus,ODSocketAbs.ODSocketArgs onListenerThreadExited
          ,ODSocketAbs.ODSocketArgs onListenerStarted,int listenerPort,ODSocketAbs.ODSocketConnectedArgs onSocketLocalConnected,ODSocketAbs.ODSocketArgs onSocketLocalThreadExited,HQProxy proxy)
          :base(socketTimeoutMS,transmissionTimeoutMS,ackFrequencyMS,name,onNewStatus,onListenerThreadExited,onListenerStarted,listenerPort,onSocketLocalConnected,onSocketLocalThreadExited,proxy) {
      }

      protected override ProxyLocalRequest CreateODSocketLocal(TcpClient tcpClient) {
          // The TimeSpan settings are cast back to whole milliseconds, dropping any fractions. The
          // thread name holds the remote endpoint, which tells apart one socket thread per client,
          // and its exit is routed to OnSocketLocalThreadExit.
          return new ProxyLocalRequest((int)SocketTimeout.TotalMilliseconds,(int)TransmissionTimeout.TotalMilliseconds
              ,(int)AckFrequency.TotalMilliseconds
              ,"OnReadSocket_"+tcpClient.Client.RemoteEndPoint.ToString(),_onNewStatus,new ODSocketAbs.ODSocketArgs(OnSocketLocalThreadExit)
              ,tcpClient,_proxy);
      }

      protected override ProxyThreadDef GetHeartbeatDef() {
          // The base uses this for both the hourly heartbeat and the exit signal.
          return ProxyThreadDef.Request;
      }
  }
}
