namespace WeldaNex {
	///<summary>Flags a blockout type definition carries, as their names in its ItemValue.</summary>
	public enum BlockoutType {
		///<summary>No appointment may be made in the blockout.</summary>
		DoNotSchedule
	}
}
