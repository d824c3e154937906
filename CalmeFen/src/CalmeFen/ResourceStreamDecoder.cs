namespace CalmeFen {
	///<summary>Stand-in for a hidden-string decoder (Serializing.SMSPhoneHistory). It decodes nothing: every call gives an empty string, no plain text.</summary>
	internal static class ResourceStreamDecoder {
		internal static string DecodeEmbeddedString(int key,int start,int length) {
			return "";
		}
	}
}
