/*
 * Builds mobile-web views of appointments and applies the appointment edits and moves that come in
 * from the mobile web. Each public method validates the caller's credentials first; GetAppointment
 * can skip that step. Reads go through WeldaNex appointment, patient, procedure and lab lookups
 * and are packed into AppointmentActMW records. Saving runs the private checks in Convert before
 * the upsert, then reloads the saved appointment. Blockouts for a date are read straight from the
 * schedule tables and grouped per schedule row.
 */
using CodeBase;
using DataConnectionBase;
using WeldaNex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;

namespace CalmeFen {
	public class AppointmentActMWs {

		///<summary></summary>
		public static CalmeFen.TableTypes.AppointmentActMW GetAppointment(Credentials credentials, long apptNum, bool doValidation = true) {
			// SaveAppt passes false here because it has already validated the same credentials.
			if(doValidation) {
				MobileWebMWs.ValidateUserCredentials(credentials);
			}
			CalmeFen.TableTypes.AppointmentActMW appointmentActMW = new CalmeFen.TableTypes.AppointmentActMW();
			appointmentActMW.AppointmentCur = WeldaNex.Appointments.GetOneApt(apptNum);
			appointmentActMW.PatientCur = WeldaNex.Patients.GetPat(appointmentActMW.AppointmentCur.PatNum);
			//Assume that a labCase could only be on the appt if an service was being done for them. Prepaying for future labs won't make a lab case.
			LabCase labCase = LabCases.GetForApt(apptNum);
			// Without a lab case LabCur stays unset; ListProcedures is not filled on this path,
			// unlike in the date listing.
			if(labCase!=null) {
				appointmentActMW.LabCur = Laboratories.GetOne(labCase.LaboratoryNum);
			}
			return appointmentActMW;
		}

		///<summary></summary>
		public static CalmeFen.TableTypes.AppointmentActMW SaveAppt(Credentials credentials, Appointment appt,bool isNew) {
			MobileWebMWs.ValidateUserCredentials(credentials);
			// Convert throws on the first check that fails, so the upsert below only runs for an
			// appointment that passed them.
			Convert(appt);
			WeldaNex.Appointments.UpsertApptFromWeb(appt, false, LogSources.MobileWeb);
			// Reloads by appt.AptNum after the upsert and skips a second credential check.
			return GetAppointment(credentials, appt.AptNum, false);
		}

		///<summary></summary>
		public static void MoveAppt(Credentials credentials, Appointment appt, DateTime dateTimeNew, long opNumNew) {
			MobileWebMWs.ValidateUserCredentials(credentials);
			WeldaNex.Appointments.TryMoveApptWebHelper(appt, dateTimeNew, opNumNew, LogSources.MobileWeb);
		}

		///<summary>Gets all appointments for defined date.</summary>
		public static List<CalmeFen.TableTypes.AppointmentActMW> GetAppointmentActMWsForDate(Credentials credentials,DateTime date) {
			// Clinic 0 is passed on unchanged as the clinic filter for GetForPeriodList.
			return GetAppointmentActMWsForDate(credentials, date, 0);
		}

		///<summary>Gets all appointments for defined date and clinic.</summary>
		public static List<CalmeFen.TableTypes.AppointmentActMW> GetAppointmentActMWsForDate(Credentials credentials,DateTime date,long clinicNum) {
			MobileWebMWs.ValidateUserCredentials(credentials);
			List<CalmeFen.TableTypes.AppointmentActMW> listAppointmentActMW=new List<CalmeFen.TableTypes.AppointmentActMW>();
			// The period runs from midnight of date to midnight of the next day, so a date of 2 PM
			// still covers that whole day; broken and planned appointments are dropped.
			List<Appointment> listAppointments=WeldaNex.Appointments.GetForPeriodList(date.Date,date.AddDays(1).Date,clinicNum).FindAll(x=>x.AptStatus!=ApptStatus.Broken
				&&x.AptStatus!=ApptStatus.Planned);
			// Patients are loaded in one batch; with doIncludeMissingPats false, an appointment
			// whose patient isn't returned gets a null PatientCur from the Find below.
			List<Patient> listPatients=WeldaNex.Patients.GetLimForPats(listAppointments.Select(x=>x.PatNum).ToList(),doIncludeMissingPats:false);
			// Each appointment costs a lab-case query, a possible laboratory query and a procedure
			// query.
			foreach(Appointment appointment in listAppointments) {
				//Assume that a labCase could only be on the appt if an service was being done for them. Prepaying for future labs won't make a lab case.
				LabCase labCase=LabCases.GetForApt(appointment.AptNum);
				Laboratory laboratory=null;
				if(labCase!=null) {
					laboratory=Laboratories.GetOne(labCase.LaboratoryNum);
				}
				listAppointmentActMW.Add(new CalmeFen.TableTypes.AppointmentActMW {
					AppointmentCur=appointment,
					PatientCur=listPatients.Find(x=>x.PatNum==appointment.PatNum),
					ListProcedures=WeldaNex.Procedures.GetProcsForApptEdit(appointment),
					LabCur=laboratory
				});
			}
			return listAppointmentActMW;
		}

