using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using CalmeFen;
using WeldaNex;
using WeldaNex.Email;
using Xunit;

namespace Tests {
	///<summary>An SMTP server on 127.0.0.1 (Debian's python3-aiosmtpd, each message saved to a maildir) and an EmailManager that runs the real CalsaLioHandler process.</summary>
	public class EmailFixture:IDisposable {
		public readonly string MailDir=Path.Combine(Path.GetTempPath(),"EmailManagerTests_"+Guid.NewGuid().ToString("N"));
		public readonly string PipeName="EmailManagerTests_"+Guid.NewGuid().ToString("N");
		public readonly int Port;
		public readonly EmailManager Manager;
		private readonly Process _smtp;

		public EmailFixture() {
			TcpListener tcpListener=new TcpListener(IPAddress.Loopback,0);
			tcpListener.Start();
			Port=((IPEndPoint)tcpListener.LocalEndpoint).Port;
			tcpListener.Stop();
			_smtp=StartSmtpServer(Port,MailDir);
			//EmailManager starts CalsaLioHandler.exe from the current directory; the eConnector's build (BelraRo.csproj) brings it, here as beside BelraRo.exe.
			Environment.CurrentDirectory=AppDomain.CurrentDomain.BaseDirectory;
			Manager=new EmailManager(true,PipeName);
		}

		///<summary>Starts aiosmtpd on 127.0.0.1:port, keeping each message it gets in mailDir, and waits until it listens.</summary>
		public static Process StartSmtpServer(int port,string mailDir) {
			Process smtp=Process.Start(new ProcessStartInfo("/usr/bin/python3",$"-m aiosmtpd -n -l 127.0.0.1:{port} -c aiosmtpd.handlers.Mailbox {mailDir}") { UseShellExecute=false });
			for(int i=0;i<100;i++) {//Until the server listens.
				try {
					new TcpClient("127.0.0.1",port).Close();
					break;
				}
				catch(SocketException) {
					Thread.Sleep(100);
				}
			}
			return smtp;
		}

		///<summary>Sends through the EmailManager with the SMTP settings of an office email address that point at the local server.</summary>
		public void Send(string toAddress,string subject,string body) {
			EmailAddress emailAddress=new EmailAddress { SMTPserver="127.0.0.1",ServerPort=Port,EmailUsername="office" };
			Manager.SendEmail(new EmailMessage { FromAddress="office@example.com",ToAddress=toAddress,Subject=subject,BodyText=body },emailAddress);
		}

		///<summary>Waits up to 10 seconds for the message with the subject at the SMTP server and checks its recipient and body.</summary>
		public void AssertReceived(string toAddress,string subject,string body) {
			string text=null;
			for(int i=0;i<100 && text==null;i++) {
				text=Directory.GetFiles(Path.Combine(MailDir,"new")).Select(File.ReadAllText).FirstOrDefault(x => x.Contains("\nSubject: "+subject+"\n"));
				Thread.Sleep(text==null ? 100 : 0);
			}
			Assert.NotNull(text);
			string headers=text.Substring(0,text.IndexOf("\n\n"));
			Assert.Contains("\nTo: "+toAddress+"\n",headers);
			Assert.Contains("\nX-RcptTo: "+toAddress,headers);
			Assert.Equal(body.Replace("\r\n","\n"),text.Substring(headers.Length+2).TrimEnd('\n'));
		}

		///<summary>The ids of the running CalsaLioHandler processes started with the pipe name.</summary>
		public static int[] HandlerPids(string pipeName) {
			return Directory.GetDirectories("/proc").Select(x => Path.GetFileName(x)).Where(x => x.All(char.IsDigit)).Select(int.Parse)
				.Where(x => { try { string cmd=File.ReadAllText("/proc/"+x+"/cmdline"); return cmd.Contains("CalsaLioHandler.exe") && cmd.Contains(pipeName); } catch { return false; } })
				.ToArray();
		}

		public void Dispose() {
			Manager.KillAndRestartProcess(false);
			_smtp.Kill();
			_smtp.WaitForExit();
			Directory.Delete(MailDir,true);
		}
	}

	public class EmailManagerTests:IClassFixture<EmailFixture> {
		private readonly EmailFixture _fixture;

		public EmailManagerTests(EmailFixture fixture) {
			_fixture=fixture;
		}

		[Fact]
		public void SendEmail_TwoEmails_ArriveWithTheirRecipientsSubjectsAndBodies() {
			string subject1="First "+Guid.NewGuid();
			string subject2="Second "+Guid.NewGuid();
			_fixture.Send("ann@example.com",subject1,"Hello Ann.");
			_fixture.Send("bob@example.com",subject2,"Hello Bob.\r\nSee you <soon> & well.");
			_fixture.AssertReceived("ann@example.com",subject1,"Hello Ann.");
			_fixture.AssertReceived("bob@example.com",subject2,"Hello Bob.\r\nSee you <soon> & well.");
		}

