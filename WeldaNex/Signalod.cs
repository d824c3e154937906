using System;

namespace WeldaNex {
	///<summary>A row of the signalod table: tells the office's programs that something (IType) changed at SigDateTime.</summary>
	[Serializable]
	[CrudTable]
	public class Signalod:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long SignalNum;
		public InvalidType IType;
		public DateTime SigDateTime;
	}
}
