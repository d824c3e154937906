/*
 * Lets a subclass pick the socket-local type and the thread kind it reports, while this base
 * handles contact with HQ through the shared HQProxy. Each time OnThreadRun is called, it queues a
 * heartbeat for that thread kind, at most once every 60 minutes. When the listener thread exits,
 * it queues a critical signal to HQ tagged with the same kind.
 */
using System;
using System.Net.Sockets;
using CodeBase;
using DrameVex;
using WeldaNex;

namespace CalmeFen {
  ///<summary>Base listener for proxy sockets. Queues heartbeats to HQ and signals HQ when the socket thread exits.</summary>
  public abstract class ProxyListenerAbs<T>:ODSocketListenerAbs<T> where T:ODSocketLocalAbs {
      protected HQProxy _proxy;

      protected ProxyListenerAbs(int socketTimeoutMS,int transmissionTimeoutMS,int ackFrequencyMS,string name,ODSocketAbs.ODSocketStatusArgs onNewStatus,ODSocketAbs.ODSocketArgs onListenerThreadExited
          ,ODSocketAbs.ODSocketArgs onListenerStarted,int listenerPort,ODSocketAbs.ODSocketConnectedArgs onSocketLocalConnected,ODSocketAbs.ODSocketArgs onSocketLocalThreadExited,HQProxy proxy)
          :base(socketTimeoutMS,transmissionTimeoutMS,ackFrequencyMS,name,onNewStatus,onListenerThreadExited,onListenerStarted,listenerPort,onSocketLocalConnected,onSocketLocalThreadExited) {
          _proxy=proxy;
      }
      /// <summary>
      /// Starts at DateTime's default value, so the first OnThreadRun call is always past the
      /// interval and queues a heartbeat at once.
      /// </summary>
      private DateTime _dateTimeLastHeartbeat=new DateTime();
      private TimeSpan _timeSpanHeartbeat=TimeSpan.FromMinutes(60);

      protected abstract ProxyThreadDef GetHeartbeatDef();

      protected override void OnThreadRun(ODThread odThread) {
          base.OnThreadRun(odThread);
          // The timestamp is reset before queueing, so the next heartbeat waits another full hour.
          if(DateTime.Now.Subtract(_dateTimeLastHeartbeat) > _timeSpanHeartbeat) {
              _dateTimeLastHeartbeat=DateTime.Now;
              _proxy.QueueHeartbeat(GetHeartbeatDef());//Lets HQ know that this proxy is still active.
          }
      }

      protected override void OnThreadExit(ODThread odThread) {
          base.OnThreadExit(odThread);
          // Runs after the base exit handling; the kind from GetHeartbeatDef tells HQ which
          // listener stopped.
          _proxy.QueueEServiceSignalHQ(nameof(OnThreadExit),1005,GetHeartbeatDef(),eServiceSignalSeverity.Critical,nameof(OnThreadExit)+"() : A proxy thread has stopped its own socket thread.",DateTime.Now);
      }
  }
}
