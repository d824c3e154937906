namespace CalmeFen {
	///<summary>ISO 3166-1 alpha-2 country codes; the name is the code (countryCode.ToString() is stored and sent to the SMS vendor).</summary>
	public enum ISO31661 {
		Invalid,
		CA,
		US,
	}
}
