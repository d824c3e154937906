/*
 * Serves the FHIR ProcedureRequest resource over treatment-planned (TP) rows of the procedurelog
 * table. It reads one row by id, searches by URL parameters, converts between stored Procedure
 * objects and ProcedureRequest resources, checks incoming requests and describes what the resource
 * supports. Reads build SQL text and load Procedure rows through ProcedureCrud. They then put the
 * newest procnote text into each row's Note and map each row with ProcedureToProcedureRequest,
 * which builds the patient, practitioner and body-site parts. Writes go the other way:
 * ProcedureRequestToProcedure fills a Procedure from the resource, and CheckForIssues compares the
 * resource with that converted Procedure. Body sites use two code systems, an oral-site system for
 * paired surfaces and a universal body-site system for single surfaces. The class holds no state;
 * every member except the empty constructor is static.
 */
using WeldaNex;
using WeldaNex.Crud;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Filters;
using System.Web.Http.Results;
using System.Data;
using System.Text.RegularExpressions;
using CodeBase;
using DataConnectionBase;
using System.Net;

namespace BrideZo
{
	public class ProcedureRequests
	{
		public ProcedureRequests()
		{
		}

		/// <summary>
		/// When no TP row matches, a null Procedure reaches the two calls below.
		/// AttachNewestProcNoteToProcedure then returns at once and ProcedureToProcedureRequest
		/// returns null. The id text goes through SIn.Long and back out through SOut.Long, so only
		/// its numeric reading reaches the SQL.
		/// </summary>
		public static ProcedureRequest FindOneProcedureRequest(string id)
		{

			Procedure proc = ProcedureCrud.SelectOne("SELECT * FROM procedurelog WHERE ProcStatus = " + SOut.Int((int)ProcStat.TP) + " AND ProcNum = " + SOut.Long(SIn.Long(id)));
			// No note list is passed here, so the helper runs its own query for this one
			// procedure. Searches load all their notes in one shared query instead.
			AttachNewestProcNoteToProcedure(proc);
			return ProcedureToProcedureRequest(proc);
		}

		/// <summary>
		/// Builds one WHERE clause from the URL parameters, joining each one with AND onto a base
		/// condition that keeps only TP procedures. Parameter names are compared
		/// case-insensitively, and a name not handled below stops the search with a BadRequest
		/// FHIRException. Example: subject and code parameters give the TP condition, then
		/// QueryHelper's clause on PatNum, then AND ( ProcCode = 'D0120' ), in the dictionary's
		/// order.
		/// </summary>
		public static List<ProcedureRequest> GetProcedureRequestsFromSearch(SerializableDictionary<string, string> urlParams)
		{
			// When an _id parameter is present, the base gains a ProcNum > 0 condition ahead of
			// the status test. The actual ProcNum list is added later by the _id branch.
			string command = "SELECT * FROM procedurelog WHERE " + (urlParams.ContainsKey("_id") ? "ProcNum > 0 AND " : "") + "ProcStatus = " + SOut.Int((int)ProcStat.TP);
			foreach (KeyValuePair<string, string> paramEntry in urlParams)
			{
				//Is there a way to make a for each loop that does a different clause for each parameter?  Probably, but this is basically one for every parameter.
				//SearchParam: code
				//http://hl7.org/fhir/2015May/procedurerequest.html#3.7.5.2.2.3,http://hl7.org/implement/standards/fhir/SearchParameter-ValueSet-http://hl7.org/fhir/ValueSet/procedure-code
				if (paramEntry.Key.ToLower() == "code")
				{
					//coding: system|code
					//token type: 3.11.3.2.3.22
					//2.1 and on

					command += " AND (" + ConstructCodeClause(paramEntry.Key, paramEntry.Value, ResourceType.ProcedureRequest) + ")";
				}
				//SearchParam: subject (minimum search param for proc requests)
				//http://hl7.org/fhir/2015May/procedurerequest.html#3.7.5.2.2.7,http://hl7.org/implement/standards/fhir/SearchParameter-link-Reference#Reference-subject(http://hl7.org/fhir/searchparameter-registry.html#Reference-subject)
				else if (paramEntry.Key.ToLower() == "subject")
				{
					//reference type: 3.11.3.2.3.34
					//MUST reference FHIR Patients only
					command += " AND " + QueryHelper.ConstructReferenceEqualsClause(paramEntry.Key, paramEntry.Value, ResourceType.Patient, "PatNum");

				}
				//SearchParam: date
				//http://hl7.org/fhir/2015May/procedurerequest.html#3.7.5.2.2.6,
				else if (paramEntry.Key.ToLower() == "date")
				{
					//http://hl7.org/fhir/2015May/search.html#date
					//opdates start and end
					//ProcedureCrud has no date to search for
					//, but, in this case, we'll use OpenDental's "DateTP"
					command += " AND " + QueryHelper.ContructDateClause(paramEntry.Key, paramEntry.Value, "DateTP") + " ";
				}

				//SearchParam: encounter|context (excluded)
				//http://hl7.org/fhir/2015May/procedurerequest.html#3.7.5.2.2.4,

				//SearchParam: orderer 
				else if (paramEntry.Key.ToLower() == "orderer")
				{
					//Reference: <order_i>|<perf_i>
					//in 2.0, orderer[x]; in 2.1 just orderer

					command += " AND " + QueryHelper.ConstructReferenceEqualsClause(paramEntry.Key, paramEntry.Value, ResourceType.Practitioner, "ProvNum");

				}
				//SearchParam: requester (excluded)
				//http://hl7.org/fhir/2015May/procedurerequest.html#3.7.5.2.1.6
				//SearchParam: control (duplicate resource type, not supported)
				//http://hl7.org/fhir/2015May/procedurerequest.html#3.7.5.2.2.5,http://hl7.org/implement/standards/fhir/SearchParameter-MedicationStatement-Type#MedicationStatement-type

				//SearchParam: performer
				//http://hl7.org/fhir/2015May/procedurerequest.html#3.7.5.2.2.2,http://hl7.org/implement/standards/fhir/SearchParameter-Observation-Performer#Observation-performer(http://hl7.org/fhir/searchparameter-registry.html#Observation-performer)
				else if (paramEntry.Key.ToLower() == "performer")
				{
					//reference type: 3.11.3.2.3.34
					command += " AND " + QueryHelper.ConstructReferenceEqualsClause(paramEntry.Key, paramEntry.Value, ResourceType.Practitioner, "ProvNum");
				}
				else if (paramEntry.Key.ToLower() == "_id")
				{
					// Splits a comma list and rewrites each entry through SIn.Long and SOut.Long
					// before joining, so _id=5,7 becomes AND ProcNum IN (5,7).
					command += " AND ProcNum IN (" + string.Join(",", paramEntry.Value.Split(',').Select(x => SOut.Long(SIn.Long(x, false)))) + ")";
				}
				else
				{
					//Don't know what the arguement was, so throw an error.  
					throw new FHIRException("This resource does not search on " + paramEntry.Key + ".  Please try another search paramter like code, date, subject", IssueSeverity.error, IssueType.not_supported, HttpStatusCode.BadRequest);
				}
			}
			// The query runs once, only after every parameter has added its condition.
			List<Procedure> listProcs = ProcedureCrud.SelectMany(command);
			// Returning here also means GetProcNotesForProcs is only ever called from this method
			// with a non-empty list.
			if (listProcs.IsNullOrEmpty())
			{
				return new List<ProcedureRequest>();
			}
			// One query loads the notes for every procedure found, newest first. Each procedure
			// then picks its own note from that shared list instead of querying per row.
			List<ProcNote> listProcNotes = GetProcNotesForProcs(listProcs);
			listProcs.ForEach(x => AttachNewestProcNoteToProcedure(x, listProcNotes));
			return listProcs.Select(x => ProcedureToProcedureRequest(x)).ToList();
		}

