using CodeBase;
using DataConnectionBase;
using WeldaNex;
using WeldaNex.Crud;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;


namespace BrideZo.DataInterface {
	public class Conditions {
		//Method to gather all of the conditions, setting parameter
		public static List<Condition> GetConditionsFromSearch(IEnumerable<KeyValuePair<string,string>> urlParams) {
			//Each search parameter will get the string necessary for the query.
			//All of the strings will then be concatentate together for the where clause.
			List<string> listWhereSearchParams = new List<string>();
			bool isPrimaryResultReference=false;
			foreach(KeyValuePair<string,string> pairSearchParam in urlParams) {
				switch(pairSearchParam.Key.ToLower()) {
					case "onset-date":
						listWhereSearchParams.Add(QueryHelper.ContructDateClause(pairSearchParam.Key.ToLower(),pairSearchParam.Value.ToLower(),"disease"));
						break;
					case "code":
						listWhereSearchParams.Add(ProcessCodeParam(pairSearchParam.Key.ToLower(),pairSearchParam.Value.ToLower()));
						break;
					case "clinical-status":
						// Setting this drops the default ProbStatus exclusion, so an explicit
						// clinical-status search can reach every status.
						isPrimaryResultReference=true;
						listWhereSearchParams.Add(ProcessClinicalStatusParam(pairSearchParam.Key.ToLower(),pairSearchParam.Value.ToLower()));
						break;
					case "verification-status":
						listWhereSearchParams.Add(QueryHelper.ConstructEqualsClause(pairSearchParam.Value.ToLower(),"confirmed"));
						break;
					case "recorded-date":
						listWhereSearchParams.Add(QueryHelper.ContructDateClause(pairSearchParam.Key.ToLower(),pairSearchParam.Value.ToLower(),"dateStart"));
						break;
					case "subject":
					case "patient":
						listWhereSearchParams.Add(QueryHelper.ConstructReferenceEqualsClause(pairSearchParam.Key.ToLower(),pairSearchParam.Value.ToLower(),ResourceType.Patient,"PatNum"));
						break;
					default:
						// Unknown parameter names are rejected with a BadRequest rather than
						// ignored, so a filter is never silently dropped.
						throw new FHIRException("The search parameter: "+pairSearchParam.Key.ToLower()+" is not supported by this server for this resource.",
							IssueSeverity.error,IssueType.not_supported,HttpStatusCode.BadRequest);
				}
			}
			//String for the query. The WhereStr will be concatenated in the query if there is search parameters
			string selectStr="SELECT disease.*,"+DbHelper.Concat("patient.FName","' '","patient.LName")+" PatName FROM disease INNER JOIN patient ON patient.PatNum=disease.PatNum ";
			// Unless the client filters on clinical-status, rows whose ProbStatus is 0 or 2 are
			// left out. When clinical-status is given, that filter alone decides which statuses
			// come back.
			string whereStr=isPrimaryResultReference ? "WHERE 1=1 " : "WHERE ProbStatus != 0 AND ProbStatus != 2 ";
			whereStr+=(listWhereSearchParams.Count>0 ? ("AND " + String.Join(" AND ",listWhereSearchParams)+" ") : "");
			//Query to get the DB Table
			DataTable diseaseTable=DataCore.GetTable(selectStr+whereStr);
			//Gather the DB Data into a list
			List<Disease> listDiseases=DiseaseCrud.TableToList(diseaseTable);
			//Creating a dictionary of just the references DiseaseDefNums. Performance optimization
			Dictionary<long,DiseaseDef> dictIdToDiseaseDef=new Dictionary<long,DiseaseDef>();
			// The definitions query only runs when diseases were found. With no diseases the IN
			// list would be empty, so the dictionary stays empty.
			if(listDiseases.Count>0) {
				// The IN list may repeat a DiseaseDefNum when several diseases share a definition.
				// ToDictionary is keyed on the rows returned from diseasedef, one per definition.
				dictIdToDiseaseDef=DiseaseDefCrud.SelectMany("SELECT * FROM diseasedef WHERE DiseaseDefNum in (" + String.Join(",",listDiseases.Select(x => x.DiseaseDefNum)) + ")").ToDictionary(x => x.DiseaseDefNum,x => x);
			}
			//Convert the list of Diseases to a list of the Conditions/
			List<Condition> listConditions=new List<Condition>();
			// The index is shared between listDiseases and diseaseTable. This relies on
			// TableToList returning one Disease per row, in row order, so each disease gets its
			// own PatName.
			for(int i=0;i<diseaseTable.Rows.Count;i++) {
				Disease disease=listDiseases[i];
				DiseaseDef diseaseDef=null;
				// A disease whose definition row is missing gets a null diseaseDef.
				// DiseaseToCondition then looks it up again and, if still not found, returns a
				// condition without a code.
				if(dictIdToDiseaseDef.ContainsKey(disease.DiseaseDefNum)) {
					diseaseDef=dictIdToDiseaseDef[disease.DiseaseDefNum];
				}
				// PatName comes from the join, so DiseaseToCondition does not look up each patient
				// separately.
				listConditions.Add(DiseaseToCondition(disease,diseaseDef,SIn.String(diseaseTable.Rows[i]["PatName"].ToString())));
			}
			return listConditions;
		}

