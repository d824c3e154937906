namespace WeldaNex {
	///<summary>Names of the rows of the preference table.</summary>
	public enum PrefName {
		PracticeTitle,
		///<summary>The EHR stage for providers that name none: 0 stage 1, 1 stage 2, 2 stage 3.</summary>
		ShowFeatureEhrMu
	}
}
