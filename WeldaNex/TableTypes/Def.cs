using System;
using System.Drawing;

namespace WeldaNex {
	///<summary>A row of the definition table.</summary>
	[Serializable]
	[CrudTable]
	public class Def:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long DefNum;
		public DefCat Category;
		public int ItemOrder;
		public string ItemName;
		public string ItemValue;
		public Color ItemColor;
		public bool IsHidden;
	}

	///<summary>The category of a definition, stored as its number in definition.Category.</summary>
	public enum DefCat {
		AppointmentColors,
		ApptConfirmed,
		ApptTypes,
		BlockoutTypes,
		ProviderSpecialties,
		WebSchedNewPatApptReason,
		ImageCats,
		CommLogTypes
	}
}

namespace WeldaNex {
	///<summary>A special use of an image category, marked by its letter in the definition's ItemValue.</summary>
	public enum ImageCategorySpecial {
		///<summary>Patient pictures.</summary>
		P,
		///<summary>Documents the patient sees in the patient portal (web).</summary>
		W,
	}
}
