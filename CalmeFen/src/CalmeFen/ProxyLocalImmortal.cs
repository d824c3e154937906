using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using CodeBase;
using DrameVex;
using ODCrypt;
using WeldaNex;
using System.Text;

namespace CalmeFen{
	public class ProxyLocalImmortal:ODSocketLocalAbs {
		public enum SocketStatuses {
			Dormant, 
			Busy, 
			NotResponding
		}

		///<summary>The time the socket status was last set. DateTime.MinValue when dormant.</summary>
		private DateTime _socketStatusSetAt=DateTime.MinValue;

		///<summary>Dormant is initialized to DateTime.MinValue.
		///Busy is initialized to the current time.
		///NotResponding is read-only and returned if we have been waiting longer than the transmission timeout.</summary>
		public SocketStatuses SocketStatus{
			get{
				SocketStatuses retVal=SocketStatuses.NotResponding;
				TimeSpan timeoutMargin=TimeSpan.FromMilliseconds(PreferenceHQs.GetInt(TableTypes.PrefNameHQ.TransmissionTimeoutMilliseconds)+5000);//transmission timeout + 5 seconds
				lock(_lockData) {
					if(_socketStatusSetAt.Year<=1880){
						retVal=SocketStatuses.Dormant;
					}
					else if(DateTime.Now.Subtract(_socketStatusSetAt)<timeoutMargin) {
						retVal=SocketStatuses.Busy;
					}
					else {
						retVal=SocketStatuses.NotResponding;
					}
				}
				return retVal;
			}
			private set{
				lock(_lockData) {
					switch(value) {
						case SocketStatuses.Dormant:
							_socketStatusSetAt=DateTime.MinValue;
							break;
						case SocketStatuses.Busy:
							_socketStatusSetAt=DateTime.Now;
							break;
						default:
							throw new Exception("Can only set to dormant or busy, received: "+value);
					}
				}
			}
		}

		public Int64 RegistrationKeyNum {
			get {
				Int64 retVal=0;
				lock(_lockData) {
					if(_remoteSettings!=null) {
						retVal=_remoteSettings.RegistrationKeyNum;
					}
				}
				return retVal;
			}
		}

		public string RegistrationKey {
			get {
				string retVal="";
				lock(_lockData) {
					if(_remoteSettings!=null) {
						retVal=_remoteSettings.RegistrationKey;
					}
				}
				return retVal;
			}
		}

		///<summary>Turns true after the remote side has confirmed receipt of the RegistrationKeyNum.</summary>
		bool _isRegKeyNumSent=false;
		///<summary>The proxy will treat the key num as an integer instead of a string when available.</summary>
		public bool IsRegKeyNumSent {
			get {
				bool retVal=false;
				lock(_lockData) {
					retVal=_isRegKeyNumSent;
				}
				return retVal;
			}
			set {
				lock(_lockData) {
					_isRegKeyNumSent=value;
				}
			}
		}
		protected HQProxy _proxy;
		
		///<summary>
		///ackFrequencyMS acknowledgment frequency in milliseconds. Specifies how long to wait in between sending Ack Requests.</summary>
		public ProxyLocalImmortal(int socketTimeoutMS,int transmissionTimeoutMS,int ackFrequencyMS,int keepAliveFrequencyMS,int initRequestThrottleMS,string name,
			ODSocketAbs.ODSocketStatusArgs onNewStatus,ODSocketAbs.ODSocketArgs onThreadExited,TcpClient tcpClient,HQProxy proxy)
			: base(socketTimeoutMS,transmissionTimeoutMS,ackFrequencyMS,name,onNewStatus,onThreadExited,tcpClient)
		{
			KeepAliveFrequency=TimeSpan.FromMilliseconds(keepAliveFrequencyMS);
			_transmissionThrottle=TimeSpan.FromMilliseconds(initRequestThrottleMS);
			_proxy=proxy;
		}

