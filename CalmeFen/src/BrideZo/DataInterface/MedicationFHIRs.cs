using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Net;
using Newtonsoft.Json;
using System.Data;
using WeldaNex;
using WeldaNex.Crud;
using BrideZo;
using DataConnectionBase;
using CodeBase;

namespace BrideZo.DataInterface
{
	/// <summary>
	/// Maps medication rows to Medication resources and builds Medication searches.
	/// </summary>
	public class MedicationFHIRs
	{
		public MedicationFHIRs()
		{

		}

		/// <summary>
		/// When rxNormDesc is given, it is used directly as the RxNorm display text and no lookup
		/// is made. When it is missing, the lookup happens only for a positive RxCui, and if no
		/// RxNorm row is found the code falls back to MedName as plain text.
		/// </summary>
		public static MedicationFHIR MedicationToMedicationFHIR(Medication med, string rxNormDesc = null)
		{
			if (med == null)
			{
				return null;
			}
			MedicationFHIR retVal = new MedicationFHIR();
			retVal.id = SOut.Long(med.MedicationNum);
			retVal.status = MedicationStatus.active;
			if (string.IsNullOrEmpty(rxNormDesc))
			{
				RxNorm rx = null;
				if (med.RxCui > 0)
				{
					rx = RxNorms.GetByRxCUI(SOut.Long(med.RxCui));
				}
				if (rx == null)
				{
					retVal.code = new CodeableConcept(med.MedName);
				}
				else
				{
					retVal.code = new CodeableConcept("rxNorm", rx.RxCui, rx.Description);
				}
			}
			else
			{
				retVal.code = new CodeableConcept("rxNorm", SOut.Long(med.RxCui), rxNormDesc);
			}
			// A medication counts as a brand only when it points to a different generic. A
			// GenericNum of 0 means not branded.
			retVal.isBrand = (med.MedicationNum != med.GenericNum) && (med.GenericNum != 0);
			// Timestamps in the year 1880 or earlier are treated as unset, so no meta is emitted.
			if (med.DateTStamp.Year > 1880)
			{
				retVal.meta = new Meta();
				retVal.meta.lastUpdated = med.DateTStamp;
			}
			return retVal;
		}

		/// <summary>
		/// Returns the medication which has the given, valid medication number.
		/// </summary>
		/// <param name="id">The primary key of the requested medication.</param>
		public static MedicationFHIR FindOneMedication(string id)
		{
			return MedicationToMedicationFHIR(MedicationCrud.SelectOne(SIn.Long(id, true)), null);
		}

