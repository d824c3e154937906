/*
 * Serves read-only FHIR Schedule requests. It gives the base read controller the permission to
 * check and two lookups: one ScheduleFHIR by its string id, or a list filtered by the request's
 * URL parameters.
 */
using System.Collections.Generic;
using WeldaNex;
using BrideZo.DataInterface;

namespace BrideZo {	
	///<summary>Handles Read interactions for Schedule.</summary>
	public class ScheduleController:FHIRReadController<ScheduleFHIR> {
		protected override APIPermission ReadPermission {
			get {
				return APIPermission.AppointmentQuery;
			}
		}
		
		/// <summary>
		/// Schedule ids are passed through as strings to the lookup rather than being treated as
		/// long numbers.
		/// </summary>
		public override bool IsIdALong => false;

		protected override ScheduleFHIR GetOneResource(string id,SerializableDictionary<string,string> urlParams) {
			return ScheduleFHIRs.FindOneScheduleFHIR(id);
		}

		protected override List<ScheduleFHIR> GetResourcesFromSearch(SerializableDictionary<string,string> urlParams) {
			return ScheduleFHIRs.GetScheduleFHIRFromSearch(urlParams);
		}
	}
}
