namespace CalmeFen.Serialization {
	///<summary>The JSON serializer that the eConnector's Program hands to its ListenerManagerThread. Only its constructor is called.</summary>
	public class JsonSerialize {
	}
}
