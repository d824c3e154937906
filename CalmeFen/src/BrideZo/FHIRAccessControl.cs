namespace BrideZo.DataInterface {
	///<summary>Texts and symbols the resource searches share.</summary>
	public class FHIRAccessControl {
		public class Constants {
			///<summary>Joins a reference search parameter and the parameter of the referenced resource it chains to, e.g. "partof.name".</summary>
			public const string tokenModifier=".";
		}

		///<summary>Type texts of identifiers.</summary>
		public class ResourceField {
			public const string Organization_Identifier="Clinic Number";
		}

		///<summary>Documentation of the search parameters in the capability statement.</summary>
		public class ValidSearches {
			public const string Organization_Address="Organizations whose physical or billing address contains the text.";
			public const string Organization_Address_City="Organizations whose physical or billing city is the text.";
			public const string Organization_Address_PostalCode="Organizations whose physical or billing postal code is the text.";
			public const string Organization_Address_Use="The use of the address. Only work is used.";
			public const string Organization_Phonetic="The number of the organization (the clinic number).";
			public const string Organization_Type="Organizations whose abbreviation contains the text.";
			public const string Organization_PartOf="The organization this one is part of: every clinic is part of the practice, Organization/0. Chains to name.";
		}
	}
}
