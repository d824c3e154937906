using System;

namespace WeldaNex {
	///<summary>A row of the providererx table.</summary>
	[Serializable]
	[CrudTable]
	public class ProviderErx:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long ProviderErxNum;
		public long PatNum;
		public string NationalProviderID;
		public bool IsIdentifyProofed;
		public bool IsSentToHq;
		public bool IsEpcs;
		public string UserId;
		public string AccountId;
		public long RegistrationKeyNum;
		public ErxStatus IsEnabled;
		public ErxOption ErxType;
	}

	///<summary>The eRx vendor of a provider. Stored as its ordinal.</summary>
	public enum ErxOption {
		None
	}
}
