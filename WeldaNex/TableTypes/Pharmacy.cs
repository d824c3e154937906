using System;

namespace WeldaNex {
	///<summary>A row of the pharmacy table: a pharmacy the office sends prescriptions to.</summary>
	[Serializable]
	[CrudTable]
	public class Pharmacy:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long PharmacyNum;
		public string StoreName;
		public string Phone;
		public string Fax;
		public string Address;
		public string City;
		public string State;
		public string Zip;
		public string Note;
	}
}
