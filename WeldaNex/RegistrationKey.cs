using System;

namespace WeldaNex {
	///<summary>A registration key of a customer.</summary>
	[Serializable]
	public class RegistrationKey:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long RegistrationKeyNum;
		///<summary>FK to patient.PatNum, the customer.</summary>
		public long PatNum;
		public string RegKey;
		public string Note;
		public DateTime DateStarted;
		public DateTime DateDisabled;
		public DateTime DateEnded;
		public bool IsForeign;
		public bool UsesServerVersion;
		public bool IsFreeVersion;
		public bool IsOnlyForTesting;
		public int VotesAllotted;
		public bool IsResellerCustomer;
		public bool HasEarlyAccess;
	}

	///<summary>A value of a custom field of a patient.</summary>
	[Serializable]
	public class PatField:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long PatFieldNum;
		public long PatNum;
		public string FieldName;
		public string FieldValue;
	}

	///<summary>Gives a field another name when it is serialized.</summary>
	[AttributeUsage(AttributeTargets.Field,AllowMultiple=false)]
	public class SerializeOverrideAttribute:Attribute {
		public string Name { get; set; }
	}
}
