using System;

namespace WeldaNex {
	///<summary>A row of the securitylog table: an action recorded for the audit trail.</summary>
	[Serializable]
	[CrudTable]
	public class SecurityLog:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long SecurityLogNum;
		public Permissions PermType;
		public long UserNum;
		public DateTime LogDateTime;
		public string LogText;
		public long PatNum;
		public string CompName;
		public LogSources LogSource;
	}

	///<summary>The permission an action falls under. Stored as its number.</summary>
	public enum Permissions {
		None,
		EServicesSetup,
		AppointmentDelete,
		PortalLogOn
	}

	///<summary>The program or service an action came through. Stored as its number.</summary>
	public enum LogSources {
		None,
		PatientPortal
	}
}
