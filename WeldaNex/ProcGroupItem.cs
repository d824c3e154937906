using System;

namespace WeldaNex {
	///<summary>A row of the procgroupitem table: a procedure (ProcNum) that belongs to a group note (GroupNum, the ProcNum of the group note).</summary>
	[Serializable]
	public class ProcGroupItem:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long ProcGroupItemNum;
		public long ProcNum;
		public long GroupNum;
	}
}
