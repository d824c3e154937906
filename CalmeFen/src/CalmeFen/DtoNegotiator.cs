/*
 * Sends one text payload to a remote server over a new TCP connection and reads back one framed
 * reply. ProcessNegotiatorTransaction runs the sequence in order. ConnectToRemote stores the
 * client in _tcp, SendData frames the text with CreateTransmission and writes it, ReceiveData
 * waits for a reply carrying the same id byte, and CloseRemote closes the connection whether or
 * not the exchange succeeded. Each frame is a 10-byte header followed by the UTF-8 body, which may
 * be compressed and then encrypted. Because _tcp is a single per-instance field replaced on each
 * connect, one instance carries one transaction at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CodeBase;
using ODCrypt;
using System.Runtime.CompilerServices;
using System.Collections.Concurrent;

namespace CalmeFen {
	public class DtoNegotiator {

		public const string WARN_LONG_CONNECT = "Long connection wait";
		/// <summary>
		/// Optional status callback; Log forwards to it only when it was supplied, so a null
		/// callback silently drops all messages.
		/// </summary>
		private ListenerStatusArgs listenerStatus;
		/// <summary>
		/// Filled from the constructor's socketTimeoutMS and used twice: as the threshold in
		/// milliseconds for logging a slow connect, and as the socket's send and receive timeout.
		/// </summary>
		private int warnLongConnect;
		/// <summary>
		/// Milliseconds ConnectToRemote waits for the connect to finish before it throws.
		/// </summary>
		private int connectTimeoutMS;
		/// <summary>
		/// Total milliseconds allowed for a whole reply, header and body, counted from when
		/// ReceiveData starts reading.
		/// </summary>
		private int sendReceiveTimeoutMS;
		private string remoteIP;
		private int remotePort;
		/// <summary>
		/// These three flags are copied into the header of every frame this instance sends.
		/// </summary>
		private bool _tranEncrypted;
		private bool _tranCompressed;
		private bool _tranRequireEcho;
		/// <summary>
		/// Null until the first ConnectToRemote. It is replaced on each connect, and CloseRemote
		/// closes it without setting it back to null.
		/// </summary>
		private TcpClient _tcp = null;

		// Constants for transmission.
		private const ushort TRANSMISSION_ID = 1799;
		/// <summary>
		/// Header layout: 2-byte marker, 1-byte transmission id, then one byte each for the
		/// encrypt, compress and echo flags, then a 4-byte body length (2+1+1+1+1+4 = 10).
		/// </summary>
		private const int TRANSMISSION_HEADER = 10;
		/// <summary>
		/// Random ids never take this value. When it is passed to ReadTcpStream as the expected id,
		/// a reply with any id is accepted.
		/// </summary>
		private const byte TRANSMISSION_ID_UNKNOWN = 0xFF;

		/// <summary>
		/// Note that socketTimeoutMS is stored in warnLongConnect, not in a separate socket-timeout
		/// field.
		/// </summary>
		public DtoNegotiator(string ip, int port, int connectionRequestTimeoutMS, int socketTimeoutMS, int transmissionTimeoutMS,
			bool encryptTransmission=false, bool compressTransmission=false, bool requireEcho=false, ListenerStatusArgs onStatus=null) {
			remoteIP=ip;
			remotePort=port;
			connectTimeoutMS=connectionRequestTimeoutMS;
			warnLongConnect=socketTimeoutMS;
			sendReceiveTimeoutMS=transmissionTimeoutMS;
			_tranEncrypted=encryptTransmission;
			_tranCompressed=compressTransmission;
			_tranRequireEcho=requireEcho;
			listenerStatus=onStatus;
		}

		private void Log(LogLevel logLevel, MessageFrom from, string status, string dataContext) {
			if(listenerStatus != null) {
				listenerStatus(logLevel, from, status, dataContext);
			}
		}

		private void Log(LogLevel logLevel, MessageFrom from, string status) {
			Log(logLevel, from, status, "");
		}

		/// <summary>
		///Sends a transaction to a Server NegotiatorServer for reform.</summary>
		public string ProcessNegotiatorTransaction(string negotiatorData) {
			try {
				Log(LogLevel.Verbose, MessageFrom.client, "Started message submission process.");
				// IPAddress.Parse throws on text that is not an IP address; the catch below logs
				// it with the payload and rethrows.
				IPEndPoint remoteEP = new IPEndPoint(IPAddress.Parse(remoteIP), remotePort);
				ConnectToRemote(remoteEP);		
				//send
				byte transmissionID = TRANSMISSION_ID_UNKNOWN;
				// The id chosen here is what ReceiveData requires the reply header to echo back.
				SendData(negotiatorData,out transmissionID);
				string output = "";
				ReceiveData(transmissionID, out output);
				// A reply that decodes to null or an empty string counts as a failure even though
				// it was received.
				if(String.IsNullOrEmpty(output)) {
					throw(new Exception("Reform response payload cannot be empty"));
				}
				return output;
			}
			catch(Exception e) {
				Log(LogLevel.Error, MessageFrom.client, "ProcessNegotiatorTransaction encountered an error while processing. "+e.Message, negotiatorData);
				throw e;//Throw up to the calling syste for work.
			}
			finally {
				// Runs on success and on every exception, so the socket is closed before the
				// result or the error reaches the caller.
				CloseRemote();
				Log(LogLevel.Verbose, MessageFrom.client, "Completed the lifetime of a message submission.");
			}
		}

		private void SendData(string input, out byte transmissionID) {
			// Next(255) yields 0 to 254, so a sent id can never equal the 0xFF "any id" marker.
			transmissionID = (byte)new Random().Next(TRANSMISSION_ID_UNKNOWN);
			if(_tcp == null) {
				throw(new Exception("This object does not have an active TCP connection."));
			}
			// Building the frame can throw if compression or encryption fails; that happens before
			// anything is written to the socket.
			byte[] sendingBytes = CreateTransmission(input, transmissionID, _tranEncrypted, _tranCompressed, _tranRequireEcho);
			Log(LogLevel.Information, MessageFrom.client, "Sending data ("+sendingBytes.Length.ToString()+") to "+SocketAsString(_tcp.Client));
			Log(LogLevel.Verbose, MessageFrom.client, "Sending plain text:\r\n"+input);
		
			//Write as bytes to client	
			_tcp.GetStream().Write(sendingBytes, 0, sendingBytes.Length);
		}

		/// <summary>
		/// Example: "abc" with all flags off gives a 3-byte body and a 13-byte array. Bytes 0–1
		/// hold 1799, byte 2 the id, bytes 3–5 are 0, bytes 6–9 hold 3, and bytes 10–12 hold "abc".
		/// </summary>
		public static byte[] CreateTransmission(string plainText, byte transmissionID, bool encrypt, bool compress, bool requireEcho) {
			string encryptedString = plainText;
			string errorError = "";//There is no error.
			// Compression runs before encryption; ReadTcpStream undoes them in the reverse order.
			if(compress) {
				if(!Encryption.CompressString(encryptedString, out encryptedString, ref errorError)) {
					throw(new Exception("Unable to encrypt exam image data: "+errorError));
				}
			}
			if(encrypt) { 
				if(!Encryption.EncryptString(encryptedString, false, out encryptedString, ref errorError)) {
					throw(new Exception("Unable to encrypt exam image data: "+errorError));
				}
			}
			//Convert the string to bytes array.
			Byte[] bText1 = Encoding.UTF8.GetBytes(encryptedString);
			//Convert the byte to transmission binary format
			Byte[] sendingBytes=new byte[TRANSMISSION_HEADER+bText1.Length];
			// i is the write cursor; the WriteXToByteArray helpers advance it past what they
			// write.
			int i=0;
			ConvertWebCore.WriteUShortToByteArray(sendingBytes,ref i,TRANSMISSION_ID);
			sendingBytes[i++]=transmissionID;
			sendingBytes[i++]=(encrypt)? (byte) 1:(byte) 0;
			sendingBytes[i++]=(compress)? (byte) 1:(byte) 0;
			// Flags are written as 1 or 0, and the reader treats only the value 1 as true.
			sendingBytes[i++]=(requireEcho)? (byte) 1:(byte) 0;
			// The length is the UTF-8 byte count, not the character count, so "é" counts as 2.
			ConvertWebCore.WriteIntToByteArray(sendingBytes,ref i,bText1.Length);
			Buffer.BlockCopy(bText1,0,sendingBytes,i,bText1.Length);
			i+=bText1.Length;
			return sendingBytes;
		}

		private void ReceiveData(byte transmissionID, out string output) {
			//Read from Server.
			output = null;
			if(_tcp == null) {
				throw(new Exception("This object does not have an active TCP connection."));
			}
			// A socket the peer has already dropped is reported here before any wait for data
			// begins.
			if(!_tcp.Connected) {
				throw(new Exception("Client got disconnected while communicating to Negotiator Server."));
			}
			Log(LogLevel.Verbose, MessageFrom.client, "Waiting for server to reply on "+SocketAsString(_tcp.Client));
			// Passing the sent id makes the reader reject a reply whose header carries any other
			// id.
			int returnedBytes=ReadTcpStream(_tcp,TimeSpan.FromMilliseconds(sendReceiveTimeoutMS),transmissionID,out output);
			Log(LogLevel.Verbose, MessageFrom.client, "Received dynamic response:\r\n"+output);
			Log(LogLevel.Information, MessageFrom.client, "Received data ("+returnedBytes.ToString()+") from service on "+SocketAsString(_tcp.Client));
		}

		/// <summary>
		/// The loop body always returns or throws on its first pass, so exactly one connect attempt
		/// is made.
		/// </summary>
		private void ConnectToRemote(IPEndPoint remoteEP) {
			while(true) {
				Socket socket=null;
				Log(LogLevel.Verbose, MessageFrom.client, "Connecting to "+remoteEP.ToString());
				
				_tcp = new TcpClient();
				IAsyncResult result = _tcp.BeginConnect(remoteEP.Address,remoteEP.Port,null,null);
				DateTime current = DateTime.Now;
				bool success = result.AsyncWaitHandle.WaitOne(TimeSpan.FromMilliseconds(connectTimeoutMS),true);
				// Elapsed time is measured even when the wait timed out, so a failed attempt that
				// was slow also logs the long-connect error.
				double timeBeforeConnect = DateTime.Now.Subtract(current).TotalMilliseconds;
				if(timeBeforeConnect > warnLongConnect) {
					Log(LogLevel.Error, MessageFrom.client, "Connection took unusually long: "+timeBeforeConnect.ToString());
				}
				// _tcp is left assigned here, so the caller's finally block still closes the
				// half-open client.
				if(!success) {
					throw new Exception("TCP Connection couldn't be established within appropriate time period to "+remoteEP.ToString());
				}
				// EndConnect rethrows the connect's own failure, such as a refused connection,
				// after the wait has signalled.
				_tcp.EndConnect(result);
				socket=_tcp.Client;
				Log(LogLevel.Verbose, MessageFrom.client, "Sucessfully connected to remote client "+SocketAsString(socket));
				//Set timeout.
				SetSocketTimeout(socket, warnLongConnect);
				return;
			}
		}

		private void CloseRemote() {
			try {
				if(_tcp!=null) {
					try {
						// The stream is closed only while the socket reports connected, because
						// TcpClient.GetStream throws on a client that is not connected.
						if(_tcp.Client.Connected) {
							Log(LogLevel.Verbose, MessageFrom.client, "Closing socket connection "+SocketAsString(_tcp.Client));
							_tcp.GetStream().Close();
						}
					}
					catch(ObjectDisposedException) { } //no problem.
					catch(Exception e) {
						Log(LogLevel.Error, MessageFrom.client, "Closing socket object:\r\n"+e.Message);
					}							
					Log(LogLevel.Verbose, MessageFrom.client, "Closing socket.");
					// The client is closed even when closing the stream failed. Failures are
					// logged rather than thrown, so cleanup does not replace the caller's original
					// exception.
					_tcp.Close();
				}
			}
			catch(Exception e) {
				Log(LogLevel.Error, MessageFrom.client, "Destroying/Closing socket object:\r\n"+e.Message);
			}
		}

		/// <summary>
		///Reads one transmission from the TCP connection and returns the number of bytes read.</summary>
		public static int ReadTcpStream(TcpClient tcp, TimeSpan transmissionTimeout, byte transmissionIdIn, out string output) {
			byte transmissionIdOut;
			bool wasEncrypted;
			bool wasCompressed;
			bool requireEcho;
			return ReadTcpStream(tcp, transmissionTimeout, transmissionIdIn, out transmissionIdOut, out wasEncrypted, out wasCompressed, out requireEcho, out output);
		}
		
		///<summary>Reads one transmission of any transmission id from the TCP connection and returns the number of bytes read.</summary>
		public static int ReadTcpStream(TcpClient tcp, TimeSpan transmissionTimeout, out byte transmissionIdOut, out bool wasEncrypted, out bool wasCompressed, out bool requireEcho, out string output) {
			// Accepts a reply with any id and reports the header's id and flags to the caller, for
			// code reading frames on its own connection.
			return ReadTcpStream(tcp, transmissionTimeout, TRANSMISSION_ID_UNKNOWN, out transmissionIdOut, out wasEncrypted, out wasCompressed, out requireEcho, out output);
		}

		private static int ReadTcpStream(TcpClient tcp, TimeSpan transmissionTimeout, byte transmissionIdIn, out byte transmissionIdOut, out bool wasEncrypted, out bool wasCompressed, out bool requireEcho, out string output) {
			int returnedBytes = 0;
			output="";
			transmissionIdOut = TRANSMISSION_ID_UNKNOWN;
			wasEncrypted=false;
			wasCompressed=false;
			requireEcho = false;
			NetworkStream networkStream=tcp.GetStream();
			// Set once and never updated, so transmissionTimeout limits the whole frame rather
			// than the gap between chunks.
			DateTime lastDataReceipt = DateTime.Now;
			// Each check can block up to 1 ms in Poll, so this loop waits for the first byte
			// without spinning freely.
			while(!networkStream.DataAvailable) {
				CheckIsSocketStillOpen(tcp.Client, transmissionTimeout, lastDataReceipt);
			}
			
			int byteDataRemaining = 0;
			int readThusFarHeader = 0;
			byte[] inputHeader = new byte[TRANSMISSION_HEADER];
			int returnRead;
			while (true) {
				CheckIsSocketStillOpen(tcp.Client, transmissionTimeout, lastDataReceipt);
				if(!networkStream.DataAvailable) {
					Thread.Sleep(1);
					continue;
				}
				//Build transmission header, which should always begin with a specified number of bytes. We will have to grab at least this many bytes.
				returnRead = networkStream.Read(inputHeader, readThusFarHeader, TRANSMISSION_HEADER-readThusFarHeader);
				readThusFarHeader+=returnRead;
				returnedBytes+=returnRead;
				if(readThusFarHeader==TRANSMISSION_HEADER) {
					//We've got another 10 bytes for what we just received. Bail out, we finished the headers. Otherwise, retry to catch up.
					break;
				}
			}
			int index = 0;
			// The fixed marker must match before any other header field is trusted.
			if(ConvertWebCore.ReadUShortFromByteArray(inputHeader, ref index)!=TRANSMISSION_ID) {
				throw(new Exception("Received bytes may not have come from an MeldaRel 'OnDemand' NegotiatorServer"));
			}
			transmissionIdOut=inputHeader[index++];
			if(transmissionIdIn!=TRANSMISSION_ID_UNKNOWN && transmissionIdOut!=transmissionIdIn) {
				throw(new Exception("Failed to receive proper response for sent data."));
			}
			wasEncrypted=(inputHeader[index++]==1)? true:false;
			wasCompressed=(inputHeader[index++]==1)? true:false;
			requireEcho=(inputHeader[index++]==1)? true:false;
			byteDataRemaining=ConvertWebCore.ReadIntFromByteArray(inputHeader,ref index);
			// A zero or negative length is rejected, so a valid frame always has a body.
			if(byteDataRemaining <= 0) {//There should be something left.
				throw new Exception("There were no transmission sizing information. We got "+byteDataRemaining.ToString());
			}
			//Read all the actual data to appropriately consume the stream.
			byte[] bytes;
			// Example: a length of 20000 gives an 8192-byte buffer, filled by reads of up to 8192,
			// 8192 and 3616 bytes.
			byte[] chunk = new byte[Math.Min(byteDataRemaining, 8192)];
			int readThusFar=0;
			using(MemoryStream received = new MemoryStream()) {
				//Keep reading while there is data to read...
				while (true) {
					CheckIsSocketStillOpen(tcp.Client, transmissionTimeout, lastDataReceipt);
					if(!networkStream.DataAvailable) {
						Thread.Sleep(1);
						continue;
					}
					// Each read asks for no more than is still missing, so bytes of a following
					// frame stay in the stream.
					int read = networkStream.Read(chunk, 0, Math.Min(chunk.Length, byteDataRemaining-readThusFar));
					received.Write(chunk, 0, read);
					readThusFar+=read;
					returnedBytes+=read;
					//Received all the bytes we needed.
					if(readThusFar==byteDataRemaining) {
						break;
					}
				}
				bytes = received.ToArray();
			}
			//Verify we have read the appropriate amount of bytes.
			if(readThusFar!=bytes.Length) {
				throw(new Exception("Incomplete data transfer."));
			}
			// Decryption runs before decompression, mirroring the compress-then-encrypt order in
			// CreateTransmission.
			output = Encoding.UTF8.GetString(bytes);
			string errorError = "";//There was no error
			if(wasEncrypted && !Encryption.DecryptString(output, false, out output, ref errorError)) {
				throw(new Exception("Unable to decrypt exam image data: "+errorError));
			}
			if(wasCompressed && !Encryption.DecompressString(output, out output, ref errorError)) {
				throw(new Exception("Unable to decompress exam image data: "+errorError));
			}
			//returns the number of bytes processed. Single direction, to count for communication flow.
			return returnedBytes;
		}

		/// <summary>
		/// Reads one transmission as raw bytes. The returned byte[] is the length specified at the start of the incoming packet.
		///</summary>
		private static int ReadTcpStream(TcpClient tcp, TimeSpan transmissionTimeout, byte transmissionIdIn, out byte transmissionIdOut, out byte[] output) {
			int bytesProcessed = 0;	
			output=null;
			transmissionIdOut = TRANSMISSION_ID_UNKNOWN;
			NetworkStream networkStream=tcp.GetStream();
			DateTime lastDataReceipt = DateTime.Now;
			int byteDataRemaining = 0;
			int readThusFarHeader = 0;
			byte[] inputHeader = new byte[TRANSMISSION_HEADER];
			do {
				//Build transmission header, which should always begin with a specified number of bytes. We will have to grab at least this many bytes.
				int inputHeaderBytesRead = 0;
				// The event is set only after EndRead has stored the count, so
				// inputHeaderBytesRead is assigned before the wait ends.
				ManualResetEvent waitForReadDone = new ManualResetEvent(false);
				networkStream.BeginRead(inputHeader, readThusFarHeader, TRANSMISSION_HEADER-readThusFarHeader, r => {
					inputHeaderBytesRead = networkStream.EndRead(r);
					waitForReadDone.Set();
				}, null);
				// Waits for what remains of the timeout; a 5 s limit with 2 s gone waits 3 s.
				// Duration turns the difference into its absolute value, so WaitOne never receives
				// a negative span.
				if(!waitForReadDone.WaitOne(transmissionTimeout.Subtract(DateTime.Now.Subtract(lastDataReceipt)).Duration(), false)) {
					throw new TimeoutException("Request Timed Out");
				}
				readThusFarHeader+=inputHeaderBytesRead;
				bytesProcessed+=inputHeaderBytesRead;
			} while(readThusFarHeader!=TRANSMISSION_HEADER);
			int index = 0;
			if(ConvertWebCore.ReadUShortFromByteArray(inputHeader, ref index)!=TRANSMISSION_ID) {
				throw(new Exception("Received bytes may not have come from an MeldaRel 'OnDemand' NegotiatorServer"));
			}
			transmissionIdOut=inputHeader[index++];
			if(transmissionIdIn!=TRANSMISSION_ID_UNKNOWN && transmissionIdOut!=transmissionIdIn) {
				throw(new Exception("Failed to receive proper response for sent data."));
			}
			// The three flag bytes are skipped, so the 4-byte length is read from offset 6.
			index+=3;//Skip the encryption, compression and echo flags.
			byteDataRemaining=ConvertWebCore.ReadIntFromByteArray(inputHeader,ref index);
			if(byteDataRemaining <= 0) {//There should be something left.
				throw new Exception("There were no transmission sizing information. We got "+byteDataRemaining.ToString());
			}
			//Read all the actual data to appropriately consume the stream.
			byte[] chunk = new byte[Math.Min(byteDataRemaining, 8192)];
			int readThusFar=0;
			using(MemoryStream received = new MemoryStream()) {
				//Keep reading while there is data to read...
				while (true) {
					//Light blocking call
					if(!networkStream.DataAvailable) {
						Thread.Sleep(1);
						continue;
					}
					int bytesRead=0;
					// bytesRead is filled inside the callback, while the loop waits on the
					// operation's own wait handle.
					WaitHandle waitForRead = networkStream.BeginRead(chunk, 0, Math.Min(chunk.Length, byteDataRemaining-readThusFar), r => {
						bytesRead = networkStream.EndRead(r);
					}, null).AsyncWaitHandle;
					if(!waitForRead.WaitOne(transmissionTimeout.Subtract(DateTime.Now.Subtract(lastDataReceipt)).Duration(), false)) {
						throw new TimeoutException("Request Timed Out");
					}
					received.Write(chunk, 0, bytesRead);
					readThusFar+=bytesRead;
					bytesProcessed+=bytesRead;
					if(readThusFar==byteDataRemaining) {
						break;
					}
				}//<-- Loop.
				output = received.ToArray();
			}
			//Verify we have read the appropriate amount of bytes.
			if(readThusFar!=output.Length) {
				throw(new Exception("Incomplete data transfer."));
			}
			return bytesProcessed;
		}

		///<summary>Throws exceptions.</summary>
		private static void CheckIsSocketStillOpen(Socket s, TimeSpan transmissionTimeout, DateTime transmissionStarted) {
			// Measured from the start time the caller passes in, so the limit is on total time,
			// not idle time.
			if(DateTime.Now.Subtract(transmissionStarted) > transmissionTimeout) {
				throw(new Exception("The dynamic transaction has not been responded within the allotted "));
			}
			// A socket that is readable but has nothing available means the peer closed the
			// connection; this check waits up to 1000 microseconds.
			bool part1 = s.Poll(1000, SelectMode.SelectRead);
			bool part2 = (s.Available == 0);
			if ((part1 && part2)||!s.Connected) {
				throw new Exception("Remote host closed the socket connection.");
			}
		}
	
		/// <summary>
		/// A null socket is ignored instead of throwing.
		/// </summary>
		public static void SetSocketTimeout(Socket socket, int socketTimeoutMS) {
			if(socket != null) {
				socket.ReceiveTimeout = socketTimeoutMS;
				socket.SendTimeout = socketTimeoutMS;
			}
		}

		/// <summary>
		/// Used only to build log text, so a null or disconnected socket yields a placeholder
		/// instead of an exception.
		/// </summary>
		public static string SocketAsString(Socket socket) {
			if(socket == null) {
				return "(socket=null)";
			}
			if(!socket.Connected) {
				return "(socket not connected)";
			}
			return "(localEP="+socket.LocalEndPoint.ToString()+",remoteEP="+socket.RemoteEndPoint.ToString();
		}

	}
}
