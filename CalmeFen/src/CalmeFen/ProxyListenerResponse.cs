/*
 * Accepts response connections. For each accepted TcpClient it builds a ProxyLocalResponse that
 * gets this listener's timeouts and the shared HQProxy. Its heartbeats and exit signals are tagged
 * as Response.
 */
using System.Net.Sockets;
using CodeBase;
using DrameVex;

namespace CalmeFen {
  ///<summary>Is used to send response messages to singular "request" computers.</summary>
  public class ProxyListenerResponse:ProxyListenerAbs<ProxyLocalResponse> {
      public ProxyListenerResponse(int socketTimeoutMS,int transmissionTimeoutMS,int ackFrequencyMS,string name,ODSocketAbs.ODSocketStatusArgs onNewStatus,ODSocketAbs.ODSocketArgs onListenerThreadExited
          ,ODSocketAbs.ODSocketArgs onListenerStarted,int listenerPort,ODSocketAbs.ODSocketConnectedArgs onSocketLocalConnected,ODSocketAbs.ODSocketArgs onSocketLocalThreadExited,HQProxy proxy)
          :base(socketTimeoutMS,transmissionTimeoutMS,ackFrequencyMS,name,onNewStatus,onListenerThreadExited,onListenerStarted,listenerPort,onSocketLocalConnected,onSocketLocalThreadExited,proxy) {
      }

      protected override ProxyLocalResponse CreateODSocketLocal(TcpClient tcpClient) {
          // The TimeSpans are cast to whole milliseconds, which truncates fractions. The remote
          // endpoint in the name marks each client's socket thread, and exits go to
          // OnSocketLocalThreadExit.
          return new ProxyLocalResponse((int)SocketTimeout.TotalMilliseconds,(int)TransmissionTimeout.TotalMilliseconds
              ,(int)AckFrequency.TotalMilliseconds
              ,"OnReadSocket_"+tcpClient.Client.RemoteEndPoint.ToString(),_onNewStatus,new ODSocketAbs.ODSocketArgs(OnSocketLocalThreadExit)
              ,tcpClient,_proxy);
      }

      protected override ProxyThreadDef GetHeartbeatDef() {
          // Read by the base for heartbeats and the exit signal.
          return ProxyThreadDef.Response;
      }
  }
}
