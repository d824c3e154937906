using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CodeBase;
using ODCrypt;

namespace DrameVex {
    /// <summary>
    /// Base for sockets that dial out to one fixed remote end point; connect, keep-alive and close
    /// handling live here, while subclasses decide whether keep-alives are used.
    /// </summary>
    public abstract class ODSocketRemoteAbs:ODSocketAbs {
        public const string WARN_LONG_CONNECT="Long connection wait";

        #region Class Variables
        private int _connectRequestTimeoutMS=10000;
        #endregion Class Variables

        #region Properties
        public TimeSpan ConnectionRequestTimeout {
            get {
                return TimeSpan.FromMilliseconds(_connectRequestTimeoutMS);
            }
        }

        //From ODSocketAbs
        public override string LocalEndPoint {
            get {
                try {
                    return _tcpClient.Client.LocalEndPoint.ToString();
                }
                catch { 
                    return "Invalid";
                }
            }
        }

        public override string RemoteEndPoint {
            get {
                try {
                    return _tcpClient.Client.RemoteEndPoint.ToString();
                }
                catch {
                    return "Invalid";
                }
            }
        }

        /// <summary>
        /// Copied out under _lockData so readers on other threads see a consistent value.
        /// </summary>
        public string RemoteIP {
            get {
                string retVal="";
                lock (_lockData) {
                    retVal=_remoteIP;
                }
                return retVal;
            }
        }

        public int RemotePort {
            get {
                int retVal=0;
                lock (_lockData) {
                    retVal=_remotePort;
                }
                return retVal;
            }
        }

        protected override bool IsOverdueAckAllowed {
            get {
                return false;
            }
        }

        public bool IsConnected {
            get {
                bool retVal=false;
                lock(_lockData) {
                    retVal=_isConnected;
                }
                return retVal;
            }
        }

        /// <summary>
        /// Set only by SocketClose when a live connection is torn down, and cleared again on the
        /// next successful connect.
        /// </summary>
        public bool IsConnectionLost {
            get;
            private set;
        }
        #endregion Properties

        #region Fields - Protected
        protected TimeSpan _keepAliveAfter = TimeSpan.Zero;
        protected TimeSpan _keepAliveInterval = TimeSpan.Zero;
        protected TcpClient _tcpClient;
        
        /// <summary>True if _tcpClient is connected to _remoteEndPoint.</summary>
        protected bool _isConnected;
        #endregion Fields - Protected

        #region Fields - Private
        private IPEndPoint _remoteEndPoint;
        private string _remoteIP;
        private int _remotePort;
        private EventHandler _onSocketClosed;
        #endregion Fields - Private

        #region Abstract Methods
        protected abstract bool UseKeepAlives {
            get;
        }
        #endregion Abstract Methods

        #region Constructor
        /// <summary>
        /// socketTimeoutMS is passed to the base twice. remoteIP must be a literal address because
        /// IPAddress.Parse throws on host names. Null keep-alive spans become zero, which turns
        /// keep-alives off.
        /// </summary>
        public ODSocketRemoteAbs(int socketTimeoutMS,int transmissionTimeoutMS,string name,ODSocketStatusArgs onNewStatus,ODSocketArgs onThreadExited
            ,ODSocketConnectedArgs onSocketRemoteConnected,EventHandler onSocketClosed,string remoteIP,int remotePort,int connectionRequestTimeoutMS
            ,TimeSpan? keepAliveAfter=null,TimeSpan? keepAliveInterval=null)
        : base(socketTimeoutMS,transmissionTimeoutMS,socketTimeoutMS,name,onNewStatus,onThreadExited,true,true,false) {
            _onSocketConnected=onSocketRemoteConnected;
            _onSocketClosed=onSocketClosed;
            // Parsing first means a bad IP throws before any field is assigned.
            _remoteEndPoint=new IPEndPoint(IPAddress.Parse(remoteIP),remotePort);//_remoteIP and _remotePort will be initialized.
            _remoteIP=remoteIP;
            _remotePort=remotePort;
            _connectRequestTimeoutMS=connectionRequestTimeoutMS;
            _keepAliveAfter=keepAliveAfter??TimeSpan.Zero;
            _keepAliveInterval=keepAliveInterval??TimeSpan.Zero;
        }
        #endregion Constructor

