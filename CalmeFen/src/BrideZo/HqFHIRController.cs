using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Web;
using System.Web.Http;
using System.Xml;
using CodeBase;
using DataConnectionBase;
using WeldaNex;
using BrideZo;
using CalmeFen;
using WeldaNex.Crud;
using System.IO;

namespace BrideZo
{
	/// <summary>
	/// Web API controller for every FHIR resource route: validates the request, checks the API
	/// key's permission, forwards the request as a DTO and turns the returned result into an HTTP
	/// response.
	/// </summary>
	public class HqFHIRController:ApiController
	{
		/// <summary>
		/// Guards _controllerDict, which is static and shared by all requests; Dictionary is not
		/// safe for concurrent writes.
		/// </summary>
		private static object _lockAPICommon;
		private static Dictionary<ResourceType, FHIRController> _controllerDict;
		protected LogWriter _log;

		/// <summary>
		/// The lock object and controller cache live for the whole app domain, so cached
		/// controllers are reused across requests.
		/// </summary>
		static HqFHIRController()
		{
			_lockAPICommon = new object();
			_controllerDict = new Dictionary<ResourceType, FHIRController>();
		}

		///<summary>Returns the service URL without the app relative path, e.g. "http://localhost:54902"</summary>
		protected virtual string _serviceUrl
		{
			get
			{
				// Substring(2) assumes the path starts with "~/"; a shorter path would throw.
				string appRelativePath=HttpContext.Current.Request.AppRelativeCurrentExecutionFilePath.Substring(2).ToLower();//Remove "~/" from the string.
				if(String.IsNullOrEmpty(appRelativePath))
				{//No relative path, so the whole url is the service url.
					return HttpContext.Current.Request.Url.AbsoluteUri.ToLower().TrimEnd('/');
				}
				return HttpContext.Current.Request.Url.AbsoluteUri.ToLower().SubstringBefore("/"+appRelativePath);
			}
		}

		#region Proxy
		[HttpGet]
		[HttpPost]
		[HttpPut]
		[HttpDelete]
		public IHttpActionResult Proxy()
		{
			try
			{
				// Read once here so an unsupported method is rejected before any key lookup or
				// logging setup.
				string method=GetHttpMethod();
				switch(method)
				{
					case "DELETE":
					case "GET":
					case "POST":
					case "PUT":
						break;
					default:
						throw FHIRController.GetMethodNotAllowedException();//405 if the method is not one of these four.
				}
				// A true flag marks a result that came back from the forward path, so its
				// exception text is logged as coming from the eConnector.
				FHIRReturnResult returnResult = HandleRequest();
				return HandleFHIRReturnResult(returnResult, true);
			}
			catch(FHIRException ex)
			{
				// _log can still be null here if the failure came before CheckForVerboseLogging
				// completed.
				return HandleFHIRReturnResult(FHIRReturnResult.HandleFHIRException(ex),false);
			}
			catch(Exception ex)
			{
				return HandleFHIRReturnResult(FHIRReturnResult.HandleException(ex, false),false);
			}
		}
		#endregion

