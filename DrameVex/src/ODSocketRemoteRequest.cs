/*
 * Performs one synchronous request over a fresh TCP connection. ProcessAndReturn connects, builds
 * a transmission from the stored input, sends it, reads the reply, stores the result and then
 * closes the socket whether or not any step failed. The three protected virtual hooks build the
 * transmission, send it, and turn the raw reply into the final output, and a subclass such as
 * ProxyRemoteRequest replaces them. Results and error details sit in private fields guarded by
 * _lockData and are read through the locked properties, so another thread can poll them while a
 * request runs.
 */
using CodeBase;
using System;
using System.Text;

using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace DrameVex {
    ///<summary>Synchronous socket request interface
    ///Encapsulates any/all synchronous socket requests needed by clients.
    ///Available constructors are below.  Constructor overloading is used to allow diversity in the data provided to synchronous request objects; i.e. when using either
    ///the hq proxy or legacy listener over certain transports constructing with original constructor requiring SocketTransmission objects isn't needed.</summary>
    public class ODSocketRemoteRequest:ODSocketRemoteRunOnceAbs {
        #region Properties

        public string DtoIn {
            get {
                string dtoIn="";
                lock(_lockData) {
                    dtoIn=_dtoIn;
                }
                return dtoIn;
            }
        }

        /// <summary>
        /// Until ProcessAndReturn has completed successfully this returns the fixed text Invalid
        /// Response instead of the stored value, so a failed or unstarted request never exposes a
        /// partial reply.
        /// </summary>
        public string DtoOut {
            get {
                string dtoOut="";
                lock(_lockData) {
                    dtoOut=IsResponseValid?_dtoOut:"Invalid Response";
                }
                return dtoOut;
            }
        }

        public bool IsResponseValid {
            get {
                bool isResponseValid=false;
                lock(_lockData) {
                    isResponseValid=_isResponseValid;
                }
                return isResponseValid;
            }
        }

        public bool IsException {
            get {
                bool isException=false;
                lock(_lockData) {
                    isException=_isException;
                }
                return isException;
            }
        }

        /// <summary>
        /// This is set only when a TimeoutException is raised during the request. A connect timeout
        /// in SocketConnect is thrown as a plain Exception, so it leaves this false and sets only
        /// IsException.
        /// </summary>
        public bool IsTimeoutException {
            get {
                bool isTimeoutException=false;
                lock(_lockData) {
                    isTimeoutException=_isTimeoutException;
                }
                return isTimeoutException;
            }
        }

        public TimeSpan TransactionDuration {
            get {
                TimeSpan transactionDuration=TimeSpan.Zero;
                lock(_lockData) {
                    transactionDuration=_transactionDuration;
                }
                return transactionDuration;
            }
        }

        public Exception Exception {
            get {
                Exception retVal;
                lock(_lockData) {
                    retVal=_exception;
                }
                return retVal;
            }
        }

        //From ODSocketAbs
        protected override bool IsOverdueAckAllowed {
            get {
                return true;
            }
        }
        #endregion Properties

        #region Fields - Private
        private string _dtoIn="";
        private string _dtoOut="";
        private bool _isResponseValid;
        private bool _isException;
        private bool _isTimeoutException;
        private TimeSpan _transactionDuration=TimeSpan.Zero;
        /// <summary>
        /// Holds a placeholder until a failure replaces it, so the Exception property is never
        /// null, even before any request runs.
        /// </summary>
        private Exception _exception=new Exception("Unspecified error in ODSocketRemoteRequestSync");
        #endregion Fields - Private

        #region Constructors

        public ODSocketRemoteRequest(int socketTimeoutMS,int transmissionTimeoutMS,string name,ODSocketAbs.ODSocketStatusArgs onNewStatus,ODSocketAbs.ODSocketArgs onThreadExited
            ,ODSocketAbs.ODSocketConnectedArgs onSocketRemoteConnected,EventHandler onSocketClosed,string remoteIP,int remotePort,int connectionRequestTimeoutMS
            ,string dtoIn)
        : base(socketTimeoutMS,transmissionTimeoutMS,name,onNewStatus,onThreadExited,onSocketRemoteConnected,onSocketClosed,remoteIP,remotePort,connectionRequestTimeoutMS) {
            _dtoIn=dtoIn;
        }

        #endregion Constructors

        #region Methods - Protected
        /// <summary>
        /// Uses registration key 0 and no proxy, so the ID comes from the one-byte counter in
        /// SocketTransmission, in the range 1 to 254.
        /// </summary>
        protected virtual SocketTransmission CreateRemoteRequestTransmission() {
            return SocketTransmission.CreateRemoteRequest(0,_dtoIn,false,false);
        }

        /// <summary>
        /// Sends the transmission's Data on _tcpClient tagged with its TransmissionID, the same ID
        /// that ProcessAndReturn later hands to ReadTcpStream.
        /// </summary>
        protected virtual void SocketSendRemoteRequest(SocketTransmission transIn,bool requireEcho,StringBuilder sb) {
            string dataOut=transIn.Data;
            SocketSendSync(_tcpClient,CreateTransmission(dataOut,1799,transIn.TransmissionID,
                encryptv1:true,encryptv2:false,compress:true,compressData:false,requireEcho:requireEcho),dataOut);
        }

        /// <summary>
        /// Returns the raw reply unchanged. ProxyRemoteRequest overrides this to unwrap a JSON
        /// transmission when the proxy is in use.
        /// </summary>
        protected virtual string CreateRemoteRequestDtoOutput(string dtoOut,SocketTransmission transIn,StringBuilder sb) {
            return dtoOut;
        }
        #endregion Methods - Protected

        #region Methods - Overridden
        /// <summary>
        /// Running this object on its own thread is refused; it works only through the blocking
        /// ProcessAndReturn call.
        /// </summary>
        protected override void OnThreadRun(ODThread odThread) {
            throw new Exception("Use ODSocketRemoteRequestASync if you want to run async");
        }
        #endregion Methods - Overridden

        #region Methods - Public
        /// <summary>
        /// Each step appends to sbDiagnostics, which is logged at Verbose level in the finally
        /// block, so a failed run still shows how far it got. A connect failure, timeout or
        /// shutdown in SocketConnect lands in the catch like any send or read error. Every failure
        /// records the exception and returns false instead of throwing.
        /// </summary>
        public bool ProcessAndReturn(bool requireEcho=false) {
            DateTime dateTimeDtoStart=DateTime.Now;
            StringBuilder sbDiagnostics=new StringBuilder();
            try {
                SocketConnect();
                SocketTransmission transIn=CreateRemoteRequestTransmission();
                sbDiagnostics.AppendLine("transIn raw data: "+transIn.Data);
                sbDiagnostics.AppendLine("transIn as json: "+transIn.GetJsonOutput());
                sbDiagnostics.AppendLine("SocketSendRemoteRequest");
                SocketSendRemoteRequest(transIn,requireEcho,sbDiagnostics);
                sbDiagnostics.AppendLine("SocketSendRemoteRequest done");
                string dtoOut="";
                sbDiagnostics.AppendLine("ReadTcpStream starting");
                ReadTcpStream(_tcpClient,TransmissionTimeout,transIn.TransmissionID,out dtoOut);
                sbDiagnostics.AppendLine("ReadTcpStream done. Raw dtoOut: "+dtoOut);
                string dtoFinal=CreateRemoteRequestDtoOutput(dtoOut,transIn,sbDiagnostics);
                sbDiagnostics.AppendLine("dtoFinal: "+dtoFinal);
                lock(_lockData) {
                    _dtoOut=dtoFinal;
                    _isResponseValid=true;
                }
                return true;
            }
            catch(Exception ex) {
                lock(_lockData) {
                    _isException=true;
                    _exception=ex;
                }
                if(ex is TimeoutException) {//I want to differentiate between connection phase and transmission phase.
                    lock(_lockData) {
                        _isTimeoutException=true;
                    }
                }
                Status(LogLevel.Error,"ODSocketRemoteRequestSync.ProcessAndReturn failed",ex.Message);
            }
            finally {
                // The socket is closed and the elapsed time recorded on success and failure alike.
                // Closing nulls _tcpClient, which matters because SocketConnect returns early
                // while a client is still set.
                SocketClose();
                lock(_lockData) {
                    _transactionDuration=DateTime.Now.Subtract(dateTimeDtoStart);
                }
                Status(LogLevel.Verbose,"ODSocketRemoteRequestSync.ProcessAndReturn",sbDiagnostics.ToString());
            }
            return false;
        }

        /// <summary>
        /// Throws the stored exception when the request fails. Otherwise it returns DtoOut, which
        /// is the final output because the response is valid at that point.
        /// </summary>
        public string ProcessOrThrow(bool requireEcho=false) {
            if(!ProcessAndReturn(requireEcho)) {
                throw Exception;
            }
            return DtoOut;
        }
        #endregion Methods - Public
    }
}
