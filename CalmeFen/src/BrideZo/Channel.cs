namespace BrideZo {
	///<summary>Where and how the server sends the notifications of a subscription.</summary>
	public class Channel {
		public SubscriptionChannelType type;
		///<summary>The url notifications are posted to.</summary>
		public string endpoint;
		public string payload;
		///<summary>A header added to each notification.</summary>
		public string header;
	}

	///<summary>One more value at the start than WeldaNex.SubscriptionChannelType, which is stored as this value minus one. An underscore is written as a dash.</summary>
	public enum SubscriptionChannelType {
		email,
		rest_hook,
	}

	///<summary>One more value at the start than WeldaNex.SubscriptionStatus, which is stored as this value minus one.</summary>
	public enum SubscriptionStatus {
		error,
		active,
	}
}