		protected FHIRReturnResult HandleRequest()
		{
			// Must run first: it creates _log, which every later step writes to.
			CheckForVerboseLogging();

			CheckHttps();
			CheckAcceptHeader();
			//Passes the app relative path into an array of strings
			string[] pathArray = GetPathArray();
			// pathArray[0] is always present because GetPathArray only allows one or two segments.
			ResourceType controllerName = FHIRController.GetControllerName(pathArray[0]);
			string apiKeyFromHeader = GetAPIKeyFromHeaders();//never null
			// Metadata with no key is answered locally and never reaches the key check or the
			// practice's server.
			if(controllerName==ResourceType.CapabilityStatement && string.IsNullOrEmpty(apiKeyFromHeader)) {
				return HandleMetadataRequest(pathArray);
			}
			//Check Permissions and get APIKey based on the permission for the incomming End-point
			APIKey apiKey = CheckAPIPermission(controllerName, apiKeyFromHeader);
			//Set up the Logger to the correct RegKey folder
			string controllerNameAndApiKey = (apiKey==null ?  "\\NoApiKey" : SOut.Long(apiKey.RegKeyNum));
			// BaseDirectory is appended per request; _log is recreated per request by
			// CheckForVerboseLogging, so this does not build up.
			_log.BaseDirectory=ODFileUtils.CombinePaths(_log.BaseDirectory,controllerNameAndApiKey);
			// This line dereferences apiKey, so a null key causes a failure here, and CheckAPIKey
			// must throw for a null key before this point.
			_log.WriteLine("APIKey retrieved for request: "+apiKey.RegKey+" "+apiKey.RegKeyNum+"\r\n"+
				" APIKey's IPAddress: "+apiKey.IPAddress+" ListenerService port number: "+apiKey.ListenerPort,LogLevel.Verbose,"\\Connection");
			//Validates the path against the controller and the http method.
			ProcessNormalRequest(pathArray, controllerName);
			
			//Uses key header value, controller name, and HTTP Method to call the correct controller
			string dto = CalmeFen.Remoting.Meth.GetFhirResponse(controllerName, (pathArray.Length<2 ? "" : pathArray[1]),
				GetHttpMethod(), apiKey.Key, apiKey.DeveloperName,
				GetUrlParametersForRequest(controllerName, apiKey),
				GetRequestPayload(),
				(controllerName==ResourceType.CapabilityStatement
						? _serviceUrl //empty string for all controllers other than the metadata controller
						: "")).Serialize();
			// At Verbose level the full DTO, including the API key, is written to the log.
			_log.WriteLine("DTO message Serialized to be Encrypted "+dto, LogLevel.Verbose,"\\Connection");
			//Decrypt, process, and encrypt the message to send back.
			XmlDocument dtoResponse = ProcessDtoFhirRequest(dto,apiKey);
			_log.WriteLine("DTO message received and recieved:",LogLevel.Verbose, "\\Connection");
			_log.WriteLine("Request result: "+dtoResponse.OuterXml,LogLevel.Verbose,"\\Connection");
			// InnerText holds the JSON with escapes applied, which must be undone before
			// deserializing.
			string jsonToParse = CalmeFen.SerializeStringEscapes.ReplaceEscapes(dtoResponse.InnerText);
			_log.WriteLine("Json to parse "+jsonToParse,LogLevel.Verbose, "\\Connection");
			//Parse the decrypted message into the strongly typed FHIRReturnResult.
			FHIRReturnResult returnResult;
			try
			{
				// Any parse failure is replaced by an exception carrying the raw JSON, and the
				// original is logged only at Verbose.
				returnResult = Shared.Deserialize<FHIRReturnResult>(jsonToParse,false);
			}
			catch(Exception ex)
			{
				_log.WriteLine(MiscUtils.GetExceptionText(ex),LogLevel.Verbose,"\\Connection"); 
				throw new Exception("Proccessed json: "+jsonToParse);
			}
			_log.WriteLine("End Request: \r\n", LogLevel.Verbose, "\\Connection");
			//return the strongly typed FHIRReturnResult
			return returnResult;
		}

		#region Normal Request - Validations, Parsing path array, getting the request body, getting APIKeys and checking permissions
		///<summary>Must be https except when debugging.</summary>
		protected virtual void CheckHttps()
		{
			// Prefix test on the whole URL, so both "https:" and any scheme starting with "https"
			// pass; debug builds skip the check.
			if(!ODBuild.IsDebug() && !HttpContext.Current.Request.Url.ToString().ToLower().StartsWith("https")) {
				throw new FHIRException(LinkedTextLoader.DecodeLinkedText(709304248,484054803,225888069), IssueSeverity.fatal, IssueType.security, HttpStatusCode.Forbidden);
			}
		}

