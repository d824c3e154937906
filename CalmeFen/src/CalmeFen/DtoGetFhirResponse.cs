using System;

namespace CalmeFen {
	public class DtoGetFhirResponse:DataTransferObject {
		///<summary>Everything the listener needs to answer the FHIR request.</summary>
		public FHIRRequest Request;

		///<summary>Type matches the class name for serialization.</summary>
		public DtoGetFhirResponse() {
			Type="DtoGetFhirResponse";
		}
	}
}
