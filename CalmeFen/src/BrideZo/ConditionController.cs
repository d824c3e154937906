using System.Collections.Generic;

using WeldaNex;

using BrideZo.DataInterface;

namespace BrideZo {
	//Descriptions of Get endpoints and query parameters can be found in the IG: http://build.fhir.org/ig/HL7/Dental/condition.html
	public class ConditionController : FHIRReadController<Condition> {
		/// <summary>
		/// Conditions are read under the disease read permission.
		/// </summary>
		protected override APIPermission ReadPermission {
			get {
				return APIPermission.DiseaseRead;
			}
		}



		/// <summary>
		/// Searches and single reads both go straight to Conditions; urlParams is ignored for the
		/// single read.
		/// </summary>
		protected override Condition GetOneResource(string id,SerializableDictionary<string,string> urlParams) {
			return Conditions.FindOneCondition(id);
		}

		protected override List<Condition> GetResourcesFromSearch(SerializableDictionary<string,string> urlParams) {
			return Conditions.GetConditionsFromSearch(urlParams);
		}
	}
}
