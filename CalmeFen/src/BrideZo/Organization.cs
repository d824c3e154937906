/*
 * Fields of an Organization resource for serializing, plus the parameter names its searches
 * accept; FHIRAccessControl.ValidSearches documents several of them for the capability statement.
 */
using System.Collections.Generic;

namespace BrideZo {
	///<summary>Organization resource: a clinic, or the practice as clinic 0.</summary>
	public class Organization:DomainResource {
		///<summary>Search parameter names, lower case.</summary>
		public const string SP_ADDRESS="address";
		public const string SP_ADDRESS_CITY="address-city";
		public const string SP_ADDRESS_POSTALCODE="address-postalcode";
		public const string SP_ADDRESS_STATE="address-state";
		public const string SP_ADDRESS_USE="address-use";
		public const string SP_NAME="name";
		public const string SP_PHONETIC="phonetic";
		public const string SP_TYPE="type";
		/// <summary>
		/// Chains through FHIRAccessControl.Constants.tokenModifier to the parent's name, as
		/// partof.name.
		/// </summary>
		public const string SP_PARTOF="partof";
		public List<Identifier> identifier;
		public bool active;
		public List<CodeableConcept> type;
		public string name;
		public List<ContactPoint> telecom;
		public List<Address> address;
		/// <summary>
		/// Per that documentation, a clinic is part of the practice, Organization/0.
		/// </summary>
		public Reference partOf;
		public List<OrganizationContact> contact;
	}
}
