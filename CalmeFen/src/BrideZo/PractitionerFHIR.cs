/*
 * Declares the FHIR Practitioner resource and its PractitionerRole entries as plain public fields
 * for serialization, with each field's cardinality given in a trailing comment.
 */
using Newtonsoft.Json;
using WeldaNex;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BrideZo {
	[KnownType(typeof(Practitioner))]
	public class Practitioner:DomainResource {
		public List<Identifier> identifier;//0..*
		public bool active;//0..1
		public HumanName name;//0..*
		public List<ContactPoint> telecom;//0..*
		public List<Address> address;//0..*
		public AdministrativeGender gender;//0..1
		public DateTime birthDate;//0..1
		public List<Attachment> photo;//0..*
		public List<PractitionerRole> practitionerRole;//0..*
		public CodeableConcept communication;//0..*
	}

	public class PractitionerRole {
		public Reference managingOrganization;//0..1
		public CodeableConcept role;//0..1
		public List<CodeableConcept> specialty;//0..*
		/// <summary>
		/// Uses the Period date range type, whose parameterless constructor leaves both ends at
		/// DateTime.MinValue.
		/// </summary>
		public Period period;//0..1
		public List<Reference> location;//0..*
		public List<Reference> healthcareService;//0..*
	}
}
