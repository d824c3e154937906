using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Newtonsoft.Json;
using WeldaNex;

namespace ODApi {
	///<summary>Turns HTTP requests into ApiRequests and answers them from the office database.</summary>
	public class ApiMain {
		///<summary>Reads the path /resource or /resource/id, the method and the key (the Authorization header). Throws when the path is neither.</summary>
		public static ApiRequest ConvertHttpListenerRequest(HttpListenerRequest request) {
			string[] arraySegments=request.Url.AbsolutePath.Split(new[] { '/' },StringSplitOptions.RemoveEmptyEntries);
			if(arraySegments.Length<1 || arraySegments.Length>2) {
				throw new ApplicationException("The path must be /resource or /resource/id: "+request.Url.AbsolutePath);
			}
			long id=0;
			if(arraySegments.Length==2 && (!long.TryParse(arraySegments[1],out id) || id<1)) {
				throw new ApplicationException("The id must be a positive number: "+arraySegments[1]);
			}
			return new ApiRequest {
				Method=request.HttpMethod,
				Resource=arraySegments[0].ToLower(),
				Id=id,
				ApiKey=request.Headers["Authorization"]??""
			};
		}

		///<summary>Checks the request's key against middleTierKey and answers it. A null request is one that could not be parsed.</summary>
		public static ApiReturnResult PassRequestToODApi(ApiRequest apiRequest,string middleTierKey) {
			if(apiRequest==null) {
				return new ApiReturnResult(ReturnStatusCode.BadRequest,"The request could not be parsed.","","");
			}
			if(string.IsNullOrEmpty(middleTierKey) || apiRequest.ApiKey!=middleTierKey) {
				return new ApiReturnResult(ReturnStatusCode.Unauthorized,"Invalid API key.","","");
			}
			if(apiRequest.Method!="GET") {
				return new ApiReturnResult(ReturnStatusCode.MethodNotAllowed,"Only GET is supported.","","");
			}
			if(apiRequest.Resource!="providers") {
				return new ApiReturnResult(ReturnStatusCode.NotFound,"Unknown resource: "+apiRequest.Resource,"","");
			}
			List<Provider> listProviders=Providers.GetDeepCopy(false);
			if(apiRequest.Id==0) {
				return new ApiReturnResult(ReturnStatusCode.OK,"",JsonConvert.SerializeObject(listProviders),"Provider");
			}
			Provider provider=listProviders.FirstOrDefault(x => x.ProvNum==apiRequest.Id);
			if(provider==null) {
				return new ApiReturnResult(ReturnStatusCode.NotFound,"No provider with ProvNum "+apiRequest.Id+".","","");
			}
			return new ApiReturnResult(ReturnStatusCode.OK,"",JsonConvert.SerializeObject(provider),"Provider");
		}
	}

	///<summary>A request to the API: GET of a resource, one by Id or all when Id is 0.</summary>
	public class ApiRequest {
		public string Method;
		///<summary>Lower case, e.g. "providers".</summary>
		public string Resource;
		public long Id;
		public string ApiKey;
	}

	///<summary>The answer to a request. Values are the HTTP status codes.</summary>
	public enum ReturnStatusCode {
		OK=200,
		BadRequest=400,
		Unauthorized=401,
		NotFound=404,
		MethodNotAllowed=405,
		ServerError=500
	}

	///<summary>The status and the JSON body of an answer.</summary>
	public class ApiReturnResult {
		public ReturnStatusCode StatusCode;
		public string Message;
		public string ResourceType;
		///<summary>The resource as JSON; for an answer without one, {"Message":...}.</summary>
		public string ResourceSerialized;

		public ApiReturnResult(ReturnStatusCode statusCode,string message,string resourceSerialized,string resourceType) {
			StatusCode=statusCode;
			Message=message;
			ResourceType=resourceType;
			ResourceSerialized=(string.IsNullOrEmpty(resourceSerialized) ? JsonConvert.SerializeObject(new { Message=message }) : resourceSerialized);
		}

		public HttpStatusCode GetHttpStatusCode() {
			return (HttpStatusCode)(int)StatusCode;
		}
	}
}
