using System;
using System.Linq;
using System.Net;

namespace BrideZo {
	///<summary>Parses a value of type Reference in a Search/GET into agnostic Id and ResourceType.
	///The value can be a literal relative reference or an actual URL.</summary>
	public class SearchReference {
		public string Id;
		public ResourceType ReferenceType;

		///<summary>Pass in the search parameter as well as the value for that parameter. Throws FHIRException for unknown reference type.</summary>
		public SearchReference(string parameter,string value) {
			if(value==null || !value.Contains("/")) {
				//No references, do nothing, this parameter can be null.
				//Assume a standalone identifier (no slashes means no type) was provided.
				Id=value??"";
				ReferenceType=ResourceType.Undefined;
				return;
			}
			Id=value.Substring(value.LastIndexOf('/')+1);
			string resourceType=value.Substring(0,value.LastIndexOf('/'));
			//could be a URL, so grab just the Resource portion of it
			if(resourceType.Contains("/")) {
				// A full URL leaves the base path in front of the type, so only the segment after
				// its last slash is kept.
				resourceType=resourceType.Substring(resourceType.LastIndexOf('/')+1);
			}
			// Matching ignores case, so "patient/5" and "Patient/5" both resolve; any segment that
			// names no ResourceType is rejected with a 400.
			if(!Enum.TryParse(resourceType,true,out ReferenceType)) {
				throw new FHIRException("Unknown reference type is not supported by MeldaRel. You provided: "+resourceType
					,severity:IssueSeverity.error,code:IssueType.invalid,statusCode:HttpStatusCode.BadRequest);
			}
		}
	}
}
