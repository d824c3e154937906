using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;
using CodeBase;
using WeldaNex;
using WeldaNex.Email;
using DataConnectionBase;
using CalmeFen;

namespace CalmeFen {
	public class EmailManager : ISendEmail {

		///<summary>Used to pass requests and results back and forth with the separate process.</summary>
		private NamedPipeServerStream _pipeServer;
		///<summary>Lock to be used anytime the logic for the _pipeServer is executed.</summary>
		private object _objNamedPipeLock = new object();
		private StreamReader _streamReader;
		private StreamWriter _streamWriter;

		private Queue<Tuple<string,bool>> _queueOutgoingData=new Queue<Tuple<string,bool>>();
		private object _objQueueOutgoingDataLock=new object();
		///<summary>Stores the results of each sent email.
		///Remove tuples after processed to prevent memory leaks.
		///The primary string is the RequestIdentifier of the Request and Result objects.
		///The AutoResetEvent is to be used by the thread that queues the email request;
		///the thread will wait for the AutoResetEvent to be set by the receiving thread to know that the result is ready to be retrieved from the dictionary.</summary>
		private Dictionary<string,Tuple<AutoResetEvent,EmailResult>> _dictSendEmailResults=new Dictionary<string,Tuple<AutoResetEvent,EmailResult>>();
		private object _objSendEmailResultsLock=new object();

		private ODThread _thread;
		///<summary>This will trigger a kill and restart if &gt;= _timeoutMax.</summary>
		private int _countConsecutiveTimeouts=0;
		///<summary>Number of consecutive timeouts before we automatically restart the email manager process.</summary>
		public int _timeoutMax=15;
		///<summary>Are we trying to restart right now?</summary>
		private bool _isRestarting=false;
		///<summary>The last time the separate process was started.  Used to prevent restarting more than once every 15 minutes.</summary>
		private DateTime _timeLastRestart=DateTime.MinValue;
		///<summary>Object lock for _countConsecutiveTimeouts and _isRestarting.</summary>
		private object _objConsecutiveTimeoutsLock=new object();
		///<summary>This class uses its own log writer instance.</summary>
		private LogWriter _logger=new LogWriter(LogWeb.LogLevelOfApplication,@"EmailManagerLog.txt");
		///<summary>The instance used by this web application.</summary>
		public static EmailManager Manager;
		///<summary>True if the manager is configured to invoke a separate process through which all email sending will route.
		///If this is enabled, the process will be started when the manager is created, and communication will be through named pipes.
		///If this is disabled, then SendEmailUnsecure will be called directly with no intermediary or separate process, and emails will be sent synchronously.</summary>
		private bool _useSeparateProcess;

		public EmailManager(bool useSeparateProcess,string pipeName="") {
			_logger.WriteLine("<------------------------ Program Execution Start ------------------------>",LogLevel.Verbose);
			_useSeparateProcess=useSeparateProcess;
			if(_useSeparateProcess) {
				Initialize(pipeName);
				StartThread();
			}
		}

		///<summary>The last time the separate process was started.</summary>
		public DateTime TimeLastRestarted {
			get {
				return _timeLastRestart;
			}
		}

		///<summary>Sends the email through the separate process when configured to do so, otherwise sends it directly.</summary>
		public void SendEmail(EmailMessage message,EmailAddress emailAddress,long clinicNum=0) {
			if(!_useSeparateProcess) {
				WeldaNex.EmailMessages.SendEmailUnsecure(message,emailAddress);
				return;
			}
			TryKillAndRestart();
			BasicEmailAddress basicEmailAddress=WeldaNex.EmailMessages.ODEmailAddressToBasic(emailAddress);
			BasicEmailMessage basicEmailMessage=WeldaNex.EmailMessages.ODEmailMessageToBasic(message);
			SendBasicEmailHelper(basicEmailAddress,basicEmailMessage);
		}

