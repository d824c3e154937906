/*
 * Read-only FHIR endpoint for practitioners, gated by ProviderRead, that passes single lookups and
 * searches to DataInterface.Practitioners.
 */
using WeldaNex;
using System.Collections.Generic;

namespace BrideZo {
	public class PractitionerController:FHIRReadController<Practitioner> {
		protected override APIPermission ReadPermission { get { return APIPermission.ProviderRead; } }

		protected override Practitioner GetOneResource(string id,SerializableDictionary<string,string> urlParams) {
			// Only the id is used; the URL parameters are ignored.
			return DataInterface.Practitioners.FindOnePractitioner(id);
		}

		protected override List<Practitioner> GetResourcesFromSearch(SerializableDictionary<string,string> urlParams) {
			return DataInterface.Practitioners.GetPractitionersFromSearch(urlParams);
		}
	}
}
