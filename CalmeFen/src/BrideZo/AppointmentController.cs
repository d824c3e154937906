/*
 * Exposes appointments as FHIR resources for read, create and update, with each hook handing off
 * to AppointmentFHIRs or Appointments. The base controller works with two forms: the
 * AppointmentFHIR resource and the Appointment table row, converted by TableBaseToResource and
 * ResourceToTableBase. Writes pass through CheckForIssues, AssignNecessaryFields, Insert or
 * Update, and a log call that carries the developer name. Delete is refused.
 */
using System.Collections.Generic;
using BrideZo.DataInterface;
using System.Net.Http;
using WeldaNex;
using static WeldaNex.Appointments;

namespace BrideZo {
	//https://www.hl7.org/fhir/appointment.html
	public class AppointmentController : FHIRReadWriteController<AppointmentFHIR, Appointment> {
		protected override APIPermission ReadPermission {
			get {
				return APIPermission.AppointmentsRead;
			}
		}

		protected override APIPermission CreatePermission {
			get {
				return APIPermission.AppointmentCreate;
			}
		}

		protected override APIPermission UpdatePermission {
			get {
				return APIPermission.AppointmentEdit;
			}
		}

		/// <summary>
		/// Both this getter and Delete throw the method-not-allowed exception, so no appointment
		/// can be deleted through this controller.
		/// </summary>
		protected override APIPermission DeletePermission {
			get {
				throw GetMethodNotAllowedException();
			}
		}

		protected override List<AppointmentFHIR> GetResourcesFromSearch(SerializableDictionary<string,string> urlParams) {
			return AppointmentFHIRs.GetAppointmentsFromSearch(urlParams);
		}

		protected override AppointmentFHIR GetOneResource(string id,SerializableDictionary<string,string> urlParams) {
			return AppointmentFHIRs.FindOneAppointmentFHIR(id);
		}

		protected override Appointment GetTableBase(string id) {
			return AppointmentFHIRs.FindOneAppointment(id);
		}

		protected override AppointmentFHIR TableBaseToResource(Appointment apt) {
			return AppointmentFHIRs.AppointmentToAppointmentFHIR(apt);
		}

		protected override void CreateLogOnInsert(Appointment apt,string developerName) {
			AppointmentFHIRs.CreateLogOnInsert(apt,developerName);
		}

		/// <summary>
		/// The existing row is passed in so the FHIR fields are applied onto it instead of onto a
		/// new row.
		/// </summary>
		protected override Appointment ResourceToTableBase(AppointmentFHIR aptf,Appointment apt) {
			return AppointmentFHIRs.AppointmentFHIRToAppointment(aptf,apt);
		}

		protected override List<Issue> CheckForIssues(Appointment apt,AppointmentFHIR aptf) {
			return AppointmentFHIRs.CheckForIssues(apt,aptf);
		}

		protected override void AssignNecessaryFields(Appointment apt) {
			AppointmentFHIRs.AssignNecessaryFields(apt);
		}

		/// <summary>
		/// Only the table row is inserted; the FHIR resource argument is not used.
		/// </summary>
		protected override void Insert(Appointment apt,AppointmentFHIR aptF) {
			AppointmentFHIRs.Insert(apt);
		}

		/// <summary>
		/// The third argument is passed as false, and aptF is not used.
		/// </summary>
		protected override void Update(Appointment apt,Appointment aptOld,AppointmentFHIR aptF) {
			WeldaNex.Appointments.Update(apt,aptOld,false);
		}

		protected override void CreateLogOnUpdate(Appointment apt,Appointment aptOld,string developerName) {
			AppointmentFHIRs.CreateLogOnUpdate(apt,aptOld,developerName);
		}

		protected override void Delete(Appointment tableType) {
			throw GetMethodNotAllowedException();
		}
	}
}
