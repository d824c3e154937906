using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CodeBase;
using DrameVex;
using WeldaNex;

namespace CalmeFen {
	///<summary>The eConnector's end of the HQ proxy: keeps one connection open to the proxy's immortal listener (ProxyListenerImmortal, whose ProxyLocalImmortal writes to it),
	///answers its init request with this office's registration key and its registration key number setter, takes its acks, and runs every other transmission
	///through DtoManage.ProcessDtoMessage on a thread of its own, sending the answer to the proxy's response listener (ProxyListenerResponse). A lost connection is
	///made again on the next turn of the thread.</summary>
	public class ProxyRemoteImmortal:ODSocketRemoteAbs {
		private string _responseIP;
		private int _responsePort;
		private int _ackFrequencyNoBufferMS;
		private bool _useDatabase;
		private long _registrationKeyNum;
		private bool _isRegKeyNumValid;
		private ODSocketConnectedArgs _onResponseConnected;
		private ODSocketArgs _onResponseSent;
		private EventHandler _onResponseClosed;
		private ODSocketArgs _onRegKeyNumValidated;

		public ProxyRemoteImmortal(int socketTimeoutMS,int transmissionTimeoutMS,string name,ODSocketStatusArgs onNewStatus,ODSocketArgs onThreadExited
			,ODSocketConnectedArgs onSocketRemoteConnected,EventHandler onSocketClosed,string remoteIP,int remotePort,string responseIP,int responsePort
			,int connectionRequestTimeoutMS,TimeSpan keepAliveAfter,TimeSpan keepAliveInterval,int ackFrequencyNoBufferMS
			,ODSocketConnectedArgs onResponseConnected,ODSocketArgs onResponseSent,EventHandler onResponseClosed,ODSocketArgs onRegKeyNumValidated,bool useDatabase)
			:base(socketTimeoutMS,transmissionTimeoutMS,name,onNewStatus,onThreadExited,onSocketRemoteConnected,onSocketClosed,remoteIP,remotePort,connectionRequestTimeoutMS
				,keepAliveAfter,keepAliveInterval)
		{
			_responseIP=responseIP;
			_responsePort=responsePort;
			_ackFrequencyNoBufferMS=ackFrequencyNoBufferMS;
			_useDatabase=useDatabase;
			_onResponseConnected=onResponseConnected;
			_onResponseSent=onResponseSent;
			_onResponseClosed=onResponseClosed;
			_onRegKeyNumValidated=onRegKeyNumValidated;
			if(ackFrequencyNoBufferMS>0) {
				//The proxy sends an ack every ackFrequencyNoBufferMS; one that is twice as late means the connection is lost, and it is made again.
				AckFrequency=TimeSpan.FromMilliseconds(2*ackFrequencyNoBufferMS);
			}
		}

		public int AckFrequencyNoBufferMS {
			get {
				return _ackFrequencyNoBufferMS;
			}
		}

		public TimeSpan KeepAliveAfter {
			get {
				return _keepAliveAfter;
			}
		}

		public TimeSpan KeepAliveInterval {
			get {
				return _keepAliveInterval;
			}
		}

		public string ResponseIP {
			get {
				return _responseIP;
			}
		}

		public int ResponsePort {
			get {
				return _responsePort;
			}
		}

		///<summary>True once the proxy has told this connection the RegistrationKeyNum that HQ found for the office's key.</summary>
		public bool IsRegKeyNumValid {
			get {
				lock(_lockData) {
					return _isRegKeyNumValid;
				}
			}
		}

		public long RegistrationKeyNum {
			get {
				lock(_lockData) {
					return _registrationKeyNum;
				}
			}
		}

		protected override bool UseKeepAlives {
			get {
				return true;
			}
		}

		protected override bool IsRunOnceThread {
			get {
				return false;
			}
		}

		protected override bool SocketCloseOnThreadExit {
			get {
				return true;
			}
		}

