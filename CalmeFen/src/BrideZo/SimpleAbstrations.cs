/*
 * Declares plain FHIR data structures: annotations, attachments, bundle entries, codings and
 * codeable concepts. They hold public fields that are filled in and serialized as resource parts,
 * with a few helper constructors and one factory.
 */
using System;
using System.Collections.Generic;

namespace BrideZo {
	public partial class Annotation : Element {
		public Reference authorReference;
		/// <summary>Individual responsible for the annotation</summary>
		public string authorString;
		public DateTime time;
		public string text;


		/// <summary>
		/// Wraps a single note in a one-element list through the string constructor, for fields
		/// that take a list of annotations.
		/// </summary>
		public static List<Annotation> NoteToList(string text) {
			return new List<Annotation> { new Annotation(text) };
		}
	}
	//Simple structures----------------------------------------------------

	//Simple element labeled "contentType" plus more
	public class Attachment {
		public string contentType;
		/// <summary>Human language of the content (BCP-47)</summary>
		public string language;
		public string data;
		public string url;
		public string hash;
		public string title;
		/// <summary>
		/// Size starts at -1 to mark it as unset, and the attribute's ExcludeIfNegative flag is
		/// applied to that value.
		/// </summary>
		[FHIRSerializer(ExcludeIfNegative =true)]
		public int size=-1;
		/// <summary>
		/// MinValue marks a creation time that was never set.
		/// </summary>
		public DateTime creation=DateTime.MinValue;
	}

	/// <summary>
	/// A non-generic name for a bundle of any Resource type.
	/// </summary>
	public class Bundle : Bundle<Resource> {}

	public class BundleEntry<R> where R:Resource{
		public BundleLink link;
		public string fullUrl;
		public R resource;
		public BundleSearch search;
		/// <summary>Used for transaction requests</summary>
		public BundleRequest request;
		/// <summary>Used for transaction responses</summary>
		public BundleResponse response;

	}

	public partial class Coding {
		public string system;
		public string version;
		public string code;
		public string display;
		public bool userSelected;

		public Coding(string system, string code, string display) {
			this.system = system;
			this.code = code;
			this.display = display;
		}
	}

	public partial class CodeableConcept {
		public List<Coding> coding;
		public string text;

		public CodeableConcept(Coding coding, string text) {
			// A null coding leaves the list null rather than empty.
			if (coding != null) {
				this.coding = new List<Coding> { coding };
			}
			this.text = text;
		}
	}
}
