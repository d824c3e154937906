using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Writes rows of the ehrmeasureevent table.</summary>
	public class EhrMeasureEvents {
		///<summary>Records the event for the patient at the database's time.</summary>
		public static long CreateEventForPat(long patNum,EhrMeasureEventType eventType) {
			return RowCrud.Insert(new EhrMeasureEvent { DateTEvent=MiscData.GetNowDateTime(),EventType=eventType,PatNum=patNum });
		}
	}
}
