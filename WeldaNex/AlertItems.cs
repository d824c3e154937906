using System;
using System.Collections.Generic;
using System.Linq;
using CodeBase;
using DataConnectionBase;
using WeldaNex.Crud;

namespace WeldaNex {
	///<summary>Reads and writes rows of the alertitem table.</summary>
	public class AlertItems {
		public static long Insert(AlertItem alertItem) {
			return RowCrud.Insert(alertItem);
		}

		///<summary>The alerts of the type, of every clinic.</summary>
		public static List<AlertItem> RefreshForType(AlertType alertType) {
			return RowCrud.SelectMany<AlertItem>("Type="+SOut.Int((int)alertType));
		}

		public static void Delete(long alertItemNum) {
			DataCore.NonQ("DELETE FROM alertitem WHERE AlertItemNum="+SOut.Long(alertItemNum));
		}

		///<summary>The alerts of the clinic whose type is in the list.</summary>
		public static List<AlertItem> RefreshForClinicAndTypes(long clinicNum,List<AlertType> listAlertTypes) {
			if(listAlertTypes.Count==0) {
				return new List<AlertItem>();
			}
			return RowCrud.SelectMany<AlertItem>("ClinicNum="+SOut.Long(clinicNum)+" AND Type IN ("+string.Join(",",listAlertTypes.Select(x => SOut.Int((int)x)))+")");
		}

		///<summary>False while an OpenDentalServiceDown alert stands: it is raised when the Open Dental Service stops and deleted when it runs again.</summary>
		public static bool IsODServiceRunning() {
			return RowCrud.SelectMany<AlertItem>("Type="+SOut.Int((int)AlertType.OpenDentalServiceDown)).Count==0;
		}

		///<summary>The phone tracking server keeps one PhoneTrackingServerHeartbeat alert whose ItemValue is the time of its last heartbeat.
		///Item1: that time is under 5 minutes old by the database's clock. Item2: that time, or dateTimeLastHeartbeat when no heartbeat is stored.</summary>
		public static ODTuple<bool,DateTime> IsPhoneTrackingServerHeartbeatValid(DateTime dateTimeLastHeartbeat) {
			AlertItem alertItem=RowCrud.SelectMany<AlertItem>("Type="+SOut.Int((int)AlertType.PhoneTrackingServerHeartbeat)).FirstOrDefault();
			if(alertItem==null) {
				return new ODTuple<bool,DateTime>(false,dateTimeLastHeartbeat);
			}
			DateTime dateTimeHeartbeat=SIn.DateT(alertItem.ItemValue);
			return new ODTuple<bool,DateTime>(MiscData.GetNowDateTime()-dateTimeHeartbeat<TimeSpan.FromMinutes(5),dateTimeHeartbeat);
		}
	}
}
