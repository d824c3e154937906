using System;
using System.Collections.Generic;

namespace WeldaNex {
	///<summary>A row of the sheetdef table.</summary>
	[Serializable]
	[CrudTable]
	public class SheetDef:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long SheetDefNum;
		public string Description;
		public SheetTypeEnum SheetType;
		public float FontSize;
		public string FontName;
		public int Width;
		public int Height;
		public bool IsLandscape;
		public int PageCount;
		public bool IsMultiPage;
		public BypassLockStatus BypassGlobalLock;
		public bool HasMobileLayout;
		[CrudColumn(IsNotDbColumn=true)]
		public List<SheetFieldDef> SheetFieldDefs;
	}

	///<summary>Whether a sheet may be edited while the global lock is on. Stored as its ordinal.</summary>
	public enum BypassLockStatus {
		None
	}

	///<summary>The kind of a sheet. Stored as its ordinal.</summary>
	public enum SheetTypeEnum {
		None
	}
}
