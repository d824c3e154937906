using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Writes rows of the eservicesignal table: what each eService reports about itself.</summary>
	public class EServiceSignals {
		///<summary>Inserts the signal and returns its new key.</summary>
		public static long Insert(EServiceSignal eServiceSignal) {
			return RowCrud.Insert(eServiceSignal);
		}

		///<summary>Reports that the service is running: a processed signal of severity Working, at the database's time.</summary>
		public static long InsertHeartbeatForService(eServiceCode serviceCode) {
			return Insert(new EServiceSignal {
				ServiceCode=(int)serviceCode,
				Severity=eServiceSignalSeverity.Working,
				Description="Heartbeat",
				SigDateTime=MiscData.GetNowDateTime(),
				Tag="",
				IsProcessed=true
			});
		}
	}
}
