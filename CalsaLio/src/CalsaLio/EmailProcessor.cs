using CodeBase;
using Google;
using WeldaNex.Email;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Pipes;
using System.Net.Mail;
using System.Text;
using System.Threading;

namespace CalsaLio
{
	/// <summary>
	/// Processes incoming requests from a named pipe and writes the results as xml back to the pipe.
	/// Intended to be ran from another process.
	/// </summary>
	public class EmailProcessor
	{
		///<summary>The pipe used to communicate to and from the parent process.</summary>
		protected NamedPipeClientStream _pipe;
		///<summary>Reads requests off of the pipe.</summary>
		private StreamReader _reader;
		///<summary>Writes responses to queue to the pipe.</summary>
		private StreamWriter _writer;
		///<summary>Required thread for writing to pipe and queue.</summary>
		protected ODThread _threadWrite;
		///<summary>Required thread for reading from pipe.</summary>
		protected ODThread _threadRead;
		///<summary>Async Event for the main ZenveLinalProcess that will wait for the EmailProcessor to finish or quit before ending.</summary>
		protected AutoResetEvent _resetEventForApplication;
		private LogWriter _logger;
		///<summary>Threads created to handle an individual request. Keyed by thread name.
		///<para>Dictionary needed to check on threads when kill commands are received.</para></summary>
		private ConcurrentDictionary<string, ODThread> _dictRequestThreads = new ConcurrentDictionary<string, ODThread>();
		///<summary>Queue of EmailResults to send back.</summary>
		private ConcurrentQueue<EmailResult> _queueResultsToSend = new ConcurrentQueue<EmailResult>();
		///<summary>Time that this process was started.</summary>
		protected DateTime _dateTimeStarted;
		///<summary>How long this process is allowed to go before exiting.</summary>
		protected TimeSpan _lifetime;
		///<summary>Inputtable amount of time in milliseconds for how long this process is allowed to send an email before it is aborted.</summary>
		protected int _emailSendTimeoutMs;
		private object _lockHalt = new object();

		///<summary>This event will fire after an email request has been received.</summary>
		public Action<EmailRequest> OnEmailRequestReceived;
		protected string _pipeName;
		protected bool _hasRequestedHalt;
		///<summary>True if the lifetime of this process has expired.</summary>
		protected bool _hasExpired
		{
			get
			{
				return (_dateTimeStarted + _lifetime) < DateTime_.Now;
			}
		}
		///<summary>The number of threads that are processing requests.</summary>
		public int NumThreadsProcessing
		{
			get
			{
				return _dictRequestThreads.Count;
			}
		}

		public EmailProcessor(AutoResetEvent resetEvent, string pipeName, LogLevel logLevel = LogLevel.Error
			, int? emailSendTimeoutMs = null, TimeSpan? lifetime = null
			)
		{
			_logger = new LogWriter(logLevel, "Email");
			_resetEventForApplication = resetEvent;
			_pipeName = pipeName;
			// Lifetime and send timeout defaults apply only when the caller passes null.
			_lifetime = lifetime ?? TimeSpan.FromMinutes(60);
			_emailSendTimeoutMs = emailSendTimeoutMs ?? 180000; //3 minutes.
		}

		///<summary>Main process that will connect to the pipe and begin processing requests.
		///<para>An exception will be thrown if the pipe does not already exist when trying to create it.</para></summary>
		public void Init()
		{
			Console.WriteLine($"Starting: PipeName: {_pipeName}. EmailSendTimeoutMs: {_emailSendTimeoutMs}. LifeTime: {_lifetime.TotalMinutes}.");
			_dateTimeStarted = DateTime_.Now;
			WriteLog("Instance of EmailProcessor " + _pipeName + " is being created.", LogLevel.Verbose);
			// Connect without a timeout waits until the server end of the pipe is available.
			_pipe = new NamedPipeClientStream(".", _pipeName, PipeDirection.InOut, PipeOptions.Asynchronous);
			_pipe.Connect();
			WriteLog("Pipe has connected.", LogLevel.Verbose);
			_reader = new StreamReader(_pipe, Encoding.UTF8, false, 80000);
			// AutoFlush sends each result line to the parent without an explicit Flush.
			_writer = new StreamWriter(_pipe) { AutoFlush = true };
			CreateReadAndWriteThread();
		}