		/// <summary>
		/// Expects a non-empty list, since the ProcNums are joined into an IN list. Deleted notes
		/// are left out. The EntryDateTime DESC order is what lets AttachNewestProcNoteToProcedure
		/// take the first match for each procedure as the newest.
		/// </summary>
		public static List<ProcNote> GetProcNotesForProcs(List<Procedure> listProcs)
		{
			string command = "SELECT * FROM procnote WHERE ProcNum IN " +
				"(" + string.Join(",", listProcs.Select(x => SOut.Long(x.ProcNum))) + ") AND IsDeleted = 0 ORDER BY EntryDateTime DESC";
			return ProcNoteCrud.SelectMany(command);
		}

		#region Query Helper Functions
		/// <summary>
		/// Each comma-separated token becomes one ProcCode equality, and the equalities are joined
		/// with OR. The search caller wraps the result in parentheses so the OR stays inside the
		/// AND chain. A token without a system passes; a token with a system must name the CDT
		/// naming system, compared without case, or a BadRequest is thrown. Example: D0120,D0140
		/// yields ProcCode = 'D0120' OR ProcCode = 'D0140'.
		/// </summary>
		public static string ConstructCodeClause(string paramKey, string paramVal, ResourceType type)
		{
			List<string> tokens = new List<string>();
			foreach (string token in paramVal.Split(','))
			{
				SearchToken val = new SearchToken(token);
				if (val.IsSystemSpecified && val.System.ToLower() != FHIRNamingSystem.URNCDT.ToLower())
				{
					throw new FHIRException("System for queries on " + type.ToString() + " resource must be " + FHIRNamingSystem.URNCDT, IssueSeverity.error, IssueType.structure, HttpStatusCode.BadRequest);
				}
				// Only the code part of the token is used, passed through SOut.String before it is
				// quoted.
				tokens.Add(" ProcCode = '" + SOut.String(val.Code) + "' ");
			}
			return string.Join(" OR ", tokens);
		}
		#endregion

