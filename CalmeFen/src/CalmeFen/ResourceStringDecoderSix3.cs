namespace CalmeFen {
	///<summary>Stand-in for a decoder of hidden strings (the cache file names of MonitoredServiceHMs) that is not part of this code. It decodes nothing and gives no plain text.</summary>
	internal static class ResourceStringDecoderSix3 {
		internal static string DecodeResourceString(int key,int start,int length) {
			return "";
		}
	}
}
