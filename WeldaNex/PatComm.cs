namespace WeldaNex {
	///<summary>How a patient can be reached by automated messages.</summary>
	public class PatComm {
		public long PatNum;
		public string FName;
		public string Email;
		public string SmsPhone;
		///<summary>The patient has a wireless phone and has not refused texts.</summary>
		public bool IsSmsAnOption;
		///<summary>The patient has an email address.</summary>
		public bool IsEmailAnOption;
	}
}
