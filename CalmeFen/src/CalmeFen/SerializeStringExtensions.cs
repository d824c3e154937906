namespace CalmeFen {
	///<summary>SerializeStringEscapes called on the text itself, as the generated serializers write it.</summary>
	public static class SerializeStringExtensions {
		public static string EscapeForXml(this string text) {
			return SerializeStringEscapes.EscapeForXml(text);
		}

		public static string ReplaceEscapes(this string text) {
			return SerializeStringEscapes.ReplaceEscapes(text);
		}
	}
}
