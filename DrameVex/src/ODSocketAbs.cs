/*
 * Frames text messages over a TcpClient, reads them back, and watches the connection while a
 * subclass's worker runs on an ODThread. Start creates the thread that runs OnThreadRun; on exit
 * the thread closes the socket, reports to the owner and clears itself so Start may be called
 * again. CreateTransmission compresses, then encrypts, then prefixes a header; SocketSendSync
 * writes the bytes. ReadTcpStream reads the 2-byte header switch, then the rest of the header,
 * then the payload, and undoes encryption before compression. Every wait while reading passes
 * through CheckSocketConnected, which enforces the shared transmission deadline and the shutdown
 * event, polls the socket, sends keep-alives and checks ack staleness. Timing, counters and
 * settings are read and written under _lockData.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Runtime.InteropServices;
using System.Threading;
using CodeBase;
using ODCrypt;

namespace DrameVex
{
	/// <summary>
	/// Subclasses supply the thread body, their own socket close, the run-once choice and the
	/// endpoint strings; this base owns the thread lifecycle, message framing and connection
	/// checks.
	/// </summary>
	public abstract class ODSocketAbs
	{
		/// <summary>
		/// These values are the first two bytes of every transmission; GetHeaderSize maps them to a
		/// full header of 10 or 11 bytes.
		/// </summary>
		protected const ushort TransHeaderOldListener = 0xFFFF & 1799;
		/// <summary>
		/// Do not change this with out also changing OD_ProxyServer ODSocketProxy.  
		/// </summary>
		protected const ushort TransHeaderProxy       = 0xFFFF & 1800;
		/// <summary>
		/// Passed as the expected ID, this value makes ExtractHeader accept any transmission ID; it
		/// is also the ID reported when a read fails before the header is parsed.
		/// </summary>
		public const ushort IgnoreTransmissionID = 0xFFFF;
		protected object _lockData = new object();
		DateTime _dateTimeCreated = DateTime.Now;
		protected int _socketTimeoutMS = 10000;
		int _transmissionTimeoutMS = 10000;
		protected string _name = "";
		/// <summary>
		/// Once Stop sets this, every later CheckSocketConnected throws "Quit event raised"; the
		/// shown code never resets it.
		/// </summary>
		protected ManualResetEvent _shutdownEvent = new ManualResetEvent(false);
		/// <summary>
		/// MinValue makes the first keep-alive due on the first connection check.
		/// </summary>
		protected DateTime _lastKeepAliveCheck = DateTime.MinValue;
		protected DateTime _lastAck = DateTime.MinValue;
		protected DateTime _lastConnectionEstablished = DateTime.MinValue;
		/// <summary>
		/// A negative value means keep-alives are off; KeepAliveFrequency then reports
		/// TimeSpan.MaxValue.
		/// </summary>
		double _keepAliveFequencySeconds = 5;
		protected double  _ackFequencyMS = 5000;
		protected bool _encryptTransmission  = true;
		protected bool _compressTransmission = true;
		protected ODSocketSettingsLocal _localSettings;
		protected ODSocketSettingsRemote _remoteSettings;
		//
		protected ODThread _thread;
		ulong _socketID;
		/// <summary>
		/// Shared by all instances; each constructor pre-increments it, so the first socket gets ID
		/// 1.
		/// </summary>
		private static ulong _curSocketID;
		object _tag = new Object();
		//
		public delegate void ODSocketArgs(ODSocketAbs socket);
		public delegate void ODSocketConnectedArgs(ODSocketAbs socket,IPEndPoint localEP,IPEndPoint remoteEP);
		public delegate void ODSocketStatusArgs(ODSocketAbs socket,LogLevel logLevel,string status,string dataContext);
		//
		protected ODSocketConnectedArgs _onSocketConnected;
		protected ODSocketStatusArgs _onNewStatus;
		protected ODSocketArgs _onThreadExited;
		System.Action<bool> _onKeepAliveStatus;
		/// <summary>
		/// Must have something hooked in and ODSocket is responsible for adding to this.
		/// This is just a single place to have a kill switch for all ODSockets if a remote party causes an infinite loop of connections to crash the program.
		/// </summary>
		public static System.Action<ODSocketAbs,bool> OnCheckSocketConnectedFailed;

		protected Random _rand = new Random();

		/// <summary>
		/// Type of socket or "Name" of socket will be added on... Ex: WindowsServiceMain\ODSocketRemote\..., DentalOfficeMain\ODSocketRemote\...
		/// </summary>
		public string LoggerDirectory { get {
				// With RegistrationKeyNum 42 and a subclass named ODSocketRemote, the result
				// combines "42" with "ODSocketRemote"; with no remote settings or a key number of
				// 0 the first segment is empty.
				string socketDir = "";
				lock(_lockData) {
					if(_remoteSettings!=null && _remoteSettings.RegistrationKeyNum!=0) {
						socketDir = _remoteSettings.RegistrationKeyNum+"";
					}
				}

				return ODFileUtils.CombinePaths(socketDir,GetType().Name);
			}
		}

		public DateTime DateTimeCreated { 
			get { 
				lock(_lockData) { 
					return _dateTimeCreated; 
				} 
			} 
		}

		public DateTime LastConnectionEstablished { 
			get { 
				lock(_lockData) { 
					return _lastConnectionEstablished; 
				} 
			} 
			protected set { 
				lock(_lockData) { 
					_lastConnectionEstablished = value; 
				}  
			}
		}

		public virtual TimeSpan ConnectionLifespan {
			get {
				// Until LastConnectionEstablished is set it is DateTime.MinValue, so this returns
				// a span of thousands of years.
				return DateTime.Now.Subtract(LastConnectionEstablished);
			}
		}

		public TimeSpan SocketTimeout {
			get {
				double mS;
				lock(_lockData) {
					mS = _socketTimeoutMS;
				}
				return TimeSpan.FromMilliseconds(mS);
			}
			set {
				lock(_lockData) {
					_socketTimeoutMS = (int)value.TotalMilliseconds;
				}
			}
		}
		
		public TimeSpan TransmissionTimeout {
			get {
				double mS;
				lock(_lockData) {
					mS = _transmissionTimeoutMS;
				}
				return TimeSpan.FromMilliseconds(mS);
			}
			set {
				lock(_lockData) {
					_transmissionTimeoutMS = (int)value.TotalMilliseconds;
				}
			}
		}

		public TimeSpan KeepAliveFrequency {
			get {
				double s;
				lock(_lockData) {
					s = _keepAliveFequencySeconds;
				}
				// A negative stored value means disabled, so MaxValue comes back and
				// IsKeepAliveDue never turns true.
				if(s < 0) {
					return TimeSpan.MaxValue;
				}
				return TimeSpan.FromSeconds(s);
			}
			set {
				// MaxValue cannot survive the seconds round trip, so it is stored as the -1
				// sentinel.
				double s = (value==TimeSpan.MaxValue ? -1 : value.TotalSeconds);
				lock(_lockData) {
					_keepAliveFequencySeconds = s;
				}
			}
		}

		/// <summary>
		/// Can additionally inherit and overload for a single direction (in or out)
		/// </summary>
		public virtual TimeSpan AckFrequency {
			get {
				double ms;
				lock(_lockData) {
					ms = _ackFequencyMS;
				}
				if(ms < 0) {
					return TimeSpan.MaxValue;
				}
				
				return TimeSpan.FromMilliseconds(ms);
			}
			set {
				double ms = (value==TimeSpan.MaxValue ? -1 : value.TotalMilliseconds);
				lock(_lockData) {
					_ackFequencyMS = ms;
				}
			}
		}
		
		public string ThreadGroupName {
			get {
				return _name+"_THREAD_GROUP";
			}
		}

		public ulong SocketID {
			get {
				ulong result;
				lock(_lockData) {
					result = _socketID;
				}
				return result;
			}
		}

		public bool IsKeepAliveDue {
			get {
				// Subtracting from MinValue yields a span far above 5 seconds, so a fresh socket
				// is due at once; against TimeSpan.MaxValue the comparison can never be true.
				return DateTime.Now.Subtract(_lastKeepAliveCheck) > KeepAliveFrequency;
			}
		}

		public bool IsAckDue {
			get {
				return DateTime.Now > NextAckDue;
			}
		}
		public DateTime NextAckDue {
			get {
				TimeSpan ackFrequency = AckFrequency;
				// Acks disabled means the next ack is never due; otherwise with LastAck still
				// MinValue the due time is MinValue plus the frequency, so IsAckDue is true until
				// the first ack.
				if(ackFrequency==TimeSpan.MaxValue) {
					return DateTime.MaxValue;
				}
				return LastAck.Add(ackFrequency);
			}
		}

		int _ackCount = 0;
		public int AckCount {
			get {
				lock(_lockData) {
					return _ackCount;
				}
			}
		}

		public virtual DateTime LastAck {
			get {
				lock(_lockData) {
					return _lastAck;
				}
			}
			protected set {
				string status = "LastAck was set for "+_name+".";
				// Each detail line is indented by the width of the timestamp pattern (21 spaces)
				// and a tab so it lines up under the log's first line.
				Action<string,string> addHeaderFormatted = delegate(string header,string val) {
					status += "\r\n"+(new string(' ',"MM/dd/yy HH:mm:ss:fff".Length))+"\t  "+header+": "+val;
				};
				addHeaderFormatted("AckFrequency" ,AckFrequency.TotalSeconds+"sec");
				// Nested reads of AckCount, LastAck, NextAckDue and ConnectionLifespan take
				// _lockData again on the same thread, which C# lock allows because it is
				// reentrant.
				lock(_lockData) {
					addHeaderFormatted("BEFORE RESET AckCount: "+AckCount+" Total up-time: "+string.Format("{0:%d}D  {0:%h}H {0:%m}M {0:%s}S",ConnectionLifespan)+" LastAck: ",LastAck.ToString("MM/dd/yy HH:mm:ss:fff")+" NextAck: "+NextAckDue.ToString("MM/dd/yy HH:mm:ss:fff"));
					_ackCount++;
					_lastAck = value;
					addHeaderFormatted("AFTER RESET  AckCount: "+AckCount+" Total up-time: "+string.Format("{0:%d}D  {0:%h}H {0:%m}M {0:%s}S",ConnectionLifespan)+" LastAck: ",LastAck.ToString("MM/dd/yy HH:mm:ss:fff")+" NextAck: "+NextAckDue.ToString("MM/dd/yy HH:mm:ss:fff"));
					//
					if(_remoteSettings!=null) {
						_remoteSettings.LastAckTime    = value;
						_remoteSettings.NextAckDueTime = NextAckDue;
					}
					if(_localSettings!=null) { 
						_localSettings.LastAckTime    = value;
						_localSettings.NextAckDueTime =	NextAckDue;
					}
				}
				Status(LogLevel.Verbose,status);
			}
		}

		/// <summary>
		/// Thread safe.
		/// </summary>
		public string LocalSettings { 
			get {
				string localSettings = "Not Available";
				lock(_lockData) {
					if(_localSettings!=null) {
						localSettings = _localSettings.AsString;
					}
				}
				return localSettings;
			}
		}
		/// <summary>
		/// Thread safe.
		/// </summary>
		public string RemoteSettings {
			get {
				string remoteSettings = "Not Available";
				lock(_lockData) {
					if(_remoteSettings!=null) {
						remoteSettings = _remoteSettings.AsString;
					}
				}
				return remoteSettings;
			}
		}
		/// <summary>
		/// Thread safe.
		/// </summary>
		public string LocalName {
			get {
				string localName = "Name Not Set";
				lock(_lockData) {
					if(_localSettings!=null) {
						localName = _localSettings.Name;
					}
				}
				return localName;
			}
		}
		/// <summary>
		/// Thread safe.
		/// </summary>
		public string RemoteName {
			get {
				string remoteName = "Name Not Set";
				lock(_lockData) {
					if(_remoteSettings!=null) {
						remoteName = _remoteSettings.Name;
					}
				}
				return remoteName;
			}
		}

		public abstract string LocalEndPoint { get; }
		public abstract string RemoteEndPoint { get; }

		public virtual Color SocketColor { 
			get {
				return GetColor(SocketID);
			}
		}

		public string Name {
			get {
				return _name;
			}
		}

		public bool IsRunning {
			get {
				return _thread!=null;
			}
		}

		public object Tag {
			get {
				return _tag;
			}
			set {
				_tag = value;
			}
		}

		protected abstract void OnThreadRun(ODThread odThread);
		protected abstract void SocketClose();
		protected abstract bool IsRunOnceThread { get; }

		protected virtual bool SocketCloseOnThreadExit { get { return true; } }

		/// <summary>
		/// A negative ackFrequencyMS stores a negative frequency, which AckFrequency reports as
		/// MaxValue, so acks are never due.
		/// </summary>
		public ODSocketAbs(int socketTimeoutMS,int transmissionTimeoutMS,int ackFrequencyMS,string name,ODSocketStatusArgs onNewStatus,ODSocketArgs onThreadExited,bool encryptTransmission=true,bool compressTransmission=true,bool requireEcho=false) {
			_socketTimeoutMS = socketTimeoutMS;
			_transmissionTimeoutMS = transmissionTimeoutMS;
			AckFrequency = TimeSpan.FromMilliseconds(ackFrequencyMS);
			_name = name;
			SetStatusDelegate(onNewStatus);
			_onThreadExited = onThreadExited;
			_encryptTransmission = encryptTransmission;
			_compressTransmission = compressTransmission;
			_requireEcho = requireEcho;
			lock (_lockData) { _socketID = ++_curSocketID; }
		}

		public virtual void Stop() {
			// The event makes any blocked read throw on its next connection check; quit requests
			// to the main thread and every thread in the group are only signalled, not awaited.
			_shutdownEvent.Set();
			_thread?.QuitAsync();
			//kills any subthreads
			ODThread.GetThreadsByGroupName(ThreadGroupName).ForEach(x => {
				x.QuitAsync();
			});
		}

		public virtual void Start() {
			Start(ThreadGroupName);
		}

		public virtual void Start(string groupName) {
			// _thread stays non-null until OnThreadExit clears it, so a second Start while the
			// thread lives throws.
			if(IsRunning) {
				throw new Exception("Thread is already started: "+_name);
			}
			_thread = new ODThread(OnThreadRun);
			_thread.AddExceptionHandler(OnThreadException);
			_thread.AddExitHandler(OnThreadExit);
			_thread.TimeIntervalMS = (IsRunOnceThread ? 0 : 1);
			_thread.Name = _name+" Thread";
			_thread.GroupName = groupName;
			_thread.Start(true);
		}

		protected virtual void OnThreadException(Exception e) {
			Status(LogLevel.Error,"Thread loop failed: "+e.Message);
		}

		protected virtual void OnThreadExit(ODThread odThread) {
			if(SocketCloseOnThreadExit) {
				// Run before the owner callback so the socket is already closed when the owner
				// hears about the exit.
				SocketClose();
			}
			Status(LogLevel.Information,"Thread exited: "+_name);
			// Invoked without a null check, so a thread-exit callback must have been passed to the
			// constructor; clearing _thread afterwards lets Start run again.
			_onThreadExited(this);
			_thread = null;
		}

		protected virtual bool IsOverdueAckAllowed { get { return true; } }

		public void SetStatusDelegate(ODSocketStatusArgs onNewStatus) {
			_onNewStatus = onNewStatus;
		}

		public void SetKeepAliveDelegate(System.Action<bool> onKeepAliveStatus) {
			_onKeepAliveStatus = onKeepAliveStatus;
		}

		protected void Status(LogLevel logLevel,string status,string dataContext) {
			// Called without a null check, so a status delegate must be set before any logging
			// happens.
			_onNewStatus(this,logLevel,status,dataContext);
		}

		protected void Status(LogLevel logLevel,string status) {
			Status(logLevel,status,"");
		}

		public static void WriteLog(ODSocketAbs socket,LogLevel logLevel,string status,string dataContext,string directory="",Func<bool> skip=null,Action<string> onWriteComplete=null) {
			// Nothing is written when skip returns true or when both texts are null or empty.
			if((skip!=null && skip()) || (string.IsNullOrEmpty(status) && string.IsNullOrEmpty(dataContext))) {
				return;
			}
			if(socket!=null) {
				// The socket's own LoggerDirectory is appended beneath the caller's directory, so
				// each registration key and socket type gets its own subfolder.
				directory = ODFileUtils.CombinePaths(directory,socket.LoggerDirectory);
			}
			string statusToLog = status;
			if(!string.IsNullOrEmpty(dataContext)) {
				// The context goes on its own indented line below the status.
				statusToLog += "\r\n   "+dataContext;
			}
			Logger.WriteLine(statusToLog,directory,90);
			onWriteComplete?.Invoke(statusToLog);
		}

		/// <summary>
		/// Creates a transmission with the proxy header and sends it synchronously.
		/// </summary>
		protected void SocketSendSyncProxy(TcpClient tcp,string input,ushort transmissionID,bool encryptv1,bool encryptv2,bool compress,bool compressData,bool requireEcho) {
			var cmd = CreateTransmission(input,TransHeaderProxy,transmissionID,encryptv1,encryptv2,compress,compressData,requireEcho);
			SocketSendSync(tcp,cmd,input);
		}

		/// <summary>
		/// Sends byte array from TCP blocking (locking) mode.  Blocks until A) the bytes have actually been written to socket for transmission or B) the send times out.
		/// The "input" variable is just so it can be logged.
		/// </summary>
		protected void SocketSendSync(TcpClient tcp,byte[] send,string input) {
			// Both status lines log the socket's end points, and the verbose line logs the plain
			// input, not the framed bytes.
			if(tcp==null) {
				throw new Exception("TcpClient is null");
			}
			Status(LogLevel.Information,"Sending "+send.Length+" bytes via: "+SocketAsString(tcp.Client));
			Status(LogLevel.Verbose,"Sending data to server: "+input);
			tcp.GetStream().Write(send,0,send.Length);
			Status(LogLevel.Information,"Sent "+send.Length+" bytes via: "+SocketAsString(tcp.Client));
		}

		/// <summary>
		/// Use this for the client side read.
		/// </summary>
		protected int ReadTcpStream(TcpClient tcpClient,TimeSpan transmissionTimeout,ushort transmissionIdIn,out string output) {
			ushort transmissionIdOut;
			bool wasEncryptedv1;
			bool wasEncryptedv2;
			bool wasCompressed;
			bool wasDataCompressed;
			bool requireEcho;
			// The flags from the header are dropped; a reply whose ID differs from
			// transmissionIdIn throws instead of being returned.
			return ReadTcpStream(tcpClient,transmissionTimeout,transmissionIdIn,out transmissionIdOut,out wasEncryptedv1,out wasEncryptedv2,out wasCompressed,out wasDataCompressed,out requireEcho,out output);
		}

		/// <summary>
		/// Use this for the server side read.
		/// </summary>
		protected int ReadTcpStream(TcpClient tcpClient,TimeSpan transmissionTimeout,out ushort transmissionIdOut,out bool wasEncryptedv1,out bool wasEncryptedv2,out bool wasCompressed,out bool wasDataCompressed,out bool requireEcho,out string output) {
			// Any transmission ID is accepted, and the ID and header flags are handed back so the
			// caller can answer in kind.
			return ReadTcpStream(tcpClient,transmissionTimeout,IgnoreTransmissionID,out transmissionIdOut,out wasEncryptedv1,out wasEncryptedv2,out wasCompressed,out wasDataCompressed,out requireEcho,out output);
		}

		/// <summary>
		/// Proxy headers carry a 2-byte transmission ID and old-listener headers one byte, hence 11
		/// versus 10 bytes.
		/// </summary>
		protected static int GetHeaderSize(ushort headerSwitch) {
			if(headerSwitch==TransHeaderOldListener) { return HeaderSizeOldListener; }
			if(headerSwitch==TransHeaderProxy) { return HeaderSizeProxy; }
			throw new Exception("Transmission header switch is invalid: 0x"+headerSwitch.ToString("X4"));
		}

		/// <summary>
		/// Header and encrypted content
		/// <para />0,1	Transmission switch because the same port will be used for trans and trans w/ proxy
		/// <para />2 (old listener) or 2,3 (proxy) transmissionID
		/// <para />next	encryption (1 = v1, 2 = v2)
		/// <para />next	compressed (0x1 the entire message, 0x2 data only)
		/// <para />next	requireEcho
		/// <para />next 4	message length (plainText or compressedText)
		/// <para />... message (plainText or compressedText)
		/// </summary>
		protected const int HeaderSizeOldListener = 10;
		protected const int HeaderSizeProxy       = 11;
		/// <summary>
		/// Returns total bytes read.
		/// </summary>
		int ReadTcpStream(TcpClient tcpClient,TimeSpan transmissionTimeout,ushort transmissionIdIn,out ushort transmissionIdOut,out bool wasEncryptedv1,out bool wasEncryptedv2,out bool wasCompressed,out bool wasDataCompressed,out bool requireEcho,out string output) {
			int totalBytesRead = 0;
			output = "";
			transmissionIdOut = IgnoreTransmissionID;
			wasEncryptedv1 = false;
			wasCompressed = false;
			requireEcho = false;
			DateTime transmissionStarted = DateTime.Now;
			// Busy-waits without sleeping; each pass still costs the up-to-1 ms poll inside
			// CheckSocketConnected, and it throws on timeout, shutdown or a dropped connection.
			while(!tcpClient.GetStream().DataAvailable) {
				CheckSocketConnected(tcpClient,transmissionTimeout,transmissionStarted);
			}
			//header switch
			byte[] readHeaderSwitch = ReadChunk(tcpClient,transmissionTimeout,transmissionStarted,2,ref totalBytesRead);
			int pos = 0;
			ushort headerSwitch = ConvertWebCore.ReadUShortFromByteArray(readHeaderSwitch,ref pos);
			// The switch bytes are already read, so a proxy header needs 11 minus 2, or 9, more
			// bytes.
			int headerSize = GetHeaderSize(headerSwitch) - pos;
			//regular header
			byte[] readHeader = ReadChunk(tcpClient,transmissionTimeout,transmissionStarted,headerSize,ref totalBytesRead);
			pos = 0;
			int dataLength = 0;
			ExtractHeader(headerSwitch,transmissionIdIn,readHeader,out transmissionIdOut,out wasEncryptedv1,out wasEncryptedv2,out wasCompressed,out wasDataCompressed,out requireEcho,out dataLength);
			// ExtractHeader has already rejected a length of zero or less, so this read always
			// asks for at least one byte.
			byte[] readData = ReadChunk(tcpClient,transmissionTimeout,transmissionStarted,dataLength,ref totalBytesRead);
			output = System.Text.Encoding.UTF8.GetString(readData);
			String errMsg = "";
			// Decryption runs before decompression, reversing CreateTransmission; the data-only
			// compression flag is only returned to the caller, not acted on here.
			if(wasEncryptedv1) {
				if(!Encryption.DecryptString(output,false,out output,out errMsg)) {
					throw new Exception("Decryption failed: "+errMsg);
				}
			}
			if(wasCompressed) {
				if(!Encryption.DecompressString(output,out output,out errMsg)) {
					throw new Exception("Decompression failed: "+errMsg);
				}
			}
			return totalBytesRead;
		}

		byte[] ReadChunk(TcpClient tcpClient,TimeSpan transmissionTimeout,DateTime startChecking,int bytesToRead,ref int totalBytesRead) {
			int readSoFar = 0;
			// The buffer is capped at 81920 bytes, so large payloads are read in several passes
			// into the MemoryStream.
			byte[] buffer = new byte[Math.Min(bytesToRead,81920)];
			NetworkStream stream = tcpClient.GetStream();
			using(MemoryStream data = new MemoryStream()) {
				while(true) {
					CheckSocketConnected(tcpClient,transmissionTimeout,startChecking);
					// No data yet: sleep 1 ms and loop back to the connection check, which ends
					// the wait on timeout or shutdown.
					if(!stream.DataAvailable) {
						Thread.Sleep(1);
						continue;
					}
					// Reading at most the bytes still missing keeps a chunk from consuming the
					// start of the next header or message.
					int bytesRead = stream.Read(buffer,0,Math.Min(buffer.Length,bytesToRead-readSoFar));
					data.Write(buffer,0,bytesRead);
					readSoFar += bytesRead;
					totalBytesRead += bytesRead;
					if(readSoFar==bytesToRead) {
						return data.ToArray();
					}
					if(readSoFar>bytesToRead) {
						break;
					}
				}
			}
			throw new Exception("Invalid read size");
		}

		protected bool _requireEcho = false;
		protected void ExtractHeader(ushort headerSwitch,ushort transmissionIdIn,byte[] headerBuffer,out ushort transmissionIdOut,out bool wasEncryptedv1,out bool wasEncryptedv2,out bool wasCompressed,out bool wasDataCompressed,out bool requireEcho,out int dataLength) {
			int pos = 0;
			// The transmission ID is one byte for the old listener, so there it ranges 0 to 255
			// and can never equal IgnoreTransmissionID.
			if(headerSwitch==TransHeaderOldListener) {
				transmissionIdOut = headerBuffer[pos++];
			}
			else if(headerSwitch==TransHeaderProxy) {
				transmissionIdOut = ConvertWebCore.ReadUShortFromByteArray(headerBuffer,ref pos);
			}
			else {
				throw new Exception("Transmission header switch is invalid: 0x"+headerSwitch.ToString("X4"));
			}
			if(transmissionIdIn!=IgnoreTransmissionID && transmissionIdOut!=transmissionIdIn) {
				throw new Exception("Transmission ID header invalid");
			}
			// The encryption byte is a value, not a bit set: 1 means v1, 2 means v2, anything else
			// means neither.
			wasEncryptedv1   = headerBuffer[pos] == 0x1;
			wasEncryptedv2   = headerBuffer[pos] == 0x2; pos++;
			// The compression byte is a bit set: 0x1 is the whole message, 0x2 the data only, so 3
			// sets both flags.
			wasCompressed    = (headerBuffer[pos] & 0x1) == 0x1;
			wasDataCompressed= (headerBuffer[pos] & 0x2) == 0x2; pos++;
			requireEcho      = headerBuffer[pos++]       == 0x1;
			dataLength = ConvertWebCore.ReadIntFromByteArray(headerBuffer,ref pos);
			// A zero or negative length is refused, so an empty message cannot be read.
			if(dataLength <= 0) {
				throw new Exception("Invalid data length in header: "+dataLength);
			}
		}

		protected virtual void CheckSocketConnected(TcpClient tcpClient,TimeSpan transmissionTimeout,DateTime transmissionStarted) {
			// The timeout and shutdown checks throw before the try block, so they skip the failure
			// callbacks and do not close the socket here; TimeSpan.MaxValue turns the timeout off.
			if(transmissionTimeout!=TimeSpan.MaxValue) {
				if(DateTime.Now.Subtract(transmissionStarted) > transmissionTimeout) {
					throw new TimeoutException("Transmission timeout");
				}
			}
			if(_shutdownEvent.WaitOne(0)) {
				throw new Exception("Quit event raised");
			}
			// Kept so the finally block can undo the non-blocking switch made for the keep-alive
			// send.
			bool blockingState = tcpClient.Client.Blocking;
			bool isConnected = false;
			string errMsg = "";
			try {
				// Socket.Poll takes microseconds, so each poll waits at most 1 ms.
				const int pollTime = 1000;
				//NOTE: When the remote connection goes down completely the client will appear to succeed both Keep-Alive and test send data.
				//After the remote client is back in again, it appears to stay this way for some time and all of a sudden it is
				//known and declared disconnected.  It seems impossible to verify whether the old socket is truely alive or not.
				//
				//One option is that the Keep-Alive sets a flag and then the next transmission will test that flag and try again if needed.
				//This could probably be done with a state machine.  This state would either be 1) Transmitting (with Keep-Alive signals
				//in the background until transmission is finished) or 2) State is Idle, there have been no transmission or Keep-Alive
				//in x minutes, so now we need to check whether the connection is alive.  In both cases, the next transmission can then
				//verify that it needs to flip to Keep-Alive mode.
				//
				//Another option is to put this test into the server instead.  The down side is the bandwidth.
				//
				bool isDisconnected = tcpClient.Client.Poll(pollTime,SelectMode.SelectRead);
				// A socket that polls readable yet has no bytes queued has been closed or reset by
				// the peer.
				int availBytes = tcpClient.Client.Available;
				bool noBytesAvailable = (availBytes==0);
				if((isDisconnected && noBytesAvailable) //the native connected socket has probably been disconnected
				||  !tcpClient.Client.Connected) //the socket believes it has lost its connection
				{
					throw new Exception("Socket connection to remote host was closed prematurely.   bytesAvailable: "
          +availBytes+" -- pollTimedOut: "+isDisconnected
          +" -- tcpClient.Client.Connected: "+tcpClient.Client.Connected);
				}
				// Sends zero bytes from a 1-byte buffer in non-blocking mode, so the probe cannot
				// stall this thread.
				if(IsKeepAliveDue) {
					_lastKeepAliveCheck = DateTime.Now;
					tcpClient.Client.Blocking = false;
					tcpClient.Client.Send(new byte[1],0,SocketFlags.None);
				}
				// A stale ack only fails the check in subclasses that override IsOverdueAckAllowed
				// to false.
				if(IsAckDue && !IsOverdueAckAllowed) {
					throw new Exception("ACK is stale.");
				}
				isConnected = true;
			}
			catch(Exception ex) {
				Status(LogLevel.Error,"CheckSocketConnected failed!");
				if(ex is SocketException) {
					SocketException se = (SocketException)ex;
					Status(LogLevel.Error,"SocketException: "+se.SocketErrorCode);
					Status(LogLevel.Error,"NativeErrorCode: "+se.NativeErrorCode);
					// A non-blocking send can report 10035 when it would have to wait; this is
					// treated as still connected, so the socket is not closed.
					if(se.NativeErrorCode==10035) { //WSAEWOULDBLOCK
						isConnected = true;
						Status(LogLevel.Error,"WSAEWOULDBLOCK==true... This may be a false negative, leaving socket connected for now.");
						Status(LogLevel.Error,"Error: "+ex.Message);
					}
				}
				Status(LogLevel.Error,"isConnected flag after exception handling: "+isConnected);
				OnCheckSocketConnectedFailed?.Invoke(this,isConnected);
				errMsg = ex.Message;
			}
			finally {
				// Restores the blocking mode on success and failure alike.
				tcpClient.Client.Blocking = blockingState;
			}
			if(_onKeepAliveStatus!=null) {
				_onKeepAliveStatus(isConnected);
			}
			// The original exception's message is rethrown as a plain Exception after the subclass
			// closes its socket.
			if(!isConnected) {
				SocketClose();
				throw new Exception(errMsg);
			}
		}

		protected bool KeepAlive(TcpClient tcpClient) {
			// When no keep-alive is due the connection is assumed fine and the socket is not
			// polled.
			if(!IsKeepAliveDue) {
				return true;
			}
			try {
				// TimeSpan.MaxValue disables the transmission deadline, so the DateTime.MaxValue
				// start time is never used.
				CheckSocketConnected(tcpClient,TimeSpan.MaxValue,DateTime.MaxValue);
				return true;
			}
			catch(Exception ex) {
				Status(LogLevel.Error,"Keep-Alive failed",ex.Message);
			}
			return false;
		}

		protected void SocketClose(TcpClient tcpClient) {
			if(tcpClient==null) {
				return;
			}
			// Stream and client are closed separately so a failure on the first still lets the
			// second run; errors are logged, never thrown.
			try { tcpClient.GetStream().Close(); }
			catch(ObjectDisposedException) { }//safe to ignore
			catch(Exception ex) { Status(LogLevel.Error,"SocketClose closing stream failed: "+ex.Message); }
			try { tcpClient.Close(); }
			catch(Exception ex) { Status(LogLevel.Error,"SocketClose closing TcpClient failed: "+ex.Message); }
		}

		protected static byte[] CreateTransmission(string plainText,ushort headerSwitch,ushort transmissionID,bool encryptv1,bool encryptv2,bool compress,bool compressData,bool requireEcho) {
			string str = plainText;
			String errMsg = "";
			// Compression runs before encryption; ReadTcpStream undoes them in the opposite order.
			if(compress) {
				if(!Encryption.CompressString(str,out str,out errMsg)) {
					throw new Exception("Compression failed: "+errMsg);
				}
			}
			if(encryptv1) {
				if(!Encryption.EncryptString(str,false,out str,out errMsg)) {
					throw new Exception("Encryption failed: "+errMsg);
				}
			}
			byte[] dataOut = System.Text.Encoding.UTF8.GetBytes(str);
			// For a proxy header and a 5-byte UTF-8 payload the array is 11 + 5 = 16 bytes.
			byte[] transmission = new Byte[GetHeaderSize(headerSwitch)+dataOut.Length];
			int pos = 0;
			ConvertWebCore.WriteUShortToByteArray(transmission,ref pos,headerSwitch);
			if(headerSwitch==TransHeaderOldListener) {
				// The ID is truncated to one byte here, so ID 300 is sent as 44.
				transmission[pos++] = (byte)transmissionID;
			}
			else if(headerSwitch==TransHeaderProxy) {
				ConvertWebCore.WriteUShortToByteArray(transmission,ref pos,transmissionID);
			}
			else {
				throw new Exception("Transmission header switch is invalid: 0x"+headerSwitch.ToString("X4"));
			}
			// If both encryption flags are true, only v1 is recorded, since it is checked first.
			transmission[pos++] = (byte)(encryptv1 ? 0x1 : (encryptv2 ? 0x2 : 0x0));
			// Both bits can be set at once, giving 3.
			transmission[pos++] = (byte)((compress     ? 0x1 : 0x0) | //whole data chunck
			                             (compressData ? 0x2 : 0x0)); //just the xml
			transmission[pos++] = (byte)(requireEcho     ? 0x1 : 0x0);
			ConvertWebCore.WriteIntToByteArray(transmission,ref pos,dataOut.Length);
			System.Buffer.BlockCopy(dataOut,0,transmission,pos,dataOut.Length);
			pos += dataOut.Length;
			return transmission;
		}

		public static void SetSocketTimeout(Socket socket,int socketTimeoutMS) {
			if(socket!=null) {
				// One value serves as both receive and send timeout; a null socket is ignored.
				socket.ReceiveTimeout = socketTimeoutMS;
				socket.SendTimeout = socketTimeoutMS;
			}
		}

		public static string SocketAsString(Socket socket) {
			if(socket==null) {
				return "Invalid socket";
			}
			if(!socket.Connected) {
				return "Disconnected";
			}
			return "Local end point: "+socket.LocalEndPoint.ToString()+" - Remote end point: "+socket.RemoteEndPoint.ToString();
		}

		protected static Color GetColor(ulong socketID) {
			// The ID's last decimal digit picks the color, e.g. socket 13 gets PaleGoldenrod, so
			// sockets ten apart share a color.
			ulong rem = socketID % 10;
			switch(rem) {
				case 0:
					return Color.Plum;
				case 1:
					return Color.PeachPuff;
				case 2:
					return Color.Pink;
				case 3:
					return Color.PaleGoldenrod;
				case 4:
					return Color.Orange;
				case 5:
					return Color.OliveDrab;
				case 6:
					return Color.DodgerBlue;
				case 7:
					return Color.MintCream;
				case 8:
					return Color.LimeGreen;
				case 9:
					return Color.Yellow;
			}
			//this won't happen
			return Color.Plum;
		}
	}
}
