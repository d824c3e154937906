namespace BrideZo {
	///<summary>An underscore is written as a dash.</summary>
	public enum SlotStatus {
		busy,
		free,
		busy_unavailable,
		busy_tentative,
	}
}
