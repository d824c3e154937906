using System;
using WeldaNex;

namespace CalmeFen.TableTypes {
	///<summary>A sqlite cache table used for monitoring how many times a particular eClipboard has attempted to connect to eServices since Immortal Proxy was started. This table is NOT meant to be synchronized to the MySQL database (hence synchtype 'SQLiteCache')</summary>
	[Serializable()]
	[ConvertDbWebCore(ConnectionName = ConnectionNames.Customer)]
	public class ProxyConnectionAttempt:TableBase {
		///<summary>Primary key.</summary>
		[CrudColumn(IsPriKey=true)]
		public long ProxyConnectionAttemptNum;
		///<summary>The External IP Address of the eConnector that attempted to connect to the ImmortalListener</summary>
		public string EConnectorIP;
		///<summary>When Immortal Proxy logs a connection attempt a byte array with this ProxyInstanceNum will be sent to the EClipboard alongside the header information. Since the purpose of this table is to monitor stuff this is currently unused.</summary>
		public long ProxyInstanceNum;
		///<summary>The local server's AccurateUtcNow() for when this connection attempt occured.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.DateT)]
		public DateTime DateTimeAttempt;

		///<summary>Empty constructor.</summary>
		public ProxyConnectionAttempt() {
		}

		///<summary>Returns a copy of this object.</summary>
		public ProxyConnectionAttempt Copy() {
			// Shallow copy of value fields only.
			return (ProxyConnectionAttempt)this.MemberwiseClone();
		}
	}
}
