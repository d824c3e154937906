/*
 * Fixes the remote-socket behaviour for a connection used once: keep-alives are off and the thread
 * is marked run-once, while connection setup and teardown stay in ODSocketRemoteAbs.
 */
using System;
using System.Net.Sockets;
using CodeBase;

namespace DrameVex {
    public abstract class ODSocketRemoteRunOnceAbs:ODSocketRemoteAbs {
        #region Class Variables
        private bool _endPremature=false;
        #endregion Class Variables

        #region Properties
        public bool EndPremature {
            get {
                bool retVal;
                lock (_lockData) {
                    retVal=_endPremature;
                }
                return retVal;
            }
            set {
                lock (_lockData) {
                    if (_endPremature==value) {
                        return;
                    }
                    _endPremature=value;
                }
            }
        }

        protected override bool SocketCloseOnThreadExit {
            get {
                return base.SocketCloseOnThreadExit;
            }
        }

        /// <summary>
        /// Because this is false, SocketConnect skips SetSocketKeepAliveInterval entirely, so no
        /// keep-alive option is set on the socket.
        /// </summary>
        protected override bool UseKeepAlives {
            get {
                return false;
            }
        }

        protected override bool IsRunOnceThread {
            get {
                return true;
            }
        }
        #endregion Properties

        #region Constructors
        /// <summary>
        /// Passes null for both keep-alive times, which the base constructor stores as
        /// TimeSpan.Zero.
        /// </summary>
        public ODSocketRemoteRunOnceAbs(int socketTimeoutMS,int transmissionTimeoutMS,string name,ODSocketStatusArgs onNewStatus,ODSocketArgs onThreadExited
            ,ODSocketConnectedArgs onSocketRemoteConnected,EventHandler onSocketClosed,string remoteIP,int remotePort,int connectionRequestTimeoutMS)
        : base(socketTimeoutMS,transmissionTimeoutMS,name,onNewStatus,onThreadExited,onSocketRemoteConnected,onSocketClosed,remoteIP,remotePort,connectionRequestTimeoutMS
              ,null,null) {
        }
        #endregion Constructors
    }
}
