using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using CodeBase;
using DrameVex;

namespace CalmeFen {
  ///<summary>Manages Immortal threads connected to this current proxy.  The class holds ProxyLocalImmortal objects in a list and allows access to specific immortals based on registrationKeys and transmissionIDs.</summary>
  public class ProxyListenerImmortal:ProxyListenerAbs<ProxyLocalImmortal> {
      /// <summary>
      /// Passed in milliseconds to each new immortal connection as the throttle for its init
      /// requests.
      /// </summary>
      protected TimeSpan _initRequestThrottle;
      ///<summary>Thread that starts the next transmission for each connected Immortal thread.</summary>
      private ODThread _threadAsyncMsgSend;

      public ProxyListenerImmortal(int socketTimeoutMS,int transmissionTimeoutMS,int ackFrequencyMS,int keepAliveFrequencyMS,int initRequestThrottleMS,string name,ODSocketAbs.ODSocketStatusArgs onNewStatus
          ,ODSocketAbs.ODSocketArgs onListenerThreadExited,ODSocketAbs.ODSocketArgs onListenerStarted,int listenerPort,ODSocketAbs.ODSocketConnectedArgs onSocketLocalConnected,ODSocketAbs.ODSocketArgs onSocketLocalThreadExited,HQProxy proxy)
          :base(socketTimeoutMS,transmissionTimeoutMS,ackFrequencyMS,name,onNewStatus,onListenerThreadExited,onListenerStarted,listenerPort,onSocketLocalConnected,onSocketLocalThreadExited,proxy) {
          KeepAliveFrequency=TimeSpan.FromMilliseconds(keepAliveFrequencyMS);
          _initRequestThrottle=TimeSpan.FromMilliseconds(initRequestThrottleMS);
          _threadAsyncMsgSend=new ODThread(1,AsyncMsgSend);
          _threadAsyncMsgSend.AddExitHandler(_threadAsyncMsgSend_QuitSent);
          _threadAsyncMsgSend.Name=name+" AsyncMsgSend";
          _threadAsyncMsgSend.Start(true);
      }

      protected override ProxyLocalImmortal CreateODSocketLocal(TcpClient tcpClient) {
          // Each TimeSpan is cut to whole milliseconds as an int; the remote endpoint goes into
          // the thread name to tell connections apart.
          return new ProxyLocalImmortal((int)SocketTimeout.TotalMilliseconds,(int)TransmissionTimeout.TotalMilliseconds
              ,(int)AckFrequency.TotalMilliseconds,(int)KeepAliveFrequency.TotalMilliseconds,(int)_initRequestThrottle.TotalMilliseconds
              ,"OnReadSocket_"+tcpClient.Client.RemoteEndPoint.ToString(),_onNewStatus,new ODSocketAbs.ODSocketArgs(OnSocketLocalThreadExit)
              ,tcpClient,_proxy);
      }

      public override void Stop() {
          base.Stop();
          if(_threadAsyncMsgSend!=null) {
              // Quit asynchronously so Stop does not wait for the send thread to finish.
              _threadAsyncMsgSend.QuitAsync();
          }
      }

      ///<summary>Immortal threads only.  Returns a reference to the freshest immortal thread matching the regKeyNum passed in or null if no threads match.  It is possible for multiple threads to exist for a regKeyNum, simply return the last thread found.</summary>
      public ProxyLocalImmortal GetImmortalThreadByRegKeyNum(long regKeyNum) {
          lock(_lockData) {
              // Several connections can share a key; the last match is taken because it was added
              // most recently.
              return _socketConnections.LastOrDefault(x => x.IsRegistrationKeyValid && x.RegistrationKeyNum==regKeyNum);
          }
      }

      ///<summary>Immortal threads only.  Returns a reference to an immortal thread that has an outstanding transmissionID as specified by the parameter passed in.</summary>
      public ProxyLocalImmortal GetImmortalThreadByTransmissionID(ushort transmissionID) {
          lock(_lockData) {
              // Connections with no valid registration key are never matched, even if they hold
              // the ID.
              return _socketConnections.FirstOrDefault(x => x.IsRegistrationKeyValid && x.HasOutstandingTransmissionID(transmissionID));
          }
      }

      ///<summary>Immortal threads only.  Returns a list of registration key numbers that are connected to the proxy.</summary>
      public List<long> GetConnectedRegistrationKeyNums() {
          lock(_lockData) {
              // Zero is filtered out because connections not yet registered report a key number of
              // 0.
              return _socketConnections.Select(x => x.RegistrationKeyNum).Where(x => x!=0).ToList();
          }
      }

      protected override ProxyThreadDef GetHeartbeatDef() {
          return ProxyThreadDef.Immortal;
      }

      private void AsyncMsgSend(ODThread odThread) {
          List<ProxyLocalImmortal> listIntegrators=new List<ProxyLocalImmortal>();
          lock(_lockData) {
              // Works on a copy so TryStartNextTransmission runs outside the lock and connections
              // can be added or removed meanwhile.
              listIntegrators=new List<ProxyLocalImmortal>(_socketConnections);//Creates a copy of the current integrator objects.
          }
          foreach(ProxyLocalImmortal prox in listIntegrators) {
              prox.TryStartNextTransmission();
          }
      }

      private void _threadAsyncMsgSend_QuitSent(ODThread odThread) {
          // Cleared so Stop does not quit a thread that has already ended.
          _threadAsyncMsgSend=null;
      }
  }
}
