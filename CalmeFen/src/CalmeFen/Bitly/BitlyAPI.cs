using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using WeldaNex;
using CodeBase;

namespace CalmeFen.Bitly {
	public class BitlyAPI {

		private static String API_ENDPOINT = (System.Configuration.ConfigurationManager.AppSettings["BitlyApiUrl"]??"http://127.0.0.1").TrimEnd('/')+"/v4";

		private static String _groupGuid;
		private static String _accessToken_String;
		private static string _accessToken {
			get {
				if(!String.IsNullOrEmpty(_accessToken_String)) {
					return _accessToken_String;
				}
				if(!DentalCodes.SecureDentalCodes.Decrypt("ENCRYPTED_BITLY_ACCESS_TOKEN", out _accessToken_String)){
					throw new ApplicationException("Could not decrypt Bitly token.");
				}
				return _accessToken_String;
			}
		}

		static BitlyAPI() {
			_groupGuid = "YOUR_BITLY_GROUP_GUID";
			_accessToken_String = "";//will get filled on first access.
			return;
		}

		///<summary>Takes a long URL and returns the shortened version of it.</summary>
		public static String ShortenUrl(String longUrl) {
			JsonInput jsonInput = new JsonInput() {
			  group_guid = _groupGuid,
			  long_url = longUrl
			};
			String inputJson = JsonConvert.SerializeObject(jsonInput);
			String responseJson = performWebRequest("/shorten",inputJson);
			JsonOutput jsonOutput = JsonConvert.DeserializeObject<JsonOutput>(responseJson);
			return jsonOutput.link;
		}

		private static String performWebRequest(String endPointRoute, String inputJson) {
			String responseJson;
			using(WebClient wc = new WebClient()) {
				wc.Headers[HttpRequestHeader.Host] = "api-ssl.bitly.com";
				wc.Headers[HttpRequestHeader.Authorization] = "Bearer " + _accessToken;
				wc.Headers[HttpRequestHeader.ContentType] = "application/json";
				wc.Encoding = Encoding.UTF8;
				try {
					responseJson = wc.UploadString(API_ENDPOINT + endPointRoute, "POST", inputJson);
				}
				catch(Exception ex) {
					Logger.WriteLine(ex.Message + " Stack Trace: " + ex.StackTrace, "BitlyAPI");
					throw;
				}
			}
			return responseJson;
		}

		//If your request body is json then you can still use a c# an object serializer.
		public class JsonInput {
			private String _group_guid;
			private String _long_url;

			public String group_guid {
				get { return _group_guid; }
				set { _group_guid = value; }
			}

			public String long_url {
				get { return _long_url; }
				set { _long_url = value; }
			}
		}

		//If you parse into an object then you need to either have the attribute names equal the json keys or use [DataContract(Name = "blah")] properties.
		public class JsonOutput {
			public String link { get; set; }
			public String long_url { get; set; }
		}

	}
}
