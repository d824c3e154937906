using System;
using System.Net.Sockets;
using CodeBase;
using DrameVex;

namespace CalmeFen {
	///<summary>One connection on the proxy's request port (a ProxyRemoteRequest with UseHqProxy): reads the request, hands it to the immortal connection of the office it names by RegistrationKeyNum, waits for the office's answer and sends it back on this connection.</summary>
	public class ProxyLocalRequest:ProxyLocalAbs {
		public ProxyLocalRequest(int socketTimeoutMS,int transmissionTimeoutMS,int ackFrequencyMS,string name,ODSocketAbs.ODSocketStatusArgs onNewStatus,ODSocketAbs.ODSocketArgs onThreadExited
			,TcpClient tcpClient,HQProxy proxy)
			:base(socketTimeoutMS,transmissionTimeoutMS,ackFrequencyMS,name,onNewStatus,onThreadExited,tcpClient)
		{
			_proxy=proxy;
		}

		protected override void OnThreadRun(ODThread odThread) {
			ReadTcpStream(_tcpClient,TransmissionTimeout,out ushort id,out bool encryptv1,out bool encryptv2,out bool compress,out bool compressData,out bool requireEcho,out string json);
			SocketTransmission transIn=SocketTransmission.CreateFromJson(json,id);
			ProxyLocalImmortal immortal=_proxy.GetImmortalThreadByRegKeyNum(transIn.RegistrationKeyNum);
			if(immortal==null) {
				throw new Exception("No eConnector is connected to the proxy for RegistrationKeyNum "+transIn.RegistrationKeyNum);
			}
			SocketTransmission transOffice=immortal.AddTransmission(transIn.Data,requireEcho);
			try {
				if(!transOffice.WaitEvent.WaitOne(TransmissionTimeout)) {
					throw new Exception("The eConnector of RegistrationKeyNum "+transIn.RegistrationKeyNum+" did not answer transmission "+transOffice.TransmissionID+" in time.");
				}
			}
			finally {
				immortal.RemoveTransmission(transOffice.TransmissionID);
			}
			string jsonOut=SocketTransmission.CreateLocalRequestOutput(id,transOffice.DataOut).GetJsonOutput();
			SocketSendSyncProxy(_tcpClient,jsonOut,id,encryptv1,encryptv2,compress,compressData,false);
		}
	}
}
