namespace CalmeFen {
	///<summary>Stand-in for a hidden-string decoder (SMSMetric). It decodes nothing: every call gives an empty string, no plain text.</summary>
	internal static class StringDecryptor08 {
		internal static string DecryptString(int key,int start,int length) {
			return "";
		}
	}
}
