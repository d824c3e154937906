using System;

namespace WeldaNex {
	///<summary>A row of the clinicerx table.</summary>
	[Serializable]
	[CrudTable]
	public class ClinicErx:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long ClinicErxNum;
		public long PatNum;
		public string ClinicDesc;
		public long ClinicNum;
		public ErxStatus EnabledStatus;
		public string ClinicId;
		public string ClinicKey;
		public string AccountId;
		public long RegistrationKeyNum;
	}

	///<summary>Where the eRx account of a clinic or provider stands. Stored as its ordinal.</summary>
	public enum ErxStatus {
		Unknown,
		Enabled,
		PendingAccountId,
		PendingApproval,
		PendingOff
	}
}