		//Process the code parameter. This is only mapped to the Disease.
		//The Disease filters don't directly map to the DB and have to be a sub query towards DiseaseDef DiseaseDefNum
		private static string ProcessCodeParam(string paramKey,string paramVal) {
			//loop through all possible values
			List<string> listSearchClauses=new List<string>();
			foreach(string strTokenUntrusted in paramVal.Split(',')) {
				//parse the token into pieces. Left,right or left|right
				SearchToken tokenParam=new SearchToken(strTokenUntrusted);
				//If the system is specified but it is not Snomed, icd9, or icd10 throw because Disease only supports snomed and icd9 and icd10.
				if(tokenParam.IsSystemSpecified 
					&& !CodeBase.MiscUtils.In(tokenParam.System.ToLower(),ValueSetHelper.SNOMED_AT_OID.ToLower(),ValueSetHelper.ICD10CM_OID.ToLower(),ValueSetHelper.ICD9CM_OID.ToLower())) 
				{
					throw new FHIRException("The specified system is not supported. Please use snomed, icd9, or icd10 as the system",
						IssueSeverity.error,IssueType.structure,HttpStatusCode.BadRequest);
				}
				if(tokenParam.IsSystemSpecified) {
					if(tokenParam.System.ToLower()==ValueSetHelper.SNOMED_AT_OID.ToLower()) {
						listSearchClauses.Add("DiseaseDefNum IN (SELECT DiseaseDefNum FROM diseasedef WHERE SnomedCode='"+SOut.String(tokenParam.Code)+"')");
					}
					else if(tokenParam.System.ToLower()==ValueSetHelper.ICD10CM_OID.ToLower()) {
						listSearchClauses.Add("DiseaseDefNum IN (SELECT DiseaseDefNum FROM diseasedef WHERE Icd10Code='"+SOut.String(tokenParam.Code)+"')");
					}
					else if(tokenParam.System.ToLower()==ValueSetHelper.ICD9CM_OID.ToLower()) {
						listSearchClauses.Add("DiseaseDefNum IN (SELECT DiseaseDefNum FROM diseasedef WHERE ICD9Code='"+SOut.String(tokenParam.Code)+"')");
					}
				}
				else {
					//No system given, so the code may match any of the supported systems.
					listSearchClauses.Add("DiseaseDefNum IN (SELECT DiseaseDefNum FROM diseasedef WHERE '"+SOut.String(tokenParam.Code)+"' IN (SnomedCode,Icd10Code,ICD9Code))");
				}
			}
			// Tokens within one code parameter are alternatives and are joined with OR. Separate
			// parameters are joined with AND by the caller.
			return "("+String.Join(" OR ",listSearchClauses)+")";
		}

