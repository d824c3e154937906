namespace WeldaNex {
	///<summary>Which processor and which way a credit card came in. Stored as its ordinal.</summary>
	public enum CreditCardSource {
		None,
		XServer,
		XWeb,
		PayConnect,
		PayConnectPortal
	}
}
