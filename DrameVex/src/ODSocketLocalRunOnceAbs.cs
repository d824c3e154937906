/*
 * Marks a local socket as run-once, with the constructor only passing its arguments through to
 * ODSocketLocalAbs.
 */
using System.Net.Sockets;
using System.Xml.XPath;
using CodeBase;

namespace DrameVex
{
    public abstract class ODSocketLocalRunOnceAbs : ODSocketLocalAbs
    {
        //--------------------
        //-P U B L I C

        protected override bool IsRunOnceThread
        {
            get
            {
                // Overrides the false of the listener so this socket's thread is treated as
                // run-once.
                return true;
            }
        }
        //-------------------------------------------------------------------------------------------------------------------------------

        public ODSocketLocalRunOnceAbs(int socketTimeoutMS, int transmissionTimeoutMS, int ackFrequencyMS, string name
            , ODSocketStatusArgs onNewStatus, ODSocketArgs onThreadExited, TcpClient tcpClient)
            : base(socketTimeoutMS, transmissionTimeoutMS, ackFrequencyMS, name, onNewStatus, onThreadExited, tcpClient)
        {
        }
    }//End class

}//End namespace
