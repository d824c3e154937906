/*
 * Describe each end of a socket connection for logging and for JSON exchange through
 * Newtonsoft.Json. Members marked JsonIgnore, such as the registration key number, the TimeSpan
 * views, the ack times and AsString, stay out of the JSON. ODSocketAbs fills LastAckTime and
 * NextAckDueTime in its LastAck setter and shows AsString through its LocalSettings and
 * RemoteSettings properties.
 */
using System;
using Newtonsoft.Json;

namespace DrameVex
{
	public class ODSocketSettingsRemote:ODSocketSettingsAbs {
		/// <summary>
		/// The property is ignored and its backing field is private, so the key number is not part
		/// of the JSON by default.
		/// </summary>
		[JsonIgnore]
		public long RegistrationKeyNum { get { return _registrationKeyNum; } set { _registrationKeyNum = value; } }
		/// <summary>
		/// Unencrypted registration key.
		/// This will be passed to sockets running on the local side.
		/// In the node, it will be encrypted when necessary.
		/// </summary>
		public string RegistrationKey;
		public string ProgramVersion;
		public bool IsRegKeyValid;
		long _registrationKeyNum;
		public bool UseDatabase;//deprecated
		[JsonIgnore]
		public TimeSpan KeepAliveAfter { get { return TimeSpan.FromMilliseconds(KeepAliveAfterMS); } }
		public double KeepAliveAfterMS;
		[JsonIgnore]
		public TimeSpan KeepAliveInterval { get { return TimeSpan.FromMilliseconds(KeepAliveIntervalMS); } }
		public double KeepAliveIntervalMS;

		public override string AsString {
			get {
				return 
					"ODSocketRemote Settings...\r\n"+base.AsString
					+"RegistrationKey: "+RegistrationKey+"\r\n"
					+"RegistrationKeyNum: "+RegistrationKeyNum+"\r\n"
					+"UseDatabase: "+UseDatabase+"\r\n"
					+"IsRegKeyValid: "+IsRegKeyValid+"\r\n"
					+"KeepAliveAfter: "+KeepAliveAfter+"\r\n"
					+"KeepAliveInterval: "+KeepAliveInterval+"\r\n"
				;
			}
		}
	}

	public class ODSocketSettingsLocal:ODSocketSettingsAbs {
		public override string AsString { 
			get {
				return 
					"ODSocketLocal Settings...\r\n"
					+base.AsString
				;
			}
		}
	}
	
	public abstract class ODSocketSettingsAbs {
		public string Name;
		public string LocalEndPoint;
		public string RemoteEndPoint;
		public ulong SocketID;
		[JsonIgnore]
		public DateTime LastAckTime;
		[JsonIgnore]
		public DateTime NextAckDueTime;
		[JsonIgnore]
		public virtual string AsString {
			get {
				return 
					"Name: "       +Name+"\r\n"
					+"SocketID: "    +SocketID+"\r\n"
					+"LocalEndPoint: "+LocalEndPoint+"\r\n"
					+"RemoteEndPoint: "+RemoteEndPoint+"\r\n"
					+"LastAckTime: " +LastAckTime   .ToString("MM/dd/yy HH:mm:ss.fff")+"\r\n"
					+"NextAckDueTime: "+NextAckDueTime.ToString("MM/dd/yy HH:mm:ss.fff")+"\r\n"
				;
			}
		}
		public int MaxResponseSendAttempts = 1;
	}
}
