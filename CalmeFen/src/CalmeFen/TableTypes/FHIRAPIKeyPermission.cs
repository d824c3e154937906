using WeldaNex;

namespace CalmeFen.TableTypes {
	///<summary>Links API permissions to an API key.  Limits the access associated with an API key.  Based on the eClipboardPermission table.</summary>
	[ConvertDbWebCore(ConnectionName = ConnectionNames.Customer)]
	public class FHIRAPIKeyPermission:TableBase {
		///<summary>Primary key.</summary>
		[CrudColumn(IsPriKey = true)]
		public long FHIRAPIKeyPermissionNum;
		///<summary>FK to fhirapikey.FHIRAPIKeyNum.</summary>
		public long FHIRAPIKeyNum;
		///<summary>Enumeration of API calls.</summary>
		public APIPermission Permission;

		/// <summary>
		/// A parameterless constructor is kept so the CRUD and serialization layers can create rows
		/// before filling the fields.
		/// </summary>
		public FHIRAPIKeyPermission() {
		}

		///<summary>Returns a copy of this object.</summary>
		public FHIRAPIKeyPermission Copy() {
			// All fields are values, so a shallow copy fully separates the link row from the
			// original.
			return (FHIRAPIKeyPermission)MemberwiseClone();
		}
	}
}
