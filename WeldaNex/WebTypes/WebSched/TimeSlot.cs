using System;

namespace WeldaNex.WebTypes.WebSched.TimeSlot {
	///<summary>A free time in the schedule that an appointment can take.</summary>
	public class TimeSlot {
		public DateTime DateTimeStart;
		public DateTime DateTimeStop;
		///<summary>FK to operatory.OperatoryNum.</summary>
		public long OperatoryNum;
		///<summary>FK to provider.ProvNum.</summary>
		public long ProvNum;
		///<summary>FK to definition.DefNum, the appointment type.</summary>
		public long DefNumApptType;
	}
}
