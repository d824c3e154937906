using System.Linq;
using System.Collections.Generic;
using System;
using WeldaNex;
using Newtonsoft.Json;
using System.Net;
using CodeBase;
using WeldaNex.Crud;
using DataConnectionBase;

namespace BrideZo.DataInterface {
	public class Slots {
		#region Methods - Get
		public static Slot FindOneSlot(String id) {
			return GetSlotsFromSearch(new Dictionary<string, string>() { { "schedule", id.Substring(0,Math.Max(0,id.Length-24)) }, { "_id", id } }).FirstOrDefault();
		}

		public static List<Slot> GetSlotsFromSearch(IEnumerable<KeyValuePair<string, string>> urlParams) {
			List<Slot> listSlots = new List<Slot>();
			String scheduleIds = Shared.ValueForParam(urlParams, "schedule");
			String startFilterDate = Shared.ValueForParam(urlParams, "start");
			if (String.IsNullOrEmpty(scheduleIds) && String.IsNullOrEmpty(startFilterDate)) {
				throw new FHIRException("A 'schedule' or 'start' search parameter is required for searching slots.",
						IssueSeverity.fatal, IssueType.required, HttpStatusCode.BadRequest);
			}
			else if (String.IsNullOrEmpty(scheduleIds)) {
				if (startFilterDate.Length >= 8) {
					// With no 'schedule' parameter, everything but the last 8 characters of the
					// 'start' value is used as the schedule id list. For example "ab12345678"
					// gives "ab". Values shorter than 8 characters are used whole.
					scheduleIds = startFilterDate.Substring(0,startFilterDate.Length-8); 
				}
				else { 
					scheduleIds = startFilterDate;
				}
			}
			//This will determine how granular a Slot will be. I.E. A slot could be 20, 10, 30, 60 mins, etc.
			Prefs.RefreshCache();
			// The preference is read after refreshing the cache so that a changed increment
			// applies to this request. Every slot across all schedules uses this same length in
			// minutes.
			int slotLength = PrefC.GetInt(PrefName.AppointmentTimeIncrement);
			//Get each schedule that matches the Ids
			foreach(string sched in scheduleIds.Split(',')) {
				ScheduleFHIR schedule = ScheduleFHIRs.FindOneScheduleFHIR(new SearchReference("Schedule",sched).Id);
				// Schedules that are missing, or that lack an actor or planning horizon, are
				// skipped without error, so an unknown id adds no slots instead of failing the
				// search.
				if (schedule != null && schedule.actor != null && schedule.planningHorizon != null) {
					List<Appointment> listAppts;
					List<WeldaNex.Schedule> listScheds;
					//Find all appointments for actor (either practitioner or location) and schedule
					if (schedule.actor.ReferenceType == ResourceType.Location) {
						listAppts = getAppointmentsInRange(schedule.planningHorizon.start, schedule.planningHorizon.end,SIn.Long(schedule.actor.Id));
						listScheds = getSchedsInRange(schedule.planningHorizon.start,schedule.planningHorizon.end,SIn.Long(schedule.actor.Id));
					}
					else if (schedule.actor.ReferenceType == ResourceType.Practitioner) {
						listAppts = getAppointmentsInRangeForProvider(schedule.planningHorizon.start, schedule.planningHorizon.end, SIn.Long(schedule.actor.Id));
						listScheds = getSchedsInRangeForProvider(schedule.planningHorizon.start,schedule.planningHorizon.end,SIn.Long(schedule.actor.Id));
					}
					else {
						throw new FHIRException("The 'actor' of type: " + schedule.actor.ReferenceType.ToString() + " is not supported.",
						IssueSeverity.error, IssueType.not_supported, HttpStatusCode.InternalServerError);
					}
					//Create time slots that are properly sized and marked as busy or free
					listSlots.AddRange(createTimeSlots(listScheds,listAppts,schedule,slotLength));
				}
			}
			#region Search Parameters
			// Filters run in parameter order, each narrowing the list left by the previous one.
			// Repeating a parameter therefore ANDs the conditions, so 'start=ge…' plus 'start=le…'
			// gives a range.
			foreach (KeyValuePair<string, string> kvp in urlParams) {
				switch (kvp.Key.ToLower()) {
					case "status":
						var listStatuses = new List<SlotStatus>();
						// Comma separated values within one 'status' parameter are ORed together.
						foreach (string status in kvp.Value.Split(',')) {
							SearchToken sToken = new SearchToken(status);
							// A token that names a system is accepted only for the slot status
							// system, compared without regard to case.
							if (sToken.IsSystemSpecified && sToken.System.ToLower() != "http://hl7.org/fhir/slotstatus") {
								throw new FHIRException("The system is not supported for the 'status' search param.",
									IssueSeverity.error, IssueType.structure, HttpStatusCode.BadRequest);
							}
							switch (sToken.Code.ToLower()) {
								case "busy":
									listStatuses.Add(SlotStatus.busy);
									break;
								case "busy-unavailable":
									listStatuses.Add(SlotStatus.busy_unavailable);
									break;
								case "free":
									listStatuses.Add(SlotStatus.free);
									break;
								case "busy-tentative":
									listStatuses.Add(SlotStatus.busy_tentative);
									break;
								default:
									throw new FHIRException("The value is not supported for the 'status' search param.",
										IssueSeverity.error, IssueType.value, "http://hl7.org/fhir/slotstatus",
										Lans.g("enumFhirSlotStatus","This search parameter only supports one of the following") + " '" + kvp.Key + "'='" + kvp.Value + "'. " +
										Lans.g("enumFhirSlotStatus","busy, busy-unavailable, free, busy-tentative"), HttpStatusCode.BadRequest);
							}
						}
						listSlots = listSlots.FindAll(x => listStatuses.Exists(y => y == x.status));
						break;
					case "identifier":
						// Identifier matching ignores case and succeeds if any of the slot's
						// identifiers equals the value.
						listSlots = listSlots.FindAll(x => x.identifier.Any(y=>y.value.ToLower()==kvp.Value.ToLower()));
						break;
					default:
						// Any key beginning with "start" is treated as a date filter. Both no
						// prefix and "eq" mean an exact match on the slot start.
						if (kvp.Key.ToLower().StartsWith("start")) {
							DateQueryParam dateParam = new DateQueryParam(kvp.Value);
							switch (dateParam.Prefix) {
								case "":
									listSlots = listSlots.FindAll(x => x.start == dateParam.Date);
									break;
								case "eq":
									listSlots = listSlots.FindAll(x => x.start == dateParam.Date);
									break;
								case "ne":
									listSlots = listSlots.FindAll(x => x.start != dateParam.Date);
									break;
								case "gt":
									listSlots = listSlots.FindAll(x => x.start > dateParam.Date);
									break;
								case "lt":
									listSlots = listSlots.FindAll(x => x.start < dateParam.Date);
									break;
								case "ge":
									listSlots = listSlots.FindAll(x => x.start >= dateParam.Date);
									break;
								case "le":
									listSlots = listSlots.FindAll(x => x.start <= dateParam.Date);
									break;
								default:
									throw new FHIRException(Lans.g("enumFhirParamPrefix","Prefix") + " '" + dateParam.Prefix + "' is not supported for the 'start' DateTime search parameter." +
										Lans.g("enumFhirParamPrefix","Supported prefixes are"),
										IssueSeverity.error, IssueType.structure, "http://hl7.org/fhir/restful-operations.html#search", Lans.g("enumFhirParamPrefix","Please refer to subsection 2.15.1.3 on this webpage") + " '" + kvp.Key + "'='" + kvp.Value + "'. " +
										Lans.g("enumFhirParamPrefix","Supported prefixes are"), HttpStatusCode.BadRequest);
							}
							break;
						}
						else if (kvp.Key.ToLower() == "_id") {
							listSlots = listSlots.FindAll(x => x.id == kvp.Value);
							break;
						}
						else {
							// Unknown parameters are rejected rather than ignored, so clients find
							// out when a filter was not applied.
							throw new FHIRException("The search parameter '" + kvp.Key + "' is not supported by this resource. ", IssueSeverity.error, IssueType.not_supported, HttpStatusCode.BadRequest);
						}
				}
			}
			#endregion
			return listSlots;
		}

