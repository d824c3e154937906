using System;
using System.Drawing;
using System.Windows.Forms;

namespace WeldaNex {
	///<summary>A row of the sheetfielddef table.</summary>
	[Serializable]
	[CrudTable]
	public class SheetFieldDef:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long SheetFieldDefNum;
		public long SheetDefNum;
		public SheetFieldType FieldType;
		public string FieldName;
		public string FieldValue;
		public float FontSize;
		public string FontName;
		public bool FontIsBold;
		public int XPos;
		public int YPos;
		public int Width;
		public int Height;
		public GrowthBehaviorEnum GrowthBehavior;
		public string RadioButtonValue;
		public string RadioButtonGroup;
		public bool IsRequired;
		public string ImageData;
		public int TabOrder;
		public string ReportableName;
		public HorizontalAlignment TextAlign;
		public bool IsPaymentOption;
		public bool IsLocked;
		public Color ItemColor;
		public int TabOrderMobile;
		public string UiLabelMobile;
		public string UiLabelMobileRadioButton;
		public SheetFieldLayoutMode LayoutMode;
	}

	///<summary>How a sheet field grows with its text. Stored as its ordinal.</summary>
	public enum GrowthBehaviorEnum {
		None
	}

	///<summary>The layout a sheet field belongs to. Stored as its ordinal.</summary>
	public enum SheetFieldLayoutMode {
		Default
	}

	///<summary>The kind of a sheet field. Stored as its ordinal.</summary>
	public enum SheetFieldType {
		None,
		SigBox
	}
}
