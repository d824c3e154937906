using System;
using System.Net.Sockets;
using CodeBase;
using DrameVex;

namespace CalmeFen {
	///<summary>One connection on the proxy's response port: an eConnector sends the answer to a transmission it got over its immortal connection; the answer completes that transmission, which lets the waiting ProxyLocalRequest send it on.</summary>
	public class ProxyLocalResponse:ProxyLocalAbs {
		public ProxyLocalResponse(int socketTimeoutMS,int transmissionTimeoutMS,int ackFrequencyMS,string name,ODSocketAbs.ODSocketStatusArgs onNewStatus,ODSocketAbs.ODSocketArgs onThreadExited
			,TcpClient tcpClient,HQProxy proxy)
			:base(socketTimeoutMS,transmissionTimeoutMS,ackFrequencyMS,name,onNewStatus,onThreadExited,tcpClient)
		{
			_proxy=proxy;
		}

		protected override void OnThreadRun(ODThread odThread) {
			ReadTcpStream(_tcpClient,TransmissionTimeout,out ushort id,out bool encryptv1,out bool encryptv2,out bool compress,out bool compressData,out bool requireEcho,out string json);
			ProxyLocalImmortal immortal=_proxy.GetImmortalThreadByTransmissionID(id);
			if(immortal==null) {
				throw new Exception("No request is waiting for the answer to transmission "+id);
			}
			immortal.CompleteTransmission(SocketTransmission.CreateFromJson(json,id));
		}
	}
}
