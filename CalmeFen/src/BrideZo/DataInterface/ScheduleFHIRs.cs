/*
 * Answers FHIR Schedule searches and describes what the Schedule resource supports.
 * GetScheduleFHIRFromSearch walks the URL parameters and narrows two SQL queries: one selects
 * visible operatories, the other selects schedule rows of providers that are neither secondary nor
 * hidden. Along the way it collects the requested identifiers and date parameters. Location
 * schedules are built in memory, one per operatory per chosen date, while practitioner schedules
 * come one per schedule row; each gets a one-day planning horizon and an id made of the date and
 * the actor. When identifiers were given, only resources whose id equals one of them are returned,
 * and FindOneScheduleFHIR reuses this search with a single _id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using WeldaNex;
using WeldaNex.Crud;
using System.Net;
using DataConnectionBase;

namespace BrideZo.DataInterface
{
    public class ScheduleFHIRs
    {
        /// <summary>
        /// Returns the first result of an _id search, or the default value when nothing matches.
        /// </summary>
        public static ScheduleFHIR FindOneScheduleFHIR(string id) {
            return GetScheduleFHIRFromSearch(new Dictionary<string, string>() { { "_id", id } }).FirstOrDefault();
        }

        /// <summary>
        /// Each recognized parameter appends AND clauses, so repeating a parameter narrows the
        /// results instead of widening them. Any key other than service-type, date, _id or
        /// identifier throws a FHIRException with BadRequest.
        /// </summary>
        public static List<ScheduleFHIR> GetScheduleFHIRFromSearch(IEnumerable<KeyValuePair<string, string>> urlParams)
        {
            List<ScheduleFHIR> listScheduleFHIRs = new List<ScheduleFHIR>();
            List<string> listIdentifiers = new List<string>(); //From query params of relative url
            string sqlProviderSchedules = "SELECT * FROM schedule WHERE ProvNum IN(SELECT ProvNum FROM provider WHERE IsSecondary=0 AND IsHidden=0)";
            string sqlLocations = "SELECT OperatoryNum FROM operatory WHERE IsHidden=0";
            List<DateQueryParam> listDateParams = new List<DateQueryParam>();

            foreach (KeyValuePair<string, string> param in urlParams)
            {
                // StartsWith also routes keys with a suffix after service-type here. Each
                // comma-separated value must be a Location or Practitioner reference, or the whole
                // search fails.
                if (param.Key.ToLower().StartsWith("service-type"))
                {
                    List<string> provNums = new List<string>();
                    List<string> opNums = new List<string>();
                    foreach (string val in param.Value.Split(new char[] { ',' }))
                    {
                        SearchReference sr = new SearchReference(param.Key, val);
                        if (sr.ReferenceType == ResourceType.Location)
                        {
                            opNums.Add(sr.Id);
                        }
                        else if (sr.ReferenceType == ResourceType.Practitioner)
                        {
                            provNums.Add(sr.Id);
                        }
                        else
                        {
                            throw new FHIRException("service-type must be reference to location or practitioner.", IssueSeverity.fatal, IssueType.value, HttpStatusCode.BadRequest);
                        }
                    }
                    // A query naming only practitioners appends 0=1 to the location query, so no
                    // location schedules come back. The provider query below is shut off the same
                    // way when only locations are named.
                    if (opNums.Count > 0)
                    {
                        sqlLocations += " AND OperatoryNum IN(" + string.Join(",", opNums.Select(x => "'" + SOut.String(x) + "'")) + ")";
                    }
                    else
                    {
                        sqlLocations += " AND 0=1";
                    }
                    if (provNums.Count > 0)
                    {
                        sqlProviderSchedules += " AND ProvNum IN(" + string.Join(",", provNums.Select(x => "'" + SOut.String(x) + "'")) + ")";
                    }
                    else
                    {
                        sqlProviderSchedules += " AND 0=1";
                    }
                }
                else if (param.Key.ToLower() == "date")
                {
                    // A date narrows only the provider query in SQL. Location dates are narrowed
                    // later, through listDateParams and the date list built from it.
                    sqlProviderSchedules += " AND " + QueryHelper.ContructDateClause(param.Key, param.Value, "SchedDate");
                    listDateParams.Add(new DateQueryParam(param.Value.ToLower()));
                }
                else if (param.Key.ToLower() == "_id" || param.Key.ToLower() == "identifier")
                {
                    // Every value is kept for the final id match even when it fails to parse; only
                    // values that parse add SQL filters.
                    List<ScheduleIdentifier> scheds = new List<ScheduleIdentifier>();
                    foreach (string val in param.Value.Split(new char[] { ',' }))
                    {
                        listIdentifiers.Add(val);
                        ScheduleIdentifier sched;
                        if (ScheduleIdentifier.TryParse(val, out sched))
                        {
                            scheds.Add(sched);
                        }
                    }
                    //If any identifiers are locations
                    if (scheds.Count(x => x.ActorType == ResourceType.Location) > 0)
                    {
                        sqlLocations += " AND OperatoryNum IN(" + string.Join(",", scheds.Where(x => x.ActorType == ResourceType.Location).Select(x => SOut.String(x.ActorId.ToString()))) + ")";
                        // Each parsed identifier adds an eq day-precision date, and these later
                        // trim the date list to those days.
                        listDateParams.AddRange(scheds.Select((x) => new DateQueryParam(x.SchedDate, "eq", DatePrecision.Day)));
                    }
                    else
                    {
                        // With no parsed location identifier, operatories are excluded entirely.
                        sqlLocations += " AND 0=1";
                    }
                    //If any identifiers are practitioners
                    if (scheds.Count(x => x.ActorType == ResourceType.Practitioner) > 0)
                    {
                        sqlProviderSchedules += " AND ProvNum IN(" + string.Join(",", scheds.Where(x => x.ActorType == ResourceType.Practitioner).Select(x => SOut.String(x.ActorId.ToString()))) + ")";
                        // SchedDate is limited to the dates of all parsed identifiers, not only
                        // those of practitioner identifiers.
                        sqlProviderSchedules += " AND SchedDate IN(" + string.Join(",", scheds.Select(x => SOut.Date(x.SchedDate))) + ")";
                    }
                    else
                    {
                        sqlProviderSchedules += " AND 0=1";
                    }
                }
                else
                {
                    throw new FHIRException("A search by " + param.Key + " is not supported", IssueSeverity.error, IssueType.not_supported, HttpStatusCode.BadRequest);
                }
            }

            // These are the dates that location schedules are built for, derived from the
            // collected date parameters.
            List<DateTime> filteredDates = DateQueryParam.GetListDates(listDateParams);

            if (listIdentifiers.Count == 0 && filteredDates.Count == 0)//This route will be hit if the url is /Schedule so we will only push four weeks out.
            {
                // Adds today and the following 27 days, 28 dates in all.
                for (DateTime date = DateTime.Today; date < DateTime.Today.AddDays(28); date = date.AddDays(1))
                {
                    filteredDates.Add(date);
                }
                sqlProviderSchedules += " AND SchedDate BETWEEN " + SOut.Date(DateTime.Today) + " AND " + SOut.Date(DateTime.Today.AddDays(28)) + " ";
            }

            // Of the dates, only those on a day, month or year asked for with "eq" stay.
            bool isNotAskedFor(DatePrecision precision, Func<DateTime, bool> isMatch)
            {
                // An eq parameter at this precision removes a date only when no eq parameter at
                // that precision matches it; with none at that precision, nothing is removed.
                List<DateQueryParam> listEqParams = listDateParams.FindAll(y => y.Prefix == "eq" && y.Precision == precision);
                return listEqParams.Count > 0 && !listEqParams.Any(y => isMatch(y.Date));
            }
            // For example, two day-precision eq parameters keep just their two days, while one
            // month-precision eq parameter keeps every date in that month of that year.
            filteredDates.RemoveAll(x => isNotAskedFor(DatePrecision.Day, y => y.Date == x.Date));
            filteredDates.RemoveAll(x => isNotAskedFor(DatePrecision.Month, y => y.Month == x.Month && y.Year == x.Year));
            filteredDates.RemoveAll(x => isNotAskedFor(DatePrecision.Year, y => y.Year == x.Year));

            // Location schedules are not read from the schedule table: every selected operatory
            // gets one resource per distinct date.
            List<Operatory> listOps = OperatoryCrud.SelectMany(sqlLocations);

            foreach (Operatory op in listOps)
            {
                // Distinct stops a repeated date from yielding two resources with the same id.
                foreach (DateTime filteredDate in filteredDates.Distinct())
                {
                    ScheduleFHIR sched = new ScheduleFHIR();
                    sched.actor = new Reference("Location/" + op.OperatoryNum.ToString(), "Encounter Location");
                    // The id is the date as yyyyMMdd, then -L-, then the operatory number;
                    // operatory 5 gives the eight date digits followed by -L-5.
                    sched.id = filteredDate.ToString("yyyyMMdd") + "-L-" + op.OperatoryNum.ToString();
                    // The horizon runs from midnight to one second before the next midnight,
                    // covering the whole day.
                    sched.planningHorizon = new Period(filteredDate, filteredDate.AddDays(1).AddSeconds(-1));
                    listScheduleFHIRs.Add(sched);
                }
            }

            // Each selected row becomes one Practitioner resource, its id built like the location
            // id but with -P- and the provider number.
            List<Schedule> listScheds = ScheduleCrud.SelectMany(sqlProviderSchedules);

            foreach (Schedule sched in listScheds)
            {
                ScheduleFHIR schedFHIR = new ScheduleFHIR();
                schedFHIR.actor = new Reference("Practitioner/" + sched.ProvNum.ToString(), "Encounter Practitioner");
                schedFHIR.id = sched.SchedDate.ToString("yyyyMMdd") + "-P-" + sched.ProvNum.ToString();
                schedFHIR.planningHorizon = new Period(sched.SchedDate, sched.SchedDate.AddDays(1).AddSeconds(-1));
                listScheduleFHIRs.Add(schedFHIR);
            }
            
            if (listIdentifiers.Count > 0)
            {
                // This is an exact string match against the requested values, so a value must
                // equal a generated id for its resource to stay.
                listScheduleFHIRs.RemoveAll(x => !listIdentifiers.Contains(x.id));
            }

            return listScheduleFHIRs;
        }

        /// <summary>
        /// Advertises only read and type-level search, with no versioning, history,
        /// update-as-create or conditional operations, and lists three search parameters with their
        /// documentation text.
        /// </summary>
        public static RestResource GetResourceCapability()
        {
            RestResource retVal = new RestResource();
            retVal.type = ResourceType.Schedule;
            retVal.interaction = new List<ResourceInteraction>();
            retVal.interaction.Add(new ResourceInteraction() { code = TypeRestfulInteraction.read });
            retVal.interaction.Add(new ResourceInteraction() { code = TypeRestfulInteraction.search_type });
            retVal.versioning = ResourceVersionPolicy.no_version;
            retVal.readHistory = false;
            retVal.updateCreate = false;
            retVal.conditionalCreate = false;
            retVal.conditionalUpdate = false;
            retVal.conditionalDelete = ConditionalDeleteStatus.not_supported;
            retVal.searchParam = new List<RestSearchParam>();
            retVal.searchParam.Add(new RestSearchParam() { name = "actor", type = SearchParamType.reference, documentation = "Provider or location references in schedule are indexed using the following pattern: ref_type/id, where ref_type is Provider or Location, and id is the variable key for the reference, also, the provider specialty is stored in the column ProviderType.  The schedule references can be accessed by using a query string of actor=Provider/12, where the 12 is the unique integer key of the provider reference, the special query handler '.' can be added to allow other variables to be interpertted as a single reference, i.e. Provider/12.show_hidden_schedules=off.  The provider specialty can be accessed using actor:ProviderType=eye for eye care providers, because it is a simple field, the lookup on providers will be performed without use of a lookup index, and may be slower, the scheduling interface will of yet not populate schedule ProviderType Column.", target = new List<ResourceType>() { ResourceType.Location, ResourceType.Practitioner } });
            retVal.searchParam.Add(new RestSearchParam() { name = "date", type = SearchParamType.date, documentation = "Search by the date, a day will retrieve one day slots for each provider, office/facility, and/or location, one month will retrieve a month's worth, one year will retrieve a year's worth.  The prefixes will change the range that is retrieved using the database query.  A prefix of gt AND a prefix of lt will yield inclusive and will expand the search to both boundries, a prefix of gt OR a prefix of lt will not be inclusive and will limit the date span on either end." });
            retVal.searchParam.Add(new RestSearchParam() { name = "_id", type = SearchParamType._string, documentation = "Allow for a query by logical identifier of the Schedule.  The identifier outlined by the HL7 specification is defined as, ResourceId[yyyyMMdd]+Actor[P,O](Provider or Operatory)+ActorId.  Therefore, a schedule identifier would appear like so: 20190113P323." });
            return retVal;
        }
    }
}
