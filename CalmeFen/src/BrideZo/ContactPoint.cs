namespace BrideZo {
	///<summary>A phone number, fax or email address.</summary>
	public class ContactPoint {
		public ContactPointSystem system;
		public string value;
		public ContactPointUse use;
		///<summary>Order of preference, 1 first.</summary>
		public int rank;
		public Period period;
	}

	///<summary>One more value at the start than WeldaNex.ContactPointSystem, which is stored as this value minus one.</summary>
	public enum ContactPointSystem {
		unknown,
		phone,
		fax,
		email,
	}

	///<summary>One more value at the start than WeldaNex.ContactPointUse, which is stored as this value minus one.</summary>
	public enum ContactPointUse {
		temp,
		home,
		work,
		mobile,
	}
}
