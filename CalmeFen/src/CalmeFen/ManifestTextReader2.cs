namespace CalmeFen {
	///<summary>Stand-in for a reader of hidden strings (the argument MonitoredServiceHMs sends with a service status) that is not part of this code. It decodes nothing and gives no plain text.</summary>
	internal static class ManifestTextReader2 {
		internal static string ReadManifestText(int key,int start,int length) {
			return "";
		}
	}
}