		///<summary>Creates the time period that will be occupied by one open appointment and finds the status of that period's availability. listSchedules must be properly filtered
		///for the desired provider and operatory, and listApts must be properly filtered for the desired provider and operatory.
		///slotLength is the length in minutes of each slot.</summary>
		private static List<Slot> createTimeSlots(List<WeldaNex.Schedule> listSchedules,List<Appointment> listApts,ScheduleFHIR sched,int slotLength) {
			// The horizon is stepped in whole slotLength increments from its start, so the last
			// slot can run past the horizon end. For example, a 50 minute horizon with 20 minute
			// slots gives slots starting at 0, 20 and 40, and the last one ends at 60.
			List<Slot> listSlots = new List<Slot>();
			//Loop from start of planning horizon until the end of planning horizon. Increment by slotlength each pass.
			for(DateTime i = sched.planningHorizon.start;i<sched.planningHorizon.end;i = i.AddMinutes(slotLength)) {
				Slot slot = new Slot();
				slot.start = i;
				slot.end = i.AddMinutes(slotLength);
				slot.schedule = new Reference(ResourceType.Schedule,sched.id,"Represents the creation time slot.");
				//Any one of our schedules overlap this potential slot.
				if (listSchedules.Any(x=>{return slot.start < x.SchedDate.Add(x.StopTime) && slot.end > x.SchedDate.Add(x.StartTime);})) {
					// Appointment length is the pattern length times 5 minutes. For example, a 6
					// character pattern runs 30 minutes. The overlap is half-open, the same as the
					// schedule test above.
					int aptCount = listApts.Count(x=>{return slot.start < x.AptDateTime.AddMinutes(x.Pattern.Length*5) && slot.end > x.AptDateTime;});//Any one of our appts overlap this potential slot.
					if (aptCount>0) {
						slot.status = SlotStatus.busy;
					}
					else {
						slot.status = SlotStatus.free;
					}
					// A slot is overbooked only when two or more appointments overlap it; a single
					// appointment makes it busy but not overbooked.
					slot.overbooked = aptCount>1;
					// The id joins the schedule id with the start and end date and time digits
					// (yyyyMMddHHmm). The identifier repeats the id so that
					// 'identifier' searches can match it.
					slot.id = sched.id + slot.start.ToString("yyyyMMddHHmm") + slot.end.ToString("yyyyMMddHHmm");
					slot.identifier = new List<Identifier>() {new Identifier(){ value =  slot.id}};
					listSlots.Add(slot);
				}
			}
			return listSlots;
		}

