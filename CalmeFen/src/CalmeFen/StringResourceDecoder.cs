namespace CalmeFen {
	///<summary>Stand-in for the missing decoder of the hidden strings that aaShared names by three numbers. It decodes nothing: every string is empty.</summary>
	public class StringResourceDecoder {
		public static string DecodeString(int key,int start,int length) {
			return "";
		}
	}
}
