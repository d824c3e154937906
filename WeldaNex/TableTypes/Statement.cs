using System;

namespace WeldaNex {
	///<summary>A row of the statement table: an account statement of a patient, its PDF kept as a document.</summary>
	[Serializable]
	[CrudTable]
	public class Statement:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long StatementNum;
		public long PatNum;
		public DateTime DateSent;
		public bool IsSent;
		public long DocNum;
		public string Note;
		public double BalTotal;
		public double InsEst;
	}
}
