namespace WeldaNex {
	///<summary>What a signal says is out of date (signalod.IType). Stored as its number.</summary>
	public enum InvalidType {
		None,
		EServiceSetup
	}
}
