/*
 * One organization contact: purpose, person's name, telecom points and address.
 */
using System.Collections.Generic;

namespace BrideZo {
	public class OrganizationContact {
		public CodeableConcept purpose;
		public HumanName name;
		public List<ContactPoint> telecom;
		public Address address;
	}
}
