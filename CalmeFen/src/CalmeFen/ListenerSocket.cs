/*
 * Serves one accepted TCP connection on its own thread: it reads a single request transmission,
 * builds a response, writes it back and closes the connection. StartThread gives each handler a
 * sequential number under a shared lock and adds it to a static list, and Run removes it again in
 * its finally block, so the list holds handlers whose Run has not ended. The response depends on
 * the isHQ flag read from the request and on ListenerThread's static settings: an echo for HQ, the
 * processed DTO's XML when UseDatabase is on, and the configured test data otherwise.
 */
using CodeBase;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;

namespace CalmeFen {
	public class ListenerSocket {

		private TcpClient _tcpClientConnection;
		private ListenerStatusArgs _onStatus;

		private long _threadNum;

		/// <summary>
		/// Applies the timeout to the underlying socket at once, because Run later uses the
		/// socket's ReceiveTimeout as the wait limit for its read.
		/// </summary>
		private ListenerSocket(long threadNum, TcpClient tcpClient, int socketTimeoutMS, ListenerStatusArgs onNewStatus) {
			_threadNum = threadNum;
			_tcpClientConnection = tcpClient;
			_onStatus = onNewStatus;
			DtoNegotiator.SetSocketTimeout(_tcpClientConnection.Client,socketTimeoutMS);
		}

		/// <summary>
		/// Static and shared by every handler thread, so each access goes through _lockThreadObj.
		/// </summary>
		private static List<ListenerSocket> _listenerSocketThreadList=new List<ListenerSocket>();
		/// <summary>
		/// Pre-incremented under the lock, so the first handler gets number 1 and no two handlers
		/// share a number.
		/// </summary>
		private static long _threadNumCount=0;
		private static readonly object _lockThreadObj=new object();

		public static void StartThread(TcpClient tcpClient, int socketTimeoutMS, ListenerStatusArgs onStatus) {
			if(tcpClient==null) {
				throw new Exception("Connection not established");
			}
			ListenerSocket socketHolder=null;
			// Numbering and registering happen under one lock so that two concurrent callers
			// cannot interleave between the increment and the add.
			lock(_lockThreadObj) {
				socketHolder=new ListenerSocket(++_threadNumCount,tcpClient,socketTimeoutMS,onStatus);
				_listenerSocketThreadList.Add(socketHolder);
			}
			Thread newThread=new Thread(socketHolder.Run);
			newThread.Name=tcpClient.Client.RemoteEndPoint.ToString();
			newThread.Start();
		}

		public override bool Equals(object obj) {
			// Equality compares thread numbers only, and List.Remove in Run relies on this to find
			// this handler.
			return obj is ListenerSocket && ((ListenerSocket)obj)._threadNum==_threadNum;
		}

		public void Run() {
			try {
				OnStatusChanged(LogLevel.Verbose,MessageFrom.server,"Connection accepted from "+DtoNegotiator.SocketAsString(_tcpClientConnection.Client));
				byte versionLevelFrom=255;
				string requestStr="";
				bool isBinaryData=false;
				bool isDtoServer=false;
				bool isHQ=false;
				// The wait limit is the ReceiveTimeout that the constructor set, for example 10000
				// ms gives a 10 second TimeSpan.
				int byteCountRead=DtoNegotiator.ReadTcpStream(_tcpClientConnection,TimeSpan.FromMilliseconds(_tcpClientConnection.Client.ReceiveTimeout),
					out versionLevelFrom,out isBinaryData,out isDtoServer,out isHQ,out requestStr);
				OnStatusChanged(LogLevel.Info,MessageFrom.server,"Read "+byteCountRead+" bytes from "+DtoNegotiator.SocketAsString(_tcpClientConnection.Client));
				// An empty request aborts the exchange; the catch block closes the connection
				// without sending anything.
				if(string.IsNullOrEmpty(requestStr)) {
					throw new Exception("Empty DtoPart read from "+_tcpClientConnection.Client.RemoteEndPoint.ToString());
				}
				OnStatusChanged(LogLevel.Verbose,MessageFrom.server,"Request: "+requestStr);
				OnStatusChanged(LogLevel.Verbose,MessageFrom.server,"From HQ: "+isHQ.ToString());

				string responseStr="";
				if(isHQ) {
					responseStr=requestStr;//Just echo back the request
				}
				else if(ListenerThread.UseDatabase) {
					responseStr=DtoManage.ProcessDtoMessage(requestStr,true).OuterXml;
				}
				else {
					responseStr=ListenerThread.ListenerTestData;
				}
				// Checked after the response is built but before it is written, so when set the
				// client gets no reply and the connection is closed through the catch block.
				if(ListenerThread.EndPremature) {
					throw new Exception("Ending premature");
				}
				OnStatusChanged(LogLevel.Verbose,MessageFrom.server,"Sending transmission part to "+_tcpClientConnection.Client.RemoteEndPoint.ToString());
				//Respond to client by writing a new transmission part to the TCP stream.
				byte[] outTransmission=DtoNegotiator.CreateTransmission(responseStr,versionLevelFrom,isBinaryData,isDtoServer,false);
				OnStatusChanged(LogLevel.Verbose,MessageFrom.server,"Strlen "+DtoNegotiator.SocketAsString(_tcpClientConnection.Client));
				_tcpClientConnection.GetStream().Write(outTransmission,0,outTransmission.Length);
				OnStatusChanged(LogLevel.Verbose,MessageFrom.server,"Response: "+responseStr);
				OnStatusChanged(LogLevel.Info,MessageFrom.server,"Response length "+outTransmission.Length.ToString()+" sent to "+DtoNegotiator.SocketAsString(_tcpClientConnection.Client));
				// Both the success path and the catch block close the connection.
				CloseRemoteConnection();
			}
			catch(Exception ex) {
				OnStatusChanged(LogLevel.Error,MessageFrom.server,"Error: "+ex.Message);
				CloseRemoteConnection();
			}
			finally {
				// Removal has its own try so that a failure here is logged instead of escaping the
				// thread.
				try {
					lock(_lockThreadObj) {
						_listenerSocketThreadList.Remove(this);
					}
				}
				catch(Exception ex) {
					OnStatusChanged(LogLevel.Error,MessageFrom.server,"Cleaning up threads: "+ex.Message);
				}
			}
		}

		/// <summary>
		/// The stream and the client are closed in separate try blocks so a failure on the first
		/// still lets the second run; errors are only reported.
		/// </summary>
		private void CloseRemoteConnection() {
			try {
				_tcpClientConnection.GetStream().Close();//flush all bytes.
			}
			catch(Exception ex) {
				OnStatusChanged(LogLevel.Error,MessageFrom.server,"Closing remote connection: "+ex.Message);
			}
			try {
				_tcpClientConnection.Close();
			}
			catch(Exception ex) {
				OnStatusChanged(LogLevel.Error,MessageFrom.server,"Closing remote connection: "+ex.Message);
			}
		}

		/// <summary>
		/// The callback given at construction is invoked directly.
		/// </summary>
		private void OnStatusChanged(LogLevel logLevel,MessageFrom from,string status,string dataContext) {
			_onStatus(logLevel,from,status,dataContext);
		}

		private void OnStatusChanged(LogLevel logLevel,MessageFrom from,string status) {
			OnStatusChanged(logLevel,from,status,"");
		}

	}
}
