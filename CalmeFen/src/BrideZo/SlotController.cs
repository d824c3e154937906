/*
 * Serves read-only FHIR Slot requests under the same appointment-query permission as schedules,
 * with lookups for one Slot by string id or a list filtered by URL parameters.
 */
using System.Collections.Generic;
using WeldaNex;
using BrideZo.DataInterface;

namespace BrideZo {	
	///<summary>Handles Read interactions for Slot.</summary>
	public class SlotController:FHIRReadController<Slot> {
		protected override APIPermission ReadPermission {
			get {
				return APIPermission.AppointmentQuery;
			}
		}

		/// <summary>
		/// Slot ids stay strings, so the id reaches the lookup without being parsed as a number.
		/// </summary>
		public override bool IsIdALong => false;

		protected override Slot GetOneResource(string id,SerializableDictionary<string,string> urlParams) {
			return Slots.FindOneSlot(id);
		}

		protected override List<Slot> GetResourcesFromSearch(SerializableDictionary<string,string> urlParams) {
			return Slots.GetSlotsFromSearch(urlParams);
		}
	}
}
