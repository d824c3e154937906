namespace CalmeFen {
	///<summary>The MIME type of a file, from its extension.</summary>
	public class Mime {
		///<summary>The framework's mapping of file extensions; "application/octet-stream" for an unknown one.</summary>
		public static string GetMimeType(string fileName) {
			return System.Web.MimeMapping.GetMimeMapping(fileName);
		}
	}
}
