/*
 * Holds one row of the operatory table, with OperatoryNum as the primary key.
 */
using System;
using System.Collections.Generic;

namespace WeldaNex {
	///<summary>A row of the operatory table.</summary>
	[Serializable]
	[CrudTable]
	public class Operatory:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long OperatoryNum;
		public string OpName;
		public string Abbrev;
		public int ItemOrder;
		public bool IsHidden;
		public long ProvDentist;
		public long ProvHygienist;
		public bool IsHygiene;
		public long ClinicNum;
		public bool SetProspective;
		public DateTime DateTStamp;
		/// <summary>
		/// IsWebSched, IsNewPatAppt and IsInHQView are separate bool flags on the row.
		/// </summary>
		public bool IsWebSched;
		public bool IsNewPatAppt;
		public bool IsInHQView;
		/// <summary>
		/// IsNotDbColumn marks this list as no column of the table, so it is not among the stored
		/// fields.
		/// </summary>
		[CrudColumn(IsNotDbColumn=true)]
		public List<long> ListWSNPAOperatoryDefNums;
	}
}
