using System;
using BrideZo;
using WeldaNex;

namespace CalmeFen {
	///<summary>One FHIR API call as the web app received it, carried to the office's listener in a DtoGetFhirResponse.</summary>
	public class FHIRRequest {
		///<summary>The resource type named in the path, e.g. "Patient".</summary>
		public string FHIRControllerName;
		///<summary>The resource id from the path, or empty.</summary>
		public string ID;
		public string HttpMethod;
		public string ApiKey;
		public string DeveloperName;
		public SerializableDictionary<string,string> UrlQueryParameters;
		public string RequestPayload;
		///<summary>Base url of the service, only set for the CapabilityStatement.</summary>
		public string ServiceUrl;

		///<summary>For serialization.</summary>
		public FHIRRequest() {
		}

		public FHIRRequest(ResourceType fhirControllerName,string id,string httpMethod,string apiKey,string developerName,
			SerializableDictionary<string,string> urlQueryParameters,string requestPayload,string serviceUrl)
		{
			FHIRControllerName=fhirControllerName.ToString();
			ID=id;
			HttpMethod=httpMethod;
			ApiKey=apiKey;
			DeveloperName=developerName;
			UrlQueryParameters=urlQueryParameters;
			RequestPayload=requestPayload;
			ServiceUrl=serviceUrl;
		}
	}
}