		///<summary>Loops reading requests off of the pipe and hands each request to its own thread to be handled.</summary>
		private void Read(ODThread o)
		{
			try
			{
				while (!o.HasQuit)
				{
					var requestSizeStr = _reader.ReadLine();
					if (requestSizeStr == null)
					{
						// A null line means the parent closed the pipe. The writer stops and the
						// main thread is released.
						WriteLog("Request was null. Read thread is quitting as pipe got disconnected.", LogLevel.Verbose);
						_threadWrite?.QuitAsync();
						OnExit();
						return;
					}
					// The request format is a line holding the length, then lines read until that
					// many characters are collected. Each line is counted with "\r\n" appended, so
					// for a length of 10, lines "abc" and "defg" give 5 and then 11 characters,
					// and reading stops there.
					var requestSize = Int32.Parse(requestSizeStr);
					var requestXml = "";
					while (requestXml.Length < requestSize)
					{
						requestXml += _reader.ReadLine() + "\r\n";
					}
					var workerThread = new ODThread(o2 =>
					{
						HandleRequest(o2, requestXml);
					});
					// The Guid name is the dictionary key, so two workers never share a key.
					workerThread.Name = Guid.NewGuid().ToString();
					// The worker is added before it starts, so a kill command counting
					// NumThreadsProcessing already sees it.
					_dictRequestThreads.TryAdd(workerThread.Name, workerThread);
					workerThread.AddExitHandler(o3 =>
					{
						_dictRequestThreads.TryRemove(o3.Name, out _);
					});
					workerThread.Start(true);
				}
			}
			catch (Exception ex)
			{
				// A thread abort is rethrown rather than logged as a read error. A bad length line
				// also lands in this catch and ends the read loop.
				if (ex is ThreadAbortException)
				{
					throw ex;
				}
				WriteLog("An error occurred in the read thread.\r\n" + MiscUtils.GetExceptionText(ex), LogLevel.Error);
			}
		}

		private void HandleRequest(ODThread thread, string requestXml)
		{
			EmailRequest request = null;
			EmailResult result = new EmailResult();
			try
			{
				request = Serializer.DeserializeRequest(requestXml);
				OnEmailRequestReceived?.Invoke(request);
				WriteLog($"Deserialized request for ID: {request.RequestIdentifier}", LogLevel.Verbose);
				if (request.IsKillCommand)
				{
					result = ProcessKillCommand(thread, request.RequestIdentifier);
				}
				else
				{
					result = ProcessEmail(request);
				}
			}
			catch (Exception e)
			{
				string msg = MiscUtils.GetExceptionText(e);
				WriteLog($"An error occurred in HandleRequest.\r\n" + msg, LogLevel.Error);
				// When deserializing throws, request is still null, so the identifier cannot come
				// from it.
				result = new EmailResult() { RequestIdentifier = request?.RequestIdentifier ?? "", ExceptionText = msg, Status = SendOutcome.Error };
			}
			// Every request, including a failed one, queues exactly one result.
			Enqueue(result);
		}

		///<summary>Adds result to a queue so the write thread can process it.</summary>
		protected void Enqueue(EmailResult result)
		{
			_queueResultsToSend.Enqueue(result);
			WriteLog("Queued up xml for ID: " + result.RequestIdentifier, LogLevel.Verbose);
			// The wakeup makes Write run now instead of at its next 30 second tick. _threadWrite
			// is null once the write thread has exited.
			_threadWrite?.Wakeup();
		}

