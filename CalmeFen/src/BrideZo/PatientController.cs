/*
 * Serves patient records through a generic FHIR read/write controller by filling in its hooks for
 * permissions, lookup by id or search, conversion between the PatientFHIR resource and the Patient
 * row, validation and saving. Reads, searches, conversions, checks and logging go to
 * DataInterface.PatientFHIRs. Inserts and updates write the Patient through Patients first and
 * then save the resource's photo list. Deleting is refused, both in the permission getter and in
 * Delete.
 */
using CodeBase;
using DataConnectionBase;
using WeldaNex;
using System.Collections.Generic;
using System.Net.Http;
using System.Web;
using System.Web.Http;

namespace BrideZo {
	public class PatientController:FHIRReadWriteController<PatientFHIR,Patient> {
		protected override APIPermission ReadPermission { get { return APIPermission.PatientRead; } }
		protected override APIPermission CreatePermission { get { return APIPermission.PatientCreate; } }
		protected override APIPermission UpdatePermission { get { return APIPermission.PatientUpdate; } }
		/// <summary>
		/// Throws instead of returning a permission, so any code that asks for the delete
		/// permission gets the method-not-allowed exception.
		/// </summary>
		protected override APIPermission DeletePermission { get { throw FHIRController.GetMethodNotAllowedException(); } }
		protected override PatientFHIR GetOneResource(string id,SerializableDictionary<string,string> urlParams) {
			return DataInterface.PatientFHIRs.FindOnePatientFHIR(id,urlParams);
		}

		protected override List<PatientFHIR> GetResourcesFromSearch(SerializableDictionary<string,string> urlParams) {
			return DataInterface.PatientFHIRs.GetPatientFHIRsFromSearch(urlParams);
		}

		protected override Patient GetTableBase(string id) {
			// The id from the URL is a string and is converted to the long patient key before the
			// lookup.
			return Patients.GetPat(SIn.Long(id,true));
		}

		protected override PatientFHIR TableBaseToResource(Patient pat) {
			return DataInterface.PatientFHIRs.PatientToPatientFHIR(pat);
		}

		protected override Patient ResourceToTableBase(PatientFHIR patF,Patient pat) {
			return DataInterface.PatientFHIRs.PatientFHIRToPatient(patF,pat);
		}

		protected override List<Issue> CheckForIssues(Patient pat,PatientFHIR patF) {
			// Only the Patient row is checked; the incoming resource is not passed on.
			return DataInterface.PatientFHIRs.CheckForIssues(pat);
		}

		protected override void AssignNecessaryFields(Patient pat) {
			DataInterface.PatientFHIRs.AssignNecessaryFields(pat);
		}

		protected override void Insert(Patient pat,PatientFHIR patF) {
			// The row is written before the picture, and the same Patient object is passed to both
			// calls.
			Patients.Insert(pat,false);
			DataInterface.PatientFHIRs.SavePatientPic(patF.photo,pat);
		}

		protected override void OnInsertComplete(Patient pat) {
			DataInterface.PatientFHIRs.OnInsertComplete(pat);
		}

		protected override void Update(Patient patNew,Patient patOld,PatientFHIR patF) {
			// The old copy is passed alongside the new one so that Patients.Update can work from
			// both versions.
			Patients.Update(patNew,patOld);
			DataInterface.PatientFHIRs.SavePatientPic(patF.photo,patNew);
		}

		protected override void CreateLogOnInsert(Patient pat,string developerName) {
			DataInterface.PatientFHIRs.CreateLogOnInsert(pat,developerName);
		}

		protected override void Delete(Patient tableType) {
			throw FHIRController.GetMethodNotAllowedException();
		}
	}
}
