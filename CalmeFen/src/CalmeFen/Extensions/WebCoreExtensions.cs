using System;
using System.Web;

namespace CalmeFen.Extensions {
	public static class WebCoreExtensions {

		public static T ToEnumFromOrdinal<T>(this int value) {
			string[] arrayNames = Enum.GetNames(typeof(T));
			return (T)Enum.Parse(typeof(T), arrayNames[value], true);
		}

		//Certain picklists have 'none' or '0' as the first item, so the ordinals do not match the enum values.
		public static int ToOrdinalFromEnum<T>(this T value)
					where T : struct {
			return Array.IndexOf(Enum.GetNames(typeof(T)), value.ToString());
		}
	}
}
