using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using DrameVex;
using WeldaNex;
using DataConnectionBase;

namespace CalmeFen {
	///<summary>Used to only log request that we are interested in logging.</summary>
	[Serializable()]
	public class TrafficLog {
		///<summary>Primary key.</summary>
		[CrudColumn(IsPriKey=true)]
		public long TrafficLogNum;
		///<summary>The date and time of when this row was last updated or when the row was created.  Automatically generated.</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.DateT)]
		public DateTime DateTStamp;
		///<summary>Time (in milliseconds) taken to respond to the connection attempt.</summary>
		public int TransmissionDurationMS;
		///<summary>IP address (in string form, e.g. 127.0.0.1) of the machine that sent the request.</summary>
		public string IpClient;
		///<summary>IP address (in string form, e.g. 127.0.0.1) of the machine that received the client's request. This is the machine that sent the response back to the client.</summary>
		public string IpListener;
		///<summary>Port number of portal listener, e.g. 30429.</summary>
		public int PortListener;
		///<summary>The length (in bytes) of the request sent by the client.</summary>
		public int DtoInLength;
		///<summary>The length (in bytes) of the response sent by the listener.</summary>
		public int DtoOutLength;
		///<summary>Number of milliseconds to wait for an incoming connection attempt before going unresponsive.</summary>
		public int ConnectionRequestTimeoutMS;
		///<summary>Number of milliseconds to wait for data sent during the transmission to arrive completely before reporting a timeout error.</summary>
		public int SocketTimeoutMS;
		///<summary>Client-side TMEOUT property. Specifies the maximum transmission duration (in milliseconds) for their request for data transmission.</summary>
		public int TransmissionTimeoutMS;
		///<summary>Specifies whether or not encryption is being used.</summary>
		public bool UseEncryption;
		///<summary>Specifies whether or not GZIP compression is being used.</summary>
		public bool UseCompression;
		///<summary>Whether the listener should echo back what it receives in the request.</summary>
		public bool DoEcho;
		///<summary>Version of the Dict.dll that is being used.</summary>
		public string PortalVersion;
		///<summary>The patient's primary key in the database. Do not include guarantors or other family members.</summary>
		public int PatNum;
		///<summary>RegistrationKey is identified by this key in the registrationkey table in the database.</summary>
		public int RegistrationKeyNum;
		///<summary>The subapplication being used; helps to specify what front-end application is requesting data.</summary>
		public string SubApplication;

		///<summary>Returns a copy of this trafficlog.</summary>
		public TrafficLog Clone() {
			// The copy is shallow, but every field is a value type or an immutable string, so
			// changing the copy never affects the original.
			return (TrafficLog)this.MemberwiseClone();
		}
	}
}
