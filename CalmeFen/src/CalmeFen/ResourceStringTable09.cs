namespace CalmeFen {
	///<summary>Stand-in for the hidden-string decoder the generated Crud files call. It decodes nothing: every call gives an empty string, no plain text.</summary>
	public static class ResourceStringTable09 {
		public static string DecodeString09(int key,int start,int length) {
			return "";
		}
	}
}
