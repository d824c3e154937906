using System.Collections.Generic;
using System.Linq;
using DataConnectionBase;

namespace WeldaNex {
	///<summary>The rules of the automated appointment reminders and confirmations.</summary>
	public class ApptReminderRules {
		///<summary>The rules of the type, of every clinic.</summary>
		public static List<ApptReminderRule> GetForType(ApptReminderType type) {
			return Crud.RowCrud.SelectMany<ApptReminderRule>("TypeCur="+SOut.Int((int)type));
		}

		///<summary>Sets the appointment's confirmation status to defNum, unless the appointment is gone or its status is one of listDefNumsKept (definition numbers,
		///comma separated), which an automated answer does not overwrite. True when the status was set.</summary>
		public static bool UpdateAppointmentConfirmationStatus(long aptNum,long defNum,string listDefNumsKept) {
			Appointment appointment=Appointments.GetOneApt(aptNum);
			if(appointment==null) {
				return false;
			}
			List<long> listKept=(listDefNumsKept??"").Split(',').Where(x => x.Trim()!="").Select(x => SIn.Long(x.Trim(),false)).ToList();
			if(listKept.Contains(appointment.Confirmed)) {
				return false;
			}
			Appointments.SetConfirmed(appointment,defNum);
			return true;
		}
	}
}