		///<summary>Attempts to sends an email based off of the data in the request.
		///<para>Creates and returns an <see cref="EmailResult"/> object which is to be sent back based off of the application state.</para>
		///</summary>
		protected virtual EmailResult ProcessEmail(EmailRequest request)
		{
			DateTime timeStarted = DateTime_.Now;
			EmailResult result = new EmailResult() { RequestIdentifier = request.RequestIdentifier };
			try
			{
				//If we tried to send an email earlier, we cannot trust that it was sent or not (it may have been sent before the process killed itself)
				//We also need to prevent sending too many emails, so we stop sending emails to prevent that.
				bool isHaltRequested = false;
				// Once set, the halt flag is never cleared in this process, so every later email
				// comes back as SendNotAttempted.
				lock (_lockHalt)
				{
					isHaltRequested = _hasRequestedHalt;
				}
				if (isHaltRequested)
				{
					result.Status = SendOutcome.SendNotAttempted;
					WriteLog($"Halt has been requested.  Send not attempted. ID: {request.RequestIdentifier}.  Sending back with Status: {result.Status}", LogLevel.Verbose);
					return result;
				}
				WriteLog("About to attempt to send email for ID: " + request.RequestIdentifier, LogLevel.Verbose);
				SendOneEmail(request);
				result.Status = SendOutcome.Success;
			}
			catch (GoogleApiException e) //Expired token will be the only exception thrown that is catchable.
			{
				result.ExceptionText = MiscUtils.GetExceptionText(e);
				result.Status = SendOutcome.ExpiredToken;
				WriteLog("An error occurred while sending email for ID: " + request.RequestIdentifier + "\r\n" + result.ExceptionText, LogLevel.Verbose);
			}
			catch (Exception e)
			{
				result.ExceptionText = MiscUtils.GetExceptionText(e);
				result.Status = SendOutcome.Error;
				WriteLog("An error occurred while sending email for ID: " + request.RequestIdentifier + "\r\n" + result.ExceptionText, LogLevel.Verbose);
			}
			finally
			{
				//Email timed out and was not successful. This is required here to stop all forms of connecting to external servers until next process restart.
				if (timeStarted.AddMilliseconds(_emailSendTimeoutMs) <= DateTime_.Now && result.Status != SendOutcome.Success)
				{
					//Send an email halt request which will terminate all processes relying on EmailProcessor.
					TrySendHalt();
					// This overwrites an ExpiredToken or Error status but keeps the exception
					// text. For example, with 180000 ms, a send that fails 3 minutes after it
					// started halts everything. A slow send that succeeds does not.
					result.Status = SendOutcome.SendNotAttempted;
					WriteLog($"An email timed out for ID: {request.RequestIdentifier}.  Sending back with Status: {result.Status}", LogLevel.Verbose);
				}
			}
			return result;
		}

		///<summary>Send an email halt request which will terminate all processes relying on EmailProcessor. The _hasRequestedHalt flag is used to stop this process from sending duplicate requests to the queue.</summary>
		protected void TrySendHalt()
		{
			// Checking and setting the flag under the lock means the halt result is queued at most
			// once per process.
			lock (_lockHalt)
			{
				if (!_hasRequestedHalt)
				{
					_hasRequestedHalt = true;
					EmailResult haltResult = new EmailResult()
					{
						RequestIdentifier = "0",
						Status = SendOutcome.HaltRequests,
					};
					Enqueue(haltResult);
				}
			}
		}

		protected virtual void SendOneEmail(EmailRequest request)
		{
			// The same timeout is passed to the send itself, so a hung connection should fail near
			// the point the finally block tests.
			SendEmail.WireEmailUnsecure(request.Address, request.Message, null, _emailSendTimeoutMs);
		}

