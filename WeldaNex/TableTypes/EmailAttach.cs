using System;

namespace WeldaNex {
	///<summary>A row of the emailattach table.</summary>
	[Serializable]
	[CrudTable]
	public class EmailAttach:TableBase {
		/// <summary>
		/// The primary key of a row of the emailattach table.
		/// </summary>
		[CrudColumn(IsPriKey=true)]
		public long EmailAttachNum;
		public long EmailMessageNum;
		/// <summary>
		/// Kept apart from ActualFileName, so the shown name can differ from the stored one.
		/// </summary>
		public string DisplayedFileName;
		public string ActualFileName;
		public long EmailTemplateNum;
	}
}
