namespace WeldaNex {
	///<summary>The patient's answer to a Web Sched ASAP message. Stored as its number.</summary>
	public enum AsapRSVPStatus {
		WebSchedPending,
		WebSched,
		ContactedYes,
		Yes,
		Broken,
		Completed,
		WebPreferredNoContact,
		Error
	}
}
