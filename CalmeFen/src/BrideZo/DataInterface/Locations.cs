/*
 * Exposes dental operatories as location resources, both for a single lookup by key and for a
 * search built from URL parameters, plus a capability entry describing what is supported.
 * OpToLocation is the one mapping step: every row read by FindOneLocation or
 * GetLocationsFromSearch goes through it, pulling address, contact points and managing
 * organization from the operatory's clinic. The search path builds one SQL string by appending an
 * AND clause for each recognised parameter, then maps each returned row. The parameter names
 * listed in GetResourceCapability match the keys the search accepts, so the two should be changed
 * together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrideZo;
using System.Web.Http;
using System.Net;
using CodeBase;
using WeldaNex;
using WeldaNex.Crud;
using Newtonsoft.Json;
using DataConnectionBase;

namespace BrideZo.DataInterface
{
	public class Locations
	{
		/// <summary>
		/// Returns null for a null row; any non-null argument must be an Operatory or the cast
		/// throws InvalidCastException. The operatory number serves both as id and as the single
		/// usual identifier.
		/// </summary>
		public static Location OpToLocation(TableBase tb)
		{
			if (tb == null)
			{
				return null;
			}
			Operatory op = (Operatory)tb;
			Location retval = new Location();
			retval.id = SOut.Long(op.OperatoryNum);
			Identifier identifier = new Identifier();
			identifier.use = IdentifierUse.usual;
			identifier.type = new CodeableConcept()
			{
				text = "Operatory Number"
			};
			identifier.value = SOut.Long(op.OperatoryNum);
			retval.identifier = new List<Identifier>()
				{
					identifier
				};
			// Hidden operatories are reported as inactive, visible ones as active.
			if (op.IsHidden)
			{
				retval.status = LocationStatus.inactive;
			}
			else
			{
				retval.status = LocationStatus.active;
			}
			retval.name = op.OpName;
			retval.description = "Dental operatory";
			retval.mode = LocationMode.instance;
			retval.type = null;
			// Address, telecom and managing organization are filled only when the clinic lookup
			// returns one; otherwise they stay unset.
			Clinic clinic = Clinics.GetClinic(op.ClinicNum);
			if (clinic != null)
			{
				retval.telecom = Organizations.ContactPointsForClinic(clinic);
				retval.address = new Address();
				retval.address.use = AddressUse.work;
				retval.address.type = AddressType.physical;
				// Address2 is appended with a "Suite" prefix, e.g. Address "12 Oak St" and
				// Address2 "4B" give "12 Oak St Suite 4B"; an empty Address2 adds nothing.
				retval.address.line = clinic.Address + (!string.IsNullOrEmpty(clinic.Address2) ? " Suite " + clinic.Address2 : "");
				retval.address.city = clinic.City;
				retval.address.state = clinic.State;
				retval.address.postalCode = clinic.Zip;
				retval.managingOrganization = new Reference("Organization Number, Abbreviation"
					+ " is " + clinic.ClinicNum.ToString(), clinic.Abbr);
			}
			// Every location reports the "ro" Room physical type, whatever its hidden state.
			retval.physicalType = new CodeableConcept(new Coding(
				"http://hl7.org/fhir/ValueSet/location-physical-type",
				"ro",
				"Room"));
			retval.partOf = null;
			return retval;
		}

		public static Location FindOneLocation(string id)
		{
			// A null result from the select passes through OpToLocation and is returned as null.
			return OpToLocation(OperatoryCrud.SelectOne(SIn.Long(id, true)));
		}

		/// <summary>
		/// Maps the status letters to IsHidden values, case-insensitively: "i" gives "1", "A" gives
		/// "0", and any other text, such as "B", is returned unchanged. A null code throws on
		/// ToUpper.
		/// </summary>
		private static string StatusCodeToIsHidden(string code)
		{
			switch (code.ToUpper())
			{
				case "I":
					return "1";
				case "A":
					return "0";
				default:
					return code;
			}
		}

		public static List<Location> GetLocationsFromSearch(IEnumerable<KeyValuePair<string, string>> urlParams)
		{
			// The always-true condition lets each parameter be appended uniformly as " AND ...".
			// Keys are matched case-insensitively, and an unrecognised key throws before any query
			// runs.
			string command = "SELECT * FROM operatory WHERE 1 = 1";
			foreach (KeyValuePair<string, string> kvp in urlParams)
			{
				if (kvp.Key.ToLower() == "_id")
				{
					command += " AND "
						+ QueryHelper.ConstructEqualsClause(kvp.Value, "OperatoryNum",
						"operatory", "operatory",
						"OperatoryNum", "OperatoryNum");
				}
				else if (kvp.Key.ToLower() == "name")
				{
					command += " AND "
						+ QueryHelper.ConstructEqualsClause(kvp.Value, "OpName");
				}
				else if (kvp.Key.ToLower() == "identifier")
				{
					// Filters on OpName exactly as the name parameter does.
					command += " AND "
						+ QueryHelper.ConstructEqualsClause(kvp.Value, "OpName");
				}
				else if (kvp.Key.ToLower() == "operational-status")
				{
					command += " AND "
						+ QueryHelper.ConstructEqualsClause(StatusCodeToIsHidden(kvp.Value), "IsHidden");
					// Added for any status value: it also excludes every operatory named as Op or
					// Op2 on an appointment whose date is today, taken from the local clock.
					command += (" AND operatory.OperatoryNum NOT IN ")
						+ ("(SELECT DISTINCT operatory.OperatoryNum FROM appointment INNER JOIN")
						+ (" operatory ON operatory.OperatoryNum = appointment.Op OR operatory.OperatoryNum = appointment.Op2")
						+ (" WHERE (operatory.OperatoryNum = appointment.Op OR operatory.OperatoryNum = appointment.Op2)")
						+ (" AND DATE(appointment.AptDateTime) =")
						+ DbHelper.Date(DateTime.Now)
						+ ("))");
				}
				else if (kvp.Key.ToLower() == "organization"
					|| kvp.Key.ToLower().StartsWith("organization."))
				{
					command += " AND "
						+ QueryHelper.ConstructReferenceEqualsClause(kvp.Key, kvp.Value, ResourceType.Organization,
						"clinic", "clinic", "ClinicNum",
						"ClinicNum", "Abbr");
				}
				else if (kvp.Key.ToLower() == "type")
				{
					// Each comma-separated code adds one clause followed by " OR ", and the group
					// is closed with FALSE so the trailing OR stays valid, e.g. "ro,wi" gives "
					// AND (<hidden=0> OR <hidden=1> OR  FALSE)".
					command += " AND (";
					foreach (string code in kvp.Value.Split(','))
					{
						SearchToken token = new SearchToken(code);
						// A token without a system is accepted; a given system must equal the
						// physical-type value set, compared case-insensitively.
						if (token.IsSystemSpecified && token.System.ToLower()
							!= "http://hl7.org/fhir/ValueSet/location-physical-type".ToLower())
						{
							throw new FHIRException("the system specified does not match our set system for this field",
								IssueSeverity.error,
								IssueType.structure,
								HttpStatusCode.BadRequest);
						}
						switch (token.Code.ToLower())
						{
							case "ro":
								command += QueryHelper.ConstructEqualsClause("0", "operatory.IsHidden");
								break;
							case "wi":
								command += QueryHelper.ConstructEqualsClause("1", "operatory.IsHidden");
								break;
							case "si":
								// The continue skips both the clause and its " OR ", so "si" alone
								// leaves " AND ( FALSE)", which matches no rows.
								continue;
							default:
								throw new FHIRException("the code specified does not match any of our codes for this field.",
									IssueSeverity.error,
									IssueType.structure,
									HttpStatusCode.BadRequest,
									Lans.g("FHIR", "Parameter ") + kvp.Key
									+ " was specified but only has system " + kvp.Value
									+ Lans.g("FHIR", ", which is not the accepted system for this field."));
						}
						command += (" OR ");
					}
					command += (" FALSE)");
				}
				else
				{
					throw new FHIRException("Search parameter '" + kvp.Key
							+ "' is missing or unknown.",
						IssueSeverity.error,
						IssueType.not_supported,
						HttpStatusCode.BadRequest);
				}
			}
			// Each selected operatory row is turned into a Location in query order; no rows give
			// an empty list.
			return OperatoryCrud.SelectMany(command).Select(x =>
			{
				return OpToLocation(x);
			}).ToList();
		}

		/// <summary>
		/// Retrieves the RestResource for Location, specifying the interactions we support,
		/// and the operations we support. Given the complexity of most resources, we will
		/// generally not use this method, but will instead just construct our Resource explicitly.
		/// </summary>
		/// <returns>CapabilityStatement.RestResource for operatory.</returns>
		public static RestResource GetResourceCapability()
		{
			// Only read and type-level search are advertised, with no versioning, history,
			// create-on-update or conditional operations.
			RestResource retval = new RestResource()
			{
				type = ResourceType.Location,
				interaction = new List<ResourceInteraction>()
			};
			retval.interaction.Add(new ResourceInteraction()
			{
				code = TypeRestfulInteraction.read
			});
			retval.interaction.Add(new ResourceInteraction()
			{
				code = TypeRestfulInteraction.search_type
			});
			retval.versioning = ResourceVersionPolicy.no_version;
			retval.readHistory = false;
			retval.updateCreate = false;
			retval.conditionalCreate = false;
			retval.conditionalUpdate = false;
			retval.conditionalDelete = ConditionalDeleteStatus.not_supported;
			retval.searchParam = new List<RestSearchParam>();
			retval.searchParam.Add(new RestSearchParam()
			{
				name = "_id",
				type = SearchParamType._string,
				documentation = "Search by primary internal identifier."
			});
			retval.searchParam.Add(new RestSearchParam()
			{
				name = "name",
				type = SearchParamType._string,
				documentation = "Search by name of location. Returns all locations whose name contains the given substring,"
					+ " in order of best-match. This is the same as the identifier field."
			});
			retval.searchParam.Add(new RestSearchParam()
			{
				name = "identifier",
				type = SearchParamType._string,
				documentation = "Search by secondary external identifier, not required to be unique. Returns all locations"
					+ " whose name contains the given substring, in order of best-match. This is the same as the name field."
			});
			retval.searchParam.Add(new RestSearchParam()
			{
				name = "operational-status",
				type = SearchParamType._string,
				documentation = "Search by location status "
				+ "(I for inactive, A for active, and B for busy(being used at the moment))."
			});
			retval.searchParam.Add(new RestSearchParam()
			{
				name = "organization",
				type = SearchParamType.reference,
				documentation = "Search by organization. Multiple values can be separated by comma(,), which"
					+ " will search for organizations with an identifier matching"
					+ " at least one of the values."
				+ " Can also specify a second parameter specifying a field of the organization"
					+ " resource to search for.",
				target = new List<ResourceType>()
					{
						ResourceType.Organization
					}
			});
			retval.searchParam.Add(new RestSearchParam()
			{
				name = "type",
				type = SearchParamType.token,
				documentation = "Search by type of location. Only ro (room), wi(workitem) and si(site) are accepted."
				+ " Multiple values can be given, separated by comma, which will search for all types"
				+ " with at least one of the specified system or code."
				+ " Can specify a system to search for in this"
					+ " parameter by using the syntax system|code."
				+ " When not modified, this command will perform a text search"
					+ " for the code in the correct system."
				+ " When modified by ':exact',"
					+ " it will perform an exact match of a code to the parameter."
				+ " Specifying the known system with the code ensures accurate"
					+ " results, at the cost of being technically unwieldy."
			});
			return retval;
		}

	}
}