		//Process the clinical status parameter. This is only mapped to the Disease.
		//The Disease filters don't directly map to the DB and have to be an equal clause towards ProbStatus
		//Client is allowed to pass in multiple values seperated by a comma
		private static string ProcessClinicalStatusParam(string paramKey,string paramVal) {
			//loop through all possible values
			List<string> listSearchClauses=new List<string>();
			foreach(string strTokenUntrusted in paramVal.Split(',')) {
				//parse the token into pieces. Left,right or left|right
				SearchToken tokenParam=new SearchToken(strTokenUntrusted);
				// The check runs per comma-separated token. One token with a foreign system
				// rejects the whole request, even if other tokens are valid.
				if(tokenParam.IsSystemSpecified && tokenParam.System.ToLower()!=ValueSetHelper.CONDITION_CLINICALSTATUS_OID.ToLower()) {
					throw new FHIRException("The system specified is an invalid system for clinical-status. Only http://hl7.org/fhir/condition-clinical is supported.",
						IssueSeverity.error,IssueType.structure,HttpStatusCode.BadRequest);
				}
				// Codes are compared in lower case, so "Active" and "active" are treated the same.
				string clinicalStatusCode=tokenParam.Code.ToLower();
				switch(clinicalStatusCode) {
					case "active":
						listSearchClauses.Add("ProbStatus = "+SOut.Int((int)ProblemStatus.Active));
						break;
					case "inactive":
						listSearchClauses.Add("ProbStatus = "+SOut.Int((int)ProblemStatus.Inactive));
						break;
					case "resolved":
						listSearchClauses.Add("ProbStatus = "+SOut.Int((int)ProblemStatus.Resolved));
						break;
					case "remission":
					case "relapse":
						// The app has no remission or relapse status, so these codes add an
						// always-false clause. For example, "remission" alone matches no rows,
						// while "active,remission" matches only active rows.
						listSearchClauses.Add("False");
					break;
					default:
						throw new FHIRException("The clinical status code is not valid. Please use active, inactive, resolved, or remission.",
							IssueSeverity.error,IssueType.structure,"Invalid clinical-status code",
							Lans.g("Conditions","The clinical status code is not valid.")+" "+paramKey+": "+paramVal+". "
								+Lans.g("Conditions","Please use active, inactive, resolved, or remission."),
							HttpStatusCode.BadRequest);
				}
			}
			// Several comma-separated statuses are alternatives, so "active,resolved" yields two
			// ProbStatus clauses joined by OR.
			return "("+String.Join(" OR ",listSearchClauses)+")";
		}

		//Convert a dental Disease object to a Condition Object.
		//Passing in the Disease is required, but the DiseaseDef and PatName if this method is called in large numbers (like for a CarePlan),
		//you should pass the DiseaseDef and PatName to avoid an IndexOutOfRange Exception from attempting to access the DB too many times at once
		public static Condition DiseaseToCondition(Disease disease,DiseaseDef diseaseDef=null,string patName=null) {
			// A null disease yields a null condition.
			if(disease==null) {
				return null;
			}
			Condition condition=new Condition();
			condition.id=SOut.Long(disease.DiseaseNum);
			Identifier identifier=new Identifier()
			{
				use=IdentifierUse.usual,
				type=new CodeableConcept() { text="DiseaseNum" },
				value=SOut.Long(disease.DiseaseNum)
			};
			condition.identifier=new List<Identifier>() { identifier };
			// A name lookup happens only when the caller gave none. A PatNum with no matching
			// patient still produces a reference, with a placeholder name.
			if(patName==null) {
				WeldaNex.Patient pat=WeldaNex.Patients.GetPat(disease.PatNum);
				if(pat==null) {
					patName="Nonexistent pat";
				}
				else {
					patName=pat.GetNameFL();
				}
			}
			condition.subject=new Reference(ResourceType.Patient,SOut.Long(disease.PatNum),patName);
			switch(disease.ProbStatus) {
				case ProblemStatus.Active:
					condition.clinicalStatus=ConditionClinicStatus.active;
					break;
				//this app does not have a remission status
				case ProblemStatus.Resolved:
					condition.clinicalStatus=ConditionClinicStatus.resolved;
					break;
				//This app does not have a Relapse status
				case ProblemStatus.Inactive:
				// Inactive and any status not listed above both map to inactive, so every disease
				// gets a clinical status.
				default:
					condition.clinicalStatus=ConditionClinicStatus.inactive;
					break;
			}
			// Every condition is reported as confirmed, since there is no stored verification
			// status to map from.
			condition.verificationStatus=ConditionVerificationStatus.confirmed;
			condition.onsetDateTime=disease.DateStart;
			condition.abatementDateTime=disease.DateStop;
			condition.note=Annotation.NoteToList(disease.PatNote);
			// A definition passed in by the caller is used as is. Only when it is null is it
			// fetched by DiseaseDefNum.
			diseaseDef=diseaseDef ?? DiseaseDefs.GetItem(disease.DiseaseDefNum);
			if(diseaseDef==null) {
				return condition;
			}
			condition.code=new CodeableConcept(diseaseDef.DiseaseName);
			if(!string.IsNullOrEmpty(diseaseDef.SnomedCode)) {
				condition.code.coding=new List<Coding>() { new Coding(ValueSetHelper.SNOMED_AT_OID,diseaseDef.SnomedCode,Snomeds.GetCodeAndDescription(diseaseDef.SnomedCode))};
			}
			if(!string.IsNullOrEmpty(diseaseDef.Icd10Code)) {
				// SNOMED may have been absent, so the coding list is created here if it does not
				// exist yet. The order of codings is always SNOMED, then ICD-10, then ICD-9.
				condition.code.coding=condition.code.coding ?? new List<Coding>();
				condition.code.coding.Add(new Coding(ValueSetHelper.ICD10CM_OID,diseaseDef.Icd10Code,Icd10s.GetByCode(diseaseDef.Icd10Code).Description));
			}
			if(!string.IsNullOrEmpty(diseaseDef.ICD9Code)) {
				condition.code.coding=condition.code.coding ?? new List<Coding>();
				condition.code.coding.Add(new Coding(ValueSetHelper.ICD9CM_OID,diseaseDef.ICD9Code,ICD9s.GetCodeAndDescription(diseaseDef.ICD9Code)));
			}
			return condition;
		}

