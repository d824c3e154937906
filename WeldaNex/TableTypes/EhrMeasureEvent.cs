using System;

namespace WeldaNex {
	///<summary>A row of the ehrmeasureevent table: something that counts toward an EHR measure, for a patient at a time.</summary>
	[Serializable]
	[CrudTable]
	public class EhrMeasureEvent:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long EhrMeasureEventNum;
		public DateTime DateTEvent;
		public EhrMeasureEventType EventType;
		public long PatNum;
	}

	///<summary>Stored as its number.</summary>
	public enum EhrMeasureEventType {
		SecureMessageFromPat,
		CCDProvidedToPatient2014
	}
}
