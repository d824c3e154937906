namespace CalmeFen {
	///<summary>Asks for a yes or no, e.g. LogWeb.SetTrafficLogLevelLocal asks whether to log traffic.</summary>
	public delegate bool GetBool();
}
