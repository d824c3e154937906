/*
 * Declares the FHIR Patient resource as public fields, with each field's cardinality in a trailing
 * comment, and a Period type that holds a start and end date. Period.SetPeriodFromQuery turns a
 * URL search value into that range. A bare date fills both ends. Otherwise the first two
 * characters are an operator prefix and the rest is the date, and the prefix decides which end is
 * set. A bad date or an unknown prefix throws FHIRException with a BadRequest status.
 */
using Newtonsoft.Json;
using WeldaNex;
using System;
using System.Collections.Generic;
using System.Net;
using System.Runtime.Serialization;

namespace BrideZo {
	[KnownType(typeof(PatientFHIR))]
	public class PatientFHIR:DomainResource {
		public List<Identifier> identifier;//0..*
		public bool active;//0..1
		public List<HumanName> name;//0..*
		public List<ContactPoint> telecom;//0..*
		public AdministrativeGender gender;//0..1
		public DateTime birthDate;//0..1
		public DateTime deceasedDateTime;//0..1
		public List<Address> address;//0..*
		public CodeableConcept maritalStatus;//0..1
		public List<Attachment> photo;//0..*
		public List<Contact> contact;//0..*
		public List<Communication> communication;//0..*
		public List<Reference> careProvider;//0..*
		public Reference managingOrganization;//0..1
		public List<Link> link;//0..*
	}

	public class Period {
		public DateTime start;//0..1
		public DateTime end;//0..1

		/// <summary>
		/// Both ends begin as DateTime.MinValue, which stays in any end that a later query prefix
		/// does not set.
		/// </summary>
		public Period() {
			start=DateTime.MinValue;
			end=DateTime.MinValue;
		}

		/// <summary>
		/// base() calls object's constructor, not this(), so the MinValue defaults are skipped;
		/// both fields are set from the arguments anyway.
		/// </summary>
		public Period(DateTime start,DateTime end) : base() {
			this.start=start;
			this.end=end;
		}

		public void SetPeriodFromQuery(string urlParamVal) {
			DateTime dtValue;
			//bare DateTime, no prefix defaults to 'eq'
			if(DateTime.TryParse(urlParamVal,out dtValue)) {
				start=dtValue;
				end=dtValue;
				return;
			}
			// For "gt2013-06-05", Substring(2) gives "2013-06-05", which is parsed as the date.
			if(!DateTime.TryParse(urlParamVal.Substring(2),out dtValue)) {//extract the datetime minus the first 2 characters that hold the prefix type.
				throw new FHIRException("EndPoint attribute was sent in wrong format.",IssueSeverity.error,
					IssueType.structure,"Format should be a DateTime with 2 character operator prefix attached.",
					Lans.g("FHIR","EndPoint attribute was sent in wrong format.")+" EndPoint = "+urlParamVal+"  "
					+Lans.g("FHIR","For exmaple, equal to June 5, 2013 is 'eq2013-06-05', greater than is 'gt2013-06-05'."),HttpStatusCode.BadRequest);
			}
			// Lowercasing lets "GT" or "Eq" match the same way as "gt" and "eq".
			string prefix=urlParamVal.Substring(0,2).ToLower();
			if(prefix=="eq") {//equal to
				start=dtValue;
				end=dtValue;
				return;
			}
			if(prefix=="gt") {//greater then
				start=dtValue;
				return;
			}
			// This gives the same result as gt, because Period keeps no flag that tells strict
			// bounds from inclusive ones.
			if(prefix=="ge") {//greater or equal
				start=dtValue;
				return;
			}
			if(prefix=="lt") {//less than
				end=dtValue;
				return;
			}
			// This gives the same result as lt; only end is set, and start keeps its earlier
			// value.
			if(prefix=="le") {//less than or equal to
				end=dtValue;
				return;
			}
			throw new FHIRException(Lans.g("FHIR","Invalid operator prefix sent in as 'EndPoint' Url Parameter")+". Value sent in: "+prefix+". "
					+Lans.g("FHIR","Valid prefixes are eq, gt, ge, lt and le."),IssueSeverity.error,
					IssueType.structure,"Format should be a DateTime with 2 character operator prefix attached.",
					Lans.g("FHIR","EndPoint attribute was sent in wrong format.")+" EndPoint = "+urlParamVal+"  "
					+Lans.g("FHIR","For exmaple, equal to June 5, 2013 is 'eq2013-06-05', greater than is 'gt2013-06-05'."),HttpStatusCode.BadRequest);
		}
	}
}
