/*
 * Converts medication-patient records into FHIR MedicationStatement resources and answers read,
 * search and capability requests for them. A read loads one record by key and converts it, so the
 * converter looks up the patient name and medication itself. A search builds one SQL string from
 * the URL parameters by adding AND clauses to a "WHERE 1" base. It then runs the query once and
 * converts each row, passing in the joined medication and patient names. Dates with a year of 1880
 * or earlier count as unset, both in the conversion and in the status search, so the two must stay
 * in step.
 */
using System;
using System.Collections.Generic;
using WeldaNex;
using System.Data;
using System.Linq;
using System.Net;
using CodeBase;
using WeldaNex.Crud;

namespace BrideZo.DataInterface{
	public class MedicationStatements{
		  //Converting Object Types::::::::::::::::::::::::::::::
		  ///<summary>Converts from MedicationPat to MedicationStatement</summary>
		public static MedicationStatement MedicationPatsToMedicationStatements(MedicationPat medPat,string medicationName=null,string patientName=null) {
			// A null record gives null back, and FindOneMedicationStatement passes that straight
			// to its caller.
			if(medPat is null) {
				return null;
			}
			//We will use explicit Resource types to help make the display.
			MedicationStatement medStmt=new MedicationStatement();
			// The resource id and its identifier both hold the primary key, which is why "_id" and
			// "identifier" search the same column.
			medStmt.id = POut.Long(medPat.MedicationPatNum);//Primary Key
			Identifier patIdentifier=new Identifier();
			patIdentifier.use=IdentifierUse.usual;
			patIdentifier.type=new CodeableConcept();
			patIdentifier.type.text="OpenDental";
			patIdentifier.value=POut.Long(medPat.MedicationPatNum);
			medStmt.identifier=new List<Identifier>() { patIdentifier };

			// Search callers pass the joined name, which saves a patient lookup per row; only a
			// null name triggers GetLim, so an empty string is used as given.
			if(patientName is null) {
				WeldaNex.Patient pat=WeldaNex.Patients.GetLim(medPat.PatNum);
				
				medStmt.subject=new Reference(ResourceType.Patient,POut.Long(medPat.PatNum),pat.GetNameFL()) { };
			} else {
				medStmt.subject=new Reference(ResourceType.Patient,POut.Long(medPat.PatNum),patientName) { };
			}
			
			medStmt.dateAsserted=medPat.DateTStamp;
			// The 1880 cutoff marks a date as set. With start and stop both set, the result is a
			// Period. With only start set, it is a single effectiveDateTime. With start unset, no
			// effective time is written at all.
			if(medPat.DateStart.Year>1880 && medPat.DateStop.Year>1880) {
				medStmt.effectivePeriod=new Period(medPat.DateStart,medPat.DateStop);
			}
			else if(medPat.DateStart.Year>1880) {
				medStmt.effectiveDateTime=medPat.DateStart;
			}
			// A stop date of yesterday gives completed. A stop date of today, a later date or an
			// unset stop date gives active, because the comparison is strictly less than today.
			if(medPat.DateStop.Year>1880 && medPat.DateStop<DateTime.Today) {
				medStmt.status=MedicationStatementStatus.completed;
			}
			else {
				medStmt.status=MedicationStatementStatus.active;
			}

			// A null or empty name makes the converter find the medication itself. When no
			// medication can be found, it falls back to the record's free-text description as a
			// CodeableConcept.
			if(String.IsNullOrEmpty(medicationName)) {
				WeldaNex.Medication med = null;
				//Pull the medication if it has an associated medication instead of just medication description
				if(medPat.MedicationNum>0){
					med=WeldaNex.Medications.GetMedication(medPat.MedicationNum);
				}
				if(med is null) {
					medStmt.medicationCodeableConcept=new CodeableConcept(medPat.MedDescript);
				}
				else {
					medStmt.medicationReference=new Reference(ResourceType.Medication,POut.Long(med.MedicationNum),med.MedName);
				}
			}
			else {
				// When the caller supplies a name, the reference is built from the record's own
				// MedicationNum and that name, with no further lookup.
				medStmt.medicationReference=new Reference(ResourceType.Medication,POut.Long(medPat.MedicationNum),medicationName);
			}

			// A note list is only attached when the patient note has text.
			if(!string.IsNullOrEmpty(medPat.PatNote)) {
				medStmt.note=Annotation.NoteToList(medPat.PatNote);
			}
			return medStmt;
		}

		//One to One Method::::::::::::::::::::::::::::::::::::
		public static MedicationStatement FindOneMedicationStatement(string id) {
			// The id string is parsed with PIn.Long, and no names are passed, so the converter
			// does its own patient and medication lookups.
			return MedicationPatsToMedicationStatements(MedicationPats.GetOne(PIn.Long(id)));
		}

