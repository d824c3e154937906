using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using CodeBase;

namespace CalmeFen.Headmaster {
	public class HeadmasterAPI {
		///<summary>The secret for the API, must be appended to all querystrings as the key named 'ApiSecret'.</summary>
		public static string ApiSecret {
			private get { return _apiSecret; }
			set { _apiSecret = value; }
		}

		///<summary>The API secret only gets set after login for security purposes. It does not persist.</summary>
		public static bool IsApiSecretSet {
			get { return !string.IsNullOrEmpty(ApiSecret); }
		}

		///<summary>HTTPS root of the Headmaster Server (HMS), which is an online API.</summary>
		private static string APIRoot=System.Configuration.ConfigurationManager.AppSettings["HeadmasterApiRoot"]??"http://127.0.0.1/HeadmasterService/";
		private static string _apiSecret;

		public HeadmasterAPI() { }

		public static T SendRequest<T>(ApiEndpoint endpoint,HttpMethod httpMethod,string body,T responseType,string id="",string queryString="") {
			using(WebClient webClient=new WebClient()) {
				webClient.Headers[HttpRequestHeader.ContentType]="application/json;charset=utf-8";
				webClient.Encoding=Encoding.UTF8;
				//The API server's own certificate is accepted even without a trusted chain.
				ServicePointManager.ServerCertificateValidationCallback=(RemoteCertificateValidationCallback)((sender,certificate,chain,sslPolicyErrors) => {
					if(sslPolicyErrors==SslPolicyErrors.None) {
						return true;
					}
					HttpWebRequest request=sender as HttpWebRequest;
					return request!=null && request.RequestUri.Host==new Uri(APIRoot).Host;
				});
				try {
					string jsonResData;
					if(httpMethod==HttpMethod.Post) {
						jsonResData=webClient.UploadString(buildURL(endpoint,queryString:queryString),"POST",body);
					}
					else if(httpMethod==HttpMethod.Put) {
						jsonResData=webClient.UploadString(buildURL(endpoint,id,queryString),"PUT",body);
					}
					else if(httpMethod==HttpMethod.Delete) {//a .net webclient doesn't do a delete unless we can make it include a 'body'
						jsonResData=webClient.UploadString(buildURL(endpoint,id,queryString),"DELETE","");
					}
					else {
						jsonResData=webClient.DownloadString(buildURL(endpoint,id,queryString));
					}
					if(typeof(T)==typeof(string)) {
						return (T)Convert.ChangeType(jsonResData,typeof(T));
					}
					return JsonConvert.DeserializeAnonymousType(jsonResData,responseType);
				}
				catch(WebException ex) {
					string jsonResData="";
					using(StreamReader readStream=new StreamReader(((HttpWebResponse)ex.Response).GetResponseStream())) {
						jsonResData=readStream.ReadToEnd();
					}
					Exception exThrow = null;
					ODException.SwallowAnyException(() => {
						var anonType=new { Message="",ExceptionMessage="",StackTrace="" };
						anonType=JsonConvert.DeserializeAnonymousType(jsonResData,anonType);
						Logger.WriteLine(anonType.Message+"\r\n"+anonType.ExceptionMessage+"\r\n"+anonType.StackTrace,"HeadmasterAPI");
						exThrow=new Exception(anonType.ExceptionMessage);
					});
					if(exThrow==null && !string.IsNullOrEmpty(jsonResData)) { //Failed to parse (not JSON formatted probably)
						Logger.WriteLine("Web error: "+jsonResData,"HeadmasterAPI");
					}
					if(((HttpWebResponse)ex.Response).StatusCode==HttpStatusCode.Unauthorized
						&& jsonResData.ToLower().Trim(new[] { '"' })=="authentication failed")
					{
						exThrow=new Exception(jsonResData);
					}
					throw exThrow??ex;
				}
				catch(Exception ex) {
					Logger.WriteLine(ex.Message+"\r\n"+ex.StackTrace,"HeadmasterAPI");
					throw;//original exception
				}
			}//end using webClient
		}

		private static string buildURL(ApiEndpoint endpoint,string id="",string queryString="") {
			UriBuilder uri=new UriBuilder(APIRoot);
			uri.Path+=endpoint.ToString().Replace("_","/").ToLower();
			//Pass in a primary key as DELETE, GET, and PUT all require one, and POST will never use it.
			uri.Path+=string.IsNullOrWhiteSpace(id)?"":"/"+id;
			//Querystring
			uri.Query="ApiSecret="+ApiSecret+
					  (!string.IsNullOrEmpty(queryString)?"&"+queryString:"");
			return uri.ToString();
		}
	}
}
