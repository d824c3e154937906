/*
 * Returns the capability statement, building it from the request's service URL. It uses the
 * FHIRCapabilityStatement permission, which every key that is not suspended receives, and accepts
 * a non-numeric id.
 */
using System.Collections.Generic;
using WeldaNex;
using BrideZo.DataInterface;


namespace BrideZo {
	public class CapabilityStatementController:FHIRReadController<CapabilityStatement> {
		protected override APIPermission ReadPermission {
			get {
				return APIPermission.FHIRCapabilityStatement;
			}
		}

		/// <summary>
		/// False lets the id be a string instead of a number.
		/// </summary>
		public override bool IsIdALong {
			get {
				return false;
			}
		}

		protected override List<CapabilityStatement> GetResourcesFromSearch(SerializableDictionary<string, string> urlParams) {
			return CapabilityStatements.GetCapabilityStatementFromSearch(urlParams,FhirRequest.ServiceUrl);
		}

		protected override CapabilityStatement GetOneResource(string id,SerializableDictionary<string,string> urlParams) {
			return CapabilityStatements.FindOneCapabilityStatement(id,FhirRequest.ServiceUrl);
		}
	}
}