		///<summary>Used to send email from the kiosks.
		///Overload is similar to the CodeBase.EmailUtils.SendEmail overload, which is called directly when not using the separate process.</summary>
		public void SendEmailBasic(string toAddress,string subject,string emailBody,string fromAddress,string fromPassword,string fromDisplayName
			,string fromSMTPserver,int fromServerPort,bool enableSsl=false,bool isBodyHtml=true) 
		{
			if(!_useSeparateProcess) {
				EmailUtils.SendEmail(toAddress,subject,emailBody,fromAddress,fromPassword,fromDisplayName
					,fromSMTPserver,fromServerPort,enableSsl,isBodyHtml);
				return;
			}
			TryKillAndRestart();
			BasicEmailAddress basicEmailAddress=new BasicEmailAddress {
				EmailPassword=fromPassword,
				EmailUsername=fromAddress,
				ServerPort=fromServerPort,
				SMTPserver=fromSMTPserver,
				UseSSL=enableSsl
			};
			BasicEmailMessage basicEmailMessage=new BasicEmailMessage {
				FromAddress=fromAddress,
				IsHtml=isBodyHtml,
				Subject=subject,
				ToAddress=toAddress
			};
			if(basicEmailMessage.IsHtml) {
				basicEmailMessage.HtmlBody=emailBody;
			}
			else {
				basicEmailMessage.BodyText=emailBody;
			}
			SendBasicEmailHelper(basicEmailAddress,basicEmailMessage);
		}

		///<summary>Blocks until the return has been received by this class.
		///The request objects and the result objects are used to ensure requests are getting answered properly.
		///The GUIDs are unique to each Request/Result pair.</summary>
		private void SendBasicEmailHelper(BasicEmailAddress basicAddress, BasicEmailMessage basicMessage) {
			string uniqueSendId=Guid.NewGuid().ToString();
			string serializedRequest=Serializer.SerializeRequest(new EmailRequest(uniqueSendId,basicAddress,basicMessage));
			//Prepare for the incoming result.
			AutoResetEvent newEvent=new AutoResetEvent(false);
			lock(_objQueueOutgoingDataLock) {
				_queueOutgoingData.Enqueue(Tuple.Create(serializedRequest,false));
				lock(_objSendEmailResultsLock) {
					_dictSendEmailResults[uniqueSendId]=new Tuple<AutoResetEvent,EmailResult>(newEvent,null);
				}
				_thread?.Wakeup();//In case the thread is waiting for a new email to be queued.
				Log($"Adding unique email ID to _dictSendEmailResults: {uniqueSendId}",LogLevel.Verbose);
			}
			//Just sit and wait until the result is sent back.
			EmailResult result=WaitForResult(uniqueSendId,newEvent);
			HandleEmailResult(result);
		}

		///<summary>Pauses the current thread until the result has been returned by the separate process.
		///Throws if no result arrives within 4 minutes.
		///Returns the populated EmailResult object.
		///Do not call within an _objSendEmailResultsLock lock b/c this will cause a deadlock condition.</summary>
		private EmailResult WaitForResult(string uniqueID,AutoResetEvent resetEvent) {
			EmailResult result=null;
			//Wait for up to 4 minutes for the result.
			if(!resetEvent.WaitOne(TimeSpan.FromMinutes(4))) { //TimeoutException
				lock(_objConsecutiveTimeoutsLock) {
					_countConsecutiveTimeouts++;
				}
				Log($"Worker process unresponsive. Unique email ID: {uniqueID}",LogLevel.Verbose);
				throw new Exception("The email sending process timed out.");
			}
			lock(_objSendEmailResultsLock) {
				result=_dictSendEmailResults[uniqueID].Item2;
				_dictSendEmailResults.Remove(uniqueID);
			}
			return result;
		}

		///<summary>Throws an exception when a transfer error has occurred, and counts it towards a restart of the separate process.
		///Throws an exception when the separate process reports a failure or did not send the email.
		///Otherwise no action is taken.</summary>
		private void HandleEmailResult(EmailResult result) { 
			switch(result.Status) {
				case SendOutcome.Success:
					return;
				case SendOutcome.RetryNeeded:
					throw new Exception("The email was not sent because the email process stopped sending. Please try again.");
				case SendOutcome.TransferError:
					lock(_objConsecutiveTimeoutsLock) { 
						_countConsecutiveTimeouts++;
					}
					Log($"The email was not delivered due to an error during transferring. Unique email ID: {result.RequestIdentifier}",LogLevel.Verbose);
					throw new Exception(result.ExceptionText);
				case SendOutcome.Failure:
					Log($"The application indicated that the email was not delivered due to an error within the application code. Unique email ID: {result.RequestIdentifier}",LogLevel.Verbose);
					throw new Exception(result.ExceptionText);
			}
		}

