using System;
using WeldaNex;

namespace CalmeFen.TableTypes {
	[Serializable]
	[ConvertDbWebCore(ConnectionName=ConnectionNames.RegKey)]
	[TableTypeWebCore(HasJavaTableType=true,AutoGenCSharpDataInterface=false,AutoGenCSharpDtoMethods=false,AutoGenJavaDtoMethods=false)]
	public class EServiceFeature:TableBase {
		[CrudColumn(IsPriKey = true)]
		///<summary>PK.</summary>
		public long EServiceFeatureNum;
		///<summary>FK to patient.PatNum. Represents what billing account this subscription exists on.</summary>
		public long CustPatNum;
		///<summary>FK to registrationkey.RegistrationKeyNum. Represents what account this subcription is for.</summary>
		public long RegistrationKeyNum;
		///<summary>eService patient field value. Then value is used to figure out which subscription this is in the ODSignal2 app.</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.EnumAsString)]
		public eServiceCode EService;
		///<summary>The eService Feature.</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.EnumAsString)]
		public Features Feature;
		///<summary>The status of the feature.</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.EnumAsString)]
		public FeatureStatuses FeatureStatus;
		///<summary>The datetime this feature was created.</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.DateTEntry)]
		public DateTime DateTimeEntry;
		///<summary>Timestamp of the last update to this row.</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.TimeStamp)]
		public DateTime DateTStamp;
		///<summary>Used for storing extra data about this feature.</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.VarChar)]
		public string Tag;
		///<summary>Used for storing notes about this feature. Gets reset to empty string every time status changes.</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.VarChar)]
		public string Notes;

		///<summary>Returns Copy of this object.</summary>
		public EServiceFeature Copy() {
			// Shallow copy; every field is a value type, an enum or a string, so edits to the copy
			// leave this object untouched.
			return (EServiceFeature)MemberwiseClone();
		}
	}
}
