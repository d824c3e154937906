namespace CalmeFen.Nexmo {
	///<summary>An interface to specify a json serializable object.</summary>
	internal interface IJsonSerializable {
		///<summary>Returns a json string representation of this object.</summary>
		string JsonSerialize();
	}
}
