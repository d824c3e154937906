using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using WeldaNex;
using CodeBase;

namespace BrideZo {
	///<summary>Contains some methods that are used in various places in this library.</summary>
	public class Shared {
		///<summary>Logs the given errorText to the log file, or to the event viewer if that fails. Returns false if there is an issue.</summary>
		public static bool LogError(string errorText) {
			try {
				Logger.WriteLine(errorText,LogLevel.ErrorLog);
				return true;
			}
			catch(Exception ex) {
				// Touching the exception only keeps the variable in use; the error itself is not
				// recorded anywhere.
				ex.GetType();
				try {
					//The EventLog log should not be used by default because if there is an issue writing to the event log (frequently this is caused by
					//permission issues), then the entire application may crash. We have never heard of any customers reviewing the event log for
					//application errors, so we think the event log is a dumping ground that never gets looked at.
					System.Diagnostics.EventLog.WriteEntry("BrideZo",errorText,System.Diagnostics.EventLogEntryType.Error);
					// Reaching here means the log file write threw but the event log write worked,
					// which still counts as logged.
					return true;
				}
				catch(Exception e2) {
					e2.DoNothing();
					return false;//Failed to log to log file.  Failed to log to event viewer.
				}
			}
		}

		///<summary>Searches the urlParams list for a param this key and returns the matching value or null if not found.  The comparison is case-insensitive .</summary>
		public static string ValueForParam(IEnumerable<KeyValuePair<string,string>> urlParams,string paramKey) {
			foreach(KeyValuePair<string,string> param in urlParams) {
				// Both sides are lowercased, so "Start" and "start" match; the first match in
				// enumeration order wins, and a null paramKey throws.
				if(param.Key.ToLower()==paramKey.ToLower()) {
					return param.Value;
				}
			}
			return null;
		}

		///<summary>Searches the urlParams list for a param matching the given key and returns true if it is found.  The comparison is case-insensitive .</summary>
		public static bool IsParamPresent(IEnumerable<KeyValuePair<string,string>> urlParams,string paramKey) {
			return urlParams.Any(x => x.Key.ToLower()==paramKey.ToLower());
		}

		///<summary>Goes through the current request, parses all url params, and returned them as a serializable dictionary object.</summary>
		public static SerializableDictionary<string,string> GetUrlParameters() {
			// With no HTTP request in progress, an empty dictionary is returned instead of
			// throwing.
			if(HttpContext.Current==null) { //in "using" test harness
				return new SerializableDictionary<string,string>();
			}
			NameValueCollection collection=System.Web.HttpUtility.ParseQueryString(HttpContext.Current.Request.Url.Query);
			// ParseQueryString joins repeated keys into one comma-separated value, so each key
			// shows up only once here.
			return collection.Cast<string>().Select(i => new { Key=i,Value=collection[i] }).ToSerializableDictionary(p => p.Key,p => p.Value);
		}

		///<summary>Serializes an object with the given JsonSerializerSettings for use as a FHIR resource.</summary>
		public static string Serialize(object obj,bool useFhirContractResolver=false) {
			return JsonConvert.SerializeObject(obj,getSerializerSettings(useFhirContractResolver));
		}

		///<summary>Deserializes a JSON serialized string of the given type into an object of that type for use as a FHIR resrouce.</summary>
		public static T Deserialize<T>(string jsonSerializedStr,bool useFhirContractResolver=false) {
			return JsonConvert.DeserializeObject<T>(jsonSerializedStr,getSerializerSettings(useFhirContractResolver));
		}

		///<summary>Returns the JsonSerializerSettings for use with serializing/deserializing FHIR resources.</summary>
		private static JsonSerializerSettings getSerializerSettings(bool useFhirContractResolver) {
			JsonSerializerSettings jsonSerializerSettings=new JsonSerializerSettings();
			jsonSerializerSettings.Converters.Add(new FHIRStringEnumConverter());
			// The FHIR contract resolver is applied only on request; otherwise default property
			// naming is used.
			if(useFhirContractResolver) {
				jsonSerializerSettings.ContractResolver=new FHIRContractResolver();
			}
			// Null members are left out of the output and are not written over during reads.
			jsonSerializerSettings.NullValueHandling=NullValueHandling.Ignore;
			// Type names are never written or read, so JSON cannot choose which .NET type gets
			// created.
			jsonSerializerSettings.TypeNameHandling=TypeNameHandling.None;
			return jsonSerializerSettings;
		}

	}
}