		///<summary>If an 'Accept' header is present, it must start with "application/json+fhir", or will throw exception with 415 error code.</summary>
		protected virtual void CheckAcceptHeader()
		{
			string[] acceptHeaderArray=HttpContext.Current.Request.Headers.GetValues("Accept");//can be no values.
			// Missing Accept header is allowed; only a present, mismatching first value is
			// rejected.
			if(acceptHeaderArray==null || acceptHeaderArray.Length==0){
				return;
			}
			string acceptHeader=acceptHeaderArray.FirstOrDefault();
			// Only the first header value is checked and the comparison is case sensitive.
			if(String.IsNullOrEmpty(acceptHeader) || !acceptHeader.StartsWith("application/json+fhir")){
				throw new FHIRException(LinkedTextLoader.DecodeLinkedText(796274507,484054949,225888083),
					IssueSeverity.fatal, IssueType.not_supported, HttpStatusCode.UnsupportedMediaType);//415
			}
		}

		///<summary>Determines the log writer settings for an API server. Log logic is contingent upon the "Verbose" key in Http Header.
		///If the Http header "Verbose" is filled with "HQ", this will instantiate a LogWriter at LogLevel 2.
		///If the Http header "Verbose" is filled with "eConnector", this will instantiate a LogWriter at LogLevel 1.
		///Else, create a logWriter at LogLevel 0.</summary>
		protected virtual void CheckForVerboseLogging()
		{
			LogLevel logLevel = LogLevel.None;
			// GetValues returns null when the header is absent; the null-conditional keeps that
			// null so IsNullOrEmpty covers both cases.
			List<string> loggerHeaders = HttpContext.Current.Request.Headers.GetValues("Verbose")?.ToList();
			if(!loggerHeaders.IsNullOrEmpty()) {
				//These are the only values that tell us what to log to
				switch(loggerHeaders.FirstOrDefault().ToLower()) {
					case "hq":
						logLevel = LogLevel.Verbose;//Log everything that comes into and out of the system
						break;
					case "econnector":
						logLevel = LogLevel.Info; //Only log the strict minimum
						break;
				}
			}
			//This will tell our log writer what level of detail was specified in the Header.
			_log = new LogWriter(logLevel, "Connection");
		}

		///<summary>Returns the request's HTTP method in upper case.</summary>
		protected virtual string GetHttpMethod()
		{
			// Upper-cased so callers can compare against "GET", "POST" and so on regardless of
			// client casing.
			return HttpContext.Current.Request.HttpMethod.ToUpper();
		}
		#endregion

		#region Metadata Request - Just return the CapabilityStatement (Metadata Resource) right away for anyone.
		/// <summary>
		/// Builds the request locally with an empty key and developer name, always as GET, whatever
		/// the client's method.
		/// </summary>
		private FHIRReturnResult HandleMetadataRequest(string[] pathArray)
		{
			FHIRController controller=FHIRController.GetFhirControllerFromName(ResourceType.CapabilityStatement);
			controller.FhirRequest=new FHIRRequest(ResourceType.CapabilityStatement,pathArray.Length<2 ? "" : pathArray[1],
				"GET","","",new SerializableDictionary<string,string>(),LinkedTextLoader.DecodeLinkedText(1925190232,484054771,225888015),_serviceUrl);
			return controller.GetFhirResult();
		}
		#endregion

		#region Return final result to HttpBridges
		///<summary>Just added isFromEConnector so that we can log errors.</summary>
		private IHttpActionResult HandleFHIRReturnResult(FHIRReturnResult returnResult, bool isFromEConnector)
		{
			// Errors are logged at LogLevel.None so they are written whatever verbosity the
			// request asked for.
			if(!string.IsNullOrEmpty(returnResult.ExceptionText)) {
				string errorMessage = "Error";
				if(isFromEConnector) {
					errorMessage+= " from eConnector";//still marked as error
				}
				_log.WriteLine(errorMessage+" message to end user: "+returnResult.ExceptionText, LogLevel.None, "\\Connection");
			}
			// With no resource body only the status code is returned.
			if(!string.IsNullOrEmpty(returnResult.Resource)) {
				HttpResponseMessage response = Request.CreateResponse(returnResult.StatusCode);
				response.Content = new StringContent(returnResult.Resource, Encoding.UTF8, "application/json+fhir");
				if(!string.IsNullOrEmpty(returnResult.CreatedLocation)) {
					response.Headers.Location = new Uri(_serviceUrl+"/"+returnResult.CreatedLocation);
				}
				return ResponseMessage(response);
			}
			return StatusCode(returnResult.StatusCode);
		}
		#endregion
		#region Request Processing

