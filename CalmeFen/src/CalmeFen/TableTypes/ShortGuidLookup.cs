using WeldaNex;
using System;
using System.Xml.Serialization;

namespace CalmeFen.TableTypes {
	///<summary>A convenience table used for lost shortguid services. Mirrors the signupout columns.</summary>
	[Serializable()]
	[ConvertDbWebCore(ConnectionName = ConnectionNames.Customer)]
	public class ShortGuidLookup:TableBase {
		///<summary></summary>
		[CrudColumn(IsPriKey=true)]
		public long ShortGuidLookupNum;
		//DB Maint Method ShortGuidLookup.FKToRegistrationKeyNum()
		///<summary>FK to registrationkey.RegistrationKeyNum</summary>
		public long RegistrationKeyNum;
		///<summary></summary>
		public long ClinicNum;
		///<summary>Enum:eServiceCode which service this signupout corresponds to. Only xrayoms, xvweb, and signup portals use this now.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.EnumAsString)]
		public eServiceCode EServiceCode;
		///<summary></summary>
		public string ShortGUID;
		///<summary></summary>
		[CrudColumn(SpecialType = CrudSpecialColType.DateT)]
		public DateTime DateTimeExpiration;
		///<summary></summary>
		public string Url;

		///<summary>Returns a copy of this object.</summary>
		public ShortGuidLookup Copy() {
			// Shallow copy of the lookup row; every field is a value or a string.
			return (ShortGuidLookup)this.MemberwiseClone();
		}
	}
}