		protected ODSocketAbs.ODSocketArgs _onRegKeyValidated;

		public bool IsRegistrationKeyValid {
			get {
				return RegistrationKeyNum!=0;
			}
		}

		///<summary>The NextTransmission will remain stuck returning the init request until it has been validated.
		///Otherwise, the init request will be validated and sent immediately since it will always be highest in priority.
		///Modifies _localSettings to include the regKey and other information within the init request.
		///ALERT! Currently, this code assumes that ODSocketProducerConsumerAbs attempts to write transmissions until the object is explicitly removed through the RemoveTransmission method. If RemoveTransmission is never called, we'll never be able to do an ack request.
		///Returns Ack Requests per Keep Alive Frequency. Ack Requests will stop being nexted if the client is not ready to receive more data, and will resume as soon as the Client is ready for more data.
		///Ack Requests will be "nexted" immediately when possible and "skipped" if not possible.</summary>
		public SocketTransmission NextTransmission {//no locking necessary as we immediately perform operations on the objects that are returned to the outside world. The only control flow logic is within the conditions of the object being printed out. Currently, we print the object in the base class.
			get {
				if(!IsRegistrationKeyValid) {
					ODSocketSettingsLocal localSettings=new ODSocketSettingsLocal() {
						Name=_name,
						SocketID=SocketID,
						LocalEndPoint=LocalEndPoint,
						RemoteEndPoint=RemoteEndPoint,
						MaxResponseSendAttempts=_proxy.MaxResponseSendAttempts
					};
					lock(_lockData) {//Needed to avoid race conditions on the Center side as well as maximize thread coverage in the client application. The Receiver relies on this data once the data transmissions begin.  
						_localSettings=localSettings;//we immediately modify the values of the settings that were passed in. These are read by the keybidder and transalted into the request.
					}
					return SocketTransmission.CreateInitRequestInput(localSettings);
				}
				else if(!IsRegKeyNumSent) {//On every single init request to the server, the server cycles through its response list searching for a regKey, if it has one it immediately returns it.
					//Therefore, we must hide all transmissions until we have determined that the client has the regKey on file. If it does then we can sometimes send the requests with regKeyNum (which is faster and more efficient for the parser)
					return SocketTransmission.CreateRegKeyNumSetter(RegistrationKeyNum);
				}
				else if(IsAckDue) {
					LastAck=DateTime.Now;//Immediately reset the ack counter, even if not nexted.
					return SocketTransmission.CreateAckRequestInput();
				}
				else {
					lock(_lockData) {
						//get the oldest transmission out of the ones in transit or with transitableData, i.e. the smallest dateTime.
						return _transmissions.Where(x => !x.IsInTransit).OrderBy(x => x.DateTimeCreated).FirstOrDefault();
					}
				}
			}
		}

		///<summary>The last time the local socket was stopped. Used in the client to detect when new connections are opened to request a list of queued transmissions for deserialization.</summary>
		private DateTime _connectionStoppedAt=DateTime.MinValue;
		///<summary>Thread safe.</summary>
		public DateTime ConnectionStoppedAt {
			get {
				DateTime retVal;
				lock(_lockData) {
					retVal=_connectionStoppedAt;
				}
				return retVal;
			}
			set {
				lock(_lockData) {
					_connectionStoppedAt=value;
				}
			}
		}

		///<summary>The amount of time since the connection was stopped or, if the connection has not been stopped, since the connection was established.</summary>
		public override TimeSpan ConnectionLifespan {
			get {
				if(ConnectionStoppedAt.Year>1880) {
					return ConnectionStoppedAt.Subtract(LastConnectionEstablished);
				}
				return DateTime.Now.Subtract(LastConnectionEstablished);
			}
		}