		///<summary>Checks the length of the path array as well as checks the constraints on the URL and throws an error when invalid.
		///If no errors are thrown, we have a valid action to execute for the request.</summary>
		private void ProcessNormalRequest(string[] pathArray, ResourceType controllerName)
		{
			// Two segments means the second is an ID or operation name; the ID format is only
			// checked when the controller needs a long.
			if(pathArray.Length==2) {//either the ID or $FHIRCapabilities
				if(GetHttpMethod()==LinkedTextLoader.DecodeLinkedText(2123593684,484053007,225888007)) {
					throw new FHIRException(LinkedTextLoader.DecodeLinkedText(336740839,484053397,225888105), IssueSeverity.error, IssueType.invalid, HttpStatusCode.BadRequest);
				}
				bool isIdALong=GetControllerHasLongId(controllerName);
				long idNum;
				// TryParse accepts a leading sign, so "-5" passes as a long ID.
				bool isIdLong=long.TryParse(pathArray[1],out idNum);
				if(isIdALong && !isIdLong) {//if the resource requires Ids to be longs and the Id passed in is not a long
					throw new FHIRException(LinkedTextLoader.DecodeLinkedText(1743720096,484053451,225888081), IssueSeverity.information, IssueType.not_found, HttpStatusCode.NotFound);
				}
			}
			else if(MiscUtils.In(GetHttpMethod(),LinkedTextLoader.DecodeLinkedText(1537230194,484053489,225888009),LinkedTextLoader.DecodeLinkedText(1609978653,484053477,225888003))) {
				throw new FHIRException(LinkedTextLoader.DecodeLinkedText(556331846,484053335,225888093), IssueSeverity.error, IssueType.invalid, HttpStatusCode.BadRequest);
			}
		}

		///<summary>Returns the url parameters of the request. Subscription requests also get the API key added.</summary>
		private SerializableDictionary<string, string> GetUrlParametersForRequest(ResourceType controllerName, APIKey apiKey)
		{
			SerializableDictionary<string, string> urlParams = GetUrlParametersFromQueryString();
			// Add throws if the query string already holds the same key.
			if(controllerName==ResourceType.Subscription) {
				urlParams.Add(LinkedTextLoader.DecodeLinkedText(722372714,484052999,225888031),
					apiKey?.Key ?? LinkedTextLoader.DecodeLinkedText(405241062,484052999,225888015));
			}
			return urlParams;
		}
		#endregion

		///<summary>Just returns a dictionary of the Fhir UrlParameters</summary>
		protected virtual SerializableDictionary<string, string> GetUrlParametersFromQueryString()
		{
			return Shared.GetUrlParameters();
		}

		///<summary>Gets the APIKey for the key passed in and checks that it has permission for the controller and the http method.</summary>
		protected virtual APIKey CheckAPIPermission(ResourceType controllerName, string apiKeyFromHeader)
		{
			// The permission is looked up before the key so an unknown resource type fails before
			// any key lookup.
			APIPermission apiPermission = GetPermissionNode(controllerName, GetHttpMethod());
			APIKey apiKey = APIKeys.GetAPIKey(apiKeyFromHeader);
			APIKeys.CheckAPIKey(apiKey, apiPermission);
			return apiKey;
		}

