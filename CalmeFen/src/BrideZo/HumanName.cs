using System;
using System.ComponentModel;

namespace BrideZo {
	///<summary>
	///https://www.hl7.org/fhir/datatypes.html#HumanName
	///Required (if individual): text, family, given, prefix, suffix.
	///Required (if organization): name.
	///</summary>
	public class HumanName {
		/// <summary>
		/// Serialized as part of a FHIR resource, so field names stay lower case to match the JSON
		/// property names.
		/// </summary>
		public NameUse use;
		///<summary>First character must not be a space.</summary>
		public String text;
		///<summary>First character must not be a space.</summary>
		public String family;
		public String given;
		/// <summary>
		/// DefaultValue lets serializers that honor it skip an empty prefix.
		/// </summary>
		[DefaultValue("")]
		public String prefix;
		///<summary>First character must not be a space.</summary>
		public String suffix;
		public Period period;

	}
}
