using System.IO;
using System.Linq;

namespace CodeBase {
	public static class ODFileUtils {
		///<summary>Joins the parts with the separator of this system. Empty parts are skipped, both slash kinds are treated as separators, and only the first part may be rooted.</summary>
		public static string CombinePaths(params string[] paths) {
			char sep=Path.DirectorySeparatorChar;
			string[] arrayParts=paths.Where(x => !string.IsNullOrEmpty(x)).Select(x => x.Replace('\\',sep).Replace('/',sep)).ToArray();
			if(arrayParts.Length==0) {
				return "";
			}
			string retVal=arrayParts[0];
			foreach(string part in arrayParts.Skip(1).Select(x => x.Trim(sep)).Where(x => x!="")) {
				retVal=retVal.TrimEnd(sep)+sep+part;
			}
			return retVal;
		}
	}
}
