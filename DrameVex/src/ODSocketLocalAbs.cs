/*
 * Wraps one accepted TcpClient as a socket whose endpoints, identity and colour come from that
 * client and from the remote settings. Endpoint strings fall back to "Invalid" when the client
 * cannot report them. Closing forwards the held client to the base SocketClose overload.
 */
using System;
using System.Drawing;
using System.Net.Sockets;

namespace DrameVex
{
    public abstract class ODSocketLocalAbs : ODSocketAbs
    {
        protected TcpClient _tcpClient;
        public override string LocalEndPoint
        {
            get
            {
                try
                {
                    // A null client or socket, or a closed one, makes this throw and return
                    // "Invalid" instead.
                    return _tcpClient.Client.LocalEndPoint.ToString();
                }
                catch (Exception)
                {
                    return "Invalid";
                }
            }
        }
        public override string RemoteEndPoint
        {
            get
            {
                try
                {
                    return _tcpClient.Client.RemoteEndPoint.ToString();
                }
                catch (Exception)
                {
                    return "Invalid";
                }
            }
        }
        public ulong RemoteSocketID
        {
            get
            {
                // Until remote settings arrive, this returns the local SocketID. Once
                // _remoteSettings is set, it returns the remote side's ID, read under _lockData.
                ulong retVal = this.SocketID;
                lock (_lockData)
                {
                    if (this._remoteSettings != null)
                    {
                        retVal = this._remoteSettings.SocketID;
                    }
                }
                return retVal;
            }
        }
        /// <summary>
        /// The colour is keyed by RemoteSocketID, so it changes once the remote ID is known.
        /// </summary>
        public override Color SocketColor { get { return ODSocketAbs.GetColor(this.RemoteSocketID); } }
        /// <summary>
        /// ODSocketListenerAbs starts the socket's thread only when this is true.
        /// </summary>
        public virtual bool HasThread { get { return true; } }
        //-------------------------------------------------------------------------------------------------------------------------------

        public ODSocketLocalAbs(int socketTimeoutMS, int transmissionTimeoutMS, int ackFrequencyMS, string name, ODSocketStatusArgs onNewStatus, ODSocketArgs onThreadExited, TcpClient tcpClient)
            : base(socketTimeoutMS, transmissionTimeoutMS, ackFrequencyMS, name, onNewStatus, onThreadExited, true, true, false)
        {
            // A connection counts as established as soon as the wrapper is built, because the
            // client is already connected.
            this.LastConnectionEstablished = DateTime.Now;
            _tcpClient = tcpClient;
        }

        protected override void SocketClose()
        {
            SocketClose(_tcpClient);
        }
    }//End class

}//End namespace
