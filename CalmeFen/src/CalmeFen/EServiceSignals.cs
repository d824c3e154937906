using WeldaNex;
using CodeBase;
using System.Linq;

namespace CalmeFen {
	public class EServiceSignals {
		///<summary>Performs any business logic for the eServiceSignal, then inserts it and returns its primary key.
		///This method will add an alert item if necessary to notify the user.</summary>
		public static long InsertEServiceSignal(EServiceSignal eServiceSignal) {
			// Patient changes happen before the signal row is inserted, so a failed insert still
			// leaves TxtMsgOk changed.
			DoTasks(eServiceSignal);
			return WeldaNex.EServiceSignals.Insert(eServiceSignal);
		}

		///<summary>After an eServiceSignal is inserted with WeldaNex, this method performs any other business logic.</summary>
		private static void DoTasks(EServiceSignal eServiceSignal) {
			//This method will automatically update TxtMsgOk flags when we are told a patient has an invalid phone number.
			if(eServiceSignal.ServiceCode==2
				&& CodeBase.MiscUtils.In(eServiceSignal.ReasonCode,7,6)) 
			{
				string phone=eServiceSignal.Tag;
				if(phone==null || phone.Length<7) {
					return;//A tag which is too small could result in accidentally disabling many patients because we use it to search the patient table.
				}
				// Every patient matching the number is disabled, not just one.
				foreach(Patient pat in WeldaNex.Patients.GetPatientsByWirelessPhone(phone)) {
					Patient patOld=pat.Copy();
					pat.TxtMsgOk=YN.No;
					// The alert and log entry are written only when Update reports a change, so a
					// patient already set to No gets no duplicate alert.
					if(WeldaNex.Patients.Update(pat,patOld)) {
						WeldaNex.AlertItems.Insert(new WeldaNex.AlertItem {
							Type=WeldaNex.AlertType.TextMessageFailed,
							FKey=pat.PatNum,
							Actions=WeldaNex.ActionType.MarkAsRead|WeldaNex.ActionType.OpenForm|WeldaNex.ActionType.Delete,
							ClinicNum=pat.ClinicNum,
							FormToOpen=WeldaNex.FormType.FormPatientEdit,
							Severity=WeldaNex.SeverityType.Low,
							Description=WeldaNex.Lans.g("eService","Invalid Phone Number Detected")
						});
						//Log the automatic update of TxtMsgOk.
						string logText=WeldaNex.Lans.g("eService","TxtMsgOk flag updated automatically from Yes to No due to invalid wireless phone");
						WeldaNex.SecurityLogs.MakeLogEntry(WeldaNex.Permissions.EServicesSetup,pat.PatNum,logText);
					}
				}
			}
		}
	}
}