		private EmailResult ProcessKillCommand(ODThread thread, string requestID)
		{
			// The kill request's own worker stays in _dictRequestThreads until it exits, so a
			// count of 1 means only this thread remains.
			WriteLog("ProcessKillCommand. Waiting for NumThreadsProcessing to be 1. ID: " + requestID, LogLevel.Verbose);
			//Waiting for all other threads to finish processing requests since the result of this request is returning the status of whether
			//the process is about to be gone or not. Other threads could be relying on this process; and if we answered this request before other
			//threads finish, those threads will not be able to run to completion.
			while (NumThreadsProcessing > 1)
			{
				thread.Wait(300); //Poll the _dictRequestThreads after a short amount of time.
			}
			// Write holds this result back and sends it after everything else in the queue.
			return new EmailResult()
			{
				RequestIdentifier = requestID,
				Status = SendOutcome.ProcessStopped
			};
		}

		///<summary>Writes any results from queue to pipe stream.
		///<para>Quits read and write threads after answering the kill command, if applicable, or if this process has expired.</para>
		///</summary>
		private void Write(ODThread o)
		{
			// With nothing queued and time left, each 30 second tick does nothing.
			if (_queueResultsToSend.Count == 0 && !_hasExpired)
			{
				return;
			}
			//We need to pull hasExpired, prior to processing the queue, because we quit after we send all requests in the queue.
			//We need to know if we exited just because we expired, or if our expiration time was reached before we got through the queue.
			bool hasExpired = _hasExpired;
			EmailResult killResult = null;
			void write(EmailResult result)
			{
				string s = Serializer.SerializeResult(result);
				// The length line comes before the XML, matching the format Read expects.
				_writer.WriteLine(s.Length);
				_writer.WriteLine(s);
			}
			while (_queueResultsToSend.TryDequeue(out var result))
			{
				if (result.Status == SendOutcome.ProcessStopped)
				{ //Store the kill command result and send it last.
					killResult = result;
				}
				else
				{
					write(result);
				}
			}
			if (killResult != null)
			{ //The kill result will always be last in the queue because all other threads must finish processing before sending this result.
				write(killResult);
				WriteLog("Kill command was in queue. Killing read and write threads and closing application.", LogLevel.Verbose);
			}
			if (hasExpired)
			{
				WriteLog("EmailProcessor has expired. Killing read and write threads and closing application.", LogLevel.Verbose);
			}
			// Both threads are stopped and the main thread is released only after every queued
			// result has been written.
			if (hasExpired || killResult != null)
			{
				//We answered the kill request from the queue, so we can close this application down.
				o.QuitAsync();
				_threadRead.QuitAsync();
				OnExit();
			}
		}

		///<summary>Creates/ends r/w threads in a controlled environment that will restart the closed thread afterwards in case of an unforeseen ThreadAbortException.
		///<para>This method is required during the setup of the sending r/w thread to control some threads from closing other threads.</para></summary>
		private void CreateReadAndWriteThread()
		{
			_threadRead = new ODThread(o =>
			{
				Read(o);
			});
			_threadRead.Start(true);
			// This runs Write every 30000 ms, on top of the wakeups from Enqueue.
			_threadWrite = new ODThread(30000, o =>
			{ //Normally we only write an answer to the pipe after we finish handling a request. This intermittent loop is in case something prevents that from happening in a reasonable time frame.
				Write(o);
			});
			_threadWrite.AddExceptionHandler(e =>
			{
				WriteLog("An error occurred in the write thread: " + MiscUtils.GetExceptionText(e), LogLevel.Error);
			});
			_threadWrite.AddExitHandler(o =>
			{
				// Clearing the field makes Enqueue and Read skip a write thread that has already
				// exited.
				_threadWrite = null;
			});
			_threadWrite.Start(true);
			WriteLog("Read and write thread have begun.", LogLevel.Verbose);
		}

		///<summary>Closes EmailProcessor after closing all opened resources.</summary>
		protected virtual void OnExit()
		{
			WriteLog("Quitting EmailProcessor.", LogLevel.Verbose);
			_resetEventForApplication.Set();
		}

		protected virtual void WriteLog(string message, LogLevel level)
		{
			_logger.WriteLine(message, level, "EmailProcessor");
		}
	}
}
