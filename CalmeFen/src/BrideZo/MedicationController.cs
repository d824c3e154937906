/*
 * Supplies the medication parts of a generic read controller: reads require the Provider
 * permission, one resource is found by its string id, and searches pass the URL parameters
 * straight to MedicationFHIRs.
 */
using CodeBase;
using DataConnectionBase;
using BrideZo.DataInterface;
using WeldaNex;
using System.Collections.Generic;

namespace BrideZo
{
	public class MedicationController:FHIRReadController<MedicationFHIR>
	{
		public MedicationController()
		{

		}

		protected override APIPermission ReadPermission => APIPermission.Provider;

		protected override MedicationFHIR GetOneResource(string id,SerializableDictionary<string,string> urlParams)
		{
			return MedicationFHIRs.FindOneMedication(id);
		}

		protected override List<MedicationFHIR> GetResourcesFromSearch(SerializableDictionary<string,string> urlParams)
		{
			return MedicationFHIRs.GetMedicationFHIRsFromSearch(urlParams);
		}

	}
}
