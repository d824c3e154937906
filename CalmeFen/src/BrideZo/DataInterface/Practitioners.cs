#pragma warning disable CS1591 //CS1591=Missing XML comment for publicly visible type or member
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace BrideZo.DataInterface {
	public class Practitioners {


		public Practitioners() { }

		/// <summary>
		/// Returns null for a null row; otherwise the row must be a Provider or the cast throws.
		/// </summary>
		public static Practitioner ProviderToPractitioner(WeldaNex.TableBase tb) {
			if(tb == null) {
				return null;
			}
			WeldaNex.Provider prov = (WeldaNex.Provider)tb;
			Practitioner retVal = new Practitioner();
			retVal.id = DataConnectionBase.SOut.Long(prov.ProvNum);
			Identifier identifier = new Identifier();
			identifier.use = IdentifierUse.usual;
			identifier.type = new CodeableConcept();
			identifier.type.text = "Local ID";
			identifier.value = DataConnectionBase.SOut.Long(prov.ProvNum);
			retVal.identifier = new List<Identifier>() { identifier };
			// A provider that is deleted or hidden is reported as inactive; every other status is
			// active.
			if(prov.ProvStatus == WeldaNex.ProviderStatus.Deleted || prov.IsHidden) {
				retVal.active = false;
			}
			else {
				retVal.active = true;
			}
			retVal.name = new HumanName();
			// The middle initial is appended after a space only when present, so "Ann" with MI "B"
			// gives "Ann B".
			retVal.name.given = prov.FName + (!string.IsNullOrEmpty(prov.MI) ? " " + prov.MI : "");
			retVal.name.family = prov.LName;
			retVal.name.suffix = prov.Suffix;
			retVal.name.text = WeldaNex.Providers.GetFormalName(prov.ProvNum);
			retVal.telecom = null;
			retVal.address = null;
			retVal.gender = AdministrativeGender.unknown;
			// DateTime.MinValue marks that no birth date is supplied.
			retVal.birthDate = DateTime.MinValue;
			retVal.photo = null;
			retVal.practitionerRole = new List<PractitionerRole>();
			PractitionerRole practRole = new PractitionerRole();
			if(prov.IsSecondary){
				practRole.role = new CodeableConcept(new Coding("http://terminology.hl7.org/CodeSystem/practitioner-role","nonprovider","Secondary Provider"));
			}
			else{//primary is the default.
				practRole.role = new CodeableConcept(new Coding("http://terminology.hl7.org/CodeSystem/practitioner-role","provider","Primary Provider"));
			}
			//	practRole.specialty OPTIONAL
			if(prov.Specialty != 0) {
				// The definition cache is refreshed before the lookup so the specialty name
				// reflects current definitions; the call runs only when a specialty is set.
				WeldaNex.Defs.RefreshCache();
				string specialtyDefName = WeldaNex.Defs.GetDef(WeldaNex.DefCat.ProviderSpecialties,prov.Specialty).ItemName;
				// The lowercased definition name is used as the code and the original name as the
				// display.
				practRole.specialty = new List <CodeableConcept>() { new CodeableConcept(new Coding("http://snomed.info/sct",specialtyDefName.ToLower(),specialtyDefName)) };
			}
			retVal.practitionerRole.Add(practRole);
			retVal.communication = null;
			return retVal;
		}
		
		/// <summary>
		/// Gets a resource from the MeldaRel database by querying based on its primary key and constructs a FHIR-representation from that one database object. Our purpose is to not expose anything about our internal database to the FHIR client, who can only interface with the FHIR-abstraction of the database
		/// </summary>
		/// <param name="id">The unique identifier of the row in the database to query and convert into a FHIR resource representation.</param>
		/// <returns>Returns a FHIR-consumable representation of a Practitioner resource.</returns>
		public static Practitioner FindOnePractitioner(string id){
			// The id text is converted to a long before selecting; the matching row, or null, is
			// passed to the mapper.
			return ProviderToPractitioner(WeldaNex.Crud.ProviderCrud.SelectOne(DataConnectionBase.SIn.Long(id,true)));
		}

		public static List<Practitioner> GetPractitionersFromSearch(IEnumerable<KeyValuePair<string,string>> urlParams){
			string command = "SELECT * FROM provider ";
			List<string> listWhereClauses = new List<string>();
			string orderByClause = "";
			int countLimit = int.MaxValue;
			// Each recognized parameter adds a condition, joined with AND into one WHERE, or adds to
			// the ORDER BY text; both are appended to the command after all parameters are read.
			foreach(KeyValuePair<string,string> param in urlParams) {
				if(param.Key.ToLower() == "active") {
					string deletedStatus = ((int)WeldaNex.ProviderStatus.Deleted).ToString();
					listWhereClauses.Add(param.Value.ToLower() == "true" ? "IsHidden=0 AND ProvStatus!="+deletedStatus : "(IsHidden=1 OR ProvStatus="+deletedStatus+")");
				}
				else if(param.Key.ToLower() == "name") {//name string A portion of either family or given name using some kind of "like" search.
					listWhereClauses.Add(QueryHelper.ConstructLikeClause(param.Value, new[] { "LName|FName","LName","FName" }));
				}
				else if(param.Key.ToLower() == "given") {
					listWhereClauses.Add(QueryHelper.ConstructLikeClause(param.Value,new[] { "FName","MI" }));
				}
				else if(param.Key.ToLower() == "_lastupdated"){//This parameter might come with < or > and instructs the db to get either updates greater than or less than the specified date
					// A leading < or > (optionally followed by =) selects the comparison; without a
					// prefix the comparison is greater than. The rest is lowercased and quoted.
					string dateOperator = (param.Value.StartsWith("<") ? "<" : ">")+(param.Value.TrimStart('<','>').StartsWith("=") ? "=" : "");
					listWhereClauses.Add("DateTStamp"+dateOperator+"'"+DataConnectionBase.SOut.String(param.Value.TrimStart('<','>','=').ToLower())+"'");
				}
				else if(param.Key.ToLower() == "_count") {
					countLimit = (int)DataConnectionBase.SIn.Long(param.Value);
				}
				else if(param.Key.ToLower() == "_sortare" || param.Key.ToLower() == "_sort") {
					orderByClause += (orderByClause == "" ? "ORDER BY " : ",");
					int orderByCount = 0;
					foreach(string sortParm in param.Value.Split(',')) {
						// A comma goes before every sort field except the first, so
						// "name,_lastupdated" becomes "LName,DateTStamp".
						if(++orderByCount>1)
							orderByClause+=",";
						SearchToken sortToken = new SearchToken(sortParm);
						if(sortToken.Code.ToLower()=="name"){
							// Only the token type "desc" reverses the order; every other type
							// sorts ascending.
							orderByClause+="LName"+(sortToken.Type.ToLower()=="desc"?" desc":"");
						}
						else if(sortToken.Code.ToLower()=="_lastupdated"){
							orderByClause+="DateTStamp"+(sortToken.Type.ToLower()=="desc"?" desc":"");
						}
						else {//currently the only Practitioner search parameters available are name and _lastupdated
							orderByClause += "ProvNum" + (sortToken.Type.ToLower() == "desc" ? " desc" : "");
						}
					}
					// The trailing space keeps any text appended after the ORDER BY list from
					// running into the last column name.
					orderByClause += " ";
				}
				else if(param.Key.ToLower() == "_id") {
					listWhereClauses.Add(QueryHelper.ConstructTokenEqualsClause(param.Value,new[] { "ProvNum" }));
				}
				else {
					// Unrecognized parameter names end the search with a BadRequest instead of
					// being ignored.
					throw new FHIRException("The search parameter '"+param.Key+"' is not supported.",IssueSeverity.error,IssueType.not_supported,HttpStatusCode.BadRequest);
				}
			}
			// Every row returned goes through ProviderToPractitioner; an empty result gives an
			// empty list, not null.
			command += (listWhereClauses.Count>0 ? "WHERE "+string.Join(" AND ",listWhereClauses)+" " : "")+orderByClause;
			return WeldaNex.Crud.ProviderCrud.SelectMany(command).Select(x=>ProviderToPractitioner(x)).Take(countLimit).ToList();
		}

		///<summary>See the following: http://hl7.org/fhir/R4/http.html#search]</summary>
		public static RestResource GetResourceCapability() {
			RestResource retVal = new RestResource(){
				type=ResourceType.Practitioner,
				interaction=new List<ResourceInteraction>()
			};
			// Only read and type-level search are advertised, matching the two public lookup
			// methods.
			retVal.interaction.Add(new ResourceInteraction(){code=TypeRestfulInteraction.read});
			retVal.interaction.Add(new ResourceInteraction(){code=TypeRestfulInteraction.search_type});
			retVal.versioning = ResourceVersionPolicy.no_version;//default is a guessing game based on what FHIR server is being used but we won't ever ask for a specific version
			retVal.readHistory = false;//default is a guessing game based on what FHIR server is being used. Not sure what servers do by default.
			retVal.updateCreate = false;//updateCreate is not supported on practitioners. We are a read only interaction interface.
			retVal.conditionalCreate = false;//conditionalCreate not supported.
			retVal.conditionalUpdate = false;//conditionalUpdate not supported.
			retVal.conditionalDelete = ConditionalDeleteStatus.not_supported;
			retVal.searchParam = new List<RestSearchParam>();//Doc root http://hl7.org/fhir/DSTU2/http.html#search
			retVal.searchParam.Add(new RestSearchParam(){name="name",type=SearchParamType._string,documentation="Example usage returns practitioners with a family or given name starting with \"eve\".  /Practitioners?name=eve ~ Search all name parts for an approximate match"});
			retVal.searchParam.Add(new RestSearchParam(){name="active",type=SearchParamType._string,documentation="A user must be active in MeldaRel to receive practitioner type resources from this interface. Only allows true or false. Any other value is unacceptable"});
			retVal.searchParam.Add(new RestSearchParam(){name="_id",type=SearchParamType._string,documentation="Example usage returns a practitioner with the providerNum 3 /Practitioner?_id=3 ~ Search for the resources unique identifier"});
			retVal.searchParam.Add(new RestSearchParam(){name="_count",type=SearchParamType._string,documentation="Example usage returns 10 or fewer practitioners /Practitioner?_count=10 ~ Search count of results returned"});
			retVal.searchParam.Add(new RestSearchParam(){name="_sort",type=SearchParamType._string,documentation="Example usage returns practitioners ordered by name both of these should be equal /Practitioner?_sort=name,id /Practitioner?_sort[0]=name&_sort[1]=id ~ Sort search results by a specified order"});
			retVal.searchParam.Add(new RestSearchParam(){name="_lastUpdated",type=SearchParamType.token,documentation="Example usage returns practitioners modified on any day after April 27 2007 (only date text is indexed in the database) /Practitioner?_lastUpdated=>2007-04-27 ~ The date of when the resource was modified.Timestamps are specific to a time zone and therefore it may be accepted but useless."});
			retVal.searchParam.Add(new RestSearchParam(){name="Profile",type=SearchParamType._string,documentation="http://hl7.org/fhir/R4/practitioner.html"});
			return retVal;
		}

	}
}
#pragma warning restore CS1591
