namespace WeldaNex {
	///<summary>SerializeStringEscapes.EscapeForXml called on the text itself, as the generated serializers write it.</summary>
	public static class EscapeForXmlExtension {
		public static string EscapeForXml(this string text) {
			return SerializeStringEscapes.EscapeForXml(text);
		}
	}
}