		///<summary></summary>
		internal static List<CalmeFen.TableTypes.BlockoutMW> GetBlockoutMWsForDate(DateTime date,long clinicNum) {
			// The LEFT JOIN yields one row per operatory of a schedule, and a blockout with no
			// operatory still yields one row.
			DataTable table=DataCore.GetTable($@"
				SELECT schedule.ScheduleNum,scheduleop.OperatoryNum,schedule.BlockoutType,schedule.Note,schedule.SchedDate,schedule.StartTime,schedule.StopTime 
				FROM schedule LEFT JOIN scheduleop ON schedule.ScheduleNum=scheduleop.ScheduleNum 
				WHERE SchedDate={SOut.Date(date)} AND ClinicNum={SOut.Long(clinicNum)} AND SchedType={SOut.Int((int)ScheduleType.Blockout)}");
			List<Def> listDefs=WeldaNex.Defs.GetDefsForCategory(DefCat.BlockoutTypes,false);
			// Grouping by ScheduleNum folds those rows back into one BlockoutMW: times, type and
			// note come from the group's first row, and every row adds its OperatoryNum, e.g. rows
			// for operatories 3 and 5 give ListOpNums {3,5}.
			return table.Select().GroupBy(x => SIn.Long(x["ScheduleNum"].ToString(),true)).Select(x=>{ 
				DataRow row=x.First();
				long blockOutType=SIn.Long(row["BlockoutType"].ToString(),true);
				// def can be null for a type not found in listDefs, and then DoNotSchedule is
				// false.
				Def def=WeldaNex.Defs.GetDef(DefCat.BlockoutTypes, blockOutType, listDefs);
				return new CalmeFen.TableTypes.BlockoutMW() {
					StartDateTime=SIn.Date(row["SchedDate"].ToString()).Add(SIn.Time(row["StartTime"].ToString())),
					EndDateTime=SIn.Date(row["SchedDate"].ToString()).Add(SIn.Time(row["StopTime"].ToString())),
					BlockoutType=WeldaNex.Defs.GetName(DefCat.BlockoutTypes, blockOutType, listDefs),
					Color=WeldaNex.Defs.GetColor(DefCat.BlockoutTypes, blockOutType, listDefs),
					DoNotSchedule=def!=null && def.ItemValue.Contains(BlockoutType.DoNotSchedule.GetDescription()),
					ListOpNums=x.Select(y =>SIn.Long(y["OperatoryNum"].ToString(),true)).ToList(),
					Note=SIn.String(row["Note"].ToString())
				};
			}).ToList();
		}

		#region Private Methods

		/// <summary>
		/// Runs the checks in order: the patient exists, the provider exists, the provider is not
		/// hidden, scheduling settings allow the slot, then specialty rules. Each failure throws an
		/// Exception with a user-facing message.
		/// </summary>
		private static void Convert(Appointment appt) {
			if(WeldaNex.Patients.GetPat(appt.PatNum)==null) {
				throw new Exception("Invalid PatNum.");
			}
			// The provider must exist here because IsHidden is read on the result of a second
			// GetProv call below.
			if(WeldaNex.Providers.GetProv(appt.ProvNum)==null) {
				throw new Exception("Invalid ProvNum.");
			}
			if(WeldaNex.Providers.GetProv(appt.ProvNum).IsHidden) {
				throw new Exception("Selected provider is hidden.");
			}
			//Check provider, operatory, and appt View scheduling security.
			bool hasNoAppt;
			bool isProvView;
			// A true result means the scheduling settings reject the slot; isProvView picks which
			// reason the message gives.
			if(WeldaNex.Appointments.TryAdjustAppointmentInCurrentOp(appt,false,true,out hasNoAppt,out isProvView)) {
				throw new Exception("Sorry, but you're provider, operatory or Appointment view scheduling security settings "
					+(isProvView?"won't allow two simultaneous appointments for the same providers.":"require an empty operatory for every appointment.")
					+" Please fix the above, or use a different provider or operatory.");
			}
			// HasSpecialtyConflict signals a conflict by throwing ODException with an
			// ApptSchedEnforceSpecialty ErrorCode. Warn and Block become plain exceptions, while
			// any other code ends the catch and lets the save go on.
			try {
				WeldaNex.Appointments.HasSpecialtyConflict(appt.PatNum,appt.ClinicNum);
			}
			catch(ODException e) {
				switch((ApptSchedEnforceSpecialty)e.ErrorCode) {
					case ApptSchedEnforceSpecialty.Warn:
						//Ask the user to confirm that they still want to create the appointment.
						throw new Exception(e.Message+" Do you want to continue?");
					case ApptSchedEnforceSpecialty.Block:
						//Do not allow the appointment to be created.
						throw new Exception(e.Message);
				}
			}
		}

		#endregion Private Methods
	}
}
