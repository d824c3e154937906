using System;
using CodeBase;
using WeldaNex;

namespace CalmeFen.TableTypes {
	///<summary>A sqlite cache table used for the Immortal Proxy service monitoring feature. The Master Headmaster will query the local Immortal Proxy service to see the status of immortal proxy, then relay that information to this table. This table is NOT meant to be synchronized to the MySQL database (hence synchtype 'SQLiteCache')</summary>
	[Serializable()]
	[ConvertDbWebCore(ConnectionName = ConnectionNames.Customer)]
	public class ProxyInstance:TableBase {
		///<summary>Primary key.</summary>
		[CrudColumn(IsPriKey=true)]
		public long ProxyInstanceNum;
		///<summary>The name of the server hosting the instance of Immortal Proxy</summary>
		public string MachineName;
		///<summary>Users can pause the service at their own discretion</summary>
		public bool IsActive;
		///<summary>The IPV4 ip address of the immortal listener, typically 0.0.0.0 to signify listening to all IPs</summary>
		public string IPImmortalListener;
		///<summary>The IPV4 ip address of the response listener.</summary>
		public string IPResponseListener;
		///<summary>The ip address immortal proxy is listening on for incoming eConnectors</summary>
		public string IPRequestListener;
		///<summary>The port immortal proxy is listening on for the ImmortalListener</summary>
		public int PortImmortalListener;
		///<summary>The port immortal proxy is listening on for the ResponseListener</summary>
		public int PortResponseListener;
		///<summary>The port immortal proxy is listening on for the RequestListener</summary>
		public int PortRequestListener;
		///<summary>The MS to wait on the socket for Read after Accept and Write</summary>
		public int SocketTimeoutMS;
		///<summary>The MS to wait for Accept and Read to finish in the Dispatcher</summary>
		public int TransmissionTimeoutMS;
		///<summary>The amount of MS before a Receipt Acknowledgement is sent back to the EClipboard informing it that its request is still being sent</summary>
		public int AckFrequencyMS;
		///<summary>The MS before a continuous KeepAlive message is sent back to the EClipboard waiting for a payload</summary>
		public int KeepAliveFrequencyMS;
		///<summary>The time eConnector will wait between preliminary requests to WebCommListener in MS.</summary>
		public int InitRequestThrottleMS;
		///<summary>The time since last heart beat was sent from Immortal Proxy to the database. If time since the last heartbeat is greater than 2 minutes, then the instance is considered down.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.DateT)]
		public DateTime DateTimeHeartbeat;
		///<summary>The windows service name for the running copy of Immortal Proxy running on this Database Client.</summary>
		public string ServiceName;
		///<summary>The directory that the service is running at.</summary>
		public string ServiceDirectory;

		///<summary>Empty constructor.</summary>
		public ProxyInstance() {
		}

		///<summary>Indicates if the last heartbeat for this Immortal Proxy service was within the last 2 minutes.</summary>
		[System.Xml.Serialization.XmlIgnore]
		public bool IsRunning {
			get {
				// This compares against local DateTime.Now; if DateTimeHeartbeat is stored as UTC,
				// the time zone offset shifts the 2-minute window. A heartbeat stamped in the
				// future gives a negative span, which still counts as running.
				return ((TimeSpan)(DateTime.Now.Subtract(DateTimeHeartbeat))).TotalMinutes < 2;
			}
		}

		///<summary>Indicates if this Immortal Proxy instance needs to be alterted to the server admins.</summary>
		[System.Xml.Serialization.XmlIgnore]
		public bool IsCritical {
			get {
				// A paused instance is never critical, even when its heartbeat has stopped.
				return IsActive && !IsRunning;
			}
		}

		///<summary>Returns translateable string indicating the current critical state of this Immortal Proxy instance</summary>
		[System.Xml.Serialization.XmlIgnore]
		public string CriticalState {
			get {
				// The paused check comes first, so a paused instance that is also down reports
				// "Paused By User".
				if(!IsActive) {
					return "Paused By User";
				}
				else if(!IsRunning) {
					return "Not Currently Running";
				}
				return "OK";
			}
		}

		///<summary>Returns a copy of this object.</summary>
		public ProxyInstance Copy() {
			// Shallow copy; all fields are values or strings.
			return (ProxyInstance)this.MemberwiseClone();
		}
	}
}