		#region Conversion Funcitons
		/// <summary>
		/// Fills a Procedure from an incoming resource without saving it. It works on what
		/// proc.Copy() returns, or on a new Procedure when proc is null; fields the resource does
		/// not carry, such as ClinicNum, keep whatever that object holds. Every out value is set on
		/// every path. The three insurance lists stay null unless both a patient and a valid code
		/// were found. pat is null when the subject is missing, is not a Patient reference or is
		/// not found.
		/// </summary>
		public static Procedure ProcedureRequestToProcedure(ProcedureRequest procRequest, Procedure proc, out List<PatPlan> listPatPlans, out List<InsSub> listInsSubs, out List<InsPlan> listInsPlans, out Patient pat)
		{
			proc = proc?.Copy() ?? new Procedure();
			// Always set to TP, whatever the incoming proc held, which is the status that reads
			// filter on.
			proc.ProcStatus = ProcStat.TP;
			ProcedureCode procCode = null;
			if (procRequest.code != null && !procRequest.code.coding.IsNullOrEmpty())
			{
				// Only the first coding is looked at. A code that is not found leaves CodeNum as
				// it was.
				procCode = ProcedureCodes.GetProcCode(procRequest.code.coding[0].code);
				if (procCode != null && procCode.CodeNum > 0)
				{
					proc.CodeNum = procCode.CodeNum;
				}
			}
			pat = null;
			if (procRequest.subject != null
				&& procRequest.subject.ReferenceType == ResourceType.Patient
				&& SIn.Long(procRequest.subject.Id, false) != 0)
			{
				pat = Patients.GetPat(SIn.Long(procRequest.subject.Id));
				if (pat != null)
				{
					proc.PatNum = pat.PatNum;
				}
			}
			// With a performer, ProvNum changes only when the performer is a Practitioner
			// reference to a provider that is found. The patient's primary provider is used only
			// when no performer is given at all.
			if (procRequest.performer != null)
			{
				if (procRequest.performer.ReferenceType == ResourceType.Practitioner && SIn.Long(procRequest.performer.Id, false) != 0)
				{
					Provider prov = Providers.GetProv(SIn.Long(procRequest.performer.Id));
					if (prov != null)
					{
						proc.ProvNum = prov.ProvNum;
					}

				}

			}
			else if (pat != null)
			{
				proc.ProvNum = pat.PriProv;
			}
			if (!procRequest.bodySite.IsNullOrEmpty())
			{
				AttachBodySitesToProcedure(proc, procRequest.bodySite);
			}
			// Assigned unconditionally, so ProcDate always takes the resource's value.
			proc.ProcDate = procRequest.occurenceDateTime;
			if (!procRequest.note.IsNullOrEmpty())
			{
				// Only the first annotation's text is kept.
				proc.Note = procRequest.note[0].text;
			}
			listPatPlans = null;
			listInsSubs = null;
			listInsPlans = null;
			// Runs last because the fee lookup inside reads proc.CodeNum and proc.ProvNum, which
			// are only final at this point.
			if (pat != null && procCode != null && procCode.CodeNum > 0)
			{
				FillNonFHIRProcFields(proc, procCode, pat, out listPatPlans, out listInsSubs, out listInsPlans);
			}
			return proc;
		}

		/// <summary>
		/// Sets the Procedure fields the resource has no place for, using the code, the patient,
		/// the patient's insurance and practice preferences. The insurance data loads in order:
		/// patient plans, then their distinct subscriber records, then the plans for those
		/// subscribers. These lists are used for the fee and also handed back through the out
		/// parameters. DateTP is stamped with the local current time.
		/// </summary>
		public static void FillNonFHIRProcFields(Procedure proc, ProcedureCode procCode, Patient pat, out List<PatPlan> listPatPlans, out List<InsSub> listInsSubs, out List<InsPlan> listInsPlans)
		{
			proc.DateTP = DateTime.Now;
			proc.MedicalCode = procCode.MedicalCode;
			listPatPlans = PatPlans.Refresh(pat.PatNum);
			listInsSubs = InsSubs.GetMany(listPatPlans.Select(x => x.InsSubNum).Distinct().ToList());
			listInsPlans = InsPlans.GetByInsSubs(listInsSubs.Select(x => x.InsSubNum).ToList());
			// Must follow the three insurance loads, and needs CodeNum, ProvNum, ClinicNum and
			// MedicalCode already set on proc.
			proc.ProcFee = Procedures.GetProcFee(pat, listPatPlans, listInsSubs, listInsPlans, proc.CodeNum, proc.ProvNum, proc.ClinicNum, proc.MedicalCode);
			proc.BaseUnits = procCode.BaseUnits;
			proc.SiteNum = pat.SiteNum;
			proc.RevCode = procCode.RevenueCodeDefault;
			proc.DiagnosticCode = PrefC.GetString(PrefName.ICD9DefaultForNewProcs);
			proc.PlaceService = (PlaceOfService)PrefC.GetInt(PrefName.DefaultProcedurePlaceService);
		}

		/// <summary>
		/// Joins surface codings back into one surface string. For example, codings M, O and D
		/// become MOD, which Tooth.SurfTidyFromDisplayToDb then tidies for the given tooth. If any
		/// character of any code falls outside M, O, I, D, B, V and L, the whole result is an empty
		/// string rather than a partial one.
		/// </summary>
		private static string ConvertFHIRSurfaceCodesToDisplay(List<Coding> listCodingSurfaces, string toothNum)
		{
			if (listCodingSurfaces.Any(x => x.code.Any(y => !y.In('M', 'O', 'I', 'D', 'B', 'V', 'L'))))
			{
				return "";
			}
			return Tooth.SurfTidyFromDisplayToDb(string.Join("", listCodingSurfaces.Select(x => x.code)), toothNum);
		}

