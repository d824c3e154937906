/*
 * Two resources as public fields for serializing: a medication, and a statement tying a patient to
 * one, each with a status enum.
 */
using System;
using System.Collections.Generic;

namespace BrideZo {
	///<summary>Medication resource.</summary>
	public class MedicationFHIR:DomainResource {
		public CodeableConcept code;
		public MedicationStatus status;
		public bool isBrand;
	}

	public enum MedicationStatus {
		active,
	}

	///<summary>MedicationStatement resource: a medication a patient takes.</summary>
	public class MedicationStatement:DomainResource {
		public List<Identifier> identifier;
		public MedicationStatementStatus status;
		/// <summary>
		/// The medication as a concept, or on the next line as a reference to a Medication
		/// resource.
		/// </summary>
		public CodeableConcept medicationCodeableConcept;
		public Reference medicationReference;
		public DateTime effectiveDateTime;
		public Period effectivePeriod;
		public DateTime dateAsserted;
		public Reference subject;
		public List<Annotation> note;
	}

	public enum MedicationStatementStatus {
		active,
		completed,
	}
}
