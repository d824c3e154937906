using CodeBase;
using System;
using System.Text;

using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace DrameVex {
    ///<summary>Abstracts away the transmission and receipt of data required to support data routing software.  Particularly all HQ inteded calls can benefit
    ///from using this object as their request mechanism.
    ///This object may throw exceptions during connection attempt as well as on result reading.  The isResponseValid boolean returned by the 
    ///ProcessAndReturn function is supplemented by client façing functions in the parent <see cref="ODSocketRemoteRequest.DtoOut"/> which return a
    ///known string value to caller.  This is sufficient assumed to be sufficient information to continue progression of any/all clients integrated
    ///as to not require the addition of any new exception handling.</summary>
    public class ProxyRemoteRequest:ODSocketRemoteRequest {
        #region Class Variables
        private bool _useHqProxy=true;
        private long _regKeyNum;
        private bool _isEncryptionSettings;
        #endregion Class Variables

        #region Fields - Public
        public long RegistrationKeyNum {
            get { 
                long retVal=0;
                lock(_lockData) {
                    retVal=_regKeyNum;
                }
                return retVal;
            }
        }

        public bool UseHqProxy {
            get {
                bool useHqProxy=true;
                lock(_lockData) {
                    useHqProxy=_useHqProxy;
                }
                return useHqProxy;
            }
        }
        #endregion Fields - Public

        #region Constructors

        public ProxyRemoteRequest(int socketTimeoutMS,int transmissionTimeoutMS,string name,ODSocketStatusArgs onNewStatus,ODSocketArgs onThreadExited
                            ,ODSocketConnectedArgs onSocketRemoteConnected,EventHandler onSocketClosed,string remoteIP,int remotePort,int connectionRequestTimeoutMS
                            ,bool useHqProxy,long regKeyNum,string dtoIn,bool isEncryptionSettings=false)
        : base(socketTimeoutMS,transmissionTimeoutMS,name,onNewStatus,onThreadExited,onSocketRemoteConnected,onSocketClosed,remoteIP,remotePort,connectionRequestTimeoutMS
              ,dtoIn) {
            _useHqProxy=useHqProxy;
            _regKeyNum=regKeyNum;
            _isEncryptionSettings=isEncryptionSettings;
        }

        #endregion Constructors

        #region Methods - Overridden
        protected override SocketTransmission CreateRemoteRequestTransmission() {
            // The proxy and listener paths take their IDs from separate counters, chosen by
            // UseHqProxy.
            return SocketTransmission.CreateRemoteRequest(_regKeyNum,DtoIn,UseHqProxy,_isEncryptionSettings);
        }

        protected override void SocketSendRemoteRequest(SocketTransmission transIn,bool requireEcho,StringBuilder sb) {
            sb.AppendLine("UseHqProxy=="+UseHqProxy.ToString());
            if(UseHqProxy) {
                // The proxy path sends the whole transmission as JSON, including the key number
                // and settings flag, instead of just the raw data.
                SocketSendSyncProxy(_tcpClient,transIn.GetJsonOutput(),
                    transIn.TransmissionID,encryptv1:true,encryptv2:false,compress:true,compressData:false,requireEcho:requireEcho);
            }
            else {
                base.SocketSendRemoteRequest(transIn,requireEcho,sb);
            }
        }

        protected override string CreateRemoteRequestDtoOutput(string dtoOut,SocketTransmission transIn,StringBuilder sb) {
            if(UseHqProxy) {
                // A proxy reply is a JSON transmission. The request's ID is stamped onto it
                // because TransmissionID is not serialized, and only its Data is returned.
                SocketTransmission transOut=SocketTransmission.CreateFromJson(dtoOut,transIn.TransmissionID);
                sb.AppendLine("transOut created. Json output: "+transOut.GetJsonOutput());
                return transOut.Data;
            }
            return base.CreateRemoteRequestDtoOutput(dtoOut,transIn,sb);
        }

        #endregion Methods - Overridden
    }
}
