/*
 * Plain data holder for a reaction: substance, manifestations, description and onset time.
 */
using System;
using System.Collections.Generic;

namespace BrideZo {
	public class AdverseReactionEvent {
		public CodeableConcept substance;
		public List<CodeableConcept> manifestation;
		public string description;
		public DateTime onset;
	}
}
