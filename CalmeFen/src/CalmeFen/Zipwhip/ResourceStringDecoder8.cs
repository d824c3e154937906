namespace CalmeFen.Zipwhip {
	///<summary>Stand-in for a hidden-string decoder the Zipwhip classes call. It decodes nothing: every call gives an empty string, no plain text.</summary>
	internal static class ResourceStringDecoder8 {
		internal static string DecodeResourceString(int key,int start,int length) {
			return "";
		}
	}
}
