namespace WeldaNex {
	///<summary>Names of the rows of the program table (its ProgName).</summary>
	public enum ProgramName {
		EHR,
		eRx,
	}
}