		/// <summary>
		/// Maps one stored procedure to the outgoing resource; a null procedure gives null. Status
		/// and intent are always active and proposal, the same values CheckForIssues demands of
		/// incoming resources. The procedure code, patient and provider are each looked up per
		/// call.
		/// </summary>
		public static ProcedureRequest ProcedureToProcedureRequest(Procedure proc)
		{
			if (proc == null)
			{
				return null;
			}
			ProcedureRequest response = new ProcedureRequest();
			response.id = SOut.Long(proc.ProcNum);
			// A timestamp in 1880 or earlier counts as unset and leaves meta null.
			if (proc.DateTStamp.Year > 1880)
			{
				response.meta = new Meta()
				{
					lastUpdated = proc.DateTStamp
				};
			}
			response.identifier = new List<Identifier>();
			Identifier ident = new Identifier();
			ident.use = IdentifierUse.usual;
			// The OpenDental naming system marks this identifier's value as the server's own
			// ProcNum.
			ident.type = new CodeableConcept(FHIRNamingSystem.URNOpenDental);
			ident.value = SOut.Long(proc.ProcNum);
			response.identifier.Add(ident);
			response.status = RequestStatus.active;
			response.intent = RequestIntent.proposal;
			//category |
			//category,code,performer ->procedures for a given performer by category
			//list of codes that represent a category
			//need to fetch the procedure code from DB
			ProcedureCode procCode = ProcedureCodes.GetFirstOrDefault(x => x.CodeNum == proc.CodeNum);
			// Assumes a loaded code matches the procedure's CodeNum, and takes the category text
			// from that code. The same code picks the code system below: an all-digit ProcCode
			// such as 01234 is tagged with the CDT system, while D0120 gets the OpenDental system.
			response.category = new List<CodeableConcept>() { new CodeableConcept(procCode.ProcCatDescript) };
			//http://build.fhir.org/extensibility.html#validation
			//http://fhir-dev.healthintersections.com.au/open/ValueSet-procedure-category
			//code|
			//SearchParam: code
			//http://hl7.org/fhir/2015May/procedurerequest.html#3.7.5.2.2.6
			//composite key
			response.code = new CodeableConcept(
				Regex.IsMatch(procCode.ProcCode, @"^\d+$") ? FHIRNamingSystem.URNCDT : FHIRNamingSystem.URNOpenDental,
				procCode.ProcCode, procCode.Descript);
			//subject|
			//SearchParam: subject
			//http://hl7.org/fhir/2015May/procedurerequest.html#3.7.5.2.2.7
			response.subject = GetPatientReference(proc);
			//occurenceDateTime|
			//SearchParam: date
			//http://hl7.org/fhir/2015May/procedurerequest.html#3.7.5.2.2.8
			response.occurenceDateTime = proc.ProcDate;
			//authoredOn|
			//SearchParam: authoredon
			//http://hl7.org/fhir/2015May/procedurerequest.html#3.7.5.2.2.9
			response.authoredOn = proc.SecDateEntry;
			//orderer => superceeded by performer
			//SearchParam: orderer
			//http://hl7.org/fhir/2015May/procedurerequest.html#3.7.5.2.2.1
			//performer
			//SearchParam: performer
			//http://hl7.org/fhir/2015May/procedurerequest.html#3.7.5.2.2.2.
			//practitioner reference
			response.performer = GetPractitionerReference(proc);
			//bodySite
			//SearchParam: N/A
			//http://hl7.org/fhir/2015May/procedurerequest.html#3.7.5.2.1.18
			//may need to make a custom valueset for this one because ProcedureCodeValueSet includes the tooth and surface code
			//The shortest thing we can use is the surface code (M,O,D,L...)as
			response.bodySite = GetBodySite(proc, procCode);
			//note
			//SearchParam: N/A
			//http://hl7.org/fhir/2015May/procedurerequest.html#3.7.5.2.1.19
			//http://hl7.org/fhir/2015May/annotation-definitions.html#Annotation.text
			response.note = string.IsNullOrWhiteSpace(proc.Note) ? null : new List<Annotation>() { new Annotation(proc.Note) };
			//NOT IMPLEMENTED/DEFINED
			//encounter / context
			//http://hl7.org/fhir/2015May/procedurerequest.html#3.7.5.2.1.11
			//supporting info
			//http://hl7.org/fhir/2015May/procedurerequest.html#3.7.5.2.1.12
			//reasoncodableconcept
			//http://hl7.org/fhir/2015May/procedurerequest.html#3.7.5.2.1.13
			//reasonreference
			//http://hl7.org/fhir/2015May/procedurerequest.html#3.7.5.2.1.14
			//scheduled[x]
			//http://hl7.org/fhir/2015May/procedurerequest.html#3.7.5.2.1.15
			//serviceperiod
			//http://hl7.org/fhir/2015May/procedurerequest.html#3.7.5.2.1.16
			//scheduled[x] and serviceperiod are not a mapping
			//duplicate
			//http://hl7.org/fhir/2015May/procedurerequest.html#3.7.5.1.20 
			//orderedby
			//http://hl7.org/fhir/2015May/procedurerequest.html#3.7.5.1.21
			//orderedby is not a mapping

			//Contained
			//http://hl7.org/fhir/2015May/procedurerequest.html#3.7.5.1.19
			return response;
		}