		///<summary>Creates the named pipe, starts the separate email process and waits for it to connect.</summary>
		private void Initialize(string pipeName="") {
			lock(_objNamedPipeLock) { 
				pipeName=string.IsNullOrEmpty(pipeName)?Guid.NewGuid().ToString():pipeName;
				_pipeServer=new NamedPipeServerStream(pipeName,PipeDirection.InOut,1,PipeTransmissionMode.Byte,PipeOptions.Asynchronous);
				Log($"Created new {nameof(EmailManager)}.",LogLevel.Verbose);
				//Start the external process.
				if(!ODInitialize.IsRunningInUnitTest) {
					Process process=new Process();
					process.StartInfo.FileName="CalsaLioHandler.exe";
					//Passing the pipe's unique identifier via the Arguments property allows only the starter process to communicate with the separate process.
					process.StartInfo.UseShellExecute=false;
					process.StartInfo.Arguments=pipeName+" "+_logger.LogLevel.ToString();
					process.StartInfo.CreateNoWindow=true;
					process.Start();
				}
				_pipeServer.WaitForConnection();
				Log("Pipe initialized.",LogLevel.Verbose);
				_timeLastRestart=DateTime.Now;
				_streamReader=new StreamReader(_pipeServer,Encoding.UTF8,false,80000);
				_streamWriter=new StreamWriter(_pipeServer) {
					AutoFlush=true
				};
			}
		}

		///<summary>If there have been a certain number of consecutive timeouts, then kill and restart the external process.
		///Restarts at most once every 15 minutes.</summary>
		private void TryKillAndRestart() { 
			lock(_objConsecutiveTimeoutsLock) { 
				if(_countConsecutiveTimeouts < _timeoutMax || _isRestarting || _timeLastRestart.AddMinutes(15) > DateTime.Now) { 
					return;
				}
				_isRestarting=true;
			}
			KillAndRestartProcess();
		}

		///<summary>This kills the current external executable and, if doRestart is true, creates a new one.
		///Do this when everything's hanging and not working.</summary>
		public void KillAndRestartProcess(bool doRestart=true) { 
			lock(_objConsecutiveTimeoutsLock) {
				_isRestarting=true;
			}
			//Queue up a Kill command and do a restart once we finish.
			string uniqueID=Guid.NewGuid().ToString();
			string serializedRequest=Serializer.SerializeRequest(new EmailRequest { RequestIdentifier=uniqueID,IsKillCommand=true });
			//Prepare for the incoming result
			AutoResetEvent newEvent=new AutoResetEvent(false);
			lock(_objQueueOutgoingDataLock) {
				Log($"Adding Kill command to restart process. ID: {uniqueID}",LogLevel.Verbose);
				_queueOutgoingData.Enqueue(Tuple.Create(serializedRequest,true));
				lock(_objSendEmailResultsLock) {
					_dictSendEmailResults[uniqueID]=new Tuple<AutoResetEvent,EmailResult>(newEvent,null);
				}
				_thread?.Wakeup();
			}
			EmailResult result;
			try {
				result=WaitForResult(uniqueID,newEvent);
			}
			catch {
				lock(_objConsecutiveTimeoutsLock) {
					_isRestarting=false;//So that a later send can try the restart again.
				}
				throw;
			}
			Log($"Kill command {result.Status.GetDescription()} for ID {uniqueID}",LogLevel.Verbose);
			lock(_objConsecutiveTimeoutsLock) {
				_countConsecutiveTimeouts=0;
				_isRestarting=false;
			}
			if(!doRestart) { 
				return;
			}
			Initialize();
			StartThread();
		}

		private void StartThread() { 
			ODThread readThread=new ODThread(ReadAsync);
			readThread.AddExceptionHandler(ReadAsync_ExceptionHandler);
			readThread.Start(true);
			_thread=new ODThread(30000,WriteAsync,new object[] { });
			_thread.AddExceptionHandler(WriteAsync_ExceptionHandler);
			_thread.AddExitHandler(ExitThreadHandler);
			_thread.Start(true);
			Log("Pipe streams and write thread initialized.",LogLevel.Verbose);
		}

		#region Async, Dedicated Thread

		private void Log(string message,LogLevel level) {
			_logger.WriteLine(message,level,nameof(EmailManager));
		}