		[Fact]
		public void SendEmail_BadAddress_ThrowsTheErrorOfTheProcess() {
			//A hang would end after 4 minutes with EmailManager's own "timed out" exception instead.
			Exception ex=Assert.ThrowsAny<Exception>(() => _fixture.Send("not an address","Bad "+Guid.NewGuid(),"Never sent."));
			Assert.Contains("FormatException",ex.Message);
		}

		[Fact]
		public void KillAndRestartProcess_EndsTheProcess_NewOneSendsTheNextEmail() {
			Assert.Single(EmailFixture.HandlerPids(_fixture.PipeName));//The process started with the fixture's pipe, before any restart.
			_fixture.Manager.KillAndRestartProcess(true);
			for(int i=0;i<300 && EmailFixture.HandlerPids(_fixture.PipeName).Length>0;i++) {
				Thread.Sleep(100);
			}
			Assert.Empty(EmailFixture.HandlerPids(_fixture.PipeName));
			string subject="After restart "+Guid.NewGuid();
			_fixture.Send("cam@example.com",subject,"Hello Cam.");
			_fixture.AssertReceived("cam@example.com",subject,"Hello Cam.");
		}
	}

	///<summary>Alone, as ODInitialize.IsRunningInUnitTest keeps every EmailManager made meanwhile from starting its process.</summary>
	[CollectionDefinition("EmailProcessAnsweredByTest",DisableParallelization=true)]
	public class EmailProcessAnsweredByTest { }

	[Collection("EmailProcessAnsweredByTest")]
	public class EmailManagerStoppedProcessTests:IClassFixture<EmailFixture> {
		private readonly EmailFixture _fixture;

		public EmailManagerStoppedProcessTests(EmailFixture fixture) {
			_fixture=fixture;
		}

		///<summary>The test answers on the pipe as a process whose send timed out: the halt, then RetryNeeded for a kiosk's email. The send fails,
		///and the manager closes that pipe and starts a new process, which sends the next email.</summary>
		[Fact]
		public void SendEmail_ProcessStoppedSending_ThrowsAndANewProcessSendsTheNextEmail() {
			string pipeName="EmailManagerTests_"+Guid.NewGuid().ToString("N");
			EmailAddress emailAddress=new EmailAddress { SMTPserver="127.0.0.1",ServerPort=_fixture.Port,EmailUsername="office" };
			EmailManager manager=null;
			ODInitialize.IsRunningInUnitTest=true;
			Task taskNew=Task.Run(() => manager=new EmailManager(true,pipeName));
			using(NamedPipeClientStream pipe=new NamedPipeClientStream(".",pipeName,PipeDirection.InOut)) {
				pipe.Connect(10000);
				taskNew.Wait();
				ODInitialize.IsRunningInUnitTest=false;
				StreamReader reader=new StreamReader(pipe);
				StreamWriter writer=new StreamWriter(pipe) { AutoFlush=true };
				Task taskSend=Task.Run(() => manager.SendEmailBasic("dan@example.com","Lost","x","office@example.com","secret","Office","127.0.0.1",_fixture.Port));
				int length=int.Parse(reader.ReadLine());
				string xml="";
				while(xml.Length<length) {
					xml+=reader.ReadLine()+"\r\n";
				}
				EmailRequest request=Serializer.DeserializeRequest(xml);
				Assert.Equal("office@example.com",request.Address.EmailUsername);//The kiosk's login at the server is its address.
				string id=request.RequestIdentifier;
				foreach(EmailResult result in new[] { new EmailResult { RequestIdentifier="0",Status=SendOutcome.HaltRequests },new EmailResult { RequestIdentifier=id,Status=SendOutcome.RetryNeeded } }) {
					string serialized=Serializer.SerializeResult(result);
					writer.WriteLine(serialized.Length);
					writer.WriteLine(serialized);
				}
				Exception ex=Assert.ThrowsAny<Exception>(() => taskSend.GetAwaiter().GetResult());
				Assert.Equal("The email was not sent because the email process stopped sending. Please try again.",ex.Message);
				Task<string> taskRead=Task.Run(() => reader.ReadLine());
				Assert.True(taskRead.Wait(10000));
				Assert.Null(taskRead.Result);//The manager closed this pipe.
			}
			string subject="After halt "+Guid.NewGuid();
			manager.SendEmail(new EmailMessage { FromAddress="office@example.com",ToAddress="eve@example.com",Subject=subject,BodyText="Hello Eve." },emailAddress);
			_fixture.AssertReceived("eve@example.com",subject,"Hello Eve.");
			manager.KillAndRestartProcess(false);
		}
	}
}
