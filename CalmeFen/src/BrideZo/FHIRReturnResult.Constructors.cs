using System.Net;

namespace BrideZo {
	public partial class FHIRReturnResult {
		///<summary>resource is serialized as the FHIR JSON body; null leaves the body empty.</summary>
		public FHIRReturnResult(HttpStatusCode statusCode,object resource,string createdLocation,string exceptionText) {
			StatusCode=statusCode;
			Resource=(resource==null ? null : Shared.Serialize(resource,true));
			CreatedLocation=createdLocation;
			ExceptionText=exceptionText;
		}
	}
}