		//Complex queries::::::::::::::::::::::::::::::::::::::
		///<summary>Returns the MedicationStatements that match all of the given search parameters.</summary>
		public static List<MedicationStatement> GetMedicationStatementsFromSearch(IEnumerable<KeyValuePair<string,string>> urlParams) {
			// "WHERE 1" lets every parameter add its filter with a leading " AND " no matter how
			// many parameters there are. The aliases medNamePref and FNamePref are read back by
			// name when the rows are converted. FNamePref is the first and last name joined with a
			// space.
			string command=
				"SELECT medicationpat.*,medication.MedDescript AS medNamePref,"+DbHelper.Concat("patient.FName","' '","patient.LName")+" AS FNamePref "
				+"FROM medicationpat "
				+"LEFT JOIN medication ON medicationpat.MedicationNum=medication.MedicationNum "
				+"LEFT JOIN patient ON medicationpat.PatNum=patient.PatNum "
				+"WHERE 1";

			foreach(KeyValuePair<string,string> kvp in urlParams) {
				// Both key and value are lowercased, so parameter names match case-insensitively
				// and the clause builders only ever see lowercase values.
				string parameter=kvp.Key.ToLower();
				string paramVal=kvp.Value.ToLower();
				switch(parameter) {
					case "date":
						// The date parameter filters on the start date, not on the timestamp.
						command+=ConstructDateComparison(parameter,paramVal);
						break;
					case "_lastupdated":
						command+=" AND "+QueryHelper.ConstructEqualsClause(paramVal,"DATE(medicationpat.DateTStamp)","TIME(medicationpat.DateTStamp)");
						break;
					case "_id":
					case "identifier":
						command+=" AND "+QueryHelper.ConstructEqualsClause(paramVal,"medicationpat.MedicationPatNum");
						break;
					case "medication":
						command+=" AND "+QueryHelper.ConstructReferenceEqualsClause(parameter,paramVal,ResourceType.Medication,"medicationpat.MedicationNum");
						break;
					case "patient":
					case "subject":
						command+=" AND "+QueryHelper.ConstructReferenceEqualsClause(parameter,paramVal,ResourceType.Patient,"medicationpat.PatNum");
						break;
					case "status":
						command+=ConstructTokenComparison(parameter,paramVal);
						break;
					default:
						// Any unrecognized parameter aborts the whole search with a 400 response,
						// and no query is run.
						throw new FHIRException("Parameter: "+parameter+", is not supported for search on MedicationStatements",IssueSeverity.error,IssueType.not_supported,HttpStatusCode.BadRequest);
				}
			}
			DataTable dt=DataCore.GetTable(command);
			//Converts the DataTable to a list of objects.
			List<MedicationPat> rawStmts=MedicationPatCrud.TableToList(dt);
			//loop through the list of objects converting them to a FHIR object type
			List<MedicationStatement> result=new List<MedicationStatement>();
			// Entry i of the converted list is paired with row i of the table so that each record
			// gets its own joined medication and patient names.
			for(int i=0;i<dt.Rows.Count;i++) {
				result.Add(MedicationPatsToMedicationStatements(rawStmts[i],POut.String(dt.Rows[i]["medNamePref"].ToString()),POut.String(dt.Rows[i]["FNamePref"].ToString())));
			}
			return result;
		}
		///<summary>Creates the comparison statement for a date search.</summary>
		private static string ConstructDateComparison(string parameter,string paramVal) {
			// Each comma-separated value becomes its own comparison on DateStart, and they are
			// joined with AND. For example, a "ge" value and an "le" value together bound a range.
			string[] paramTimes=paramVal.Split(',');
			List<string> sqlClauses=new List<string>();
			string dateColumn="DATE(medicationpat.DateStart)";
			string timeColumn="TIME(medicationpat.DateStart)";
			foreach(string time in paramTimes) {
				DateQueryParam dateTime=new DateQueryParam(time);
				sqlClauses.Add(QueryHelper.ConstructDateComparison(dateColumn,timeColumn,dateTime));
			}
			string clause=" AND 1 ";
			if(sqlClauses.Count>0) {
				clause=" AND ("+String.Join(" AND ",sqlClauses)+") ";
			}
			return clause;
		}

