namespace WeldaNex {
	///<summary>The ring group of an HQ phone extension (phone.RingGroups, stored as its name or number): inbound=0, billing=1.</summary>
	public enum AsteriskQueues {
		inbound,
		billing,
	}
}