		///<summary>The amount of time that has to elapse between transmission starts.</summary>
		private TimeSpan _transmissionThrottle=TimeSpan.FromSeconds(7);
		///<summary>The last time a transmission was attempted.</summary>
		protected DateTime _lastTransmissionAttempt=DateTime.MinValue;
		///<summary>The amount of time left until another transmission will be allowed.</summary>
		protected TimeSpan TransmissionThrottleRemaining {
			get {
				if(IsRegistrationKeyValid) {
					return TimeSpan.Zero;
				}
				TimeSpan retVal=_transmissionThrottle.Subtract(DateTime.Now.Subtract(_lastTransmissionAttempt));
				if(retVal<=TimeSpan.Zero) {
					return TimeSpan.Zero;
				}
				return retVal;
			}
		}

		///<summary>True when _transmissionThrottle has elapsed since the last transmission attempt.</summary>
		protected bool IsTransmissionThrottleExpired {
			get {
				return TransmissionThrottleRemaining.TotalSeconds<=0;
			}
		}

		protected override bool IsRunOnceThread {
			get {
				return false;
			}
		}

		///<summary>This class only supports using a thread initiated by a parent instance of ODSocketDispatcher.
		///Thus, this value always returns false.</summary>
		public override bool HasThread {
			get {
				return false;
			}
		}

		/// <summary>Used by the center to keep track of transmissions that have been sent out but not yet responded to.</summary>
		private List<SocketTransmission> _transmissions=new List<SocketTransmission>();

		///<summary>Queues a new transmission to be sent to the remote side and returns it. Requires a valid registration key.</summary>
		public SocketTransmission AddTransmission(string data,bool requireEcho=false) {
			Status(LogLevel.Verbose,"Running AddTransmission() from outside the worker thread ...",data);
			if(!IsRegistrationKeyValid) {
				throw new Exception("A registration key is required to add a transmission.");
			}
			lock(_lockData) {
				SocketTransmission trans=SocketTransmission.CreateLocalImmortalTransmission(data,requireEcho);
				_transmissions.Add(trans);
				return trans;
			}
		}

		///<summary>Finds the outstanding transmission matching transOut, sets its output data (or an exception document if isErr) and signals that it is complete.</summary>
		public void CompleteTransmission(SocketTransmission transOut,bool isErr=false,string err="") {
			 SocketTransmission transFound;
			lock(_lockData) {
				transFound=_transmissions.FirstOrDefault(x => x.TransmissionID==transOut.TransmissionID);
				if(transFound==null){
					throw new Exception("Transmission output found in center queue but not in the client queue: "+transOut.TransmissionID);
				}
			}
			Status(LogLevel.Verbose,"Running CompleteTransmission with the following params: ",transFound.GetJsonOutput());
			if(isErr) {
				transFound.DataOut=DtoException.CreateXmlDocument("Exception",new ODException(err,ODException.ErrorCodes.TransmissionCompleted),transOut.Data).OuterXml;
			}
			else {
				transFound.DataOut=transOut.Data;
			}
			transFound.WaitEvent.Set();//Allow the transmission to be returned from the client.
		}

		///<summary>This will remove the transmission from the outstanding transmissions list even if the transmission is not in transit.</summary>
		public void RemoveTransmission(ushort transmissionID) {
			Status(LogLevel.Verbose,"Running RemoveTransmission with the following transmissionID: "+(transmissionID));
			lock(_lockData) {
				_transmissions.RemoveAll(x => x.TransmissionID==transmissionID);
			}
		}

		public bool HasOutstandingTransmissionID(ushort transmissionID) {
			lock(_lockData) {
				return _transmissions.Exists(x => x.TransmissionID==transmissionID);
			}
		}

