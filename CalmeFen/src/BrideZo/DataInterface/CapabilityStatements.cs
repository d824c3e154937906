using CodeBase;
using WeldaNex;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Web;

namespace BrideZo.DataInterface {
	public class CapabilityStatements {
		/// <summary>
		/// urlParams is never read, so every search returns a one-item list holding the single
		/// statement below.
		/// </summary>
		public static List<CapabilityStatement> GetCapabilityStatementFromSearch(IEnumerable<KeyValuePair<string,string>> urlParams,string serviceUrl) {
			//We currently have no search parameters, so they all translate down to this one capability statement.
			return new List<CapabilityStatement>(new CapabilityStatement[] {
				FindOneCapabilityStatement("BrideZo",serviceUrl)
			});
		}

		public static CapabilityStatement FindOneCapabilityStatement(string id,string serviceUrl) {
			// The comparison is exact and case-sensitive, so any other id gives null and the
			// caller must turn that into the not-found response.
			if(id!="BrideZo") {
				return null;//The FHIR standard says we should return HTTP 404 NotFound
			}
			//As the server, we are saying to the world that this is our known conformance and meta data of who we are as an enpoint and our capabiltiies.
			CapabilityStatement retVal=new CapabilityStatement();
			retVal.id="BrideZo";
			// serviceUrl is used as given, so a base of "api" yields
			// "api/CapabilityStatement/BrideZo". A trailing slash on the base would produce a
			// double slash.
			retVal.url=serviceUrl+"/CapabilityStatement/"+retVal.id;
			retVal.version="1.0";
			retVal.status=CapabilityResourceStatus.active;
			retVal.experimental=false;
			retVal.publisher="MeldaRel Software Development Team";
			retVal.contact=new List<PublisherContact>();
			PublisherContact primaryContact=new PublisherContact();
			primaryContact.name="Jordan Sample";
			primaryContact.telecom=new List<ContactPoint>();
			// Ranks order each contact's own channels: this contact prefers phone (rank 1) over
			// email.
			primaryContact.telecom.Add(new ContactPoint() {
				system=ContactPointSystem.phone,
				value="1-800-555-0100",
				use=ContactPointUse.work,
				rank=1
			});
			primaryContact.telecom.Add(new ContactPoint() {
				system=ContactPointSystem.email,
				value="jordan.sample@mail.example",
				use=ContactPointUse.work,
				rank=2
			});
			retVal.contact.Add(primaryContact);
			PublisherContact secondaryContact=new PublisherContact();
			secondaryContact.name="Casey Example";
			secondaryContact.telecom=new List<ContactPoint>();
			secondaryContact.telecom.Add(new ContactPoint() {
				system=ContactPointSystem.phone,
				value="1-800-555-0100",
				use=ContactPointUse.work,
				rank=2
			});
			// This contact has the opposite preference: email is rank 1 and phone is rank 2.
			secondaryContact.telecom.Add(new ContactPoint() {
				system=ContactPointSystem.email,
				value="casey.example@mail.example",
				use=ContactPointUse.work,
				rank=1
			});
			retVal.contact.Add(secondaryContact);
			retVal.date=new DateTime(2018,11,28);
			retVal.description="MeldaRel implementation of FHIR.";
			retVal.requirements="Please refer to the FHIR standards (v3.0.0). This means that these capability statements are a FHIR endpoint implementing capabilities currently released.";
			retVal.copyright=null;

			//What we are doing
			retVal.kind=CapabilityStatementKind.instance;
			retVal.software=new CapabilityStatementSoftware();
			retVal.software.name="SampleFHIR";
			// The version is read from the assembly that defines CapabilityStatement, not from
			// this one, and is written with all four parts, as in 1.2.3.4.
			retVal.software.version=System.Reflection.Assembly.GetAssembly(typeof(CapabilityStatement)).GetName().Version.ToString(4);
			retVal.software.releaseDate=new DateTime(2018,11,28);
			retVal.implementation=new CapabilityStatementImplementation();
			retVal.implementation.description="MeldaRel's implementation of the Fast Health Interoperable Resources specification.";
			retVal.implementation.url=serviceUrl;
			retVal.fhirVersion="3.0.0";//Only using this version of the standard as of now.
			
			//The formats that are supported by MeldaRel
			retVal.acceptUnknown=UnknownContentCode.both;//Even if we don't know your format, we will try to parse a resource.
			// Only JSON is advertised, even though acceptUnknown above lets unknown content
			// through.
			retVal.format=new List<string>() {
				"json"
			};

			//Describe our situation
			retVal.rest=new List<ConformanceRest>();
			ConformanceRest restFul=new ConformanceRest();
			// There is exactly one rest entry, and it describes this endpoint acting as a server.
			restFul.mode=RestfulConformanceMode.server;//Our server should be the only thing that can respond to a request and sync up with their data.
			restFul.documentation="MeldaRel's FHIR server allows for searches on resources and can retrieve any one resource that has been searched for with an ID.";
			restFul.security=new RestSecurity();
			restFul.security.cors=false;//Others are aware of our data, but have no authority over our server directly.
			restFul.security.description="MeldaRel's FHIR server is a read only setup, anyone can access our data, just know what you are looking for(or at least search for it).";
			restFul.resource=new List<RestResource>();
			// Each resource class builds its own entry, so the interactions allowed on a type are
			// set there. They are published in this list order.
			restFul.resource.Add(AllergyIntolerances.GetResourceCapability());
			restFul.resource.Add(AppointmentFHIRs.GetResourceCapability());
			restFul.resource.Add(Conditions.GetResourceCapability());
			restFul.resource.Add(Locations.GetResourceCapability());
			restFul.resource.Add(MedicationFHIRs.GetResourceCapability());
			restFul.resource.Add(MedicationStatements.GetResourceCapability());
			restFul.resource.Add(Organizations.GetResourceCapability());
			restFul.resource.Add(PatientFHIRs.GetResourceCapability());
			restFul.resource.Add(Practitioners.GetResourceCapability());
			restFul.resource.Add(ProcedureFHIRs.GetResourceCapability());
			restFul.resource.Add(ProcedureRequests.GetResourceCapability());
			restFul.resource.Add(ScheduleFHIRs.GetResourceCapability());
			restFul.resource.Add(Slots.GetResourceCapability());
			restFul.resource.Add(Subscriptions.GetResourceCapability());
			restFul.interaction=new List<RestInteraction>();
			// This is the only server-wide interaction declared: a search across all types, driven
			// by the _content parameter below.
			restFul.interaction.Add(new RestInteraction() {
				code=SystemRestfulInteraction.search_system
			});
			restFul.searchParam=new List<RestSearchParam>();
			restFul.searchParam.Add(new RestSearchParam() {
				name="_content",
				type=SearchParamType._string,
				documentation="Content that you wish to search based on, we search all resources that we offer and bundle all responses into one response"
				//definition is omitted because it is for other FHIR servers so that they know how to understand the query if it was dynamically generated.
			});
			retVal.rest.Add(restFul);
			return retVal;
		}
	}
}
