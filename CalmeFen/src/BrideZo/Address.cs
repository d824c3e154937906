/*
 * Data shapes for a FHIR address: its text fields plus enums for its use and kind.
 */
namespace BrideZo {
	///<summary>A postal or physical address.</summary>
	public class Address {
		public AddressUse use;
		public AddressType type;
		public string line;
		public string city;
		public string district;
		public string state;
		public string postalCode;
		public string country;
	}

	public enum AddressUse {
		home,
		work,
	}

	public enum AddressType {
		/// <summary>
		/// Ignored on write, so none is left out.
		/// </summary>
		[FHIRSerializer(JsonIgnore=true)]
		none,
		postal,
		physical,
	}
}
