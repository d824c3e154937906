using System;
using System.Collections.Generic;

namespace BrideZo {
	///<summary>Procedure resource: a completed procedure or group note.</summary>
	public class ProcedureFHIR:DomainResource {
		public List<Identifier> identifier;
		///<summary>The group note this procedure belongs to, or the procedures of a group note.</summary>
		public List<Reference> partOf;
		public ProcedureStatus status;
		public CodeableConcept category;
		public CodeableConcept code;
		public Reference subject;
		public DateTime performedDateTime;
		public List<ProcedurePerformer> performer;
		public Reference location;
		public List<CodeableConcept> bodySite;
		public List<Annotation> note;
	}

	public enum ProcedureStatus {
		completed,
	}

	///<summary>ProcedureRequest resource: a treatment planned procedure.</summary>
	public class ProcedureRequest:DomainResource {
		public List<Identifier> identifier;
		public RequestStatus status;
		public RequestIntent intent;
		public List<CodeableConcept> category;
		public CodeableConcept code;
		public Reference subject;
		public DateTime occurenceDateTime;
		public DateTime authoredOn;
		public Reference performer;
		public List<CodeableConcept> bodySite;
		public List<Annotation> note;
	}

	public enum RequestStatus {
		active,
	}

	public enum RequestIntent {
		proposal,
	}
}
