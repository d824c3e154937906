namespace WeldaNex.FileIO {
	///<summary>Where a file copied by FileAtoZ.Copy comes from and goes to.</summary>
	public enum FileAtoZSourceDestination {
		LocalToAtoZ
	}
}
