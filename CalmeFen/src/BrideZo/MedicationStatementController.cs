/*
 * Fills in the MedicationStatement version of a generic read controller: the Provider permission
 * guards reads, single lookups pass the id string unchanged, and searches hand all URL parameters
 * to MedicationStatements.
 */
using CodeBase;
using DataConnectionBase;
using BrideZo.DataInterface;
using WeldaNex;
using System.Collections.Generic;

namespace BrideZo {
	public class MedicationStatementController:FHIRReadController<MedicationStatement> {
		public MedicationStatementController() {
			
		}

		protected override APIPermission ReadPermission => APIPermission.Provider;

		protected override MedicationStatement GetOneResource(string id,SerializableDictionary<string,string> urlParams) {
			return MedicationStatements.FindOneMedicationStatement(id);
		}

		protected override List<MedicationStatement> GetResourcesFromSearch(SerializableDictionary<string,string> urlParams) {
			return MedicationStatements.GetMedicationStatementsFromSearch(urlParams);
		}
	}
}
