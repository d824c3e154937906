/*
 * Holds one contact point of a FHIR subscription; FHIRSubscriptions loads these rows by
 * FHIRSubscriptionNum, sorts them by ItemOrder and rewrites them whenever the subscription is
 * saved.
 */
using System;

namespace WeldaNex {
	///<summary>A row of the fhircontactpoint table: one contact of a FHIR subscription.</summary>
	[Serializable]
	[CrudTable]
	public class FHIRContactPoint:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long FHIRContactPointNum;
		public long FHIRSubscriptionNum;
		public ContactPointSystem ContactSystem;
		public string ContactValue;
		public ContactPointUse ContactUse;
		public int ItemOrder;
		public DateTime DateStart;
		public DateTime DateEnd;

		/// <summary>
		/// A field-by-field copy; every field is a value or a string.
		/// </summary>
		public FHIRContactPoint Copy() {
			return (FHIRContactPoint)MemberwiseClone();
		}
	}

	public enum ContactPointSystem {
		Phone,
		Fax,
		Email,
	}

	public enum ContactPointUse {
		Home,
		Work,
		Mobile,
	}
}
