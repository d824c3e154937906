using System;

namespace CalmeFen.TableTypes {
	///<summary></summary>
	public abstract class MonitoredBaseHM {
		///<summary>Primary Key.</summary>
		public long PrimaryKey;
		///<summary>Name of the service monitored.</summary>
		public string Name;
		///<summary></summary>
		public MonitoredStatusEnum Status;
		///<summary></summary>
		public CheckSourceEnum CheckSource;
		///<summary>Holds string of error description if available.</summary>
		public string ErrorDesc;
		///<summary>UTC time of last check when the FKey showed the status as "Good".</summary>
		public DateTime LastGoodCheck;
		///<summary></summary>
		public string TroubleshootingSteps;
		///<summary></summary>
		public string ResponsibleEmployee;
		///<summary></summary>
		public string StatusUpdate;
		///<summary></summary>
		public DateTime StatusUpdateTime;
		///<summary></summary>
		public HeadmasterPriority Priority;
		///<summary>The related FKeyTypeHM.</summary>
		[System.Xml.Serialization.XmlIgnore]
		public abstract FKeyTypeHM MonitoredType { get; }
	}
}
