/*
 * Holds a sheetfield row as public fields that the CRUD layer maps to columns, keyed by
 * SheetFieldNum; ItemColor and TextAlign use System.Drawing and Windows Forms types.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WeldaNex {
	///<summary>A row of the sheetfield table.</summary>
	[Serializable]
	[CrudTable]
	public class SheetField:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long SheetFieldNum;
		public long SheetNum;
		/// <summary>
		/// Stored as its ordinal; SigBox.GetSignatureKeySheets leaves fields of type SigBox out of
		/// the signature key.
		/// </summary>
		public SheetFieldType FieldType;
		public string FieldName;
		/// <summary>
		/// Joined with the other non-signature field values, in row order, to make the signature
		/// key, so changing it changes the key.
		/// </summary>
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
		public int TabOrder;
		public string ReportableName;
		public HorizontalAlignment TextAlign;
		public bool IsLocked;
		public Color ItemColor;
		public string SigKey;
		public DateTime DateTimeSig;
		public int TabOrderMobile;
		public string UiLabelMobile;
		public string UiLabelMobileRadioButton;
	}
}
