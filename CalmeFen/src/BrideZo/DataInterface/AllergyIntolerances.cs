/*
 * Converts stored allergy rows into FHIR AllergyIntolerance resources and answers read and search
 * requests for them. A read parses the id, loads one allergy row and maps it. A search turns each
 * URL parameter into an extra AND clause on one SQL string seeded with WHERE TRUE, runs that
 * query, and maps each returned row the same way. The mapper pulls further data from the patient,
 * allergy definition, medication and SNOMED tables, so each mapped row costs up to four lookups.
 * GetResourceCapability separately describes the supported interactions and search parameters for
 * the server's capability statement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using WeldaNex;
using WeldaNex.Crud;
using DataConnectionBase;

namespace BrideZo.DataInterface {
	public class AllergyIntolerances {
		public AllergyIntolerances() {
		}

		/// <summary>
		/// Maps one allergy row to a FHIR resource and returns null for a null row, so the read
		/// path can pass a failed load straight through. The AllergyNum serves as both the resource
		/// id and the single usual identifier. Type, category, code and substance come from the
		/// allergy definition, and the reaction entry comes from the row's SNOMED reaction code.
		/// </summary>
		public static AllergyIntolerance AllergyToAllergyIntolerance(Allergy allergy) {
			if(allergy==null) {
				return null;
			}

			AllergyIntolerance allergyIntolerance = new AllergyIntolerance();
			allergyIntolerance.id=allergy.AllergyNum.ToString();
			Identifier identifier = new Identifier();
			identifier.use=IdentifierUse.usual;
			identifier.type=new CodeableConcept();
			identifier.type.text="Allergy ID";
			identifier.value=allergy.AllergyNum.ToString();
			allergyIntolerance.identifier=new List<Identifier>();
			allergyIntolerance.identifier.Add(identifier);
			// The patient must exist: a missing patient raises a fatal FHIR error with a
			// server-error status rather than yielding a resource without a subject.
			WeldaNex.Patient pat = WeldaNex.Patients.GetLim(allergy.PatNum);
			if(pat==null) {
				throw new FHIRException("Failed to find patient with AllergyNum ",
					IssueSeverity.fatal,IssueType.exception,HttpStatusCode.InternalServerError);
			}
			// The reference carries the patient key as its id and the patient's first-last name as
			// display text.
			allergyIntolerance.patient=new Reference(ResourceType.Patient,allergy.PatNum.ToString(),pat.GetNameFL());
			if(allergy.StatusIsActive) {
				allergyIntolerance.clinicalStatus=AllergyIntoleranceClinicalStatus.active;
			}
			else {
				allergyIntolerance.clinicalStatus=AllergyIntoleranceClinicalStatus.inactive;
			}
			// Every mapped allergy is reported as confirmed; only the clinical status varies,
			// following StatusIsActive.
			allergyIntolerance.verificationStatus=AllergyIntoleranceVerificationStatus.confirmed;
			// Created up front so the medication substance found under the definition can be
			// stored on it; it only reaches the resource if the reaction block further down
			// attaches it.
			AdverseReactionEvent reactionEvent=new AdverseReactionEvent();
			AllergyDef allergyDef = AllergyDefs.GetOne(allergy.AllergyDefNum);
			// Without a definition, type, category, code and substance all stay unset.
			if(allergyDef!=null) {
				// Groups SNOMED kinds into allergy or intolerance using the same groupings as the
				// in-lists built by the allergy search filter, so search results and mapped types
				// agree. For example, DrugIntolerance maps to intolerance here and to medication
				// in the next switch.
				switch(allergyDef.SnomedType) {
					case SnomedAllergy.AllergyToSubstance:
					case SnomedAllergy.DrugAllergy:
					case SnomedAllergy.FoodAllergy:
						allergyIntolerance.type=AllergyIntoleranceType.allergy;
						break;
					case SnomedAllergy.DrugIntolerance:
					case SnomedAllergy.FoodIntolerance:
					case SnomedAllergy.AdverseReactions:
					case SnomedAllergy.AdverseReactionsToDrug:
					case SnomedAllergy.AdverseReactionsToFood:
					case SnomedAllergy.AdverseReactionsToSubstance:
							allergyIntolerance.type=AllergyIntoleranceType.intolerance;
						break;
					default:
						allergyIntolerance.type=AllergyIntoleranceType.none;
						break;
				}
				// Picks one category from the same SNOMED kind; the food, medication and
				// environment groups mirror the lists built by the category search filter.
				switch(allergyDef.SnomedType) {
					case SnomedAllergy.FoodAllergy:
					case SnomedAllergy.FoodIntolerance:
					case SnomedAllergy.AdverseReactionsToFood:
							allergyIntolerance.category=new List<AllergyIntoleranceCategory>() {
								AllergyIntoleranceCategory.food
							};
						break;
					case SnomedAllergy.DrugAllergy:
					case SnomedAllergy.DrugIntolerance:
					case SnomedAllergy.AdverseReactionsToDrug:
							allergyIntolerance.category=new List<AllergyIntoleranceCategory>() {
								AllergyIntoleranceCategory.medication
							};
						break;
					case SnomedAllergy.AllergyToSubstance:
					case SnomedAllergy.AdverseReactions:
					case SnomedAllergy.AdverseReactionsToSubstance:
							allergyIntolerance.category=new List<AllergyIntoleranceCategory>() {
								AllergyIntoleranceCategory.environment
							};
						break;
					default:
						allergyIntolerance.type=AllergyIntoleranceType.none;
						break;
				}
				allergyIntolerance.code=new CodeableConcept(allergyDef.Description);
				// With a nonzero RxCui the substance is coded in the RxNorm system with the
				// medication name and the RxCui; with zero it is a text-only concept holding the
				// name.
				WeldaNex.Medication med=WeldaNex.Medications.GetMedicationFromDb(allergyDef.MedicationNum);
				if(med!=null) {
					if(med.RxCui!=0) {
						reactionEvent.substance=new CodeableConcept("http://www.nlm.nih.gov/research/umls/rxnorm",med.MedName,med.RxCui.ToString());
					}
					else {
						reactionEvent.substance=new CodeableConcept(med.MedName);
					}
				}
			}
			// The row's timestamp is used as the asserted date, and the date search parameter
			// filters on this same column.
			allergyIntolerance.assertedDate=allergy.DateTStamp;
			// A reaction entry is added only when the reaction code is non-empty and found in the
			// SNOMED table; the free-text reaction, its onset date and any substance set above all
			// travel in that one entry.
			if(allergy.SnomedReaction!="") {
				Snomed snomed = Snomeds.GetByCode(allergy.SnomedReaction);
				if(snomed!=null) {
					reactionEvent.manifestation=new List<CodeableConcept>() {
						new CodeableConcept("http://www.snomed.org/",allergy.SnomedReaction,snomed.Description)
					};
					reactionEvent.description=allergy.Reaction;
					reactionEvent.onset=allergy.DateAdverseReaction;
					allergyIntolerance.reaction=new List<AdverseReactionEvent>() {reactionEvent};
				}
			}
			// Set from the adverse reaction date whether or not a reaction entry was added; the
			// last-date search filters on this same column.
			allergyIntolerance.lastOccurance=allergy.DateAdverseReaction;
			return allergyIntolerance;
		}

		/// <summary>
		/// Read by id: the id string is parsed to an AllergyNum and that row is loaded; if the load
		/// yields no row, the mapper's null check makes the result null.
		/// </summary>
		public static AllergyIntolerance FindOneAllergyIntolerance(string id) {
			long allergyNum = SIn.Long(id,true);
			Allergy allergy = AllergyCrud.SelectOne(allergyNum);
			return AllergyToAllergyIntolerance(allergy);
		}

		/// <summary>
		/// Builds one SQL query from the search parameters. The WHERE TRUE seed lets every filter
		/// begin with AND, so separate parameters combine as a conjunction, while the helpers OR
		/// together the values within one parameter. Keys and values are lowercased first, so
		/// matching of names, codes and systems is case-insensitive. An unknown key throws a
		/// bad-request error before any query runs.
		/// </summary>
		public static List<AllergyIntolerance> GetAllergyIntolerancesFromSearch(IEnumerable<KeyValuePair<string,string>> urlParams) {
			string command = "SELECT * FROM allergy WHERE TRUE ";
			foreach(KeyValuePair<string,string> parameter in urlParams) {
				string lowerParam = parameter.Key.ToLower();
				string lowerVal = parameter.Value.ToLower();
				if(lowerParam==FhirSearchParameters.AllergyIntoleranceCategorySearchParam) {
					command+=String_AllergyIntolerance_Category(lowerParam,lowerVal);
				}
				else if(lowerParam==FhirSearchParameters.GenericStatusSearchParam) {
					command+=String_AllergyIntolerance_Status(lowerParam,lowerVal);
				}
				else if(lowerParam==FhirSearchParameters.AllergyIntoleranceIdentifierSearchParam) {
					command+=String_AllergyIntolerance_Identifier(lowerParam,lowerVal);
				}
				else if(lowerParam==FhirSearchParameters.AllergyIntoleranceDateSearchParam) {
					// Date filters compare against allergy.DateTStamp, the value mapped to
					// assertedDate.
					command+=" AND "+QueryHelper.ContructDateClause(lowerParam,lowerVal,"allergy.DateTStamp");
				}
				else if(lowerParam==FhirSearchParameters.AllergyIntoleranceSeveritySearchParam || lowerParam==FhirSearchParameters.AllergyIntoleranceCriticalitySearchParam) {
					//Severity can either be severe, moderate, or mild - none of which map to anything in our database, so will not return any results
					//Criticality can either be low, high, or unable-to-assess- none of which map to anything in our database so will not return any results.
					command+=" AND '"+SOut.String(lowerVal)+"' = '' ";
				}
				else if(lowerParam==FhirSearchParameters.AllergyIntoleranceLastDateSearchParam) {
					command+=" AND "+QueryHelper.ContructDateClause(lowerParam,lowerVal,"allergy.DateAdverseReaction");
				}
				else if(lowerParam==FhirSearchParameters.GenericPatientSearchParam) {
					// Matches the patient reference against the allergy's PatNum column.
					command+=" AND "+QueryHelper.ConstructReferenceEqualsClause(lowerParam,lowerVal,ResourceType.Patient,"PatNum");
				}				
				else if(lowerParam==FhirSearchParameters.AllergyIntoleranceAllergySearchParam) {
					command+=String_AllergyIntolerance_Allergy(lowerParam,lowerVal);
				}
				else {
					throw new FHIRException("Unrecognized search parameter string provided: "+lowerParam+". This String may not be a supported search "
						+"parameter for this resource, or may not be valid FHIR. Please check the fhir specification to verify its validity and ensure it is "
						+"supported for our Allergy and/or Custom Allergies tables.",
						IssueSeverity.error,IssueType.not_supported,HttpStatusCode.BadRequest);
				}
			}
			// Each returned row goes through the full mapper, so each result triggers its own
			// lookups, and one row whose patient is missing makes the whole search throw.
			return AllergyCrud.SelectMany(command).Select(x=>AllergyToAllergyIntolerance(x)).ToList();
		}

		/// <summary>
		/// Translates allergy=allergy or allergy=intolerance into SnomedAllergyTo in-lists ORed
		/// inside a FALSE-seeded group. For example allergy=intolerance adds one in-list of six
		/// enum values cast to ints, and allergy=allergy,intolerance adds both lists. An optional
		/// system on a token must equal the configured allergy system, compared case-insensitively.
		/// </summary>
		private static string String_AllergyIntolerance_Allergy(string parameter,string paramVal) {
			string command = " AND allergy.IsCustomReaction = '1' AND (FALSE ";
			// Each comma-separated value becomes its own token; a single unrecognized code rejects
			// the whole request.
			foreach(string paramValSegment in paramVal.Split(',')) {
				SearchToken token = new SearchToken(paramValSegment);
				if(token.IsSystemSpecified) {
					if(token.System.ToLower()!=FhirSearchParameters.AllergyIntoleranceAllergySearchSystem.ToLower()) {
						throw new FHIRException("Unrecognized system passed in with the search parameter: "+parameter
							+". The system must be http://hl7.org/fhir/StructureDefinition/codesystem-allergyintolerance-code or excluded from the search.",IssueSeverity.error,
							IssueType.structure,HttpStatusCode.BadRequest);
					}
				}
				switch(token.Code.ToLower()) {
					case FhirSearchParameters.AllergyIntoleranceAllergySearchParam_AllergyVal:
						command+=" OR allergy.SnomedAllergyTo in("+String.Join(",",new List<SnomedAllergy>() { SnomedAllergy.AllergyToSubstance,SnomedAllergy.DrugAllergy,SnomedAllergy.FoodAllergy}.Select(x=>SOut.Int((int)x)))+") ";
						break;
					case FhirSearchParameters.AllergyIntoleranceAllergySearchParam_IntoleranceVal:
						command+=" OR allergy.SnomedAllergyTo in("+String.Join(",",new List<SnomedAllergy>() { SnomedAllergy.DrugIntolerance,SnomedAllergy.FoodIntolerance,SnomedAllergy.AdverseReactions,
							SnomedAllergy.AdverseReactionsToDrug,SnomedAllergy.AdverseReactionsToFood,SnomedAllergy.AdverseReactionsToSubstance}.Select(x=>SOut.Int((int)x)))+") ";
						break;
					default:
						// The error text embeds the full lowercased parameter value, not just the
						// token that failed.
						throw new FHIRException("Unrecognized value passed in with the search parameter.",IssueSeverity.error,IssueType.structure,
							"Refer to this document for more information.",
							Lans.g("ODFhir","Unrecognized value passed in with the")+" "+parameter+" parameter: "+paramVal+". "+Lans.g("ODFhir","The value should be allergy or intolerance."),
							HttpStatusCode.BadRequest);
				}
			}
			command+=") ";
			return command;
		}

		private static string String_AllergyIntolerance_Category(string parameter,string paramVal) {
			// Both the category and allergy filters also require allergy.IsCustomReaction = '1'.
			// Each accepted value then appends an "OR SnomedAllergyTo in(...)" list inside a
			// FALSE-seeded group, and the group's closing parenthesis is added after the loop.
			string command = " AND allergy.IsCustomReaction = '1' AND (FALSE ";
			foreach(string paramValSegment in paramVal.Split(',')) {
				SearchToken token = new SearchToken(paramValSegment);
				if(token.IsSystemSpecified) {
					if(token.System.ToLower()!=FhirSearchParameters.AllergyIntoleranceCategorySearchSystem.ToLower()) {
						throw new FHIRException("Unrecognized system passed in with the search parameter: "+parameter
							+". The system must be http://hl7.org/fhir/allergy-intolerance-category or excluded from the search.",IssueSeverity.error,
							IssueType.structure,HttpStatusCode.BadRequest);
					}
				}
				switch(token.Code.ToLower()) {
					case FhirSearchParameters.AllergyIntoleranceCategorySearchParam_FoodVal:
						// Food, medication and environment each contribute one in-list of three
						// SNOMED kinds, the same kinds the mapper assigns to that category.
						command+=" OR allergy.SnomedAllergyTo in("+String.Join(",",new List<SnomedAllergy>() { SnomedAllergy.FoodAllergy,SnomedAllergy.FoodIntolerance,SnomedAllergy.AdverseReactionsToFood}.Select(x=>SOut.Int((int)x)))+") ";
						break;
					case FhirSearchParameters.AllergyIntoleranceCategorySearchParam_MedicationVal:
						command+=" OR allergy.SnomedAllergyTo in("+String.Join(",",new List<SnomedAllergy>() { SnomedAllergy.DrugAllergy,SnomedAllergy.DrugIntolerance,SnomedAllergy.AdverseReactionsToDrug}.Select(x=>SOut.Int((int)x)))+") ";
						break;
					case FhirSearchParameters.AllergyIntoleranceCategorySearchParam_EnvironmentVal:
						command+=" OR allergy.SnomedAllergyTo in("+String.Join(",",new List<SnomedAllergy>() { SnomedAllergy.AllergyToSubstance,SnomedAllergy.AdverseReactions,SnomedAllergy.AdverseReactionsToSubstance}.Select(x=>SOut.Int((int)x)))+") ";
						break;
					// Biologic is accepted but adds no alternative, so category=biologic on its
					// own leaves the group as (FALSE ) and matches no rows.
					case FhirSearchParameters.AllergyIntoleranceCategorySearchParam_BiologicVal:
						break;
					default:
						throw new FHIRException("Unrecognized value passed in with the search parameter.",IssueSeverity.error,IssueType.structure,
							"Refer to this document for more information.",
							Lans.g("ODFhir","Unrecognized value passed in with the")+" "+parameter+" parameter: "+paramVal+". "+Lans.g("ODFhir","The value should be food, medication, or environment."),
							HttpStatusCode.BadRequest);
				}
			}
			command+=") ";
			return command;
		}

		/// <summary>
		/// Turns each identifier value into an AllergyNum equality ORed inside a FALSE-seeded
		/// group. For identifier=5,7 the group becomes (FALSE OR (AllergyNum = '5' ...) OR
		/// (AllergyNum = '7' ...) ). The extra comparisons reject empty and zero codes, so
		/// identifier=0 matches nothing.
		/// </summary>
		private static string String_AllergyIntolerance_Identifier(string parameter,string paramVal) {
			string command = " AND (FALSE ";
			foreach(string paramValSegment in paramVal.Split(',')) {
				SearchToken token = new SearchToken(paramValSegment);
				if(token.IsSystemSpecified) {
					if(token.System.ToLower()!=FhirSearchParameters.AllergyIntoleranceIdentifierSearchSystem.ToLower()) {
						throw new FHIRException("Unsupported system specified for the search parameter: "+parameter+". Only the allergy identifier system is supported.",
							IssueSeverity.error,IssueType.not_supported,HttpStatusCode.BadRequest);
					}
				}
				// Each code passes through SOut.String before it is placed inside quotes in the
				// SQL text.
				command+=" OR (allergy.AllergyNum = '"+SOut.String(token.Code)+"' AND '"+SOut.String(token.Code)+"' != '' AND '"+SOut.String(token.Code)+"' != '0') ";
			}
			command+=" ) ";
			return command;
		}

		/// <summary>
		/// Maps active and inactive to the StatusIsActive flag. Resolved is accepted but adds no
		/// alternative, so status=resolved alone matches no rows, while status=active,resolved
		/// behaves like status=active.
		/// </summary>
		private static string String_AllergyIntolerance_Status(string parameter,string paramVal) {
			string command = " AND (FALSE ";
			foreach(string paramValSegment in paramVal.Split(',')) {
				SearchToken token = new SearchToken(paramValSegment);
				if(token.IsSystemSpecified) {
					if(token.System.ToLower()!=FhirSearchParameters.AllergyIntoleranceStatusSearchSystem.ToLower()) {
						throw new FHIRException("Unrecognized system passed in with the search parameter: "+parameter+". The system must be the clinical status system or excluded from the search.",
							IssueSeverity.error,IssueType.structure,HttpStatusCode.BadRequest);
					}
				}
				switch(token.Code.ToLower()) {
					case FhirSearchParameters.AllergyIntoleranceStatusSearchParam_ActiveVal:
						command+=" OR allergy.StatusIsActive = 1 ";
						break;
					case FhirSearchParameters.AllergyIntoleranceStatusSearchParam_InactiveVal:
						command+=" OR allergy.StatusIsActive = 0 ";
						break;
					case FhirSearchParameters.AllergyIntoleranceStatusSearchParam_ResolvedVal:
						break;
					default:
						throw new FHIRException("Unrecognized value passed in with the search parameter.",IssueSeverity.error,IssueType.structure,
							"Refer to this document for more information.",
							Lans.g("ODFhir","Unrecognized value passed in with the")+" "+parameter+" parameter: "+paramVal+". "+Lans.g("ODFhir","The value should be active, inactive, or resolved."),
							HttpStatusCode.BadRequest);
				}
			}
			command+=" ) ";
			return command;
		}

		/// <summary>
		/// Returns a resource capability that represents the AllergyIntolerance CRUDS capabilities.
		/// </summary>
		/// <returns>A RestResource, which represents the resource's capabilities in a REST situation.</returns>
		public static RestResource GetResourceCapability() {
			// Only read and type-level search are advertised; history, versioning, update-create
			// and the conditional operations are all declared unsupported.
			RestResource retVal = new RestResource();
			retVal.type=ResourceType.AllergyIntolerance;
			retVal.interaction=new List<ResourceInteraction>();
			retVal.interaction.Add(new ResourceInteraction() {
				code=TypeRestfulInteraction.read
			});
			retVal.interaction.Add(new ResourceInteraction() {
				code=TypeRestfulInteraction.search_type
			});
			retVal.versioning=ResourceVersionPolicy.no_version;
			retVal.readHistory=false;
			retVal.updateCreate=false;
			retVal.conditionalCreate=false;
			retVal.conditionalUpdate=false;
			retVal.conditionalDelete=ConditionalDeleteStatus.not_supported;
			// These entries only describe the resource; the search method matches request keys
			// against the FhirSearchParameters constants, not against this list.
			retVal.searchParam=new List<RestSearchParam>();
			retVal.searchParam.Add(new RestSearchParam() {
				name="allergy",
				type=SearchParamType.token,
				documentation="Specifies whether the FHIR client is searching for allergies or themselves or negative allergies."
			});
			retVal.searchParam.Add(new RestSearchParam() {
				name="category",
				type=SearchParamType.token,
				documentation="Search for allergies that are from drugs, from food, or from environmentals."
			});
			retVal.searchParam.Add(new RestSearchParam() {
				name="identifier",
				type=SearchParamType.token,
				documentation="Search for allergies by their identifier. The identifier (AllergyNum) is a unique value on the allergies table"
			});
			retVal.searchParam.Add(new RestSearchParam() {
				name="date",
				type=SearchParamType.date,
				documentation="Search for allergies by their asserted date as recorded in MeldaRel. This is the date that the allergy was first made known."
			});
			retVal.searchParam.Add(new RestSearchParam() {
				name="manifestation",
				type=SearchParamType._string,
				documentation="Search for allergies by their reaction manifestations. This represents the observed reaction the patient had to the allergy."
			});
			retVal.searchParam.Add(new RestSearchParam() {
				name="last-date",
				type=SearchParamType.date,
				documentation="Search for allergies by the date that the reaction was last observed."
			});
			retVal.searchParam.Add(new RestSearchParam() {
				name="patient",
				type=SearchParamType.reference,
				documentation="Filter for allergies by the patient in whose medical record the allergy may be found",
				target=new List<ResourceType> { ResourceType.Patient }
			});
			retVal.searchParam.Add(new RestSearchParam() {
				name="status",
				type=SearchParamType.token,
				documentation="Filter for punched out appointments, cancelled and completed appointments, and sechduled appointments. A second search parameter of"
				+" clinicalstatus should be provided for punchedout or for actual clinical statuses of our appointments"
			});
			return retVal;
		}
	}
}
