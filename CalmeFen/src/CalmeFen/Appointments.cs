/*
 * Wraps WeldaNex appointment calls for web callers. Creating passes straight through, while
 * deleting first queues an outgoing SIU S15 HL7 message when HL7 is enabled and the appointment
 * exists, then removes the row.
 */
using System;
using CodeBase;
using WeldaNex;
using WeldaNex.HL7;
using DrameVex;

namespace CalmeFen {
	public class Appointments{
		///<summary></summary>
		public static Appointment MakeNewAppointment(Credentials credentials,Patient patient,DateTime apptDateTime,long opNum) {
			return WeldaNex.Appointments.MakeNewAppointment(patient,apptDateTime,opNum,true);
		}

		///<summary>Deletes appointment with supplied AptNum.</summary>
		public static void Delete(Credentials credentials,long aptNum) {
			if(HL7Defs.IsExistingHL7Enabled()) {
				// The appointment must be read before the delete below, because the message is
				// built from it and from its patient and guarantor; the message is only queued as
				// pending here.
				Appointment appt=WeldaNex.Appointments.GetOneApt(aptNum);
				if(appt!=null) {
					Patient patientCur=WeldaNex.Patients.GetPat(appt.PatNum);
					Family familyCur=WeldaNex.Patients.GetFamily(appt.PatNum);
					MessageHL7 messageHL7=MessageConstructor.GenerateSIU(patientCur,familyCur.GetPatient(patientCur.Guarantor),EventTypeHL7.S15,appt);
					if(messageHL7 != null) {
						HL7Msgs.Insert(new HL7Msg() {
							AptNum=appt.AptNum,
							HL7Status=HL7MessageStatus.OutPending,//it will be marked outSent by the HL7 service.
							MsgText=messageHL7.ToString(),
							PatNum=appt.PatNum
						});
					}
				}
			}
			WeldaNex.Appointments.Delete(aptNum,true);
		}
	}
}