		private void ReadResults(ODThread odThread) { 
			while(!odThread.HasQuit) {
				//We don't need to lock around this because only one thread is calling it.
				string receivedData=_streamReader.ReadLine();
				if(receivedData==null) {//Connection to process closed.
					Log("CalsaLioHandler closed unexpectedly. Restarting process.",LogLevel.Error);
					_thread?.QuitAsync();
					lock(_objConsecutiveTimeoutsLock) { 
						_countConsecutiveTimeouts=0;
						_isRestarting=false;
					}
					Initialize();
					StartThread();
					return;
				}
				int stringLength=DataConnectionBase.SIn.Int(receivedData,true);
				string serializedResult=@"";
				while(serializedResult.Length < stringLength) {
					serializedResult+=_streamReader.ReadLine()+"\r\n";
				}
				EmailResult result = Serializer.DeserializeResult(serializedResult);
				if(result.Status==SendOutcome.HaltRequests) {//Answers no request; the results of the emails it stopped follow as RetryNeeded.
					continue;
				}
				lock(_objSendEmailResultsLock) {
					Log($"Received result from other process for unique email ID: {result.RequestIdentifier}",LogLevel.Verbose);
					//Store the result and tell the requesting thread it can retrieve the result from the dictionary and continue.
					Tuple<AutoResetEvent,EmailResult> originalTuple=_dictSendEmailResults[result.RequestIdentifier];
					_dictSendEmailResults[result.RequestIdentifier]=new Tuple<AutoResetEvent,EmailResult>(originalTuple.Item1,result);
					//Let the waiting thread know that the result has been received and can be found in the dictionary.
					originalTuple.Item1.Set();
				}
				if(result.Status==SendOutcome.ProcessStopped) {
					//The process exits after answering a kill command. KillAndRestartProcess starts the next one when asked; restarting here too would start two.
					return;
				}
				if(result.Status==SendOutcome.RetryNeeded) {
					Log($"Email not sent due to a transfer error; restarting process. Unique email ID: {result.RequestIdentifier}",LogLevel.Verbose);
					odThread.QuitAsync();
					_thread?.QuitAsync();
					_pipeServer.Dispose();//The stopped process reads the closed pipe and exits.
					Initialize();
					StartThread();
					return;
				}
			}
		}

		private void WriteRequests(ODThread odThread) { 
			Queue<Tuple<string,bool>> queueTemp;
			//Lock so that worker threads can enqueue and then Wakeup this thread.
			lock(_objQueueOutgoingDataLock) {
				if(_queueOutgoingData.Count==0) { 
					return;
				}
				queueTemp=_queueOutgoingData;
				//Create a new queue so we can minimize work within our lock.
				_queueOutgoingData=new Queue<Tuple<string,bool>>();
			}
			string killCommand=null;
			while(queueTemp.Count>0) { 
				Tuple<string,bool> tuple = queueTemp.Dequeue();
				bool isKillCommand=tuple.Item2;
				if(isKillCommand) { 
					//Waiting to send it until all other communication has finished so we can just kill the process and create a new one without
					//having any pending emails we'd have to wait for.
					killCommand=tuple.Item1;
					continue;
				}
				_streamWriter.WriteLine(tuple.Item1.Length);
				_streamWriter.WriteLine(tuple.Item1);
			}
			//If not null, send the kill command last after any messages queued up behind.
			if(!String.IsNullOrEmpty(killCommand)) {
				_streamWriter.WriteLine(killCommand.Length);
				_streamWriter.WriteLine(killCommand);
				Log("Sent kill command to restart separate process.",LogLevel.Verbose);
				odThread.QuitAsync();
			}
		}
		#endregion

		#region ODThread Callbacks

		private void ReadAsync(ODThread o) {
			ReadResults(o);
		}

		private void ReadAsync_ExceptionHandler(Exception unhandled) {
			Log($"Wait for result utility thread failed to catch exception. {MiscUtils.GetExceptionText(unhandled)}",LogLevel.Error);
		}

		private void WriteAsync(ODThread o) {
			WriteRequests(o);
		}

		private void WriteAsync_ExceptionHandler(Exception unhandled) {
			Log($"Write utility thread failed to catch exception. {MiscUtils.GetExceptionText(unhandled)}",LogLevel.Error);
		}

		private void ExitThreadHandler(ODThread o) {
			_thread=null;
		}
		
		#endregion 

	}

}