		///<summary>Validates if the remote transmission is a regKey. If so, sets the proxised data to the local one.
		///Keeps track of the RegistrationKeyNum for accessing statistics.</summary>
		protected void SetRemoteValidationInfo(SocketTransmission transOut ) {//throws exceptions
			if(transOut==null || transOut.RemoteSettings==null || !transOut.RemoteSettings.IsRegKeyValid) {//this is safe from multiple thread interactions because there will be no activity on the socket (it's ordered). =null occurs when we attempt to read beyond bytes that have already been read. This occurs because of termination signals that can be overlapped with sent data. This is our first clue that we didn't receive what we expected to receive and that the futher reads performed by the SocketParser class are erroneous. This should never occur.
				throw new Exception("Invalid Registration Key in remoteSettings: "+transOut?.Data);
			}
			lock(_lockData) {
				_remoteSettings=transOut.RemoteSettings;
			}
			Status(LogLevel.Information,"Initialized remote settings in ProxyClient.");
			Int64 regKeyNum= _proxy.ValidateRemoteAccountInfo(transOut.RemoteSettings);//time consuming
			lock(_lockData) {
				_remoteSettings.RegistrationKeyNum=regKeyNum;
			}
			_onRegKeyValidated?.Invoke(this);
			Status(LogLevel.Information,"Registration Key for Remote Proxy Settings"+
				" is associated with RegistrationKeyNum in HQ of: "+RegistrationKeyNum.ToString()+" and has been locked.");
			//Proxy clients will send future requests using the RegistrationKeyNum instead of regKey.
		}

		///<summary>Makes an ack request due if more than maxAckFrequency has passed since the last ack.</summary>
		public void PerformAck(TimeSpan maxAckFrequency) {
			if(DateTime.Now.Subtract(LastAck)>maxAckFrequency) {
				LastAck=DateTime.MinValue;
			}
		}

		///<summary>Sets the delegate invoked once the registration key has been validated with HQ.</summary>
		public void SetOnRegKeyValidated(ODSocketAbs.ODSocketArgs onRegKeyValidated) {
			_onRegKeyValidated=onRegKeyValidated;
		}

		///<summary>The producer consumer state can only be changed safely from within this function.</summary>
		public override void Stop() {
			List<SocketTransmission> listTransmissions;
			lock(_lockData) {
				listTransmissions=new List<SocketTransmission>(_transmissions);//Copy the list since CompleteTransmission locks and reads the original.
				_connectionStoppedAt=DateTime.Now;
			}
			foreach(SocketTransmission trans in listTransmissions) {
				Status(LogLevel.Error,"Completing transmission on Socket Stop:",trans.GetJsonOutput());
				CompleteTransmission(trans,true,"Proxied connection closed prematurely.");
			}
			_proxy.QueueClosedConnection(RegistrationKeyNum);
			base.Stop();
			_onThreadExited.Invoke(this);//Will remove this local socket from the factory's list of sockets.
		}

		///<summary>Nexts a new transmission if the socket status is dormant. Also, issues a keep alive command and kills the connection if the Keep Alive fails.
		///Stops the socket if an exception is encountered.</summary>
		public void TryStartNextTransmission() {
			try{
				switch(SocketStatus){
					case SocketStatuses.Busy:
						return;
					case SocketStatuses.NotResponding:
						Stop();
						throw new Exception("Connection not responding due to timeout.");
					default://dormant
						if(!KeepAlive(_tcpClient)) {
							Stop();
							throw new Exception("Ping failed, connection not responding.");
						}
						SocketTransmission trans=NextTransmission;
						if(trans==null) {
							return;
						}
						if(!IsTransmissionThrottleExpired) {
							Status(LogLevel.Verbose,"Forced to wait "+TransmissionThrottleRemaining.TotalSeconds.ToString("0.0")+" seconds to send next registration key request to Remote Proxy HQ.");
							return;
						}
						_lastTransmissionAttempt=DateTime.Now;
						Status(LogLevel.Verbose,"Starting transmission: "+trans.TransmissionID.ToString());
						WriteTransmission(trans,_encryptTransmission,_compressTransmission,trans.RequireEcho);
						return;
				}
			}
			catch(Exception ex){
				OnThreadException(ex);
			}
		}

