/*
 * Exposes ProcedureRequest resources backed by Procedure rows, supporting read, search and create
 * while rejecting update, delete and direct row lookup with a method-not-allowed exception. Reads
 * need TreatPlanEdit and creates need ProcEdit. On create, ResourceToTableBase converts the
 * resource and stores the patient and insurance lists in fields, which Insert then reads to
 * compute estimates, so Insert relies on that conversion having run first on the same instance.
 */
using WeldaNex;
using System.Collections.Generic;
using System.Web.Http;

namespace BrideZo {
	public class ProcedureRequestController:FHIRReadWriteController<ProcedureRequest,Procedure> {
		/// <summary>
		/// Filled only through the out parameters in ResourceToTableBase; if Insert runs without
		/// that, these are still null.
		/// </summary>
		private Patient _patOld;
		private List<PatPlan> _listPatPlansOld;
		private List<InsSub> _listInsSubsOld;
		private List<InsPlan> _listInsPlansOld;

		protected override APIPermission ReadPermission {
			get {
				return APIPermission.TreatPlanEdit;
			}
		}

		protected override APIPermission CreatePermission {
			get {
				return APIPermission.ProcEdit;
			}
		}

		protected override APIPermission UpdatePermission {
			get {
				// The getter itself throws, so any read of this permission fails instead of
				// returning a value.
				throw FHIRController.GetMethodNotAllowedException();
			}
		}

		protected override APIPermission DeletePermission {
			get {
				throw FHIRController.GetMethodNotAllowedException();
			}
		}

		protected override void AssignNecessaryFields(Procedure tableType) {
		}

		protected override List<Issue> CheckForIssues(Procedure tableType,ProcedureRequest resource) {
			return ProcedureRequests.CheckForIssues(tableType,resource);
		}

		protected override ProcedureRequest GetOneResource(string id,SerializableDictionary<string,string> urlParams) {
			return ProcedureRequests.FindOneProcedureRequest(id);
		}

		protected override List<ProcedureRequest> GetResourcesFromSearch(SerializableDictionary<string,string> urlParams) {
			return ProcedureRequests.GetProcedureRequestsFromSearch(urlParams);
		}

		protected override void Insert(Procedure proc,ProcedureRequest resource) {
			Procedures.Insert(proc,true,false);
			// Starts from an empty claim-proc list and refreshes benefits from the saved plans and
			// subscribers.
			Procedures.ComputeEstimates(proc,proc.PatNum,new List<ClaimProc>(),false,_listInsPlansOld,_listPatPlansOld,
				Benefits.Refresh(_listPatPlansOld,_listInsSubsOld),_patOld.Age,_listInsSubsOld,null);
		}

		protected override Procedure ResourceToTableBase(ProcedureRequest procRequest,Procedure procDb) {
			return ProcedureRequests.ProcedureRequestToProcedure(procRequest,procDb,out _listPatPlansOld,out _listInsSubsOld,out _listInsPlansOld,out _patOld);
		}

		protected override ProcedureRequest TableBaseToResource(Procedure tableType) {
			return ProcedureRequests.ProcedureToProcedureRequest(tableType);
		}

		/// <summary>
		/// Throws before any lookup by id.
		/// </summary>
		protected override Procedure GetTableBase(string id) {
			throw FHIRController.GetMethodNotAllowedException();
		}

		protected override void Update(Procedure tableType,Procedure tableTypeOld,ProcedureRequest resource) {
			throw FHIRController.GetMethodNotAllowedException();
		}

		protected override void Delete(Procedure tableType) {
			throw FHIRController.GetMethodNotAllowedException();
		}
	}
}
