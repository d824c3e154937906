using System;

namespace WeldaNex {
	///<summary>A row of the programproperty table: one setting of a program (a bridge or a processor), for a clinic or, with ClinicNum 0, for the practice.</summary>
	[Serializable]
	[CrudTable]
	public class ProgramProperty:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long ProgramPropertyNum;
		public long ProgramNum;
		public string PropertyDesc;
		public string PropertyValue;
		public long ClinicNum;
	}
}
