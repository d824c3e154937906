/*
 * Serves procedures through a generic FHIR read/write controller, routing lookup, search,
 * conversion, validation, saving and logging to ProcedureFHIRs. Conversion and insert share state.
 * ResourceToTableBase stores the patient, pat plans, insurance subscribers and insurance plans
 * from the conversion in fields, and Insert then reads them to compute estimates. Insert therefore
 * needs ResourceToTableBase to have run first on the same instance. Deleting is refused by
 * throwing the method-not-allowed exception.
 */
using CodeBase;
using DataConnectionBase;
using WeldaNex;
using System.Collections.Generic;

namespace BrideZo {
	public class ProcedureController:FHIRReadWriteController<ProcedureFHIR,Procedure> {
		/// <summary>
		/// This field and the three lists are filled only by the out parameters in
		/// ResourceToTableBase and are read in Insert; they stay null until that conversion has
		/// run.
		/// </summary>
		private Patient _patOld;
		private List<PatPlan> _listPatPlans;
		private List<InsSub> _listInsSubs;
		private List<InsPlan> _listInsPlans;

		protected override APIPermission ReadPermission { get { return APIPermission.ProcRead; } }
		protected override APIPermission CreatePermission { get { return APIPermission.ProcCreate; } }
		protected override APIPermission UpdatePermission { get { return APIPermission.ProcUpdate; } }
		protected override APIPermission DeletePermission { get { throw FHIRController.GetMethodNotAllowedException(); } }

		protected override void AssignNecessaryFields(Procedure procedure) {
			//Not Used.
		}

		protected override List<Issue> CheckForIssues(Procedure proc,ProcedureFHIR procF) {
			return ProcedureFHIRs.CheckForIssues(proc,procF);
		}

		protected override ProcedureFHIR GetOneResource(string id,SerializableDictionary<string,string> urlParams) {
			return ProcedureFHIRs.FindOneProcedureFHIR(id);
		}

		protected override List<ProcedureFHIR> GetResourcesFromSearch(SerializableDictionary<string,string> urlParams) {
			return ProcedureFHIRs.GetProcedureFHIRsFromSearch(urlParams);
		}

		protected override Procedure GetTableBase(string id) {
			return ProcedureFHIRs.GetOneProcedure(id);
		}

		protected override void Insert(Procedure proc,ProcedureFHIR procF) {
			ProcedureFHIRs.Insert(proc);//Create the projectdure in the database for later use.
			// Estimates start from an empty ClaimProc list. Benefits are loaded from the stored
			// pat plans and subscribers, and the age comes from the stored patient, so a null
			// field here fails the call.
			Procedures.ComputeEstimates(proc,proc.PatNum,new List<ClaimProc>(),false,_listInsPlans,_listPatPlans,
				Benefits.Refresh(_listPatPlans,_listInsSubs),_patOld.Age,_listInsSubs);
			//Not sending in Fees since this is coming in fake anyway.
		}

		protected override Procedure ResourceToTableBase(ProcedureFHIR procF,Procedure proc) {
			return ProcedureFHIRs.ProcedureFHIRToProcedure(procF,proc,out _listPatPlans,out _listInsSubs,out _listInsPlans,out _patOld);//Now handles patient.
		}

		protected override ProcedureFHIR TableBaseToResource(Procedure proc) {
			// The three extra arguments are passed as null, so the conversion gets none of the
			// insurance or patient data that the insert path uses.
			return ProcedureFHIRs.ProcedureToProcedureFHIR(proc,null,null,null);
		}

		protected override void Update(Procedure proc,Procedure procOld,ProcedureFHIR procFHIR) {
			ProcedureFHIRs.Update(proc,procOld);
		}

		protected override void CreateLogOnInsert(Procedure proc,string developerName) {
			ProcedureFHIRs.CreateLogOnInsert(proc,developerName);
		}

		protected override void CreateLogOnUpdate(Procedure proc,Procedure procOld,string developerName) {
			// Only the new procedure reaches the log call; procOld is not passed on.
			ProcedureFHIRs.CreateLogOnUpdate(proc,developerName);
		}

		protected override void Delete(Procedure proc) {
			throw FHIRController.GetMethodNotAllowedException();
		}
	}
}
