namespace CalmeFen.Nexmo {
	///<summary>An interface to specify a json deserializable object.</summary>
	internal interface IJsonDeserializable {
		/// <summary>
		/// Fills this instance from the given json string rather than returning a new object.
		/// </summary>
		void JsonDeserialize(string json);
	}
}
