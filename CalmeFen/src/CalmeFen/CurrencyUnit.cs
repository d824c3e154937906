namespace CalmeFen {
	///<summary>The currency a gateway charges a message in (Nexmo: Euro, Zipwhip: USD).</summary>
	public enum CurrencyUnit {
		Euro,
		USD,
	}
}
