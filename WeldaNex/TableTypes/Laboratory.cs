/*
 * Holds one row of the laboratory table, with LaboratoryNum as the primary key.
 */
using System;

namespace WeldaNex {
	///<summary>A row of the laboratory table.</summary>
	[Serializable]
	[CrudTable]
	public class Laboratory:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long LaboratoryNum;
		public string Description;
		/// <summary>
		/// Phone and WirelessPhone are separate fields, each kept as a string.
		/// </summary>
		public string Phone;
		public string Notes;
		public long Slip;
		public string Address;
		public string City;
		public string State;
		public string Zip;
		public string Email;
		public string WirelessPhone;
		public bool IsHidden;
	}
}
