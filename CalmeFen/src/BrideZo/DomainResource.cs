using System.Collections.Generic;

namespace BrideZo {
	///<summary>Resource that is a logical model for clinical data (not an identified resource).</summary>
	public class DomainResource:Resource {
		///<summary>Singleton type.</summary>
		public Narrative text;

		///<summary>List of embedded singleton types (or primitive types).</summary>
		public List<Resource> contained;
	}
}