		///<summary>One turn: connects when not connected, then waits for the proxy's next transmission and handles it.</summary>
		protected override void OnThreadRun(ODThread odThread) {
			if(_tcpClient==null) {
				lock(_lockData) {
					_isRegKeyNumValid=false;
				}
				try {
					SocketConnect();
				}
				catch {
					_shutdownEvent.WaitOne(ConnectionRequestTimeout);//Try again after a pause, not at once.
					throw;
				}
			}
			ushort transmissionID;
			string json;
			try {
				ReadTcpStream(_tcpClient,TimeSpan.MaxValue,out transmissionID,out _,out _,out _,out _,out _,out json);
			}
			catch {
				SocketClose();//A read that fails part way leaves the stream out of step; the next turn connects again.
				throw;
			}
			SocketTransmission transIn=SocketTransmission.CreateFromJson(json,transmissionID);
			if(transIn.IsAckRequest) {
				LastAck=DateTime.Now;
				return;
			}
			if(transIn.IsInitRequest) {
				SocketTransmission transOut=SocketTransmission.CreateRemoteImmortalOutput(transIn);
				string regKey=PrefC.GetString(PrefName.RegistrationKey);
				lock(_lockData) {
					_localSettings=transIn.LocalSettings;
					_remoteSettings=new ODSocketSettingsRemote {
						Name=_name,
						SocketID=SocketID,
						LocalEndPoint=LocalEndPoint,
						RemoteEndPoint=RemoteEndPoint,
						RegistrationKey=regKey,
						ProgramVersion=PrefC.GetString(PrefName.ProgramVersion),
						IsRegKeyValid=regKey!="",
						UseDatabase=_useDatabase,
						KeepAliveAfterMS=_keepAliveAfter.TotalMilliseconds,
						KeepAliveIntervalMS=_keepAliveInterval.TotalMilliseconds
					};
					transOut.RemoteSettings=_remoteSettings;
				}
				SendReply(_tcpClient,transOut);
				LastAck=DateTime.Now;
				return;
			}
			if(transIn.IsRegKeyNumSetter) {
				lock(_lockData) {
					_registrationKeyNum=transIn.RegistrationKeyNum;
					_isRegKeyNumValid=true;
				}
				SendReply(_tcpClient,SocketTransmission.CreateRemoteImmortalOutput(transIn));
				LastAck=DateTime.Now;
				Status(LogLevel.Information,"Proxy set the RegistrationKeyNum: "+transIn.RegistrationKeyNum);
				_onRegKeyNumValidated?.Invoke(this);
				return;
			}
			Thread thread=new Thread(() => ProcessAndRespond(transIn));
			thread.Name=_name+" Request "+transmissionID;
			thread.Start();
		}

		///<summary>Writes the transmission, as JSON under the proxy header with the request's ID, to the connection.</summary>
		private void SendReply(TcpClient tcpClient,SocketTransmission transOut) {
			SocketSendSyncProxy(tcpClient,transOut.GetJsonOutput(),transOut.TransmissionID,_encryptTransmission,false,_compressTransmission,false,false);
		}

		///<summary>Runs the request's dto and sends the answer over a new connection to the proxy's response listener.</summary>
		private void ProcessAndRespond(SocketTransmission transIn) {
			try {
				string dtoOut=DtoManage.ProcessDtoMessage(transIn.Data,true).OuterXml;
				using(TcpClient tcpClient=new TcpClient()) {
					tcpClient.Connect(_responseIP,_responsePort);
					SetSocketTimeout(tcpClient.Client,(int)SocketTimeout.TotalMilliseconds);
					_onResponseConnected?.Invoke(this,(IPEndPoint)tcpClient.Client.LocalEndPoint,(IPEndPoint)tcpClient.Client.RemoteEndPoint);
					SendReply(tcpClient,SocketTransmission.CreateLocalRequestOutput(transIn.TransmissionID,dtoOut));
					_onResponseSent?.Invoke(this);
				}
				_onResponseClosed?.Invoke(this,new EventArgs());
			}
			catch(Exception ex) {
				Status(LogLevel.Error,"Failed to answer transmission "+transIn.TransmissionID,ex.Message);
			}
		}
	}
}
