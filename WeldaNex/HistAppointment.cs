using System;
using System.Reflection;

namespace WeldaNex {
	///<summary>A row of the histappointment table: a copy of an appointment as it was when something happened to it.</summary>
	[Serializable]
	public class HistAppointment:Appointment {
		public long HistApptNum;
		public HistAppointmentAction HistApptAction;

		public HistAppointment() {
		}

		///<summary>A copy of every field of the appointment.</summary>
		public HistAppointment(Appointment appointment) {
			foreach(FieldInfo field in typeof(Appointment).GetFields(BindingFlags.Public|BindingFlags.Instance)) {
				field.SetValue(this,field.GetValue(appointment));
			}
		}
	}

	public enum HistAppointmentAction {
		Delete,
	}

	///<summary>Why an appointment is on the unscheduled list.</summary>
	public enum ApptUnschedStatus {
		PreScheduled,
	}
}
