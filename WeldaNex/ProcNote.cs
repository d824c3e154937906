using System;

namespace WeldaNex {
	///<summary>A row of the procnote table: one version of a procedure's note.</summary>
	[Serializable]
	[CrudTable]
	public class ProcNote:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long ProcNoteNum;
		public long ProcNum;
		public DateTime EntryDateTime;
		public string Note;
		public bool IsDeleted;
	}
}
