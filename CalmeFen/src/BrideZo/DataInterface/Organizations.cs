using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using WeldaNex;
using static BrideZo.DataInterface.FHIRAccessControl;
using DataConnectionBase;
namespace BrideZo.DataInterface{
	///<summary>A collection of methods for generating and querying FHIR Organization resources from and to clinic, informatica, and general data.</summary>
	public class Organizations {
		///<summary>Converts the provided table base to a new FHIR organization, null if the table base is null.</summary>
		public static Organization ClinicToOrganization(TableBase tb) {
			if(tb is null){
				return null;
			}
			Clinic clinic=(Clinic)tb;
			Organization org=new Organization();
			org.id=SOut.Long(clinic.ClinicNum);
			Identifier second=new Identifier();
			second.use=IdentifierUse.usual;
			second.type=new CodeableConcept {text=ResourceField.Organization_Identifier};
			second.value=SOut.Long(clinic.ClinicNum);
			org.identifier=new List<Identifier>() {
				second//local system identifier
			};
			org.active=true;
			org.name=clinic.Abbr;
			org.type=null;
			org.telecom=ContactPointsForClinic(clinic);
			org.address=new List<Address>();
			Address address=new Address();
			address.use=AddressUse.work;
			address.type=AddressType.physical;
			// The two address lines are joined with a line break into one line value; if Address2
			// is empty, the line still ends with the break.
			address.line=clinic.Address+Environment.NewLine+clinic.Address2;
			address.city=clinic.City;
			address.state=clinic.State;
			address.postalCode=clinic.Zip;
			org.address.Add(address);
			address=new Address();
			address.use=AddressUse.work;
			address.type=AddressType.postal;
			address.line=clinic.BillingAddress+Environment.NewLine+clinic.BillingAddress2;
			address.city=clinic.BillingCity;
			address.state=clinic.BillingState;
			address.postalCode=clinic.BillingZip;
			org.address.Add(address);
			// Clinic 0 is the practice itself, which has no parent; every other clinic points to
			// the practice by its PracticeTitle, so the cache must be fresh before that title is
			// read.
			if(clinic.ClinicNum!=0) {//If the clinic is not zero then it must be part of the root practicing
				Prefs.RefreshCache();
				org.partOf=new Reference($"{ResourceType.Organization.ToString()}/{PrefC.GetString(PrefName.PracticeTitle)}",PrefC.GetString(PrefName.PracticeTitle));
			}
			org.contact=null;//Contacts are not implemented.
			return org;
		}
		///<summary>Returns the organization that is represented by the id provided. If it is not found, it returns null.</summary>
		public static Organization FindOneOrganization(string id) {
			// An id that does not parse becomes 0 here, so it returns the practice itself instead
			// of null.
			long clinicNum=SIn.Long(id,true);
			if(clinicNum==0) {
				return ClinicToOrganization(Clinics.GetPracticeAsClinicZero());
			}
			return ClinicToOrganization(WeldaNex.Crud.ClinicCrud.SelectOne(clinicNum));
		}
		///<summary>Using the given search params this function will find a clinic that matches the search requirements.
		///These parameters are the FHIR resource definition for organization. </summary>
		public static List<Organization> GetOrganizationsFromSearch(IEnumerable<KeyValuePair<string,string>> urlParams) {
			List<Clinic> clinics=Clinics.GetClinicsNoCache();
			Prefs.RefreshCache(); //this is necessary because we are using PrefName.PracticeTitle
			// The practice joins the list as clinic 0 so that searches can return it too; it is
			// added after the database clinics, so it comes last in the results.
			clinics.Add(Clinics.GetPracticeAsClinicZero());//Should be appended to the end of the list
			foreach (KeyValuePair<string, string> kvp in urlParams) {
				// A parameter with an empty value matches nothing, so the whole search returns an
				// empty list.
				if(kvp.Value.ToLower()==String.Empty && kvp.Value.ToLower()!="organization:partof") {
					return new List<Organization>();//Lack of at least one value in search parameter means that we can't return any organization
				}
				// Values are compared without regard to case and may list several terms separated
				// by commas, such as "salem,dover". A clinic matches if any one term matches.
				string[] searchParams=kvp.Value.ToLower().Split(new char[]{ ','},StringSplitOptions.RemoveEmptyEntries);
				if(kvp.Key.ToLower()==Organization.SP_ADDRESS) {
					// The general address search matches parts of words across the physical and
					// billing fields; city, postal code and state below need an exact match with
					// either address.
					clinics=clinics.FindAll(x => searchParams.Any(y => x.Address.ToLower().Contains(y)||x.Address2.ToLower().Contains(y)||x.City.ToLower().Contains(y)||x.State.ToLower().Contains(y)||x.Zip.ToLower().Contains(y)||x.BillingAddress.ToLower().Contains(y)||x.BillingAddress2.ToLower().Contains(y)||x.BillingCity.ToLower().Contains(y)||x.BillingState.ToLower().Contains(y)||x.BillingZip.ToLower().Contains(y)));
				}else if(kvp.Key.ToLower()==Organization.SP_ADDRESS_CITY) {
					clinics=clinics.Where(x => searchParams.Any(y => (y==x.City.ToLower())||(y==x.BillingCity.ToLower()))).ToList();
				}else if(kvp.Key.ToLower()==Organization.SP_ADDRESS_POSTALCODE) {
					clinics=clinics.Where(x => searchParams.Any(y => (y==x.Zip.ToLower())||(y==x.BillingZip.ToLower()))).ToList();
				}else if(kvp.Key.ToLower()==Organization.SP_ADDRESS_STATE) {
					clinics=clinics.Where(x => searchParams.Any(y => (y==x.State.ToLower())||(y==x.BillingState.ToLower()))).ToList();
				}else if(kvp.Key.ToLower()==Organization.SP_ADDRESS_USE) {
					// Every address is written with use work, so a value that includes work leaves
					// the list as it is, and any other value matches nothing.
					if(searchParams.Contains("work")) {
						continue;//Just contunie since that is what we will always be searching for.
					}
					return new List<Organization>();//Return no clinics because work is required.
				}else if(kvp.Key.ToLower()==Organization.SP_NAME||kvp.Key.ToLower()==Organization.SP_PHONETIC) {//this will not find multiple clinics.
					long num;
					// This matches by clinic number, not by name. The whole value is parsed, so a
					// comma list such as "3,4" fails to parse and returns nothing. At most one
					// clinic can match.
					if(!long.TryParse(kvp.Value,out num)) {
						return new List<Organization>();
					}
					clinics=clinics.Where(x => x.ClinicNum==num).ToList();
				}else if(kvp.Key.ToLower()==Organization.SP_TYPE) {
					clinics=clinics.Where(x => searchParams.Any(y => x.Abbr.ToLower().Contains(y))).ToList();
				}else if(kvp.Key.ToLower().StartsWith(Organization.SP_PARTOF)) {
					if(kvp.Key.ToLower()==Organization.SP_PARTOF+Constants.tokenModifier+Organization.SP_NAME) {
						// This keeps every nonzero clinic only when the value equals the
						// abbreviation of the practice as clinic 0; otherwise it keeps none. The
						// clinic's own fields are not compared.
						clinics=clinics.Where(x => x.ClinicNum!=0 && Clinics.GetPracticeAsClinicZero().Abbr.ToLower()==kvp.Value.ToLower()).ToList();
					}else {
						SearchReference reference=new SearchReference(kvp.Key,kvp.Value);
						if(reference.ReferenceType!=ResourceType.Organization) {
							// With a chained or modified key, only a reference to Organization is
							// accepted, and any other reference type is a fatal 400 error.
							throw new FHIRException(Organization.SP_PARTOF+Constants.tokenModifier+kvp.Key+" is not a valid modifier, only reference is valid.",IssueSeverity.fatal,IssueType.value,HttpStatusCode.BadRequest);
						}
						long num;
						if(long.TryParse(reference.Id,out num)) {//You cannot parse nothing
							// Only clinic 0 can be a parent, so partof=Organization/0 keeps every
							// clinic except the practice itself, and any other id matches nothing.
							if(num==0) {//because clinic 0 is not part of anything then return clinics
								clinics=clinics.Where(x => x.ClinicNum!=0).ToList();
							}else {//just return an empty list, because only clinic 0 has child organizations
								return new List<Organization>();
							}
						}else {
							// A reference id that does not parse to a long cannot name a clinic,
							// so no organization can match.
							return new List<Organization>();//The id wasn't valid so return early  because we can't find any
						}
					}
				}else {
					// An unknown parameter is rejected with a 400 error instead of being ignored,
					// so a search is never silently widened.
					throw new FHIRException("Parameter "+kvp.Key+" is not a valid search parameter.",IssueSeverity.error,IssueType.not_supported,HttpStatusCode.BadRequest);
				}
			}
			// Each parameter narrows the list further, so several parameters are combined as a
			// logical AND.
			return clinics.Select(x => ClinicToOrganization(x)).ToList();
		}
		///<summary>Returns a capability object that contains all of the necessary organization cababilities that this server can use.</summary>
		public static RestResource GetResourceCapability() {
			RestResource resource=new RestResource();
			resource.type=ResourceType.Organization;
			resource.interaction=new List<ResourceInteraction>();
			// Only read and type search are listed, matching the two lookups this class provides;
			// writes and history are declared unsupported.
			resource.interaction.Add(new ResourceInteraction() { code= TypeRestfulInteraction.read });
			resource.interaction.Add(new ResourceInteraction() { code= TypeRestfulInteraction.search_type });
			resource.versioning=ResourceVersionPolicy.no_version;
			resource.readHistory=false;
			resource.updateCreate=false;
			resource.conditionalCreate=false;
			resource.conditionalUpdate=false;
			resource.conditionalDelete=ConditionalDeleteStatus.not_supported;
			resource.searchParam=new List<RestSearchParam>();
			resource.searchParam.Add(new RestSearchParam() { name=Organization.SP_ADDRESS,type=SearchParamType._string,documentation=ValidSearches.Organization_Address});
			resource.searchParam.Add(new RestSearchParam() { name=Organization.SP_ADDRESS_POSTALCODE,type=SearchParamType._string,documentation=ValidSearches.Organization_Address_PostalCode});
			resource.searchParam.Add(new RestSearchParam() { name=Organization.SP_ADDRESS_CITY,type=SearchParamType._string,documentation=ValidSearches.Organization_Address_City});
			resource.searchParam.Add(new RestSearchParam() { name=Organization.SP_ADDRESS_USE,type=SearchParamType._string,documentation=ValidSearches.Organization_Address_Use});
			resource.searchParam.Add(new RestSearchParam() { name=Organization.SP_PHONETIC,type=SearchParamType._string,documentation=ValidSearches.Organization_Phonetic});
			resource.searchParam.Add(new RestSearchParam() { name=Organization.SP_TYPE,type=SearchParamType._string,documentation=ValidSearches.Organization_Type});
			// partof is declared as a reference to Organization that can be chained with name,
			// which matches the partof name filter above.
			resource.searchParam.Add(new RestSearchParam() { name=Organization.SP_PARTOF,type=SearchParamType.reference,documentation=ValidSearches.Organization_PartOf,target=new List<ResourceType>(){ ResourceType.Organization},chain=new List<string>() { Organization.SP_NAME} });
			return resource;
		}
		///<summary>Creates a list of contact points that are enabled from the provided clinic.</summary>
		public static List<ContactPoint> ContactPointsForClinic(Clinic clinic) {
			List<ContactPoint> telecom=new List<ContactPoint>();
			if(clinic.Phone!="") {
				ContactPoint phone=new ContactPoint();
				phone.system=ContactPointSystem.phone;
				phone.value=clinic.Phone;
				phone.use=ContactPointUse.work;
				// Ranks order the contact points as phone 1, email 2 and fax 3, with lower numbers
				// preferred.
				phone.rank=1;//preferred
				telecom.Add(phone);
			}
			if(clinic.Fax!="") {
				ContactPoint fax=new ContactPoint();
				fax.system=ContactPointSystem.fax;
				fax.value=clinic.Fax;
				fax.use=ContactPointUse.work;
				fax.rank=3;
				telecom.Add(fax);
			}
			if(clinic.EmailAddressNum!=0) {
				// Only the email record's From address is used as the contact value.
				EmailAddress emailadd=EmailAddresses.GetOne(clinic.EmailAddressNum);
				ContactPoint email=new ContactPoint();
				email.system=ContactPointSystem.email;
				email.value=emailadd.GetFrom();
				email.use=ContactPointUse.work;
				email.rank=2;
				telecom.Add(email);
			}
			// An empty list becomes null, so a clinic with no phone, fax or email has no telecom
			// element at all.
			if(telecom.Count==0) {
				telecom=null;
			}
			return telecom;
		}
	}
}