		//Referes back to a condition object of just one
		public static Condition FindOneCondition(string id) {
			// When no row is found for the id, the result follows DiseaseToCondition's null
			// handling.
			return DiseaseToCondition(DiseaseCrud.SelectOne(SIn.Long(id,true)));
		}

		/// <summary>
		/// Describes what this server supports for Condition: read and type search only, no
		/// history, versioning, conditional writes or deletes. The search parameter list should
		/// match the cases accepted in GetConditionsFromSearch.
		/// </summary>
		public static RestResource GetResourceCapability() {
			RestResource resourceCapability=new RestResource() {
				type=ResourceType.Condition, //required
				interaction=new List<ResourceInteraction>(),
			};
			resourceCapability.interaction.Add(new ResourceInteraction() {
				code=TypeRestfulInteraction.read
			});
			resourceCapability.interaction.Add(new ResourceInteraction() {
				code=TypeRestfulInteraction.search_type
			});
			resourceCapability.versioning=ResourceVersionPolicy.no_version;
			resourceCapability.readHistory=false;
			resourceCapability.updateCreate=false;
			resourceCapability.conditionalCreate=false;
			resourceCapability.conditionalUpdate=false;
			resourceCapability.conditionalDelete=ConditionalDeleteStatus.not_supported;
			resourceCapability.searchParam=new List<RestSearchParam>();
			resourceCapability.searchParam.Add(new RestSearchParam() {
				name="onset-date",
				type=SearchParamType.date,
				documentation="When the problem started"
			});
			resourceCapability.searchParam.Add(new RestSearchParam() {
				name="code",
				type=SearchParamType.token,
				documentation="Code for the condition"
			});
			resourceCapability.searchParam.Add(new RestSearchParam() {
				name="clinical-status",
				type=SearchParamType.token,
				documentation="The clinical status of the condition."
			});
			resourceCapability.searchParam.Add(new RestSearchParam() {
				name="verification-status",
				type=SearchParamType._string,
				documentation="The verification status of the condition."
			});
			resourceCapability.searchParam.Add(new RestSearchParam() {
				name="recorded-date",
				type=SearchParamType.date,
				documentation="Date record was first recorded"
			});
			// subject and patient are both listed because the search treats them as the same
			// PatNum filter.
			resourceCapability.searchParam.Add(new RestSearchParam() {
				name="subject",
				type=SearchParamType.reference,
				documentation="Patients record this condition is associated with."
			});
			resourceCapability.searchParam.Add(new RestSearchParam() {
				name="patient",
				type=SearchParamType.reference,
				documentation="Patients record this condition is associated with.."
			});
			return resourceCapability;
		}
	}
}
