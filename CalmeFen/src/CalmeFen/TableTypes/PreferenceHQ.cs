using System;
using WeldaNex;

namespace CalmeFen.TableTypes {
	///<summary>HQ for teledentistry only.  An abstracted version of preference.</summary>
	[Serializable()]
	[ConvertDbWebCore(ConnectionName=ConnectionNames.Customer)]
	[TableTypeWebCore(HasJavaTableType=false,AutoGenCSharpDtoMethods=false,AutoGenJavaDtoMethods=false,AutoGenCSharpDataInterface=false)]
	[EnumAsTableWebCore(EnumType=typeof(PrefNameHQ),columnName="PrefName")]
	public class PreferenceHQ:TableBase {
		///<summary>Primary key. The primary key for this preference.</summary>
		[CrudColumn(IsPriKey=true)]
		public long PrefHQNum;
		///<summary>A descriptive name. This value will never be blank.</summary>
		public string PrefName;
		///<summary>The value of this preference or a reference to a file link or report link. Value can be empty, but can never be null.</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.TextIsClob)]
		public string ValueString;
		///<summary>Allows storing arbitrary information about the preference. Can be null or empty.</summary>
		[CrudColumn(SpecialType=CrudSpecialColType.TextIsClob)]
		public string Comments;

		///<summary>Returns a copy of the current PreferenceHQ.</summary>
		public PreferenceHQ Copy() {
			// Shallow copy; strings are immutable, so the copy can be edited without affecting the
			// cached original.
			return (PreferenceHQ)this.MemberwiseClone();
		}
	}
}
