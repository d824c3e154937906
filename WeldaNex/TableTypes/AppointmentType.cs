/*
 * Holds one row of the appointmenttype table as public fields, with AppointmentTypeNum as the
 * primary key.
 */
using System;
using System.Drawing;

namespace WeldaNex {
	///<summary>A row of the appointmenttype table.</summary>
	[Serializable]
	[CrudTable]
	public class AppointmentType:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long AppointmentTypeNum;
		public string AppointmentTypeName;
		/// <summary>
		/// A System.Drawing.Color value, not a key.
		/// </summary>
		public Color AppointmentTypeColor;
		public int ItemOrder;
		public string Pattern;
		public string CodeStr;
		public bool IsHidden;
	}
}
