/*
 * Describes a Location resource, an operatory, as public fields that serialize to FHIR JSON, with
 * enums for its active or inactive status and its instance mode.
 */
using System.Collections.Generic;

namespace BrideZo {
	///<summary>Location resource: an operatory.</summary>
	public class Location:DomainResource {
		public List<Identifier> identifier;
		public LocationStatus status;
		public string name;
		public string description;
		public LocationMode mode;
		public CodeableConcept type;
		public List<ContactPoint> telecom;
		public Address address;
		public CodeableConcept physicalType;
		public Reference managingOrganization;
		public Reference partOf;
	}

	public enum LocationStatus {
		active,
		inactive,
	}

	public enum LocationMode {
		instance,
	}
}
