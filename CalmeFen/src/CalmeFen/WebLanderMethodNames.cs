namespace CalmeFen {
	///<summary>Names of each method that is mapped to the web lander url.</summary>
	public enum WebLanderMethodNames {
		///<summary>For EServices signup in practice.  This lander provides functions as well.</summary>
		ValidateVersion,
	}
}
