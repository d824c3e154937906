/*
 * Maps the practice's appointment rows to and from FHIR Appointment resources for a REST API:
 * search, read, conversion both ways, validation and default-filling before a save, security
 * logging, and a capability statement. A search runs twice over the same URL parameters. It builds
 * one WHERE clause for live appointments, which never include UnschedList rows, and one for
 * history rows whose action is Delete. The two result lists are joined, and deleted rows are
 * reported as cancelled. On the way in, AppointmentFHIRToAppointment turns a cancelled resource
 * into a HistAppointment, and Insert stores that one and then deletes it. CheckForIssues and
 * AssignNecessaryFields both work on the converted Appointment, and AssignNecessaryFields needs
 * PatNum to name an existing patient.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using DataConnectionBase;
using WeldaNex;
using WeldaNex.Crud;

namespace BrideZo.DataInterface {
	public class AppointmentFHIRs {
		///<summary>urlParams must contain a valid search or a FHIRException will be thrown.</summary>
		public static List<AppointmentFHIR> GetAppointmentsFromSearch(IEnumerable<KeyValuePair<string,string>> urlParams) {
			// Live rows come first in the result and deleted rows are appended after them. Both
			// queries read the same parameters, and the live query is built first, so an
			// unsupported key throws before any database call.
			List<AppointmentFHIR> listAppointmentFHIRs=GetNonBrokenAppointments(urlParams);
			listAppointmentFHIRs.AddRange(GetBrokenAppointments(urlParams));
			return listAppointmentFHIRs;
		}

		private static List<AppointmentFHIR> GetNonBrokenAppointments(IEnumerable<KeyValuePair<string,string>> urlParams) {
			// The clause from ConstructQuerySearchNonDeleted goes to AppointmentCrud.SelectMany,
			// and each row is converted with AppointmentToAppointmentFHIR.
			return AppointmentCrud.SelectMany(ConstructQuerySearchNonDeleted(urlParams)).Select(x => AppointmentToAppointmentFHIR(x)).ToList();
		}

		///<summary>Does NOT end the query so more can be appended. urlParams cannot be null.</summary>
		public static string ConstructQuerySearchNonDeleted(IEnumerable<KeyValuePair<string,string>> urlParams) {
			// Each parameter adds an " AND ..." condition, so every condition must hold. For
			// example, patient and date give "WHERE AptStatus != n AND <patient clause> AND <date
			// clause>". Because UnschedList rows are excluded here, a pending or cancelled status
			// can never match a live row.
			string retval=$"WHERE AptStatus != {SOut.Int((int)ApptStatus.UnschedList)}";
			foreach(KeyValuePair<string,string> pair in urlParams) {
				// Keys are compared after lowercasing, so "Patient" and "patient" are the same
				// key. Values are passed on unchanged.
				if(pair.Key.ToLower()=="patient") { //token
					retval+=" AND "+QueryHelper.ConstructReferenceEqualsClause(pair.Key,pair.Value,ResourceType.Patient,"PatNum");
				}
				else if(pair.Key.ToLower()=="location") {
					retval+=" AND "+QueryHelper.ConstructReferenceEqualsClause(pair.Key,pair.Value,ResourceType.Location,"Op");
				}
				else if(pair.Key.ToLower()=="partstatus" || pair.Key.ToLower()=="status") {
					// Each comma-separated FHIR status name is mapped to the AptStatus numbers that
					// are reported with that name; names with no live match match nothing.
					List<int> listAptStatusNums=GetAptStatusNums(pair.Value);
					// An empty list becomes " AND FALSE" instead of an empty "IN()", so the query
					// stays valid and returns no live rows. For example, "booked,arrived" yields
					// the Scheduled number twice in the IN list, and the duplicate does no harm.
					retval+=(listAptStatusNums.Count==0 ? " AND FALSE" : " AND AptStatus IN("+string.Join(",",listAptStatusNums.Select(x => SOut.Int(x)))+")");
				}
				else if(pair.Key.ToLower()=="practitioner") {
					// Both ProvNum and ProvHyg are given to the helper as columns for the
					// practitioner reference.
					retval+=" AND "+QueryHelper.ConstructReferenceEqualsClause(pair.Key,pair.Value,ResourceType.Practitioner,"ProvNum","ProvHyg");
				}
				else if(pair.Key.ToLower()=="cancelledreasonsdefids") {//token delimited by commas
					// defNumStr is built as "(a,b,c", and the closing parenthesis is added after
					// the loop.
					string defNumStr="(";
					foreach(string code in pair.Value.Split(',')) {
						SearchToken t=new SearchToken(code);
						// A token with no system passes this check. A token that has a system must
						// match the def base system, compared without regard to case, or the
						// request fails with 400.
						if(t.IsSystemSpecified && t.System.ToLower()!=SearchToken.OD_SYSTEM_DEF_BASE.ToLower()) {
							throw new FHIRException("PractitionerRoles search does not allow a system in the token. Expecting "+SearchToken.OD_SYSTEM_DEF_BASE+".",
								IssueSeverity.error,IssueType.structure,HttpStatusCode.BadRequest);
						}
						// A comma goes before every entry except the first, so the list has no
						// leading comma.
						if(defNumStr!="(") { //not first
							defNumStr+=",";
						}
						AppointmentStatus aptStatus;
						// The code is lowercased because the enum member names are lowercase and
						// Enum.TryParse is case-sensitive here. A numeric string also parses, and
						// if it is not one of the cases below it reaches default and throws.
						if(!Enum.TryParse(t.Code.ToLower(),out aptStatus)) {
							throw new FHIRException("Invalid code for Appointment.",IssueSeverity.error,IssueType.structure,"Invalid Appointment code entered.",
								Lans.g("FHIR","With search criteria")+": "+pair.Key+"="+pair.Value+". "+Lans.g("FHIR","Invalid Appointment code entered."),
								HttpStatusCode.BadRequest);
						}
						// Live appointments are never reported as cancelled, so cancelled maps to
						// UnschedList, like pending; the base clause always excludes it, so both
						// match nothing here.
						switch(aptStatus) {
							// Each status name adds one number. arrived has no case in this
							// switch, so it reaches default and throws.
							case AppointmentStatus.booked:
								defNumStr+=SOut.Int((int)ApptStatus.Scheduled);
								break;
							case AppointmentStatus.cancelled:
								defNumStr+=SOut.Int((int)ApptStatus.UnschedList);
								break;
							case AppointmentStatus.noshow:
								defNumStr+=SOut.Int((int)ApptStatus.Broken);
								break;
							case AppointmentStatus.proposed:
								defNumStr+=SOut.Int((int)ApptStatus.Planned);
								break;
							case AppointmentStatus.pending:
								defNumStr+=SOut.Int((int)ApptStatus.UnschedList);
								break;
							case AppointmentStatus.fulfilled:
								defNumStr+=SOut.Int((int)ApptStatus.Complete);
								break;
							default:
								throw new FHIRException("Invalid code for Appointment.",IssueSeverity.error,IssueType.structure,"Invalid Appointment code entered.",
									Lans.g("FHIR","With search criteria")+": "+pair.Key+"="+pair.Value+". "+Lans.g("FHIR","Invalid Appointment code entered."),
									HttpStatusCode.BadRequest);
						}
					}
					// For example, "booked,noshow" gives " AND AptStatus
					// IN(<Scheduled>,<Broken>)".
					retval+=" AND AptStatus IN"+defNumStr+")";
				}
				else if(pair.Key.ToLower()=="date") { //datetime
					// Repeating the date key adds one clause per value, and the clauses are ANDed,
					// which is how a date range is expressed.
					retval+=" AND "+QueryHelper.ContructDateClause(pair.Key,pair.Value,"AptDateTime");
				}
				else if(pair.Key.ToLower()=="datetimearrived") { //datetime
					retval+=" AND "+QueryHelper.ContructDateClause(pair.Key,pair.Value,"DateTimeArrived");
				}
				else if(pair.Key.ToLower()=="_lastupdated") { //date
					retval+=" AND "+QueryHelper.ContructDateClause(pair.Key,pair.Value,"DateTStamp");
				}
				else {
					// Any key not matched above ends the whole search with a 400 not_supported
					// error.
					throw new FHIRException("Cannot search by: "+pair.Key+".",IssueSeverity.error,IssueType.not_supported,HttpStatusCode.BadRequest);
				}
			}
			// The clause is returned with no ordering or limit, so callers can append more SQL.
			return retval;
		}

		/// <summary>
		/// A cancelled resource arrives here as a HistAppointment from
		/// AppointmentFHIRToAppointment. It is first stored through Appointments.Insert and then
		/// deleted by its AptNum, so FindOneAppointment will look for it among the history rows
		/// with the Delete action.
		/// </summary>
		public static void Insert(Appointment apt) {
			Appointments.Insert(apt);
			if(apt is HistAppointment) {
				Appointments.Delete(apt.AptNum);
			}
		}

		/// <summary>
		/// Writes one AppointmentCreate entry against the patient and AptNum with the FHIR source.
		/// The text names the developer and the appointment start.
		/// </summary>
		public static void CreateLogOnInsert(Appointment apt, string developerName) {
			string logText=Lans.g("FHIR","The following appointment was created or modified through FHIR API for developer")+" "
				+developerName+" "+Lans.g("FHIR","with this date:")+" "+apt.AptDateTime;
			SecurityLogs.MakeLogEntry(Permissions.AppointmentCreate,apt.PatNum,logText,apt.AptNum,LogSources.FHIR);
		}

		/// <summary>
		/// The permission depends on the old status: editing an appointment that was Complete is
		/// logged as AppointmentCompleteEdit, and any other edit as AppointmentEdit.
		/// aptOld.DateTStamp is passed with the entry.
		/// </summary>
		public static void CreateLogOnUpdate(Appointment apt, Appointment aptOld, string developerName) {
			string logText=Lans.g("FHIR","The following appointment was created or modified through FHIR API for developer")+" "
				+developerName+" "+Lans.g("FHIR","with this date:")+" "+apt.AptDateTime;
			logText+=" -- "+apt.ProcDescript;
			SecurityLogs.MakeLogEntry(aptOld.AptStatus==ApptStatus.Complete ? Permissions.AppointmentCompleteEdit : Permissions.AppointmentEdit,
				apt.PatNum,logText,apt.AptNum,LogSources.FHIR,aptOld.DateTStamp);
			// A change in Confirmed adds a second entry under ConfirmUpdate, with the same text.
			if(apt.Confirmed!=aptOld.Confirmed) {
				SecurityLogs.MakeLogEntry(Permissions.ConfirmUpdate,apt.PatNum,logText,apt.AptNum,LogSources.FHIR,aptOld.DateTStamp);
			}
		}

		///<summary>Searches the deleted appointments. Returns an empty list if the search asks for statuses that cannot be deleted appointments.</summary>
		private static List<AppointmentFHIR> GetBrokenAppointments(IEnumerable<KeyValuePair<string,string>> urlParams) {
			// The base clause selects only history rows whose action is Delete. The other
			// parameters narrow them the same way they narrow the live search.
			string command="WHERE HistApptAction="+SOut.Int((int)HistAppointmentAction.Delete)+" ";
			foreach(KeyValuePair<string,string> pair in urlParams) {
				if(pair.Key.ToLower()=="patient") { //token
					command+=" AND "+QueryHelper.ConstructReferenceEqualsClause(pair.Key,pair.Value,ResourceType.Patient,"PatNum");
				}
				else if(pair.Key.ToLower()=="location") {
					command+=" AND "+QueryHelper.ConstructReferenceEqualsClause(pair.Key,pair.Value,ResourceType.Location,"Op");
				}
				else if(pair.Key.ToLower()=="partstatus" || pair.Key.ToLower()=="status") {
					// Every deleted row is reported as cancelled, so only a search that includes
					// "cancelled" can match any of them.
					if(!pair.Value.ToLower().Split(',').Select(x => x.Trim()).Contains(AppointmentStatus.cancelled.ToString())) {
						// Returning here skips the rest of the parameters. Unsupported keys have
						// already thrown while the live query was built, so nothing goes
						// unreported.
						return new List<AppointmentFHIR>();
					}
				}
				else if(pair.Key.ToLower()=="practitioner") {
					command+=" AND "+QueryHelper.ConstructReferenceEqualsClause(pair.Key,pair.Value,ResourceType.Practitioner,"ProvNum","ProvHyg");
				}
				else if(pair.Key.ToLower()=="cancelledreasonsdefids") {//token delimited by commas
					// Uses the same rule as the status branch: if no entry is cancelled, no
					// deleted row can match.
					if(!pair.Value.ToLower().Split(',').Contains(AppointmentStatus.cancelled.ToString())) {
						return new List<AppointmentFHIR>();//Deleted appointments are always cancelled.
					}
				}
				else if(pair.Key.ToLower()=="date") { //datetime
					command+=" AND "+QueryHelper.ContructDateClause(pair.Key,pair.Value,"AptDateTime");
				}
				else if(pair.Key.ToLower()=="datetimearrived") { //datetime
					command+=" AND "+QueryHelper.ContructDateClause(pair.Key,pair.Value,"DateTimeArrived");
				}
				else if(pair.Key.ToLower()=="_lastupdated") { //date
					command+=" AND "+QueryHelper.ContructDateClause(pair.Key,pair.Value,"DateTStamp");
				}
				else {
					throw new FHIRException("Cannot search by: "+pair.Key+".",IssueSeverity.error,IssueType.not_supported,HttpStatusCode.BadRequest);
				}
			}
			// The rows are HistAppointments, so GetApptStatus reports each one as cancelled.
			return HistAppointmentCrud.SelectMany(command).Select(x => AppointmentToAppointmentFHIR(x)).ToList();
		}

		///<summary>Returns the AptStatus numbers of live appointments reported with any of the comma-separated FHIR status names.</summary>
		private static List<int> GetAptStatusNums(string statuses) {
			// Unparsable names are skipped rather than rejected. cancelled and pending have no
			// case and add nothing. For example, "booked,cancelled" gives only Scheduled, and
			// "cancelled" alone gives an empty list.
			List<int> listNums=new List<int>();
			foreach(string status in statuses.ToLower().Split(',').Select(x => x.Trim())) {
				AppointmentStatus aptStatus;
				if(!Enum.TryParse(status,out aptStatus)) {
					continue;
				}
				switch(aptStatus) {
					// arrived and booked both map to Scheduled, because GetApptStatus reports
					// arrived only for Scheduled rows.
					case AppointmentStatus.arrived:
					case AppointmentStatus.booked:
						listNums.Add((int)ApptStatus.Scheduled);
						break;
					case AppointmentStatus.fulfilled:
						listNums.Add((int)ApptStatus.Complete);
						break;
					case AppointmentStatus.noshow:
						listNums.Add((int)ApptStatus.Broken);
						break;
					case AppointmentStatus.proposed:
						listNums.Add((int)ApptStatus.Planned);
						break;
				}
			}
			return listNums;
		}

		///<summary>Returns a copy of the passed in appointment, or a new appointment if null, with the values from the AppointmentFHIR.</summary>
		///Returns a HistAppointment when the status is cancelled.</summary>
		public static Appointment AppointmentFHIRToAppointment(AppointmentFHIR aptF,Appointment apt) {
			// The method fills apt.Copy() rather than the argument itself, or a new Appointment
			// when apt is null.
			apt=apt?.Copy()??new Appointment();
			switch(aptF.status) {
				case AppointmentStatus.arrived:
					apt.DateTimeArrived=aptF.start;
					apt.AptStatus=ApptStatus.Scheduled;
					// A priority below 4 means ASAP. GetPriority writes 1 for ASAP and 5
					// otherwise, so a resource that was read and sent back keeps its priority.
					// Statuses other than arrived and booked leave Priority unchanged.
					apt.Priority=(aptF.priority<4 ? ApptPriority.ASAP : ApptPriority.Normal);
					break;
				case AppointmentStatus.booked:
					apt.AptStatus=ApptStatus.Scheduled;
					apt.Priority=(aptF.priority<4 ? ApptPriority.ASAP : ApptPriority.Normal);
					break;
				// cancelled and noshow are both stored as Broken. cancelled is also wrapped in a
				// HistAppointment before the method returns.
				case AppointmentStatus.cancelled:
				case AppointmentStatus.noshow:
					apt.AptStatus=ApptStatus.Broken;
					break;
				case AppointmentStatus.proposed:
					apt.AptStatus=ApptStatus.Planned;
					break;
				case AppointmentStatus.pending:
					apt.AptStatus=ApptStatus.UnschedList;
					break;
				case AppointmentStatus.fulfilled:
					apt.AptStatus=ApptStatus.Complete;
					break;
				default:
					// Any other status gives None, and CheckForIssues reports None as an error.
					apt.AptStatus=ApptStatus.None;
					break;
			}
			apt.AptDateTime=aptF.start;
			// The duration is written back into aptF and clamped at 0 when end is before start.
			// The pattern holds one '/' for every 5 whole minutes. For example, 9:00 to 9:47 gives
			// 47 minutes and 9 slashes, which reads back as 45 minutes. Anything under 5 minutes
			// gives a single "/".
			aptF.minutesDuration=Math.Max((int)(aptF.end-aptF.start).TotalMinutes,0);
			apt.Pattern=(aptF.minutesDuration>=5 ? new string('/',aptF.minutesDuration/5) : "/");
			apt.Note=aptF.comment;
			if(aptF.participant==null) {
				// With no participants, the patient, operatory and providers keep their copied or
				// default values. The cancelled wrapping still applies.
				return (aptF.status==AppointmentStatus.cancelled ? new HistAppointment(apt) : apt);
			}
			foreach(AppointmentParticipant participant in aptF.participant) {
				// Participants with no actor reference are ignored rather than rejected.
				if(participant.actor==null || participant.actor.reference==null) {
					continue;
				}
				// The reference is parsed into a resource type and an id. Only Location, Patient
				// and Practitioner change fields below.
				SearchReference reference=new SearchReference("actor",participant.actor.reference);
				if(reference.ReferenceType==ResourceType.Location) {
					apt.Op=SIn.Long(reference.Id,false);
				}
				if(reference.ReferenceType==ResourceType.Patient) {
					apt.PatNum=SIn.Long(reference.Id,false);
					// Confirmed is recomputed when it is unset (0), or when its being a confirmed
					// status disagrees with whether the participant is accepted. needsaction gives
					// the unconfirmed status, and any other participant status gives the accepted
					// preference. For example, a confirmed appointment sent back as accepted keeps
					// its specific confirmed status.
					bool isConfirmed=Appointments.GetConfirmedStatuses().Contains(apt.Confirmed);
					if(apt.Confirmed==0 || isConfirmed!=(participant.status==ParticipationStatus.accepted)) {
						apt.Confirmed=(participant.status==ParticipationStatus.needsaction ? Appointments.GetUnconfirmedStatus()
							: PrefC.GetLong(PrefName.ApptEConfirmStatusAccepted));
					}
				}
				// A practitioner with no type becomes the dentist. A typed practitioner is
				// assigned by its codings below.
				if(reference.ReferenceType==ResourceType.Practitioner && participant.type==null) {
					apt.ProvNum=SIn.Long(reference.Id,false);
				}
				if(participant.type==null) {
					continue;
				}
				// Codings from all type concepts are flattened into one sequence. Concepts with no
				// coding list are skipped.
				foreach(Coding coding in participant.type.Where(x => x.coding!=null).SelectMany(x => x.coding)) {
					if(coding==null) {
						continue;
					}
					// Every coding on every participant, including patient and location, must use
					// the standard participation type system, or the whole conversion fails with
					// 400.
					if(coding.system!=Identifier.PARTICIPANT_TYPE_CODE_SYSTEM_STANDARD) {
						throw new FHIRException("Invalid participant type system: "+coding.system+". Only the standard participation type system is supported.",
							IssueSeverity.error,IssueType.code_invalid,HttpStatusCode.BadRequest);
					}
					// Admitter is allowed because GetParticipants writes it for the patient and
					// location participants, so a resource that was read can be sent back
					// unchanged.
					if(!new[] { Identifier.PARTICIPANT_TYPE_CODE_ADMITTER,Identifier.PARTICIPANT_TYPE_CODE_FHIR_PRIMARY_APPT_PROVIDER,
						Identifier.PARTICIPANT_TYPE_CODE_FHIR_SECONDARY_APPT_PROVIDER }.Contains(coding.code))
					{
						throw new FHIRException("Invalid participant type code: "+coding.code,IssueSeverity.error,IssueType.code_invalid,HttpStatusCode.BadRequest);
					}
					// Only practitioner references set provider fields from codings. An admitter
					// coding on a practitioner sets nothing.
					if(reference.ReferenceType!=ResourceType.Practitioner) {
						continue;
					}
					// Primary maps to ProvNum and secondary to ProvHyg, which mirrors
					// GetParticipants. A practitioner carrying both codes fills both fields with
					// the same id.
					if(coding.code==Identifier.PARTICIPANT_TYPE_CODE_FHIR_PRIMARY_APPT_PROVIDER) {
						apt.ProvNum=SIn.Long(reference.Id,false);
					}
					else if(coding.code==Identifier.PARTICIPANT_TYPE_CODE_FHIR_SECONDARY_APPT_PROVIDER) {
						apt.ProvHyg=SIn.Long(reference.Id,false);
					}
				}
			}
			if(aptF.status==AppointmentStatus.cancelled) {
				// The wrapping happens after every field is set, so the HistAppointment carries
				// the converted values.
				apt=new HistAppointment(apt);
			}
			return apt;
		}

		///<summary>Finds Appointment in the database. Returns null if not found.</summary>
		public static Appointment FindOneAppointment(string id) {
			// The live table is checked first. If nothing is found, the method takes the first
			// history row for that number whose action is Delete. It returns null when neither
			// exists.
			long apptNum=SIn.Long(id,true);
			Appointment retApt=AppointmentCrud.SelectOne(apptNum);
			if(retApt==null) {
				retApt=HistAppointments.GetForApt(apptNum).Where(x=>x.HistApptAction==HistAppointmentAction.Delete).FirstOrDefault();
			}
			return retApt;
		}

		///<summary>Finds Appointment in the database. Returns null if not found.</summary>
		public static AppointmentFHIR FindOneAppointmentFHIR(string id) {
			// A null from FindOneAppointment passes through, because AppointmentToAppointmentFHIR
			// returns null for null.
			return AppointmentToAppointmentFHIR(FindOneAppointment(id));
		}

		public static AppointmentFHIR AppointmentToAppointmentFHIR(Appointment apt) {
			if(apt==null) {
				return null;
			}
			AppointmentFHIR rApptFHIR=new AppointmentFHIR();
			rApptFHIR.id=SOut.Long(apt.AptNum);
			// A year of 1880 or earlier is treated as an unset date throughout this class, so meta
			// is left out.
			if(apt.DateTStamp.Year>1880) {
				rApptFHIR.meta=new Meta();
				rApptFHIR.meta.lastUpdated=apt.DateTStamp;
			}
			Identifier idt=new Identifier();
			idt.use=IdentifierUse.usual;
			idt.type=new CodeableConcept() { text="Internal Database Identifier" };
			idt.value=SOut.Long(apt.AptNum);
			rApptFHIR.identifier=new List<Identifier>() { idt };
			rApptFHIR.status=GetApptStatus(apt);
			rApptFHIR.priority=GetPriority(apt);
			rApptFHIR.description=apt.ProcDescript;
			rApptFHIR.start=apt.AptDateTime;
			// end is filled only when the start is set, as start plus 5 minutes per pattern
			// character. For example, "//////" gives 30 minutes. minutesDuration is filled either
			// way.
			if(apt.AptDateTime.Year>1880) {
				rApptFHIR.end=apt.AptDateTime.AddMinutes(apt.Pattern.Length*5);
			}
			rApptFHIR.minutesDuration=apt.Pattern.Length*5;
			rApptFHIR.comment=apt.Note;
			rApptFHIR.participant=GetParticipants(apt);
			return rApptFHIR;
		}
		
		///<summary>Does not do anything with the database. Checks for known database construction issues only.  A list with size zero will indicate no issues found.
		///This function accepts two arguments:
		///	-apt, the appointment to be checked
		///	-aptF, the appointmentFHIR that was passed in by the server. It is necessary to validate the values in the appointmentFHIR that were passed in.</summary>
		public static List<Issue> CheckForIssues(Appointment apt,AppointmentFHIR aptF) {
			// All checks run and every problem is collected, instead of stopping at the first one.
			List<Issue> listIssues=new List<Issue>();
			Issue issue;
			//ApptStatus cannot be ApptStatus.None (0)
			if(apt.AptStatus==ApptStatus.None) {
				issue=new Issue(IssueSeverity.error,IssueType.invalid,
					Lans.g("FHIR","Appointment.AptStatus invalid value for AptStatus: Unsched. Unscheduled Lists or appointments are not supported."));
				listIssues.Add(issue);
			}
			//Patient must be specified and must exist in database.
			if(apt.PatNum==0) {
				// PatNum is 0 after conversion either because a patient reference was given but
				// its id could not be used, or because no patient was given. The two cases get
				// different messages.
				if(aptF.participant!=null && aptF.participant.Any(x => x.actor!=null && x.actor.ReferenceType==ResourceType.Patient && !String.IsNullOrEmpty(x.actor.Id))) {//invalid patient reference.
					issue=new Issue(IssueSeverity.error,IssueType.business_rule,
						Lans.g("FHIR","Appointment.Participant.Actor.Patient invalid: failed to locate patient document with specified FHIR id."));
					listIssues.Add(issue);
				}
				else {//no patient specified.
					issue=new Issue(IssueSeverity.error,IssueType.business_rule,
						Lans.g("FHIR","Appointment.Participant.Actor.Patient is required but it was not specified."));
					listIssues.Add(issue);
				}
			}
			else if(Patients.GetPat(apt.PatNum)==null) {//valid patient not found.
				issue=new Issue(IssueSeverity.error,IssueType.business_rule,
					Lans.g("FHIR","Appointment.Participant.Actor.Patient invalid: failed to locate patient document with specified FHIR id."));
				listIssues.Add(issue);
			}
			//Location must be specified and must exist in database unless status is either proposed or cancelled so that user is able to schedule appointment.
			if(apt.Op==0) {
				if(aptF.participant!=null && aptF.participant.Any(x => x.actor!=null && x.actor.ReferenceType==ResourceType.Location && !String.IsNullOrEmpty(x.actor.Id))) {//invalid operatory reference.
					issue=new Issue(IssueSeverity.error,IssueType.business_rule,
						Lans.g("FHIR","Appointment.Participant.Actor.Location invalid: failed to locate location document with specified FHIR id."));
					listIssues.Add(issue);
				}
				else if(!new[] { AppointmentStatus.proposed,AppointmentStatus.cancelled }.Contains(aptF.status)) {//no operatory specified.
					issue=new Issue(IssueSeverity.error,IssueType.business_rule,
						Lans.g("FHIR","Appointment.Participant.Actor.Location is required but it was not specified."));
					listIssues.Add(issue);
				}
			}
			//Provider specified must exist in database as a valid provider.
			if(apt.ProvNum!=0 && Providers.GetExists(x=>x.ProvNum==apt.ProvNum)==false) {
				issue=new Issue(IssueSeverity.error,IssueType.business_rule,
					Lans.g("FHIR","Appointment.Participant.Actor.Practitioner invalid: failed to locate practitioner document with specified FHIR id."));
				listIssues.Add(issue);
			}
			if(apt.ProvHyg!=0 && Providers.GetExists(x =>x.ProvNum==apt.ProvHyg)==false) {
				issue=new Issue(IssueSeverity.error,IssueType.business_rule,
					Lans.g("FHIR","Appointment.Participant.Actor.Practitioner invalid: failed to locate practitioner document with specified FHIR id."));
				listIssues.Add(issue);
			}
			//Start and end dates are required unless proposed or cancelled status.
			if(aptF.start.Year<1880 || aptF.end.Year<1880) {
				if(!new[] { AppointmentStatus.proposed,AppointmentStatus.cancelled }.Contains(aptF.status)) {
					issue=new Issue(IssueSeverity.error,IssueType.required,
						Lans.g("FHIR","Appointment start and end dates are required unless appointment is proposed or cancelled."));
					listIssues.Add(issue);
				}
			}
			//If one date is valid both must be valid.
			if((aptF.start.Year>1880 && aptF.end.Year<1880) || (aptF.start.Year<1880 && aptF.end.Year>1880)) {
				issue=new Issue(IssueSeverity.error,IssueType.required,
					Lans.g("FHIR","Start and end date of appointment must both be included. Cannot include only one."));
				listIssues.Add(issue);
			}
			//Start date must be before end date.
			if(aptF.start.Year>1880 && aptF.start>aptF.end) {
				issue=new Issue(IssueSeverity.error,IssueType.invalid,
					Lans.g("FHIR","Appointment.Start greater than Appointment.End."));
				listIssues.Add(issue);
			}
			else if(aptF.end.Year>1880 && aptF.start>aptF.end.AddMinutes(-PrefC.GetInt(PrefName.AppointmentTimeIncrement))) {
				issue=new Issue(IssueSeverity.error,IssueType.business_rule,
					Lans.g("FHIR","Appointment.Start must be within 1 appointment length, which is "+PrefC.GetInt(PrefName.AppointmentTimeIncrement).ToString()
					+" minutes, of appointment end time."));
				listIssues.Add(issue);
			}
			//start and end dates must be on the same day. EG: start = 4/7/2019 1:00 PM, end = 4/7/2019 1:30 PM are valid while 
			//start = 4/7/2019 1:00 PM, end = 4/8/2019 1:30 PM are not valid.
			if(aptF.start.Year>1880 && aptF.end.Year>1880 && aptF.start.Date!=aptF.end.Date) {
				issue=new Issue(IssueSeverity.error,IssueType.business_rule,
					Lans.g("FHIR","Appointment.Start and Appointment.End must be on the same day."));
				listIssues.Add(issue);
			}
			//The timeslot must be available in the treatment room
			if(!new[] { AppointmentStatus.proposed,AppointmentStatus.cancelled }.Contains(aptF.status)
				&& !Appointments.IsSlotAvailable(apt.AptDateTime,apt.AptDateTime.AddMinutes(apt.Pattern.Length*5),apt.Op,apt))
			{
				issue=new Issue(IssueSeverity.error,IssueType.business_rule,
					Lans.g("FHIR","The selected timeslot is already booked or blocked in that treatment room."));
				listIssues.Add(issue);
			}
			//At least one participant must be a patient. The patient must be accepted or need action.
			AppointmentParticipant participant=aptF.participant?.FirstOrDefault(x=>x.actor!=null && x.actor.ReferenceType==ResourceType.Patient);
			if(participant==null) {
				issue=new Issue(IssueSeverity.error,IssueType.business_rule,
					Lans.g("FHIR","Appointment.Participant.Actor.Patient must be specified in the list of participants of this appointment."));
				listIssues.Add(issue);
			}
			if(participant!=null && !new[] { ParticipationStatus.accepted,ParticipationStatus.needsaction }.Contains(participant.status)) {
				issue=new Issue(IssueSeverity.error,IssueType.business_rule,
					Lans.g("FHIR","Appointment.Participant.Actor.Patient must have a status of accepted or needsaction. Please verify the participation status of this patient."));
				listIssues.Add(issue);
			}
			return listIssues;
		}

		///<summary>This function modifies the given Appointment passed in by reference. Pass in a new Appointment to have all of the fields
		///not required by FHIR filled in with their default values calculated from the database essential fields.</summary>
		public static void AssignNecessaryFields(Appointment apt) {
			// pat is used without a null check, so PatNum must name an existing patient, which
			// CheckForIssues verifies.
			Patient pat=Patients.GetPat(apt.PatNum);
			// A patient counts as new when they have no first visit date and no completed
			// procedures.
			if(pat.DateFirstVisit.Year<1880 && !Procedures.AreAnyComplete(pat.PatNum)) {
				apt.IsNewPatient=true;
			}
			// A date asked to arrive that is not set yet comes from the start time and the patient's minutes.
			if(apt.DateTimeAskedToArrive.Year<1880 && pat.AskToArriveEarly>0) {
				// For example, a 10:00 start with 15 minutes gives 9:45. An arrival time that is
				// already set is kept.
				apt.DateTimeAskedToArrive=apt.AptDateTime.AddMinutes(-pat.AskToArriveEarly);
			}
			Operatory op=Operatories.GetOperatory(apt.Op);
			List<Schedule> listSchedules=Schedules.RefreshDayEdit(apt.AptDateTime);
			// These start as the requested providers, so the hygiene decision below sees them when
			// no schedule lookup replaces them.
			long assignedProvDentistNum=apt.ProvNum;
			long assignedProvHygienistNum=apt.ProvHyg;
			#region Prov Dentist
			// The order of fallbacks is the patient's primary provider, then the practice default,
			// and then the provider scheduled in the operatory at that time, which wins when
			// nonzero.
			if(apt.ProvNum==0) {
				apt.ProvNum=pat.PriProv;
				if(pat.PriProv==0) {//No primary provider for the patient, use the practice default.
					apt.ProvNum=PrefC.GetLong(PrefName.PracticeDefaultProv);
				}
				//If op assigned and schedule makes them assigned.
				if(op!=null) {
					assignedProvDentistNum=Schedules.GetAssignedProvNumForSpot(listSchedules,op,false,apt.AptDateTime);
					if(assignedProvDentistNum!=0) {
						apt.ProvNum=assignedProvDentistNum;
					}
				}
			}
			#endregion Prov Dentist
			#region Prov Hygienist
			if(apt.ProvHyg==0) {
				apt.ProvHyg=pat.SecProv;
				if(op!=null) {
					assignedProvHygienistNum=Schedules.GetAssignedProvNumForSpot(listSchedules,op,true,apt.AptDateTime);
					// A scheduled hygienist replaces the patient's secondary provider. When
					// ApptsDefaultToMySchedule is on, the scheduled value is used even when it is
					// 0.
					if(assignedProvHygienistNum!=0 || Prefs.GetBoolNoCache(PrefName.ApptsDefaultToMySchedule)) {
						apt.ProvHyg=assignedProvHygienistNum;
					}
				}
			}
			#endregion Prov Hygienist
			#region Is Hygiene
			//Has operatory set to hygiene mode, then appt shows as being a hygiene appt.
			if(op!=null && op.IsHygiene) {
				apt.IsHygiene=true;
			}
			else if(assignedProvDentistNum==0) {//No dentist scheduled, use hygienist if they are scheduled.
				if(assignedProvHygienistNum!=0) {
					apt.IsHygiene=true;
				}
			}
			else if(assignedProvHygienistNum==0) {//Dentist scheduled, but no hygienist, appointment not hygiene.
				apt.IsHygiene=false;
			}
			else if(op!=null && op.ProvDentist!=0) {
				apt.IsHygiene=false;//Dentist scheduled, hygienist scheduled, operatory has dentist, appointment not hygiene.
			}
			#endregion Is Hygiene
			#region Clinics
			//Use the patient's clinic unless the operatory has a clinic.
			if(apt.ClinicNum==0) {
				apt.ClinicNum=pat.ClinicNum;
				if(op!=null && op.ClinicNum!=0) {//If op assigned and clinic makes them assigned.
					apt.ClinicNum=op.ClinicNum;
				}
			}
			#endregion Clinics
		}

		private static AppointmentStatus GetApptStatus(Appointment apt) {
			// Any history row is reported as cancelled, whatever its stored status.
			if(apt is HistAppointment) {
				return AppointmentStatus.cancelled;
			}
			switch(apt.AptStatus) {
				case ApptStatus.Scheduled:
					// A Scheduled appointment counts as arrived when its arrival time of day is
					// set and its dismissal time is not. A time of exactly midnight counts as
					// unset.
					if(apt.DateTimeArrived.TimeOfDay!=TimeSpan.Zero && apt.DateTimeDismissed.TimeOfDay==TimeSpan.Zero) {
						return AppointmentStatus.arrived;
					}
					return AppointmentStatus.booked;
				case ApptStatus.Complete:
					return AppointmentStatus.fulfilled;
				case ApptStatus.UnschedList:
				case ApptStatus.Planned:
					return AppointmentStatus.proposed;
				case ApptStatus.Broken:
					return AppointmentStatus.noshow;
				default:
					return AppointmentStatus.proposed;
			}
		}
		
		/// <summary>
		/// Only ASAP maps to 1 and everything else to 5. Both sides of the inbound threshold of 4
		/// are covered, so the value survives a round trip.
		/// </summary>
		private static int GetPriority(Appointment apt) {
			if(apt.Priority==ApptPriority.ASAP) {
				return 1;
			}
			return 5;
		}

		private static List<AppointmentParticipant> GetParticipants(Appointment apt) {
			// Participants are added in a fixed order: patient, dentist, hygienist, operatory.
			// Each is added only when its number is nonzero.
			List<AppointmentParticipant> retVal=new List<AppointmentParticipant>();
			AppointmentParticipant participant;
			if(apt.PatNum!=0) {
				participant=new AppointmentParticipant();
				Coding c=new Coding();
				c.code=Identifier.PARTICIPANT_TYPE_CODE_ADMITTER;//Could use primary but it's a 1-1 mapping.
				c.system=Identifier.PARTICIPANT_TYPE_CODE_SYSTEM_STANDARD;
				c.display="participation-type";
				participant.type=new List<CodeableConcept>() { new CodeableConcept() { coding=new List<Coding>() { c } } };
				// The actor id is the bare number as a string, the same form
				// AppointmentFHIRToAppointment reads back into PatNum.
				participant.actor=new Reference(ResourceType.Patient,apt.PatNum.ToString(),Patients.GetLim(apt.PatNum).GetNameFirstOrPrefML());
				participant.required=ParticipantRequired.required;
				// accepted here matches the confirmed-status test that
				// AppointmentFHIRToAppointment uses, so an unchanged resource does not change
				// Confirmed.
				participant.status=Appointments.GetConfirmedStatuses().Contains(apt.Confirmed)?ParticipationStatus.accepted:ParticipationStatus.needsaction;
				retVal.Add(participant);
			}
			if(apt.ProvNum!=0) {
				participant=new AppointmentParticipant();
				participant.type=new List<CodeableConcept> { new CodeableConcept() };
				participant.type[0].coding=new List<Coding>();
				// ProvNum is always written as primary and the hygienist as secondary, matching
				// how the codes are read back.
				participant.type[0].coding.Add(new Coding() {
					code=Identifier.PARTICIPANT_TYPE_CODE_FHIR_PRIMARY_APPT_PROVIDER,
					system=Identifier.PARTICIPANT_TYPE_CODE_SYSTEM_STANDARD,
					display="Primary performer"
				});
				// The practitioner is marked accepted no matter what the appointment status is.
				participant.actor=new Reference(ResourceType.Practitioner,apt.ProvNum.ToString(),Providers.GetFormalName(apt.ProvNum));
				participant.required=ParticipantRequired.required;
				participant.status=ParticipationStatus.accepted;
				retVal.Add(participant);
			}
			if(apt.ProvHyg!=0) {
				participant=new AppointmentParticipant();
				participant.type=new List<CodeableConcept> { new CodeableConcept() };
				participant.type[0].coding=new List<Coding>();
				participant.type[0].coding.Add(new Coding() {
					code=Identifier.PARTICIPANT_TYPE_CODE_FHIR_SECONDARY_APPT_PROVIDER,
					system=Identifier.PARTICIPANT_TYPE_CODE_SYSTEM_STANDARD,
					display="Secondary performer"
				});
				participant.actor=new Reference(ResourceType.Practitioner,apt.ProvHyg.ToString(),Providers.GetFormalName(apt.ProvHyg));
				participant.required=ParticipantRequired.required;
				participant.status=ParticipationStatus.accepted;
				retVal.Add(participant);
			}
			if(apt.Op!=0) {//if no operatory then the location will be specified while booking, not created with the record
				participant=new AppointmentParticipant();
				Coding c=new Coding();
				c.code=Identifier.PARTICIPANT_TYPE_CODE_ADMITTER;//Don't know what to use, this is the highest mapping an operatory came up with.
				c.system=Identifier.PARTICIPANT_TYPE_CODE_SYSTEM_STANDARD;
				c.display="participation-type";
				participant.type=new List<CodeableConcept>() { new CodeableConcept() { coding=new List<Coding>() { c } } };
				participant.actor=new Reference(ResourceType.Location,apt.Op.ToString(),Operatories.GetAbbrev(apt.Op));
				participant.required=ParticipantRequired.required;
				participant.status=ParticipationStatus.accepted;
				retVal.Add(participant);
			}
			return retVal;
		}

		/// <summary>
		/// Advertises read, type search, create and update, with no versioning, history or
		/// conditional operations. The search parameter list is kept by hand, so changing the keys
		/// that the two query builders accept does not change it.
		/// </summary>
		public static RestResource GetResourceCapability() {
			RestResource restRCs=new RestResource();
			restRCs.type=ResourceType.Appointment;
			restRCs.interaction=new List<ResourceInteraction>();
			restRCs.interaction.Add(new ResourceInteraction() { code=TypeRestfulInteraction.read });
			restRCs.interaction.Add(new ResourceInteraction() { code=TypeRestfulInteraction.search_type });
			restRCs.interaction.Add(new ResourceInteraction() { code=TypeRestfulInteraction.create });
			restRCs.interaction.Add(new ResourceInteraction() { code=TypeRestfulInteraction.update });
			restRCs.versioning=ResourceVersionPolicy.no_version;
			restRCs.readHistory=false;
			restRCs.updateCreate=false;
			restRCs.conditionalCreate=false;
			restRCs.conditionalUpdate=false;
			restRCs.conditionalDelete=ConditionalDeleteStatus.not_supported;
			restRCs.searchParam=new List<RestSearchParam>();
			restRCs.searchParam.Add(new RestSearchParam() {
				name="patient",
				type=SearchParamType.reference,
				documentation="Returns a list of appointments with the patient specified in the parameter.",
				target=new List<ResourceType>() { ResourceType.Patient },
			});
			restRCs.searchParam.Add(new RestSearchParam() {
				name="location",
				type=SearchParamType.reference,
				documentation="Returns a list of appointments in the treatment room or location specified in the parameter. For a location to be created as a"
					+" treatment room in MeldaRel the operatory must have location operatives.",
				target=new List<ResourceType>() { ResourceType.Location },
			});
			restRCs.searchParam.Add(new RestSearchParam() {
				name="partstatus",
				type=SearchParamType._string,
				documentation="Returns a list of appointments whose status match. Possible values are arrived,booked, cancelled, fulfilled, noshow, and proposed"
				+". More than one status can be added by separating desired statuses with a comma",
			});
			restRCs.searchParam.Add(new RestSearchParam() {
				name="practitioner",
				type=SearchParamType.reference,
				documentation="Returns a list of appointments whose provider or hygienist are the practitioner specified in the parameter.",
				target=new List<ResourceType>() { ResourceType.Practitioner },
			});
			restRCs.searchParam.Add(new RestSearchParam() {
				name="status",
				type=SearchParamType.token,
				documentation="Returns a list of appointments with the status specified in the parameter."
				+" Code parameters must have a system specified. The system for AppointmentStatus is {0} and the code must be in lowercase for the query."
				,
			});
			// The {0} to {5} placeholders in this text are not filled in here.
			restRCs.searchParam.Add(new RestSearchParam() {
				name="date",
				type=SearchParamType.date,
				documentation="Appointment date search."
				+" Supports :missing search for checking whether a value is present or not as well as comparator prefixes and date value. The date value"
				+" must be in the format YYYY[-MM[-DD]]. Not case sensitive. Use any of the following prefixes followed by the date value in the format"
				+" YYYY[-MM[-DD]],separate date from prefix with no space. Examples: "
				+"SA2003-05-07 means any date after May 7th, 2003; "
				+"SA2003-05 means any date after end of May, 2003; "
				+"SA2003 means any date after the year 2003; "
				+"LT2003 means any date before the year 2003; "
				+"GE2003 means any date on the year 2003 or after;"
				+" LE2003 means any date on the year 2003 or before; and"
				+" NE2003 means any date not on the year 2003. "
				+"To specify a range: "
				+"?date=1993-02-01&date=SA2000&date=LE2015-02-01."
				+" The keyword {0} for comparator prefixes means equal to, it is the default as well,"
				+" {1} means greater than, {2} means greater than or equal to, {3} means less than, {4} means less than or equal to,"
				+"and {5} means not equal to. If no prefix is added the search will default to {0}."
			});
			// datetimearrived is matched by the query builders against the DateTimeArrived column
			// as a date clause.
			restRCs.searchParam.Add(new RestSearchParam() {
				name="datetimearrived",
				type=SearchParamType.date,
				documentation="Returns appointments that have not arrived yet.",
			});
			return restRCs;
		}
	}
}
