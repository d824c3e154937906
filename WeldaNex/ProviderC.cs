namespace WeldaNex {
	///<summary>Provider values as they are sent to the web.</summary>
	public class ProviderC {
		///<summary>The picture's base64 text; "" when the provider has none loaded.</summary>
		public static string GetWebSchedImageString(string webSchedImageBase64) {
			return webSchedImageBase64??"";
		}
	}
}
