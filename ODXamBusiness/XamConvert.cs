using System;
using Newtonsoft.Json;

namespace ODXamBusiness {
	///<summary>The text form in which the mobile apps and the server pass parameters and results: JSON.</summary>
	public class XamConvert {
		public static string SerializeObject(object obj,Type type) {
			return JsonConvert.SerializeObject(obj,type,null);
		}

		public static object DeserializeObject(string json,Type type) {
			return JsonConvert.DeserializeObject(json,type);
		}

		public static T DeserializeObject<T>(string json) {
			return (T)DeserializeObject(json,typeof(T));
		}
	}
}