		///<summary>Elements of the start, end, provNum and operatoryNum are inserted directly into the query, so they should never come directly from the user.</summary>
		private static List<Appointment> getAppointmentsInRangeForProvider(DateTime start,DateTime end,long provNum) //filtered to return only sched statuses 1,2, and 5.
		{
			// The provider query excludes appointments with no operatory. It keeps appointments
			// that start inside the range and whose end, computed from the pattern length, falls
			// after the range start. Only statuses 1, 2 and 5 are returned.
			return AppointmentCrud.SelectMany("WHERE Op !=0 AND ProvNum ="+SOut.Long(provNum)+" AND AptDateTime >= "+SOut.DateT(start)+" AND AptDateTime <= "+SOut.DateT(end)+
				" AND "+DbHelper.DateAddMinute("AptDateTime","(LENGTH(Pattern)*5)")+" > "+ SOut.DateT(start) + " AND AptDateTime < "+SOut.DateT(end)+//This end of this appointment must overlap our potential slot.
				" AND AptStatus IN("+string.Join(",",new object[] { 1,2,5 })+")");
		}

		///<summary>Elements of the start, end, provNum and operatoryNum are inserted directly into the query, so they should never come directly from the user.</summary>
		private static List<Appointment> getAppointmentsInRange(DateTime start,DateTime end,long operatoryNum) //filtered to return only sched statuses 1,2, and 5.
		{
			// The operatory query uses inclusive comparisons where the provider query uses strict
			// ones. Statuses are limited to 1, 2 and 5 here as well.
			return AppointmentCrud.SelectMany("WHERE Op ="+SOut.Long(operatoryNum)+" AND AptDateTime >= "+SOut.DateT(start)+" AND AptDateTime <= "+SOut.DateT(end)+
				" AND "+DbHelper.DateAddMinute("AptDateTime","LENGTH(Pattern)*5")+" >= "+ SOut.DateT(start) + " AND AptDateTime <= "+SOut.DateT(end)+//This end of this appointment must overlap our potential slot.
				" AND AptStatus IN("+string.Join(",",new object[] { 1,2,5 })+")");
		}

