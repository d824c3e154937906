using System;
using System.Linq;
using DataConnectionBase;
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

		///<summary>The state of the eConnector (ListenerService): the severity of its newest signal, Critical when it has sent none
		///for two heartbeat intervals (10 minutes) by the database's clock.</summary>
		public static eServiceSignalSeverity GetListenerServiceStatus() {
			EServiceSignal eServiceSignal=RowCrud.TableToList<EServiceSignal>(DataCore.GetTable("SELECT * FROM eservicesignal WHERE ServiceCode="
				+SOut.Int((int)eServiceCode.ListenerService)+" ORDER BY SigDateTime DESC,EServiceSignalNum DESC LIMIT 1")).FirstOrDefault();
			if(eServiceSignal==null || MiscData.GetNowDateTime()-eServiceSignal.SigDateTime>TimeSpan.FromMinutes(10)) {
				return eServiceSignalSeverity.Critical;
			}
			return eServiceSignal.Severity;
		}
	}
}