		#region Get Info from Header / Url
		///<summary>Constructs the array out of the app relative path (the part of the URL that starts with "api").
		///Throws exception for too many or too few parameters (405 errorCode).</summary>
		protected virtual string[] GetPathArray()
		{
			// Example: "~/location/12/" becomes ["location","12"]; a trailing slash is dropped so
			// it does not add an empty segment.
			string[] pathArray=HttpContext.Current.Request.AppRelativeCurrentExecutionFilePath.Substring(2).TrimEnd('/').Split('/');
			// Anything other than one or two segments answers 405 rather than 404.
			if(!MiscUtils.In(pathArray.Length,1,2))
			{//We've got a bad URL 
				throw FHIRController.GetMethodNotAllowedException();//405, Missing ID Selection
			}
			return pathArray;
		}

		///<summary>Returns the raw string contained in the request body.</summary>
		protected virtual string GetRequestPayload()
		{
			// Disposing the reader also closes the request input stream, so the body can be read
			// only once per request.
			using(StreamReader reader=new StreamReader(HttpContext.Current.Request.InputStream)) {
				string content=HttpContext.Current.Request.Headers.GetValues("Content-Type")?.FirstOrDefault() ?? ""; //Get first item
				// A missing Content-Type is accepted and the body read as-is.
				if(string.IsNullOrEmpty(content)||content.StartsWith("application/json+fhir")) {
					return reader.ReadToEnd();
				}
				throw new FHIRException(LinkedTextLoader.DecodeLinkedText(1524694363,484053239,225888019)+content+".",
					IssueSeverity.error, IssueType.not_supported, HttpStatusCode.UnsupportedMediaType);//415
			}
		}

		///<summary>Pulls the APIKey From The Authorization Header. Returns an empty string if the Authorization Header was missing</summary>
		protected virtual string GetAPIKeyFromHeaders()
		{
			IEnumerable<string> authHeader;
			if(!Request.Headers.TryGetValues("Authorization",out authHeader)) {
				return "";
			}
			string headerAuthVal=authHeader.FirstOrDefault();
			// Returns the text after the first '='; with no '=' IndexOf gives -1, so the whole
			// value is returned.
			return headerAuthVal.Substring(headerAuthVal.IndexOf('=')+1);
		}


		#endregion

		#region APIPermission and Controller Nodes
		///<summary>Locks the APIPermission retrieval in all the controllers in a thread safe manner.</summary>
		private APIPermission GetPermissionNode(ResourceType controllerName, string httpMethod)
		{
			// Both the lazy cache fill and the permission read happen under the lock, so two
			// requests cannot add the same key twice.
			lock(_lockAPICommon) {
				return (GetController(controllerName)).GetApiPermission(httpMethod);
			}
		}

		private bool GetControllerHasLongId(ResourceType controllerName)
		{
			lock(_lockAPICommon) {
				return (GetController(controllerName)).IsIdALong;
			}
		}

		///<summary>Just instantiates a controller if it has not be called before and stores the controllers in the dictionary.</summary>
		private FHIRController GetController(ResourceType controllerName)
		{
			if(!_controllerDict.TryGetValue(controllerName, out FHIRController controller)) {
				controller=FHIRController.GetFhirControllerFromName(controllerName);
				_controllerDict.Add(controllerName, controller);
			}
			return controller;
		}
		#endregion

		///<summary>Isolated function for testing environment</summary>
		protected virtual XmlDocument ProcessDtoFhirRequest(string dtoString, APIKey apiKey)
		{
			// Debug builds process the DTO in-process against the practice data instead of sending
			// it to the remote service.
			if(ODBuild.IsDebug()) {
				// Processing needs a current user; an empty one is supplied if none is set.
				Security.CurUser=Security.CurUser??new Userod();
				//In debug, process the message here instead of sending it off.
				return DataAction.GetPractice(() => DtoManage.ProcessDtoMessage(dtoString,true));
			}
			return DtoManage.ProcessDtoFhirRequest(dtoString, apiKey);
		}
	}
}
