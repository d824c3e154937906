using System;

namespace WeldaNex {
	///<summary>A row of the disease table.</summary>
	[Serializable]
	[CrudTable]
	public class Disease:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long DiseaseNum;
		public long PatNum;
		public long DiseaseDefNum;
		public string PatNote;
		public DateTime DateStart;
		public DateTime DateStop;
		public ProblemStatus ProbStatus;
	}

	///<summary>Stored as its number.</summary>
	public enum ProblemStatus {
		Active,
		Resolved,
		Inactive
	}
}
