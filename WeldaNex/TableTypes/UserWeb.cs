using System;

namespace WeldaNex {
	///<summary>A row of the userweb table: a login to one of the office's web apps, e.g. a patient's to the patient portal.</summary>
	[Serializable]
	[CrudTable]
	public class UserWeb:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long UserWebNum;
		///<summary>The row the login belongs to, by FKeyType: for the patient portal patient.PatNum.</summary>
		public long FKey;
		public UserWebFKeyType FKeyType;
		public string UserName;
		///<summary>The salted hash of the password, as Authentication writes it. Read and set through LoginDetails.</summary>
		public string PasswordHash;
		public string PasswordResetCode;
		public bool RequireUserNameChange;
		public bool RequirePasswordChange;
		public DateTime DateTimeLastLogin;

		public PasswordContainer LoginDetails {
			get {
				return Authentication.DecodePass(PasswordHash);
			}
			set {
				PasswordHash=Authentication.EncodePass(value);
			}
		}

		public UserWeb Copy() {
			return (UserWeb)MemberwiseClone();
		}
	}

	///<summary>What a web login belongs to. Stored as its ordinal.</summary>
	public enum UserWebFKeyType {
		///<summary>A patient's login to the patient portal, keyed by PatNum.</summary>
		PatientPortal,
		///<summary>The same as PatientPortal, the name the login checks use.</summary>
		PatNum=PatientPortal
	}
}
