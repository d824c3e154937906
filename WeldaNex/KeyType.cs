namespace WeldaNex {
	///<summary>What signalod.FKey of an Extension signal names (signalod.FKeyType, stored as its name).</summary>
	public enum KeyType {
		Undefined,
		Extension,
		ConfRoom,
	}
}