		///<summary>Creates the comparison statement for a Token Search</summary>
		private static string ConstructTokenComparison(string parameter,string paramVal) {
			// Each comma-separated token adds one clause, and the clauses are joined with AND, so
			// every listed status condition must hold for a row to match.
			string[] tokenStrings=paramVal.Split(',');
			List<string> sqlClauses=new List<string>();
			SearchToken currentTok;
			foreach(var token in tokenStrings){
				currentTok = new SearchToken(token);
				//This parameter only uses the code, and the only allowed system is status.
				if(currentTok.IsSystemSpecified && currentTok.System.ToLower()!="status") {
					throw new FHIRException("Invalid system specified for parameter: "+parameter+". Only the status system is supported.",IssueSeverity.error,IssueType.structure,HttpStatusCode.BadRequest);
				}
				DateQueryParam dateTime;
				switch (currentTok.Code.ToLower()) {
					case "active":
						// Mirrors the active rule in the conversion: a stop date of today or later,
						// or a stop date with a year of 1880 or earlier.
						sqlClauses.Add("(medicationpat.DateStop>="+DbHelper.Curdate()+" OR "+DbHelper.Year("medicationpat.DateStop")+"<=1880)");
						break;
					case "completed":
						// This matches the converter's completed rule: the stop date is set, with
						// a year after 1880, and is before today.
						sqlClauses.Add("medicationpat.DateStop<"+DbHelper.Curdate()+" AND "+DbHelper.Year("medicationpat.DateStop")+">1880");
						break;
					//All of these are various types of stopped which we can't display.
					case "entered-in-error":
					case "intended":
					case "on-hold":
					case "stopped":
						// These statuses are recognized but refused as not supported. Any other
						// code falls to the default branch and is reported as an invalid token
						// value.
						throw new FHIRException(Lans.g("ODFHIR","Not supported search paramter")+" "+parameter+" ="+paramVal+" "+Lans.g("ODFHIR","for type token"),IssueSeverity.error,IssueType.not_supported,HttpStatusCode.BadRequest);
					default:
						throw new FHIRException("Invalid token value",IssueSeverity.error,IssueType.structure,"MedicationStatement.status",
							Lans.g("ODFHIR","Not supported value")+" "+parameter+" ="+paramVal+" "+Lans.g("ODFHIR","for type token"),HttpStatusCode.BadRequest);
				}
			}
			string clause=" AND 1 ";
			if(sqlClauses.Count>0) {
				clause=" AND ("+String.Join(" AND ",sqlClauses)+") ";
			}
			return clause;
		}

		//GetResourceCapability::::::::::::::::::::::::::::::::
		public static RestResource GetResourceCapability() {
			// Builds the capability entry that advertises read and type-level search for
			// MedicationStatement, along with its search parameters.
			RestResource restCapDevice=new RestResource() { 
				type=ResourceType.MedicationStatement,
				interaction=new List<ResourceInteraction>(),
			};
			restCapDevice.interaction.Add(new ResourceInteraction() { 
				code=TypeRestfulInteraction.read
			});
			//Technically "instance" search is what we want, but only "type" search could be used in Mobile Hosted,
			//So either transition to a windows service or just using "type" is better.
			restCapDevice.interaction.Add(new ResourceInteraction() {
				code=TypeRestfulInteraction.search_type
			});
			// Versioning, history reads, update-as-create and all conditional operations are
			// declared unsupported.
			restCapDevice.versioning=ResourceVersionPolicy.no_version;
			restCapDevice.readHistory=false;
			restCapDevice.updateCreate=false;
			restCapDevice.conditionalCreate=false;
			restCapDevice.conditionalUpdate=false;
			restCapDevice.conditionalDelete=ConditionalDeleteStatus.not_supported;
			restCapDevice.searchParam=new List<RestSearchParam>();
			// These entries only describe the parameters to clients. The accepted parameters and
			// how they are applied are set by the switch in GetMedicationStatementsFromSearch.
			restCapDevice.searchParam.Add(new RestSearchParam() { name="code",type=SearchParamType.token,
				documentation="Searching by code will check that the status is either active or completed"
			});
			restCapDevice.searchParam.Add(new RestSearchParam() { name="date",type=SearchParamType.date,
				documentation="Matches when the medication statement was recorded"
			});
			restCapDevice.searchParam.Add(new RestSearchParam(){ name="_lastUpdated",type=SearchParamType._string,
				documentation="This is a uncommon field in OD, but it can be basically matched with the dates that the note, start, or stop datetimes were updated"
			});
			restCapDevice.searchParam.Add(new RestSearchParam() { name="medication",type=SearchParamType.reference ,
				documentation="Searches the medicationNum field for medication if it is a reference or the description if it is a CodableConcept"
			});
			restCapDevice.searchParam.Add(new RestSearchParam() { name="patient",type=SearchParamType.reference ,
				documentation="Searches with a patients identifier. An exact patient identifier must be provided and Inexact String searches will fail. This parameter only applies to reference kinds of the patient element. It will ignore any patient searches where a name or DOB is supplied instead of a patientNum"
			});
			restCapDevice.searchParam.Add(new RestSearchParam() { name="status",type=SearchParamType.token,
				documentation="Current status - one of [active, completed, entered-in-error, intended, stopped, on-hold, unknown, not-taken] (use = not :=)"
			});
			restCapDevice.searchParam.Add(new RestSearchParam() { name="identifier",type=SearchParamType.reference ,
				documentation="Matches with the primary key of the MedicationStatement. We currently do not support searching by external identifier."
			});
			return restCapDevice;
		}
	}
}
