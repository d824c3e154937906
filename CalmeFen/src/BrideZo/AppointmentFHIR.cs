using System;
using System.Collections.Generic;

namespace BrideZo {
	///<summary>Appointment resource.</summary>
	public class AppointmentFHIR:DomainResource {
		public List<Identifier> identifier;
		public AppointmentStatus status;
		///<summary>1 is the highest priority.</summary>
		public int priority;
		public string description;
		public DateTime start;
		public DateTime end;
		public int minutesDuration;
		public string comment;
		public List<AppointmentParticipant> participant;
	}

	///<summary>Lower case, so a search code parses as given.</summary>
	public enum AppointmentStatus {
		proposed,
		pending,
		booked,
		arrived,
		fulfilled,
		cancelled,
		noshow,
	}

	///<summary>A patient, provider or location taking part in an appointment.</summary>
	public class AppointmentParticipant {
		public List<CodeableConcept> type;
		public Reference actor;
		public ParticipantRequired required;
		public ParticipationStatus status;
	}

	public enum ParticipantRequired {
		required,
	}

	public enum ParticipationStatus {
		accepted,
		needsaction,
	}
}
