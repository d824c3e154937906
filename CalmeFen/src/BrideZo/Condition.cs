/*
 * Fields of a Condition resource for serializing, with enums for its clinical and verification
 * status.
 */
using System;
using System.Collections.Generic;

namespace BrideZo {
	///<summary>Condition resource: a problem (disease) of a patient.</summary>
	public class Condition:DomainResource {
		public List<Identifier> identifier;
		public ConditionClinicStatus clinicalStatus;
		public ConditionVerificationStatus verificationStatus;
		public CodeableConcept code;
		/// <summary>
		/// The patient, as a relative reference such as Patient/12.
		/// </summary>
		public Reference subject;
		public DateTime onsetDateTime;
		public DateTime abatementDateTime;
		public List<Annotation> note;
	}

	public enum ConditionClinicStatus {
		active,
		inactive,
		resolved,
	}

	public enum ConditionVerificationStatus {
		confirmed,
	}
}
