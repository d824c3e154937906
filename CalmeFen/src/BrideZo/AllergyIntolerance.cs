using System;
using System.Collections.Generic;

namespace BrideZo {
	///<summary>AllergyIntolerance resource: an allergy of a patient.</summary>
	public class AllergyIntolerance:DomainResource {
		public List<Identifier> identifier;
		public AllergyIntoleranceClinicalStatus clinicalStatus;
		public AllergyIntoleranceVerificationStatus verificationStatus;
		public AllergyIntoleranceType type;
		public List<AllergyIntoleranceCategory> category;
		public CodeableConcept code;
		public Reference patient;
		public DateTime assertedDate;
		public DateTime lastOccurance;
		public List<AdverseReactionEvent> reaction;
	}

	public enum AllergyIntoleranceClinicalStatus {
		active,
		inactive,
	}

	public enum AllergyIntoleranceVerificationStatus {
		confirmed,
	}

	///<summary>none is not written, so a type that maps to nothing is left out.</summary>
	public enum AllergyIntoleranceType {
		[FHIRSerializer(JsonIgnore=true)]
		none,
		allergy,
		intolerance,
	}

	public enum AllergyIntoleranceCategory {
		food,
		medication,
		environment,
	}
}
