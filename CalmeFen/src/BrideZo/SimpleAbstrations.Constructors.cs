using System.Collections.Generic;

namespace BrideZo {
	public partial class Annotation {
		///<summary>For deserialization.</summary>
		public Annotation() {
		}

		public Annotation(string text) {
			this.text=text;
		}
	}

	public partial class Coding {
		///<summary>For object initializers and deserialization.</summary>
		public Coding() {
		}
	}

	public partial class CodeableConcept {
		///<summary>For object initializers and deserialization.</summary>
		public CodeableConcept() {
		}

		///<summary>A concept given by its text only.</summary>
		public CodeableConcept(string text) {
			this.text=text;
		}

		///<summary>A concept given by one coding and no text.</summary>
		public CodeableConcept(Coding coding):this(coding,null) {
		}

		///<summary>A concept given by one coding of the system; the display is also the text.</summary>
		public CodeableConcept(string system,string code,string display):this(new Coding(system,code,display),display) {
		}
	}
}
