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
		///<summary>The key of the row the action concerns, 0 for none.</summary>
		public long FKey;
		public LogSources LogSource;
		///<summary>The timestamp of the changed row before the change.</summary>
		public DateTime DateTPrevious;
	}

	///<summary>The permission an action falls under. Stored as its number.</summary>
	public enum Permissions {
		None,
		EServicesSetup,
		AppointmentDelete,
		AppointmentCreate,
		AppointmentEdit,
		AppointmentCompleteEdit,
		ConfirmUpdate,
		PatientCreate,
		ProcComplCreate,
		ProcComplEdit,
		PortalLogOn,
		ConnectionCheck,
		EhrCcdAudit
	}

	///<summary>The program that made a security log entry. Stored as its number.</summary>
	public enum LogSources {
		None,
		FHIR,
		PatientPortal,
		QuareVia,
		MobileWeb,
		WebSched,
		WebSchedNewPatAppt
	}
}