        #region Async Begin Connection Complete
        /// <summary>
        /// Shared between the connecting thread and the BeginConnect callback. Err starts as a
        /// plain exception so a failed connect always has something to throw.
        /// </summary>
        private class ConnectionResults {
            public TcpClient Client;
            public bool Success=false;
            public Exception Err=new Exception();
            public ManualResetEvent WaitConnect=new ManualResetEvent(false);
        }

        /// <summary>
        /// Runs on an I/O thread. The event is set in finally so the waiting thread is released
        /// even when EndConnect throws.
        /// </summary>
        private void OnBeginConnectComplete(IAsyncResult asyncResult) {
            ConnectionResults connectionResults=(ConnectionResults)asyncResult.AsyncState;
            try {
                if(connectionResults.Client!=null) {
                    connectionResults.Client.EndConnect(asyncResult);
                    connectionResults.Success=true;
                }
            }
            catch(Exception ex) {
                connectionResults.Success=false;
                connectionResults.Err=ex;
            }
            finally {
                //Unblock the calling thread
                connectionResults.WaitConnect.Set();
            }
        }
        #endregion Async Begin Connection Complete

        /// <summary>Sets the socket keep alive properties so that keep alive packets are sent out or not (based on the keep alive settings).
        /// Returns false if anything goes wrong doing the IO control.
        /// Most environments will support these settings on a socket with the exception of non-windows OSes, please research what OS you will be using.</summary>
        private bool SetSocketKeepAliveInterval(Socket socket) {
            try {
                socket.SetSocketOption(SocketOptionLevel.Socket,SocketOptionName.KeepAlive,true);
                //http://blogs.msdn.com/b/wndp/archive/2006/08/24/winsock-so_keepalive-behavior-changed-in-windows-vista-and-windows-7.aspx
                byte[] inKeepAlive=new byte[12];//three, 4 byte words.
                ulong enabled=1;//if 0, then don't enable, a non-zero value will be considered true.
                // Both spans must be non-zero. If either is zero the on/off word is 0 and
                // keep-alives are disabled.
                if(_keepAliveAfter==TimeSpan.Zero || _keepAliveInterval==TimeSpan.Zero) {
                    enabled=0;//Disable.
                }
                byte[] outKeepAlive=new byte[10];//1 or 2 words worth will be returned based on current windows version.
                // The struct is three 4-byte words: on/off, idle time before the first probe in
                // ms, and probe interval in ms. For example 30s and 5s give 1, 30000, 5000.
                Array.Copy(BitConverter.GetBytes(enabled),0,inKeepAlive,0,ODStructConsts.UINT_SIZE);//on/off is first word in struct
                Array.Copy(BitConverter.GetBytes((int)_keepAliveAfter.TotalMilliseconds),0,inKeepAlive,ODStructConsts.UINT_SIZE,ODStructConsts.UINT_SIZE);//second word in struct
                Array.Copy(BitConverter.GetBytes((int)_keepAliveInterval.TotalMilliseconds),0,inKeepAlive,2*ODStructConsts.UINT_SIZE,ODStructConsts.UINT_SIZE);//third word in struct
                // IOControl is not supported everywhere. Any failure is logged and false is
                // returned, so the connect goes ahead without keep-alives.
                int returnCode=socket.IOControl(IOControlCode.KeepAliveValues,inKeepAlive,outKeepAlive);//Return value is not very helpful and outKeepAlive doesn't appear to be useful either in this case.
                if(returnCode!=0) {
                    throw new Exception("IOControl.KeepAliveValue setter failed with error code: "+returnCode+".");
                }
                return true;
            }
            catch(Exception ex) {
                Status(LogLevel.Error,"SetSocketKeepAliveInterval failed",ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Does nothing if a client already exists, so it must be paired with SocketClose before
        /// connecting again. Throws on timeout, shutdown or a connect error.
        /// </summary>
        protected void SocketConnect() {
            // A second call while connected keeps the existing client and does not update the
            // connection timestamps.
            if(_tcpClient!=null) {
                return;
            }
            Status(LogLevel.Information,"Creating new (TCP) socket at remote end point: "+_remoteEndPoint.ToString()+". Name: "+_name);
            //ProtocolType.Tcp explicitly stated by the .NET Framework as default. System.Net.Sockets.TcpClient() will create socket with default ProtocolType.Tcp. Adding here for clarity and readability.
            //Cannot set to Dual since ProtocolType is ignored by Socket within the TcpClient of UDP kind. Supplied when created as an option to allow explicit definition of underlying upd|tcp protocol in stack.
            //http://referencesource.microsoft.com/#System/net/System/Net/Sockets/TCPClient.cs,3e9c2cec7f464444
            //http://referencesource.microsoft.com/#System/net/System/Net/Sockets/UDPClient.cs,3ba93898e8de7815
            //http://referencesource.microsoft.com/#System.Net/System/Net/Sockets/Socket.cs,93583d92a7614119
            TcpClient newTcpClient=new TcpClient();
            if(UseKeepAlives) {
                SetSocketKeepAliveInterval(newTcpClient.Client);
            }
            ConnectionResults connectionResults=new ConnectionResults() {
                Client=newTcpClient,
                Success=false,
            };
            newTcpClient.BeginConnect(_remoteEndPoint.Address,_remoteEndPoint.Port,new AsyncCallback(OnBeginConnectComplete),connectionResults);
            //Wait for the connect request to complete (but don't wait longer than the connection request timeout), but we will allow ourselves to be shutdown.
            if(WaitHandle.WaitAny(new WaitHandle[] { connectionResults.WaitConnect,_shutdownEvent }, ConnectionRequestTimeout)!=0) {
                //!=0 when _shutdownEvent.Set() is called (another thread telling this thread to exit) or the results timed out.
                newTcpClient.Close();
                throw new Exception("Connection attempt to remote end point timed out: "+_remoteEndPoint.ToString());
            }
            //Still here? Then the main thread allowed us to continue and we were able to connect to the remote end point.
            if(!connectionResults.Success) {//Connection failed
                newTcpClient.Close();
                // Rethrowing the stored exception resets its stack trace to this line.
                throw connectionResults.Err;
            }
            //Still here? Then the BeginConnect was successful so do not close the TcpClient here.
            _tcpClient=newTcpClient;//set class level variable only when the connect was successful
            _shutdownEvent.WaitOne(1);//there should be no reason to wait here but if there is a problem with the connection let's give it the shutdown opportunity
            Status(LogLevel.Information,"Created new socket: "+SocketAsString(_tcpClient.Client));
            SetSocketTimeout(_tcpClient.Client,_socketTimeoutMS);
            // IsConnectionLost is reset here, in the same lock as _isConnected, so the two never
            // disagree for readers.
            lock(_lockData) {
                _isConnected=true;//Considered connected after a TcpClient is successfully created through BeginConnect and EndConnect.
                IsConnectionLost=false;
            }
            LastConnectionEstablished=DateTime.Now;
            //Updates status window with the new socket.
            _onSocketConnected(this,(IPEndPoint)_tcpClient.Client.LocalEndPoint,(IPEndPoint)_tcpClient.Client.RemoteEndPoint);
            LastAck=DateTime.Now;//Ensure that the status window will display a nice looking time while waiting for our first first data transmission.
        }



        /// <summary>
        /// Order matters: IsConnectionLost is raised only if we were connected before the flag is
        /// cleared. Closing a socket that never connected does not report a lost connection.
        /// </summary>
        protected override void SocketClose() {
            //Close socket
            SocketClose(_tcpClient);
            _tcpClient=null;
            lock(_lockData) {
                if(_isConnected) {
                    IsConnectionLost=true;
                }
                _isConnected=false;
            }
            _onSocketClosed(this,new EventArgs());
        }
    }
}
