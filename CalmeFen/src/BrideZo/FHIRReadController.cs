using Newtonsoft.Json;
using WeldaNex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace BrideZo {
	///<summary>Abstract class that will be inherited from by all FHIR controllers that only have "GET" capabilities.</summary>
	//R is the class that represents this FHIR resource.
	public abstract class FHIRReadController<R>:FHIRController where R:Resource {
		///<summary>Used to check if this request has permission to access this api endpoint.</summary>
		protected abstract APIPermission ReadPermission { get; }

		///<summary>Must override method. Returns Fhir compliant resources from the search parameters in the url.</summary>
		protected abstract List<R> GetResourcesFromSearch(SerializableDictionary<string,string> urlParams);

		///<summary>Must override method. Returns Fhir compliant resources from the database. Should never return null. If there is an issue, just throw a FHIR exception.</summary>
		protected abstract R GetOneResource(string id,SerializableDictionary<string,string> urlParams);
		
		protected FHIRReadController() { }

		/// <summary>
		/// The method is upper-cased before comparing, so lowercase verbs match. Verbs not
		/// recognized give 405, and the read-only base also answers the write verbs with 405.
		/// </summary>
		public override FHIRReturnResult GetFhirResult() {
			if(FhirRequest==null) {
				throw new FHIRException(ResourceStringDecoder112.DecodeResourceString(1626757172, 952855242, 1215010884),IssueSeverity.error,IssueType.exception,HttpStatusCode.InternalServerError);
			}
			string httpMethod=FhirRequest.HttpMethod.ToUpper();
			if(httpMethod==ResourceStringDecoder112.DecodeResourceString(889046461, 952855280, 1215010826)) {
				return GetResources(FhirRequest.ID);
			}
			if(httpMethod==ResourceStringDecoder112.DecodeResourceString(458153572, 952855294, 1215010826)) {
				return UpdateResource(FhirRequest.ID);
			}
			if(httpMethod==ResourceStringDecoder112.DecodeResourceString(35191803, 952855270, 1215010820)) {
				return CreateResource();
			}
			if(httpMethod==ResourceStringDecoder112.DecodeResourceString(2031106659, 952855274, 1215010816)) {
				return DeleteResource(FhirRequest.ID);
			}
			throw GetMethodNotAllowedException();
		}

		protected FHIRReturnResult GetResources(string id) {
			//If a result isn't found in the database then this method should throw a FHIR exception.

			if(id==ResourceStringDecoder112.DecodeResourceString(1077257546, 952855050, 1215010828)) { //all objects requested.
				//Get all objects.
				HttpStatusCode statusCode;
				Bundle<R> bundle=GetAll(FhirRequest.FHIRControllerName,FhirRequest.UrlQueryParameters,out statusCode);
				return new FHIRReturnResult(statusCode,bundle,ResourceStringDecoder112.DecodeResourceString(1106502455, 952855050, 1215010828),ResourceStringDecoder112.DecodeResourceString(448284186, 952855050, 1215010828));
			}
			R resource=GetOneResource(id,FhirRequest.UrlQueryParameters);
			// GetOneResource is expected to throw instead of returning null; this check still
			// turns a null into 404.
			if(resource==null) {
				throw new FHIRException(ResourceStringDecoder112.DecodeResourceString(2066117534, 952855170, 1215010932),IssueSeverity.information,IssueType.not_found,HttpStatusCode.NotFound);
			}
			return new FHIRReturnResult(HttpStatusCode.OK,resource,ResourceStringDecoder112.DecodeResourceString(1295530668, 952855170, 1215010828),ResourceStringDecoder112.DecodeResourceString(190447973, 952855170, 1215010828));
		}

		///<summary>Returns all the resource searches of this type.</summary>
		public Bundle<R> GetAll(string controllerName,SerializableDictionary<string,string> urlParams,out HttpStatusCode statusCode) {
			List<R> resources=GetResourcesFromSearch(urlParams);
			Bundle<R> bundle=new Bundle<R>();
			//Set the meta data for this search bundle.
			bundle.type=BundleType.searchset;
			// total is the count of every result returned by the search, with no paging.
			bundle.total=resources.Count;
			List<BundleEntry<R>> bundleEntries=new List<BundleEntry<R>>();
			//Go through the resources from the DataBase and add them to the search bundle.
			foreach(R resource in resources) {
				BundleEntry<R> bundleEntry=new BundleEntry<R>();
				// fullUrl is the controller name joined to the resource id, so it is relative, not
				// absolute.
				bundleEntry.fullUrl=controllerName+ResourceStringDecoder112.DecodeResourceString(764449956, 952855050, 1215010830)+resource.id;
				bundleEntry.resource=resource;
				//Set search information for the bundle entries.
				bundleEntry.search=new BundleSearch() {
					mode=SearchEntryMode.match,
					score=1,
				};
				bundleEntries.Add(bundleEntry);
			}
			bundle.entry=bundleEntries;
			statusCode=HttpStatusCode.OK;
			//Return the seach bunlde with every resource from the db.
			return bundle;
		}

		///<summary>Should not override. This method will not be used by read only requests.</summary>
		protected virtual FHIRReturnResult UpdateResource(string id) {
			throw GetMethodNotAllowedException();
		}

		///<summary>Should not override. This method will not be used by read only requests.</summary>
		protected virtual FHIRReturnResult CreateResource() {
			throw GetMethodNotAllowedException();
		}

		///<summary>Should not override. This method will not be used by read only requests.</summary>
		protected virtual FHIRReturnResult DeleteResource(string id) {
			throw GetMethodNotAllowedException();
		}

		public override APIPermission GetApiPermission(string httpMethod) {
			// Only the one read method maps to a permission; a null or other method gives 405
			// before any permission check.
			if(httpMethod!=null && httpMethod==ResourceStringDecoder112.DecodeResourceString(1556646977, 952855468, 1215010826)) {
				return ReadPermission;
			}
			throw new FHIRException(ResourceStringDecoder112.DecodeResourceString(143971347, 952855048, 1215010920),IssueSeverity.error,IssueType.not_supported,HttpStatusCode.MethodNotAllowed);
		}
	}
}