		/// <summary>
		/// Builds at most one CodeableConcept holding every coding found. It returns null when
		/// there are none, so the resource leaves bodySite out. A valid tooth number adds a
		/// universal-tooth coding in FDI form. A surface of exactly MIDB, MO, MD or OD becomes one
		/// oral-site coding; any other surface is split into surface codings by GetSurfaceSiteCode.
		/// </summary>
		public static List<CodeableConcept> GetBodySite(Procedure proc, ProcedureCode procCode)
		{
			CodeableConcept bodySite = new CodeableConcept() { coding = new List<Coding>() };
			//This will probably be custom. It's possible that it could be ADA/CDT.  "D" of D0170.  If it's not a valid CDT, the server might reject it.
			//http://hl7.org/fhir/2015May/procedurerequest.html#3.7.5.2.1.18
			if (Tooth.IsValidDB(proc.ToothNum) && Tooth.ToInt(proc.ToothNum) != -1)
			{
				string tooth = Tooth.ToInternat(proc.ToothNum, ToothNumberingNomenclature.FDI);
				bodySite.coding.Add(new Coding(FHIRNamingSystem.URNUniversalTooth, tooth, tooth));
			}
			if (!string.IsNullOrEmpty(proc.Surf))
			{
				//https://phinvads.cdc.gov/vads/ViewValueSet.action?oid=2.16.840.1.113762.1.4.1047.478
				//I don't think this is a CDT, but I'm not 100% sure
				if (proc.Surf.In(SurfaceCode.MIDB.ToString(), SurfaceCode.MO.ToString(), SurfaceCode.MD.ToString(), SurfaceCode.OD.ToString()))
				{
					// Pairs used: OD to PermenantUR, MO to PermenantUL, MD to PermenantLR, and
					// MIDB, the only value left, to PermenantLL. AttachBodySitesToProcedure maps
					// the codes PUR, PUL, PLR and PLL back to these same four surfaces.
					OralSiteCodes bodySiteCode = OralSiteCodes.none;
					if (proc.Surf == SurfaceCode.OD.ToString())
					{
						bodySiteCode = OralSiteCodes.PermenantUR;
					}
					else if (proc.Surf == SurfaceCode.MO.ToString())
					{
						bodySiteCode = OralSiteCodes.PermenantUL;
					}
					else if (proc.Surf == SurfaceCode.MD.ToString())
					{
						bodySiteCode = OralSiteCodes.PermenantLR;
					}
					else
					{
						bodySiteCode = OralSiteCodes.PermenantLL;
					}
					// The description of the chosen enum value serves as both the code and the
					// display.
					bodySite.coding.Add(new Coding(FHIRNamingSystem.URNCTFHIROralQuanttiy, bodySiteCode.GetDescription(), bodySiteCode.GetDescription()));
				}
				else
				{
					// May return an empty list, for example for UL or for letters outside the
					// allowed set, in which case nothing is added.
					List<Coding> listCodingSurfaces = GetSurfaceSiteCode(proc.Surf, proc.ToothNum);
					if (!listCodingSurfaces.IsNullOrEmpty())
					{
						bodySite.coding.AddRange(listCodingSurfaces);
					}
				}
			}
			if (!bodySite.coding.IsNullOrEmpty())
			{
				return new List<CodeableConcept>() { bodySite };
			}
			return null;
		}

		//A FHIR Procedure and a OpenDental proc are closer conceptually (related to a procedure)
		//where a FHIR ProcedureRequest is more of a thing that tells you to "do" a procedure
		public static void AttachBodySitesToProcedure(Procedure proc, List<CodeableConcept> bodySite)
		{
			// Writes Surf and ToothNum from incoming body-site codings, reading only the oral-site
			// and universal-body-site systems. Codings of any other system, and concepts without
			// codings, are ignored here.
			List<Coding> listOralSiteCodingCodes = bodySite.Where(x => !x.coding.IsNullOrEmpty()).SelectMany(x => x.coding.Where(y => y.system == FHIRNamingSystem.URNCTFHIROralQuanttiy)).ToList();
			List<Coding> listSurfaceCodingCodes = bodySite.Where(x => !x.coding.IsNullOrEmpty()).SelectMany(x => x.coding.Where(y => y.system == FHIRNamingSystem.URNHL7UniversalBodySite)).ToList();
			// Each recognised oral-site coding overwrites Surf, so with several codings the last
			// one wins. The letter codes and the numeric codes listed with them map to the same
			// surface. Any other code falls through to the tooth check after the switch.
			foreach (Coding code in listOralSiteCodingCodes)
			{
				//The Oral Site Code refers to two surfaces
				//Example: http://build.fhir.org/valueset-codesystem-dental-oral-site-codes.html
				switch (code.code)
				{
					case "PUR":
					case "508":
						proc.Surf = SurfaceCode.OD.ToString();
						continue;
					case "PUL":
					case "209":
						proc.Surf = SurfaceCode.MO.ToString();
						continue;
					case "PLR":
					case "408":
						proc.Surf = SurfaceCode.MD.ToString();
						continue;
					case "PLL":
					case "309":
						proc.Surf = SurfaceCode.MIDB.ToString();
						continue;
					default:

						break;
				}
				// A code that reads as an FDI tooth number (a quadrant digit 1 to 4 followed by a
				// tooth digit 1 to 8, such as 11 or 48) sets ToothNum through the FDI conversion.
				// Other values change nothing.
				int octantNum = SIn.Int(code.code, false);
				if (octantNum.Between(11, 18) || octantNum.Between(21, 28) || octantNum.Between(31, 38) || octantNum.Between(41, 48))
				{
					proc.ToothNum = Tooth.GetToothId(code.code, ToothNumberingNomenclature.FDI);
				}
			}
			//surfaces for the specific tooth
			if (!listSurfaceCodingCodes.IsNullOrEmpty())
			{
				// Runs after the loop so it uses any tooth just set there. It replaces any surface
				// the oral-site codings wrote, and a rejected character leaves Surf empty.
				proc.Surf = ConvertFHIRSurfaceCodesToDisplay(listSurfaceCodingCodes, proc.ToothNum);
			}
		}

