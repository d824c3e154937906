/*
 * Serves a TCP port and turns each accepted connection into a socket object made by a derived
 * class. Each OnThreadRun pass opens the TcpListener once, then waits up to SocketTimeout for one
 * pending client. An accepted client gets the listener's timeout, is built by CreateODSocketLocal,
 * is added to _socketConnections under _lockData, is announced through the connected callback, and
 * is started if it has a thread. OnSocketLocalThreadExit removes a finished socket from that list,
 * and Stop stops every tracked socket before the listener itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using CodeBase;

namespace DrameVex
{
    public abstract class ODSocketListenerAbs<T> : ODSocketAbs
        where T : ODSocketLocalAbs
    {
        //--------------------
        //-P U B L I C

        public override string LocalEndPoint
        {
            get
            {
                // If the listener has not been created yet, the null access throws and "Invalid"
                // is returned.
                try
                {
                    return _tcpListener.LocalEndpoint.ToString();
                }
                catch (Exception)
                {
                    return "Invalid";
                }
            }
        }
        public override string RemoteEndPoint
        {
            get { return "N\\A"; }
        }
        /// <summary>
        /// Returning false marks the listener as not run-once, unlike ODSocketLocalRunOnceAbs.
        /// </summary>
        protected override bool IsRunOnceThread
        {
            get
            {
                return false;
            }
        }
        //--------------------
        //-T C P    L i s t e n e r

        protected abstract T CreateODSocketLocal(TcpClient tcpClient);
        //--------------------
        //-D A T A
        private int _listenerPort = 11000;
        /// <summary>
        /// Shared with the connection threads, so every read and write goes through _lockData.
        /// </summary>
        protected List<T> _socketConnections = new List<T>();
        /// <summary>
        /// MinValue lets the first OnThreadRun pass through the back-off check.
        /// </summary>
        private DateTime _lastError = DateTime.MinValue;
        private TcpListener _tcpListener;
        /// <summary>
        /// Set only after Start succeeds, so a failed bind is retried on a later pass.
        /// </summary>
        private bool _isListenerSocketCreated;


        private ODSocketAbs.ODSocketArgs _onSocketLocalThreadExited;
        private ODSocketAbs.ODSocketArgs _onListenerStarted;
        //-------------------------------------------------------------------------------------------------------------------

        //Constructor
        public ODSocketListenerAbs(int socketTimeoutMS, int transmissionTimeoutMS, int ackFrequencyMS, string name
            , ODSocketStatusArgs onNewStatus, ODSocketArgs onListenerThreadExited, ODSocketArgs onListenerStarted
            , int listenerPort, ODSocketConnectedArgs onSocketLocalConnected, ODSocketArgs onSocketLocalThreadExited
            )
            : base(socketTimeoutMS, transmissionTimeoutMS, ackFrequencyMS, name, onNewStatus, onListenerThreadExited, true, true, false)
        {
            this._listenerPort = listenerPort;
            // The connected callback is kept in a base field, while onListenerThreadExited serves
            // as the base thread-exit callback.
            this._onSocketConnected = onSocketLocalConnected;
            this._onSocketLocalThreadExited = onSocketLocalThreadExited;
            this._onListenerStarted = onListenerStarted;
        }

        //-------------------------------------------------------------------------------------------------------------------
        protected override void OnThreadRun(ODThread odThread)
        {
            // Backs off after a failure: with a 30 s SocketTimeout and an error at 10:00:00, every
            // pass before 10:00:30 returns at once.
            if (DateTime.Now.Subtract(_lastError) < SocketTimeout)
            {
                return;
            }
            SocketConnectListener();
            SocketReceiveListener();
        }

        protected override void OnThreadException(Exception e)
        {
            base.OnThreadException(e);
            // Recording the time starts the back-off checked in OnThreadRun.
            _lastError = DateTime.Now;
        }

        protected override void OnThreadExit(ODThread odThread)
        {
            base.OnThreadExit(odThread);
            _onNewStatus(this, LogLevel.None, "A listener thread has stopped", _name);
        }

        public override void Stop()
        {
            // The list is copied under the lock and the sockets are stopped outside it. Exiting
            // sockets remove themselves through OnSocketLocalThreadExit, so this avoids changing
            // the list while it is enumerated or stopping them while the lock is held.
            List<T> localSockets = new List<T>();
            lock (_lockData)
            {
                localSockets = new List<T>(_socketConnections);
            }
            localSockets.ForEach(x => x.Stop());
            base.Stop();
        }

        //-------------------------------------------------------------------------------------------------------------------
        private void SocketConnectListener()
        {
            if (_isListenerSocketCreated)
            {
                return;
            }
            // Closes any listener from an earlier failed attempt before binding the port again.
            SocketClose();
            var localEndpoint = new IPEndPoint(IPAddress.Any, _listenerPort);
            Status(LogLevel.Trace, "Creating new TcpListener at local end point: " + localEndpoint.ToString());
            _tcpListener = new TcpListener(localEndpoint);
            // Any exception from this option is swallowed, so the listener still starts where the
            // option is not supported.
            ODException.SwallowAnyException(() => _tcpListener.AllowNatTraversal(true));//Windows only: Mono on Linux does not support the option.
            _tcpListener.Start();
            _onListenerStarted(this);
            _isListenerSocketCreated = true;
        }

        private void SocketReceiveListener()
        {
            if (_tcpListener == null)
            {
                throw new Exception("TcpListener is null");
            }
            // Accepts at most one client per call. A call with no client returns after
            // SocketTimeout, or at once on shutdown.
            Status(LogLevel.Verbose, "Listening on TCP port: " + this._listenerPort + " for " + (int)SocketTimeout.TotalSeconds + " seconds");
            DateTime tNow = DateTime.Now;
            while (!_tcpListener.Pending())
            {
                if (DateTime.Now.Subtract(tNow) > this.SocketTimeout)
                {
                    return;
                }
                // The 1 ms wait on the shutdown event also paces the Pending poll, so Stop can end
                // the wait quickly.
                if (_shutdownEvent.WaitOne(1))//1 ms
                {
                    return;
                }
            }
            //Make new TCP client to client
            TcpClient tcpClient = _tcpListener.AcceptTcpClient();

            // The timeout is applied before the factory sees the client, so every accepted socket
            // starts with the listener's timeout.
            ODSocketAbs.SetSocketTimeout(tcpClient.Client, (int)this.SocketTimeout.TotalMilliseconds);
            T socket = CreateODSocketLocal(tcpClient);
            if (socket == null)
            {
                throw new Exception("CreateODSocketLocal returned null");
            }
            // The socket is tracked before the callback and Start, so an early thread exit still
            // finds it in the list.
            lock (_lockData)
            {
                _socketConnections.Add(socket);
            }
            _onSocketConnected(socket, (IPEndPoint)tcpClient.Client.LocalEndPoint, (IPEndPoint)tcpClient.Client.RemoteEndPoint);
            // Sockets that report no thread are tracked and announced but never started here.
            if (socket.HasThread)
            {
                socket.Start(ThreadGroupName);
            }
        }


        //-------------------------------------------------------------------------------------------------------------------------------
        //Close socket
        protected override void SocketClose()
        {
            try
            {
                if (_tcpListener != null)
                {
                    // Errors from reading the port or stopping are logged, not rethrown.
                    Status(LogLevel.Trace, "Closing old TCP socket on local port: " + ((IPEndPoint)_tcpListener.LocalEndpoint).Port);
                    _tcpListener.Stop();
                    return;
                }
            }
            catch (Exception e)
            {
                Status(LogLevel.None, "SocketCloseListener failed: " + e.Message);
            }
        }

        protected void OnSocketLocalThreadExit(ODSocketAbs socket)
        {
            //This thread will get called when the client socket is closed.
            lock (_lockData)
            {
                // Matches by SocketID. A socket that is not in the list leaves it unchanged, but
                // the callback below still fires.
                _socketConnections.RemoveAll(x => x.SocketID == socket.SocketID);
            }
            _onSocketLocalThreadExited(socket);
        }






    }//ClassEnd

}//NameSpaceEnd
