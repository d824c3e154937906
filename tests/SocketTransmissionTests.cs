/*
 * Sends a proxy transmission from ProxyRemoteRequest to a loopback listener that accepts one
 * connection and passes it to LocalEcho. LocalEcho reads the transmission and keeps its data and
 * flags in static fields. It answers with "reply to " plus the data, under the same ID and flags.
 * The test reads those fields after ProcessAndReturn returns and compares them with what it sent.
 * A second test encrypts a transmission with Version2 settings and decrypts it first with a wrong
 * key, then with the right one.
 */
using System;
using System.Net;
using System.Net.Sockets;
using CodeBase;
using DrameVex;
using Xunit;

namespace Tests {
	public class SocketTransmissionTests {
		///<summary>The listener's per-client socket: reads one proxy transmission, keeps what came in, and answers with a transmission of the same ID.</summary>
		private class LocalEcho:ODSocketLocalRunOnceAbs {
			/// <summary>
			/// Static because the instance is built inside the accept callback, which the test does
			/// not keep. The test reads these fields after the request has finished.
			/// </summary>
			public static string JsonIn;
			public static SocketTransmission TransIn;
			public static bool WasEncrypted;
			public static bool WasCompressed;

			public LocalEcho(TcpClient tcpClient,ODSocketStatusArgs onNewStatus,ODSocketArgs onThreadExited)
				:base(10000,10000,10000,"LocalEcho",onNewStatus,onThreadExited,tcpClient) {
			}

			protected override void OnThreadRun(ODThread odThread) {
				// Reads one transmission and gives out its ID, encryption and compression flags,
				// and JSON body.
				ReadTcpStream(_tcpClient,TransmissionTimeout,out ushort id,out bool encryptv1,out bool encryptv2,out bool compress,out bool compressData,out bool requireEcho,out JsonIn);
				WasEncrypted=encryptv1;
				WasCompressed=compress;
				TransIn=SocketTransmission.CreateFromJson(JsonIn,id);
				string jsonOut=SocketTransmission.CreateLocalRequestOutput(id,"reply to "+TransIn.Data).GetJsonOutput();
				// Answers with the same ID and the same encryption and compression flags, so the
				// requester can decode the reply. For example, data "<Dto>x</Dto>" comes back as
				// "reply to <Dto>x</Dto>".
				SocketSendSyncProxy(_tcpClient,jsonOut,id,encryptv1,encryptv2,compress,compressData,false);
			}
		}

		[Fact]
		public void ProxyRemoteRequest_ListenerOnLoopback_ReadsEncryptedCompressedTransmissionBack() {
			//ODSocketListenerAbs calls TcpListener.AllowNatTraversal, which Mono on Linux refuses ("Protocol option not supported"),
			//so the test accepts the connection itself and then does what ODSocketListenerAbs.SocketReceiveListener does with it.
			TcpListener tcpListener=new TcpListener(IPAddress.Loopback,0);
			tcpListener.Start();
			int port=((IPEndPoint)tcpListener.LocalEndpoint).Port;
			string log="";
			// Status can arrive from both the listener thread and the request, so the appends are
			// locked. The log becomes the assertion message if the request fails.
			ODSocketAbs.ODSocketStatusArgs onStatus=(s,level,status,context) => { lock(this) { log+=level+" "+status+" "+context+"\n"; } };
			LocalEcho local=null;
			// Accepts a single connection. The callback runs on another thread, sets the socket
			// timeout and starts LocalEcho.
			tcpListener.BeginAcceptTcpClient(ar => {
				TcpClient tcpClient=tcpListener.EndAcceptTcpClient(ar);
				ODSocketAbs.SetSocketTimeout(tcpClient.Client,10000);
				local=new LocalEcho(tcpClient,onStatus,s => { });
				local.Start();
			},null);
			try {
				// A body of over 2000 characters, sent with HQ proxy on and registration key 42,
				// which LocalEcho must read back.
				string dto="<Dto>"+new string('x',2000)+"</Dto>";
				ProxyRemoteRequest request=new ProxyRemoteRequest(10000,10000,"Request",onStatus,s => { },(s,l,r) => { },(s,e) => { }
					,"127.0.0.1",port,10000,useHqProxy:true,regKeyNum:42,dtoIn:dto);
				Assert.True(request.ProcessAndReturn(),log);
				Assert.Equal("reply to "+dto,request.DtoOut);
				Assert.Equal(dto,LocalEcho.TransIn.Data);
				Assert.Equal(42,LocalEcho.TransIn.RegistrationKeyNum);
				Assert.True(LocalEcho.WasEncrypted);
				Assert.True(LocalEcho.WasCompressed);
			}
			finally {
				// local is still null if no connection was accepted.
				local?.Stop();
				tcpListener.Stop();
			}
		}

		[Fact]
		public void EncryptDecrypt_Version2_WrongKeyThrowsAndRightKeyRestores() {
			eConnectorEncryptionSettings settings=new eConnectorEncryptionSettings() { EncryptionKey="key1",InitializationVector="iv1",Version=eConnectorEncryptionVersion.Version2 };
			// Plain text before encryption, which the checks below compare against.
			SocketTransmission trans=SocketTransmission.CreateRemoteRequest(1,"<Dto>data</Dto>",true,false);
			trans.Encrypt(settings,true);
			string encrypted=trans.Data;
			Assert.NotEqual("<Dto>data</Dto>",encrypted);
			trans.Encrypt(settings,true);//already encrypted: does nothing
			Assert.Equal(encrypted,trans.Data);
			// The settings that are used last must keep key1; wrongKey differs only in
			// EncryptionKey.
			eConnectorEncryptionSettings wrongKey=settings.Copy();
			wrongKey.EncryptionKey="key2";
			// The exact Exception type, with a message starting "Decryption failed". Afterwards,
			// decrypting with the right key still restores the text.
			Exception ex=Assert.Throws<Exception>(() => trans.Decrypt(wrongKey,true));
			Assert.StartsWith("Decryption failed",ex.Message);
			trans.Decrypt(settings,true);
			Assert.Equal("<Dto>data</Dto>",trans.Data);
		}
	}
}