		/// <summary>
		/// Turns a stored surface string into universal-body-site codings. An empty string, the
		/// quadrant names UL, UR, LL and LR, and any string with a letter outside M, O, I, D, B, V,
		/// L and F give an empty list. The exact values MO, DO, DI and MOD each become a single
		/// coding; anything else gives one coding per letter, so MODB yields M, O, D and B.
		/// </summary>
		private static List<Coding> GetSurfaceSiteCode(string surf, string toothNum)
		{
			string surface = surf.ToUpper();
			List<Coding> listCodingSurfaces = new List<Coding>();
			if (string.IsNullOrEmpty(surface) || surface.In("UL", "UR", "LL", "LR") || surface.Any(x => !x.In('M', 'O', 'I', 'D', 'B', 'V', 'L', 'F')))
			{//No tooth
				return listCodingSurfaces;
			}
			if (surf == SurfaceCode.MO.ToString())
			{
				listCodingSurfaces.Add(new Coding(FHIRNamingSystem.URNHL7UniversalBodySite, SurfaceCode.MO.ToString(), SurfaceCode.MO.GetDescription()));
				return listCodingSurfaces;
			}
			if (surf == SurfaceCode.DO.ToString())
			{
				listCodingSurfaces.Add(new Coding(FHIRNamingSystem.URNHL7UniversalBodySite, SurfaceCode.DO.ToString(), SurfaceCode.DO.GetDescription()));
				return listCodingSurfaces;
			}
			if (surf == SurfaceCode.DI.ToString())
			{
				listCodingSurfaces.Add(new Coding(FHIRNamingSystem.URNHL7UniversalBodySite, SurfaceCode.DI.ToString(), SurfaceCode.DI.GetDescription()));
				return listCodingSurfaces;
			}
			if (surf == SurfaceCode.MOD.ToString())
			{
				listCodingSurfaces.Add(new Coding(FHIRNamingSystem.URNHL7UniversalBodySite, SurfaceCode.MOD.ToString(), SurfaceCode.MOD.GetDescription()));
				return listCodingSurfaces;
			}
			foreach (char onesurf in surface)
			{
				switch (onesurf)
				{
					case 'M':
						listCodingSurfaces.Add(new Coding(FHIRNamingSystem.URNHL7UniversalBodySite, SurfaceCode.M.ToString(), SurfaceCode.M.GetDescription()));
						continue;
					case 'O':
						listCodingSurfaces.Add(new Coding(FHIRNamingSystem.URNHL7UniversalBodySite, SurfaceCode.O.ToString(), SurfaceCode.O.GetDescription()));
						continue;
					case 'I':
						listCodingSurfaces.Add(new Coding(FHIRNamingSystem.URNHL7UniversalBodySite, SurfaceCode.I.ToString(), SurfaceCode.I.GetDescription()));
						continue;
					case 'D':
						listCodingSurfaces.Add(new Coding(FHIRNamingSystem.URNHL7UniversalBodySite, SurfaceCode.D.ToString(), SurfaceCode.D.GetDescription()));
						continue;
					case 'B':
						listCodingSurfaces.Add(new Coding(FHIRNamingSystem.URNHL7UniversalBodySite, SurfaceCode.B.ToString(), SurfaceCode.B.GetDescription()));
						continue;
					case 'F':
					case 'V':
						// F and V are both reported as B on a posterior tooth and as V on any
						// other tooth.
						if (Tooth.IsPosterior(toothNum))
						{
							listCodingSurfaces.Add(new Coding(FHIRNamingSystem.URNHL7UniversalBodySite, SurfaceCode.B.ToString(), SurfaceCode.B.GetDescription()));
						}
						else
						{
							listCodingSurfaces.Add(new Coding(FHIRNamingSystem.URNHL7UniversalBodySite, SurfaceCode.V.ToString(), SurfaceCode.V.GetDescription()));
						}
						continue;
					case 'L':
						listCodingSurfaces.Add(new Coding(FHIRNamingSystem.URNHL7UniversalBodySite, SurfaceCode.L.ToString(), SurfaceCode.L.GetDescription()));
						continue;
					default:
						continue;
				}
			}

			return listCodingSurfaces;
		}
		#endregion

		#region Notes
		//This is a weird relation in OpenDental land.  This is another one of those cases (CarePlan and Condition) where there is
		//only one note per procedure in the server, but the data structure could allude that there are multiple notes.  Since we only return 1
		//procedure note for procedures, this is the way we select it.  It's weird to have this method where we pass in a reference to the procdure.
		//The problem is that the modified procedure server returns a list of procedures if the route is ProceduresController.  This makes it
		//impossible to set the procedure's notes within the GetMany base call.  Hence we need to go get the procedure notes
		//and attach them.
		public static void AttachNewestProcNoteToProcedure(Procedure proc, List<ProcNote> listProcNotes = null)
		{
			// Sets proc.Note to the first note in the list whose ProcNum matches, and leaves Note
			// unchanged when none matches. A null proc does nothing.
			if (proc == null)
			{
				return;
			}
			// Without a list, one query loads this procedure's notes with the highest ProcNoteNum
			// first, and the first match is taken. With a list, the list's own order decides which
			// note wins.
			if (listProcNotes == null)
			{
				listProcNotes = ProcNoteCrud.SelectMany(string.Format(@"SELECT * FROM procnote WHERE ProcNum = '{0}' ORDER BY ProcNoteNum DESC", proc.ProcNum));
			}
			ProcNote Note = listProcNotes.FirstOrDefault(x => x.ProcNum == proc.ProcNum);
			if (Note != null)
			{
				proc.Note = Note.Note;
			}
		}
		#endregion