		/// <summary>
		/// Initiates queries based on URL string. If all parameters are supported,
		/// then appropriate SQL will be constructed and run based on urlParams. Otherwise,
		/// the appropriate HTTP errors are thrown.
		/// </summary>
		/// <param name="urlParams">A list representing all the key-value pairs of the query in the URL.</param>
		/// <returns>A list of medications based on the query specified through urlParams. If no results are found for the query,
		/// an empty list is returned.</returns>
		public static List<MedicationFHIR> GetMedicationFHIRsFromSearch(IEnumerable<KeyValuePair<string, string>> urlParams)
		{
			// "1 = 1" lets each parameter append its own " AND ..." clause.
			string command = ("SELECT medication.*, rxnorm.Description RxDescript FROM medication "
						+ "LEFT JOIN rxnorm ON rxnorm.RxCui = ") + DbHelper.CastToChar("medication.RxCui") + " WHERE 1 = 1";
			foreach (KeyValuePair<string, string> kvp in urlParams)
			{
				string parameter = kvp.Key.ToLower();
				// Values are lower-cased before use, so code and name matching is done on
				// lower-case input.
				string paramVal = kvp.Value.ToLower();
				switch (parameter)
				{
					case "code":
						command += GetCodeClause(parameter, paramVal);
						break;
					case "_id":
					case "identifier":
						// "_id" and "identifier" both filter on MedicationNum.
						command += " AND medication.MedicationNum = '" + SOut.String(paramVal) + "'";
						break;
					default:
						throw new FHIRException("The requested parameter " + parameter + " is either invalid or not supported.",
							IssueSeverity.error,
							IssueType.not_supported,
							HttpStatusCode.BadRequest);
				}
			}
			DataTable table = DataCore.GetTable(command);
			List<Medication> meds = MedicationCrud.TableToList(table);
			List<MedicationFHIR> medFHIRs = new List<MedicationFHIR>();
			// Rows and meds are paired by index, so both must come from the same table in the same
			// order. Each row's RxDescript becomes the description, so no extra RxNorm lookup is
			// made.
			for (int i = 0; i < table.Rows.Count; i++)
			{
				medFHIRs.Add(MedicationToMedicationFHIR(meds[i],
					SOut.String(table.Rows[i]["RxDescript"].ToString())));
			}
			return medFHIRs;
		}
		/// <summary>
		/// Handles the case for the code search parameter, as it has a complex URL composition.
		/// </summary>
		private static string GetCodeClause(string parameter, string paramVal)
		{
			string correctSystem = "http://www.nlm.nih.gov/research/umls/rxnorm";
			List<string> codes = new List<string>();
			// Each comma-separated token matches RxCui. Without a system, it also matches MedName,
			// so a bare value can hit either field.
			foreach (string code in paramVal.Split(','))
			{
				SearchToken token = new SearchToken(code);
				// The system is compared case-insensitively against the RxNorm URI.
				if (token.IsSystemSpecified && token.System.ToLower() != correctSystem.ToLower())
				{
					throw new FHIRException(
						"A system was specified for parameter " + parameter
						+ " that did not match the set system of " + correctSystem,
						IssueSeverity.error,
						IssueType.structure,
						HttpStatusCode.BadRequest);
				}
				codes.Add("'" + SOut.String(token.Code) + "' = medication.RxCui");
				if (!token.IsSystemSpecified)
				{
					codes.Add("'" + SOut.String(token.Code) + "' = medication.MedName");
				}
			}
			// The trailing "OR FALSE" keeps the OR chain well-formed. With no codes, the clause
			// reduces to FALSE.
			string finalQuery = " AND (FALSE";
			if (codes.Count > 0)
			{
				finalQuery = " AND (" + string.Join(" OR ", codes) + " OR FALSE)";
			}
			return finalQuery;
		}

		/// <summary>
		/// Retrieves the RestResource for Medication, specifying the interactions we support,
		/// and the operations we support. Given the complexity of most resources, we will
		/// generally not use this method, but will instead just construct our Resource explicitly.
		/// </summary>
		/// <returns>CapabilityStatement.RestResource for medications.</returns>
		public static RestResource GetResourceCapability()
		{
			RestResource retval = new RestResource()
			{
				type = ResourceType.Medication,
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
				name = "code",
				type = SearchParamType.token,
				documentation = "Search by the first RxCUI or name in the medication"
				+ " MedicationFHIR resource. Multiple values can be given,"
				+ " separated by comma, which will search for all medications with at least"
					+ " one of the specified system or code."
				+ " Using identifier will search for exact matches, which are not guaranteed"
					+ " to appropriately correspond with a given medication"
				+ " Can specify a system to search for in this"
					+ " parameter by using the syntax system|code."
				+ " When not modified, this command will perform a text search"
					+ " for the code in the correct system."
				+ " When modified by ':exact',"
					+ " it will perform an exact match of a code to the parameter."
				+ " Specifying the known system with the code ensures accurate"
					+ " results, at the cost of being technically unwieldy."
			});
			retval.searchParam.Add(new RestSearchParam()
			{
				name = "_id",
				type = SearchParamType._string,
				documentation = "Search by primary internal identifier."
			});
			return retval;
		}
	}
}
