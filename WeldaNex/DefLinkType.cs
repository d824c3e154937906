namespace WeldaNex {
	///<summary>The kind of row deflink.FKey points to. Stored as its number.</summary>
	public enum DefLinkType {
		Clinic,
		Patient
	}
}
