using System;
using System.Collections.Generic;
using CalmeFen;
using DataConnectionBase;
using Newtonsoft.Json;

namespace CalmeFen {
	public abstract class SMSSender {

		public abstract ISMSResponse SendSMS(TableTypes.SMSPhone providerPhone,string to,string text,string guidMessage);

		/// <summary>
		/// Each implementation supplies its own list. All access to it goes through the lock below,
		/// which every sender shares.
		/// </summary>
		protected abstract List<DateTime> _runningSentTimestamps { get; }

		public Action<string,int,string,DateTime,WeldaNex.eServiceSignalSeverity> InsertSignalForHQ;
		
		public Action<string,int,string,DateTime,long,long,WeldaNex.eServiceSignalSeverity> InsertSignalForCustomer;
		
		public Action<CodeBase.LogLevel,string,TableTypes.SMSMTUnsent> StatusForMessage;

		/// <summary>
		/// Serialization errors are caught and turned into a message, so logging a response can
		/// never throw.
		/// </summary>
		protected string SerializeTransmissionResponse(TableTypes.SMSMTUnsent msg,ISMSResponse resp) {
			try {
				return "Message Information: "+JsonConvert.SerializeObject(msg)+"\r\n"+"Response Information: "+JsonConvert.SerializeObject(resp);
			}
			catch(Exception e) {
				return "Failed to convert message and response information to JSON. Error: "+e.Message;
			}
		}

		///<summary>Throws exceptions.</summary>
		public abstract void HandleError(ISMSResponse response,TableTypes.SMSMTUnsent msg,TableTypes.SMSPhone phoneOutbound,out bool doTerminate);

		/// <summary>
		/// The lock is static, so calls are serialized across all SMSSender instances, even though
		/// each one has its own list.
		/// </summary>
		private static object _objSentTimeLock=new object();

		///<summary>Adds the timestamp, so that we can check how many messages we've sent per second.</summary>
		public void AddSent(DateTime timestamp) {
			lock(_objSentTimeLock) {
				_runningSentTimestamps.Add(timestamp);
			}
		}

		///<summary>Gets how many messages have been sent in the past one second window (arbitrary, but this window is based on the way Zipwhip throttles).</summary>
		public int GetSentInLastSecond() {
			lock(_objSentTimeLock) {
				// Timestamps more than one second old are pruned here. This is the only place that
				// pruning happens, so the list grows until this method is called.
				_runningSentTimestamps.RemoveAll(x=>x<DateTime.Now.Subtract(TimeSpan.FromSeconds(1)));
				return _runningSentTimestamps.Count;
			}
		}
	}
}