		///<summary>Not an exact range match.  It gets the schedules that has at least 1 minute in between the range given.
		///Sched.SchedDate.Date is used to check if all or part of that date is within range. Meaning, you can query from October 1st to October 1st
		///and see all schedules that happen on Oct 1st, even if they happen at 1:00 PM.  Shorthand is also not performed.
		///Elements of the dateStart, dateEnd, provNum and operatoryNum are inserted directly into the query, so they should never come directly from the user.</summary>
		private static List<WeldaNex.Schedule> getSchedsInRange(DateTime dateStart,DateTime dateEnd,long operatoryNum)
		{
			// The comparison is on the date only, so every schedule on the boundary days is
			// returned. The finer time overlap is decided later when slots are built.
			return ScheduleCrud.SelectMany("WHERE Status =0 AND SchedDate >= "+SOut.Date(dateStart)+" AND SchedDate <= "+SOut.Date(dateEnd)+" AND ScheduleType="+SOut.Int(1)
				+" AND ScheduleNum IN (SELECT ScheduleNum FROM scheduleop WHERE OperatoryNum="+SOut.Long(operatoryNum)+") ORDER BY SchedDate, StartTime");
		}

		///<summary>Not an exact range match.  It gets the schedules that has at least 1 minute in between the range given.  And the sched against the date only,
		///so anytime during the day is good for sched.SchedDate.Date.  Shorthand is also not performed.
		///Elements of the dateStart, dateEnd, provNum and operatoryNum are inserted directly into the query, so they should never come directly from the user.</summary>
		private static List<WeldaNex.Schedule> getSchedsInRangeForProvider(DateTime dateStart,DateTime dateEnd,long provNum)
		{
			// Provider schedules use ScheduleType 3, where operatory schedules use 1. Results are
			// ordered by date and start time.
			return ScheduleCrud.SelectMany("WHERE ScheduleType=3 AND Status = 0 AND ProvNum = "+SOut.Long(provNum)+" AND SchedDate >= "+SOut.Date(dateStart)+" AND SchedDate <= "+SOut.Date(dateEnd)
				+" ORDER BY SchedDate,StartTime");//Prov schedules
		}
		#endregion

		#region Capability Statement
		///<summary>Gets the array of resources for the CapabilityStatement.</summary>
		public static RestResource GetResourceCapability() {
			// Only read and type level search are advertised. There is no versioning, history, or
			// create, update or delete support, in line with slots being computed on each request
			// rather than stored.
			RestResource resource = new RestResource() {
				type = ResourceType.Slot,
				interaction = new List<ResourceInteraction>(),
			};
			resource.interaction.Add(new ResourceInteraction() {
				code = TypeRestfulInteraction.read
			});
			resource.interaction.Add(new ResourceInteraction() {
				code = TypeRestfulInteraction.search_type
			});
			resource.versioning = ResourceVersionPolicy.no_version;
			resource.readHistory = false;
			resource.updateCreate = false;
			resource.conditionalCreate = false;
			resource.conditionalUpdate = false;
			resource.conditionalDelete = ConditionalDeleteStatus.not_supported;
			resource.searchParam = new List<RestSearchParam>();
			resource.searchParam.Add(new RestSearchParam() {
				name = "identifier",
				type = SearchParamType.token,
				documentation = "Allows a single or multiple productionType custom identifiers to be specified.  Most clients will only use the cIdentifier from the efaq tool."
			});
			resource.searchParam.Add(new RestSearchParam() {
				name = "start",
				type = SearchParamType._string,
				documentation = "Allows a new data range search for all appointments in OD.  Currently defaults to appointment's entry entity."
			});
			resource.searchParam.Add(new RestSearchParam() {
				name = "schedule",
				type = SearchParamType.reference,
				documentation = "This is only needed for delphi scheduling.  This allows us to get appointment in the period between appointment event start and end datetimes."
				,target=new List<ResourceType>() { ResourceType.Schedule }
			});
			resource.searchParam.Add(new RestSearchParam() {
				name = "_id",
				type = SearchParamType.date,
				documentation = "Allows a search for a single ID."
			});
			return resource;
		}
		#endregion
	}
}
