namespace WeldaNex {
	///<summary>SerializeStringEscapes called on the text itself, as the generated serializers write it.</summary>
	public static class SerializeStringExtensions {
		public static string ReplaceEscapes(this string text) {
			return SerializeStringEscapes.ReplaceEscapes(text);
		}
	}
}
