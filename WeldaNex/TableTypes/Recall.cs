using System;

namespace WeldaNex {
	///<summary>A row of the recall table.</summary>
	[Serializable]
	[CrudTable]
	public class Recall:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long RecallNum;
		public long PatNum;
		public DateTime DateDue;
		public DateTime DateScheduled;
		public bool IsDisabled;
	}
}
