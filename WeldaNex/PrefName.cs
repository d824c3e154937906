namespace WeldaNex {
	///<summary>Names of the rows of the preference table.</summary>
	public enum PrefName {
		PracticeTitle,
		///<summary>The EHR stage for providers that name none: 0 stage 1, 1 stage 2, 2 stage 3.</summary>
		ShowFeatureEhrMu,
		///<summary>The version of the program the database is at; the API service runs only at the same version.</summary>
		ProgramVersion,
		///<summary>The key that requests to the API service must carry.</summary>
		ApiServiceMiddleTierKey
	}
}
