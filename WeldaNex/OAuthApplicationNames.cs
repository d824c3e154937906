namespace WeldaNex {
	///<summary>The applications the OAuth lander signs an office in to. No code here names one yet.</summary>
	public enum OAuthApplicationNames {
	}
}
