using Newtonsoft.Json;
using WeldaNex;
using System;
using System.Collections.Generic;
using CalmeFen;
using CalmeFen.TableTypes;

namespace CalmeFen.TableTypes {
	///<summary>Stores the latest status update for each service.</summary>
	[TableTypeWebCore(HasJavaTableType=false,AutoGenCSharpDtoMethods=false,AutoGenJavaDtoMethods=false,AutoGenCSharpDataInterface=true)]
	public class MonitoredService:MonitoredTableBase{
		///<summary>Primary key.</summary>
		[CrudColumn(IsPriKey=true)]
		public long MonitoredServiceNum;
		///<summary>Unique service name. Service name may be changed as long as service name is unique.</summary>
		public string ServiceName;
		///<summary>Enumerator representing the category of monitored service.</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.EnumAsString)]
		public ServiceTypeEnum ServiceType;
		///<summary>The source of how we will check the status of this device.  Mainly used by HMP.</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.EnumAsString)]
		public CheckSourceEnum CheckSource;
		///<summary>UTC time of last ping.</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.DateT)]
		public DateTime LastCheck;
		///<summary>UTC time of last good ping.</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.DateT)]
		public DateTime LastGoodCheck;
		///<summary>This is an optional field. Used if the service monitoring is a web page. Optional. If populated, must be a valid url; it should start with either "http:" or "https:"</summary>
		public string WebPage;
		///<summary>Legacy field that is no longer used. Only kept for backwards compatabilities.</summary>
		[JsonIgnore]
		public string MySQLServer;
		///<summary>Legacy field that is no longer used. Only kept for backwards compatabilities.</summary>
		[JsonIgnore]
		public string MySQLDatabase;
		///<summary>Legacy field that is no longer used. Only kept for backwards compatabilities.</summary>
		[JsonIgnore]
		public string MySQLUser;
		///<summary>Legacy field that is no longer used. Only kept for backwards compatabilities.</summary>
		[JsonIgnore]
		public string MySQLPasswordObf;
		///<summary>Not a db column. True list of URL's to monitor. Should be automatically populated from the customer servers passed into HmPullWebColumnar.</summary>
		[CrudColumn(IsNotDbColumn=true)]
		public List<string> ListUrls;
		///<summary>The primary key if exists. Otherwise, 0.</summary>
		public override long PrimaryKey{
			// Reads 0 for a service that has not been inserted yet.
			get {
				return MonitoredServiceNum;
			}
		}
		///<summary>Returns FKeyTypeHM.Service.</summary>
		public override FKeyTypeHM MonitoredType {
			// Fixed to Service even when CheckSource differs, which keeps service rows apart from
			// device rows that share a CheckSourceEnum.
			get {
				return FKeyTypeHM.Service;
			}
		}
	}
}
