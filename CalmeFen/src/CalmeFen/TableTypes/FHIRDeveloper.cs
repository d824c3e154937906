using System;
using WeldaNex;
using WeldaNex.WebTypes;

namespace CalmeFen.TableTypes {
	///<summary>Represents a developer that has access to the FHIR API.</summary>
	[ConvertDbWebCore(ConnectionName = ConnectionNames.Customer)]
	public class FHIRDeveloper:TableBase{
		///<summary>Primary key.</summary>
		[CrudColumn(IsPriKey=true)]
		public long FHIRDeveloperNum;
		//DB Maint Method FHIRDevelopers.FKToPatNum()
		///<summary>FK to patient. The account owner's customer patient num.</summary>
		public long PatNum;
		///<summary>The developer or company name for who the API's are or will be developed for.</summary>
		public string DeveloperName;
		///<summary>The email to send notifications to.</summary>
		public string Email;
		///<summary>The phone number of who is developing and or running the API for the developer.</summary>
		public string Phone;
		///<summary>Time the developer was created. Used for sorting on the account page.</summary>
		[CrudColumn(SpecialType = CrudSpecialColType.DateEntry)]
		public DateTime DateCreated;
		///<summary>Count of keys. Not a database column.</summary>
		[CrudColumn(IsNotDbColumn=true)]
		public int CountKeys;
		///<summary>Count of keys with write permissions. Not a database column.</summary>
		[CrudColumn(IsNotDbColumn=true)]
		public int CountWriteKeys;

		///<summary>Returns a copy of this object. Used for copying developer to a "temporary" developer.</summary>
		public FHIRDeveloper Copy() {
			// CountKeys and CountWriteKeys are copied as they stand; they are not database
			// columns, so the copy keeps whatever counts were loaded rather than recounting.
			return (FHIRDeveloper)this.MemberwiseClone();
		}
	}
}