		private class ReadAsyncState {
			public SocketTransmission Transmission;
			public byte[] Buffer;
			public int Offset;
			public int Size;
			public ushort HeaderSwitch;
			public bool IsHeader;
			public bool IsHeaderSwitch;
			public bool WasEncrypted;
			public bool WasCompressed;
			///<summary>The start time of the read. Not essential, but useful.</summary>
			public DateTime ReadStart=DateTime.Now;

			public int Remaining {
				get {
					return Size-Offset;
				}
			}
		}
		private class WriteAsyncState {
			public SocketTransmission Transmission;
			public DateTime WriteStart;
			public bool Encrypt;
			public bool Compress;
			public bool RequireEcho;
		}

		private void WriteTransmission(SocketTransmission transmission,bool encrypt,bool compress,bool requireEcho) {
			try{
				string dataJson=transmission.GetJsonOutput();
				byte[] bytesToSend=CreateTransmission(dataJson,(ushort)1800,transmission.TransmissionID,encrypt,false,compress,false,requireEcho);
				Status(LogLevel.Information,"Sending "+bytesToSend.Length+" bytes to: "+SocketAsString(_tcpClient.Client));
				Status(LogLevel.Verbose,"Saving data: "+dataJson);
				transmission.IsInTransit=true;
				SocketStatus=SocketStatuses.Busy;
				WriteAsyncState writeStart=new WriteAsyncState() { Transmission=transmission,Encrypt=encrypt,Compress=compress,RequireEcho=requireEcho };
				_tcpClient.GetStream().BeginWrite(bytesToSend,0,bytesToSend.Length,new AsyncCallback(Write_Callback),writeStart);//async so not broken up between threads
				Status(LogLevel.Information,"Sent "+bytesToSend.Length+" bytes to: "+SocketAsString(_tcpClient.Client));
			}
			catch(Exception ex) {
				Stop();
				Status(LogLevel.Error,"Failed to write the data transmission.",ex.Message);
				return;
			}
		}

		///<summary>Reads asynchronously and sequentially from the socket stream into a buffer until the buffer is full.</summary>
		private void DoTransmissionRead(ReadAsyncState stateRead) {
			try {
				_tcpClient.GetStream().BeginRead(
					stateRead.Buffer,stateRead.Offset,stateRead.Remaining,
					new AsyncCallback(Read_Callback),stateRead);//One asynchronous thread per read per socket
			}
			catch(Exception ex) {
				Stop();
				Status(LogLevel.Error,"Failed to read the transmission header.",ex.Message);
			}
		}