		#region Get References
		/// <summary>
		/// Returns null for ProvNum 0. Otherwise it builds a Practitioner reference from the
		/// provider's number and formal name.
		/// </summary>
		public static Reference GetPractitionerReference(Procedure proc)
		{
			Reference prov1 = null;
			if (proc.ProvNum != 0)
			{
				Provider prov = Providers.GetProv(proc.ProvNum);
				prov1 = new Reference(ResourceType.Practitioner, prov.ProvNum.ToString(), prov.GetFormalName());
			}
			return prov1;
		}

		//Optimization (won't work for Carrier ref, need to also make a fetch for that one)
		public static Reference GetPatientReference(Procedure proc, List<Patient> listPatients = null)
		{
			// Callers can pass patients they have already loaded; otherwise the single patient is
			// fetched with Patients.GetLim. Returns null when PatNum is 0 or no listed patient
			// matches. The display name is built from the last and first name only.
			if (listPatients == null)
			{
				listPatients = new List<Patient>();
				if (proc.PatNum != 0)
				{
					listPatients.Add(Patients.GetLim(proc.PatNum));
				}
			}
			Reference pat1 = null;
			if (proc.PatNum != 0)
			{
				Patient pat = listPatients.FirstOrDefault(x => x.PatNum == proc.PatNum);
				if (pat != null)
				{
					pat1 = new Reference(ResourceType.Patient, pat.PatNum.ToString(), Patients.GetNameFL(pat.LName, pat.FName, "", ""));
				}
			}
			return pat1;
		}
		#endregion

		#region Issues
		/// <summary>
		/// Collects every problem instead of stopping at the first, so one response can report them
		/// all. It takes the resource together with the Procedure converted from it. proc.CodeNum
		/// being 0 tells a missing code from an unknown one, and PatNum and ProvNum likewise show
		/// whether the subject and performer resolved. Each group of checks is an if/else-if chain,
		/// so it adds at most one code issue, one subject issue and one performer issue.
		/// </summary>
		public static List<Issue> CheckForIssues(Procedure proc, ProcedureRequest procRequest)
		{
			List<Issue> listIssues = new List<Issue>();
			Issue issue;
			if (procRequest.status != RequestStatus.active)
			{//different than TP=>C, Exist=>D, and Existing the other way we use this field
				issue = new Issue(IssueSeverity.error, IssueType.business_rule, Lans.g("FormRpFHIR", "Procedures on this resource must be in 'Active' status."));
				listIssues.Add(issue);
			}
			if (procRequest.intent != RequestIntent.proposal)
			{//we don't really have a good way of storing intent
				issue = new Issue(IssueSeverity.error, IssueType.business_rule, Lans.g("FormRpFHIR", "Procedures on this resource must have a 'proposal' intent."));
				listIssues.Add(issue);
			}
			if (procRequest.code == null || procRequest.code.coding.IsNullOrEmpty())
			{
				issue = new Issue(IssueSeverity.error, IssueType.invalid, Lans.g("FormRpFHIR", "Procedures must have a code."));
				listIssues.Add(issue);
			}
			else if (proc.CodeNum == 0)
			{
				issue = new Issue(IssueSeverity.error, IssueType.code_invalid, Lans.g("FormRpFHIR", "The code assigned to this procedure is invalid. Use a CDT or OpenDental custom code and only the first of the codings array will be used."));
				listIssues.Add(issue);
			}
			else if (ProcedureCodes.GetProcCode(proc.CodeNum).ProcCode == "0000")
			{
				issue = new Issue(IssueSeverity.error, IssueType.code_invalid, Lans.g("FormRpFHIR", "The code assigned to this procedure is the default OpenDental code '0000'.  Please select another code."));
				listIssues.Add(issue);
			}
			// A subject is required. The performer check below is optional and runs only when the
			// performer carries a reference.
			if (procRequest.subject == null || string.IsNullOrEmpty(procRequest.subject.reference))
			{
				issue = new Issue(IssueSeverity.error, IssueType.business_rule, Lans.g("FormRpFHIR", "All procedures must be attached to a patient reference."));
				listIssues.Add(issue);
			}
			else if (procRequest.subject.ReferenceType != ResourceType.Patient)
			{
				issue = new Issue(IssueSeverity.error, IssueType.business_rule, Lans.g("FormRpFHIR", "The subject of a Procedure must be a patient reference."));
				listIssues.Add(issue);
			}
			else if (proc.PatNum == 0)
			{
				issue = new Issue(IssueSeverity.error, IssueType.invalid, Lans.g("FormRpFHIR", "The patient reference of this procedure is invalid. Only local references are supported."));
				listIssues.Add(issue);
			}
			if (procRequest.performer != null && !string.IsNullOrEmpty(procRequest.performer.reference))
			{
				if (procRequest.performer.ReferenceType != ResourceType.Practitioner)
				{
					issue = new Issue(IssueSeverity.error, IssueType.business_rule, Lans.g("FormRpFHIR", "The performer of a Procedure must be a practitioner reference."));
					listIssues.Add(issue);
				}
				else if (proc.ProvNum == 0)
				{
					issue = new Issue(IssueSeverity.error, IssueType.invalid, Lans.g("FormRpFHIR", "The performer reference of this procedure is invalid. Only local practitioner references are supported."));
					listIssues.Add(issue);
				}
			}
			if (!procRequest.bodySite.IsNullOrEmpty())
			{
				listIssues.AddRange(CheckForBodySiteIssues(procRequest.bodySite,proc));
			}
			return listIssues;
		}

