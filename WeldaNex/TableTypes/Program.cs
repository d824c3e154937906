using System;

namespace WeldaNex {
	///<summary>A row of the program table: a program the office can turn on, by its name.</summary>
	[Serializable]
	[CrudTable]
	public class Program:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long ProgramNum;
		public string ProgName;
		public bool Enabled;
	}
}