		///<summary>Asynchronous callback to read delegate. Currently only supports single transmission in/out. 
		///Continually reads from the socket stream into a buffer until the buffer is full.
		///Reads the header switch, then the header, then the body.</summary>
		private void Read_Callback(IAsyncResult ar) {
			try {
				ReadAsyncState state=(ReadAsyncState)ar.AsyncState;
				state.Offset+=_tcpClient.GetStream().EndRead(ar);//currently, we are reading sequentially, one buffer at a time. This could change in the future to be more efficient. http://msdn.microsoft.com/en-us/library/1bew3x60(v=VS.110).aspx?cs-save-lang=1&cs-lang=csharp#code-snippet-2
				if(state.Remaining>0) {
					CheckSocketConnected(_tcpClient,TransmissionTimeout,state.ReadStart);
					_shutdownEvent.WaitOne(1);//Returns immediately if the event is set. http://msdn.microsoft.com/en-us/library/y5wwdeex(v=vs.110).aspx
					DoTransmissionRead(state);
				}
				else if(state.IsHeaderSwitch) {
					int index=0;
					ushort headerSwitch=ConvertWebCore.ReadUShortFromByteArray(state.Buffer,ref index);
					int headerSize=GetHeaderSize(headerSwitch)-index;//Subtract 2 bytes (the index after reading the shorts)
					ReadAsyncState stateHeader=new ReadAsyncState() {
						Buffer=new byte[headerSize],
						HeaderSwitch=headerSwitch,
						IsHeader=true,
						IsHeaderSwitch=false,
						Offset=0,
						Size=headerSize,
						Transmission= state.Transmission
					};
					DoTransmissionRead(stateHeader);
				}
				else if(state.IsHeader) {
					bool wasEncrypted;
					bool wasCompressed;
					bool requireEcho;
					int bodySize;
					ushort headerVersion;
					ExtractHeader(state.HeaderSwitch,state.Transmission.TransmissionID,state.Buffer,out headerVersion,out wasEncrypted,out _,out wasCompressed,out _,out requireEcho,out bodySize);
					ReadAsyncState stateBody=new ReadAsyncState() {
						Buffer=new byte[bodySize],
						HeaderSwitch=state.HeaderSwitch,
						IsHeader=false,
						IsHeaderSwitch=false,
						Offset=0,
						Size=bodySize,
						Transmission= state.Transmission,
						WasCompressed=wasCompressed,
						WasEncrypted=wasEncrypted,
					};
					DoTransmissionRead(stateBody);
				}
				else {
					string totalStr=Encoding.UTF8.GetString(state.Buffer);
					string message="Outstanding transmissions received.";
					if(state.WasEncrypted && !Encryption.DecryptString(totalStr,false,out totalStr,ref message)) {
						throw new Exception("Problems decrypting the string.\r\n"+message);
					}
					if(state.WasCompressed && !Encryption.DecompressString(totalStr,out totalStr,ref message)){
						throw new Exception("Problems decompressing the string.\r\n"+message);
					}
					SocketTransmission transIn=SocketTransmission.CreateFromJson(totalStr,state.Transmission.TransmissionID);
					if(state.Transmission.IsRegKeyNumSetter) {
						IsRegKeyNumSent=transIn.IsRegKeyNumSetter;
						SocketStatus=SocketStatuses.Dormant;
						return;
					}
					try {
						SetRemoteValidationInfo(transIn);//Set before signalling that the transmission is complete and is available to the main parser.
					}
					catch(Exception erv) {
						Status(LogLevel.Error,"Caught exception messaging a remote proxy, which indicates that the client closed the connection. Will reconnect when a client returns giving us data to send back: ",erv.Message);
					}
					finally {
						SocketStatus=SocketStatuses.Dormant;
					}
				}
			}
			catch(Exception ex) {
				Stop();//We are done if we cannot finish the read.
				Status(LogLevel.Error,"Failed to conclude the transmission read.",ex.Message);
			}
		}

		private void Write_Callback(IAsyncResult ar) {
			try {
				WriteAsyncState writeResult=(WriteAsyncState)ar.AsyncState;
				_tcpClient.GetStream().EndWrite(ar);
				if(!writeResult.Transmission.IsInitRequest && !writeResult.Transmission.IsRegKeyNumSetter) {
					SocketStatus=SocketStatuses.Dormant;
				}
				else {
					//Start reading the header version number for the new client. The oldest clients will send a response in the same format as the new clients, and the new clients expect a header version. So, this new client version is one way to distinguish between old and new clients.
					DoTransmissionRead(new ReadAsyncState() {
						Buffer=new byte[2],
						Offset=0,
						Size=2,
						IsHeader=false,
						IsHeaderSwitch=true,
						Transmission= writeResult.Transmission,
					});
				}
			}
			catch(Exception ex) {
				Stop();//We are done if we cannot finish the write.
				Status(LogLevel.Error,"Failed to conclude the transmission write.",ex.Message);
			}
		}

		protected override void OnThreadRun(ODThread odThread) {
			throw new Exception("This class should not create threads. It can only be controlled by a Local Parent.");
		}
	}
}
