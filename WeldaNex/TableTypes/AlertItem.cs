using System;

namespace WeldaNex {
	///<summary>A row of the alertitem table: a notice for the users of the office, optionally with a form to open for the row FKey.</summary>
	[Serializable]
	[CrudTable]
	public class AlertItem:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long AlertItemNum;
		///<summary>0 for the practice or every clinic.</summary>
		public long ClinicNum;
		public string Description;
		public AlertType Type;
		public SeverityType Severity;
		public ActionType Actions;
		public FormType FormToOpen;
		public long FKey;
		public string ItemValue;
	}

	///<summary>What the alert is about. Stored as its number.</summary>
	public enum AlertType {
		Generic,
		ListenerService,
		CallbackRequested,
		TextMessageFailed,
		///<summary>Clinics were added or changed; the eConnector then posts ClinicsChanged with the eServices of each clinic.</summary>
		ClinicsChangedInternal,
		ClinicsChanged,
		///<summary>The Open Dental Service is not running; deleted when it runs again.</summary>
		OpenDentalServiceDown,
		///<summary>One row; ItemValue is the time of the phone tracking server's last heartbeat.</summary>
		PhoneTrackingServerHeartbeat,
		///<summary>An appointment was booked through Web Sched; FKey is its AptNum.</summary>
		NewWebSchedAppt
	}

	///<summary>Stored as its number.</summary>
	public enum SeverityType {
		Normal,
		Low,
		Warning
	}

	///<summary>What the user can do with the alert; stored as the sum of the flags.</summary>
	[Flags]
	public enum ActionType {
		None=0,
		MarkAsRead=1,
		OpenForm=2,
		Delete=4,
		ShowItemValue=8
	}

	///<summary>The form the alert opens. Stored as its number.</summary>
	public enum FormType {
		None,
		FormApptEdit,
		FormPatientEdit,
		FormEServicesSetup,
		///<summary>The main program window.</summary>
		FormOpenDental
	}
}
