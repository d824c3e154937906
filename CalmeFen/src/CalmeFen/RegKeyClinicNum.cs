namespace CalmeFen {
	///<summary>A registration key and one of its clinics. A struct, so that equal pairs are equal (Distinct).</summary>
	public struct RegKeyClinicNum {
		public long RegKeyNum;
		public long ClinicNum;

		public RegKeyClinicNum(long regKeyNum,long clinicNum) {
			RegKeyNum=regKeyNum;
			ClinicNum=clinicNum;
		}
	}

	///<summary>A key and a clinic as one value, for grouping. A struct, so that equal pairs are equal.</summary>
	public struct RegKeyClinicNumPair<TKey,TClinic> {
		public TKey RegKeyNum;
		public TClinic ClinicNum;

		public RegKeyClinicNumPair(TKey regKeyNum,TClinic clinicNum) {
			RegKeyNum=regKeyNum;
			ClinicNum=clinicNum;
		}
	}
}
