using System;

namespace WeldaNex {
	///<summary>A row of the mobileappdevice table: a device that asked to use the office's mobile app, and whether the office allows it.</summary>
	[Serializable]
	[CrudTable]
	public class MobileAppDevice {
		[CrudColumn(IsPriKey=true)]
		public long MobileAppDeviceNum;
		public long ClinicNum;
		public string DeviceName;
		public string UniqueID;
		public bool IsAllowed;
		public DateTime LastAttempt;
		public DateTime LastLogin;
	}
}