		/// <summary>
		/// If any coding uses a system other than the oral-site and universal-body-site systems,
		/// only that single issue is returned and the finer checks are skipped. Otherwise an
		/// oral-site coding is an issue when proc.Surf is empty after conversion. Surface codings
		/// are an issue when SIn.Int(code, false) gives a value outside 0 to 8 for one of them
		/// while proc.ToothNum is empty.
		/// </summary>
		public static List<Issue> CheckForBodySiteIssues(List<CodeableConcept> listBodySiteConcepts, Procedure proc)
		{
			List<Issue> listIssues = new List<Issue>();
			Issue issue = null;
			List<CodeableConcept> listBodySiteConceptsWithCodings = listBodySiteConcepts.Where(x => !x.coding.IsNullOrEmpty()).ToList();
			if (listBodySiteConceptsWithCodings.Any(x=>x.coding.Any(y=> !y.system.In(FHIRNamingSystem.URNCTFHIROralQuanttiy, FHIRNamingSystem.URNHL7UniversalBodySite))))
			{
				issue = new Issue(IssueSeverity.error, IssueType.business_rule, Lans.g("FormRpFHIR", "A procedure can only have an array of body sites coding with a coding system of") 
					+ " * " + FHIRNamingSystem.URNCTFHIROralQuanttiy + "\r\n * " + FHIRNamingSystem.URNHL7UniversalBodySite);
				listIssues.Add(issue);
				
			}
			else
			{
				if (listBodySiteConceptsWithCodings.Any(x=>x.coding.Any(y=>y.system== FHIRNamingSystem.URNCTFHIROralQuanttiy))
					&& string.IsNullOrEmpty(proc.Surf))
				{
					issue = new Issue(IssueSeverity.error, IssueType.invalid, Lans.g("FormRpFHIR", "The specified oral site coding here could not be parsed into a corresponding surface due to missing surface"));
					listIssues.Add(issue);
				}
				if (listBodySiteConceptsWithCodings.SelectMany(x => x.coding.Where(y => y.system == FHIRNamingSystem.URNHL7UniversalBodySite)).ToList().Any(y => !SIn.Int(y.code, false).Between(0, 8)) && string.IsNullOrEmpty(proc.ToothNum))
				{
					issue = new Issue(IssueSeverity.error, IssueType.invalid, Lans.g("FormRpFHIR", "One or more of the surface codes provides is invalid but a valid tooth number was not specified."));
					listIssues.Add(issue);

				}
			}
			return listIssues;
		}
		#endregion

		#region Capability Statement
		/// <summary>
		/// Describes what this server supports for ProcedureRequest: read, type-level search and
		/// create, with no versioning, history, update-as-create or conditional operations. The
		/// five advertised search parameters match names that GetProcedureRequestsFromSearch
		/// accepts; that method also takes _id.
		/// </summary>
		public static RestResource GetResourceCapability()
		{
			RestResource resource = new RestResource()
			{
				type = ResourceType.ProcedureRequest,
				interaction = new List<ResourceInteraction>()
			};
			resource.interaction.Add(new ResourceInteraction() { code = TypeRestfulInteraction.read });
			resource.interaction.Add(new ResourceInteraction() { code = TypeRestfulInteraction.search_type });
			resource.interaction.Add(new ResourceInteraction() { code = TypeRestfulInteraction.create });
			resource.versioning = ResourceVersionPolicy.no_version;
			resource.readHistory = false;
			resource.updateCreate = false;
			resource.conditionalCreate = false;
			resource.conditionalUpdate = false;
			resource.conditionalDelete = ConditionalDeleteStatus.not_supported;
			resource.searchParam = new List<RestSearchParam>();
			resource.searchParam.Add(new RestSearchParam(){
				name = "code",
				type = SearchParamType.token,
				documentation = "This search param is dependent on the Implementation Team using the CDT codeset from ADA or OpenDental's custom codeset."	});
			resource.searchParam.Add(new RestSearchParam()
			{
				name="subject",
				type=SearchParamType.reference,
				documentation= @"Only local Patient references are supported.  So, you can use Patient/[id] on the request or the full URL of this server Patient/[id] on the request."
			});
			resource.searchParam.Add(new RestSearchParam()
			{
				name="date",
				type=SearchParamType.date,
				documentation="This search parameter searches the Procedure's 'DateOfService' field."
			});
			resource.searchParam.Add(new RestSearchParam()
			{
				name="performer",
				type=SearchParamType.number,
				documentation="OpenDental's 'ProvNum' field is exported.  Only local Practitioner references are supported.  So, you can use Practitioner/[id] on the request or the full URL of this server Practitioner/[id] on the request."
			});
			resource.searchParam.Add(new RestSearchParam()
			{
				name="orderer",
				type=SearchParamType.reference,
				documentation="OpenDental's 'ProvNum' field is exported as 'Orderer'.  Only local Practitioner references are supported.  So, you can use Practitioner/[id] on the request or the full URL of this server Practitioner/[id] on the request."
			});
			return resource;
		}
		#endregion
	}
}
