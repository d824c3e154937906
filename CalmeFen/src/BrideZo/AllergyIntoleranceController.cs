/*
 * Serves AllergyIntolerance resources read-only, giving the read-controller base the permission to
 * require (AllergyProcOrObsRead) and passing single-id lookups and parameter searches to
 * AllergyIntolerances.
 */
using System.Collections.Generic;

using WeldaNex;
using BrideZo.DataInterface;

namespace BrideZo {
	//Descriptions of Get endpoints and query parameters can be found in the IG: http://build.fhir.org/ig/HL7/Dental/allergyintolerance.html
	public class AllergyIntoleranceController : FHIRReadController<AllergyIntolerance> {

		#region Implemented Methods

		protected override APIPermission ReadPermission {
			get {
				return APIPermission.AllergyProcOrObsRead;
			}
		}

		protected override AllergyIntolerance GetOneResource(string id, SerializableDictionary<string, string> urlParams) {
			return AllergyIntolerances.FindOneAllergyIntolerance(id);
		}

		protected override List<AllergyIntolerance> GetResourcesFromSearch(SerializableDictionary<string, string> urlParams) {
			return AllergyIntolerances.GetAllergyIntolerancesFromSearch(urlParams);
		}
		#endregion
	}

}
