using System;
using DataConnectionBase;

namespace WeldaNex.HL7 {
	///<summary>Builds the HL7 v2.3 messages that the office sends to other systems.</summary>
	public class MessageConstructor {
		///<summary>A scheduling message (SIU) of the event about the appointment: MSH, SCH, PID for the patient and GT1 for the guarantor. Null when the appointment or patient is missing.</summary>
		public static MessageHL7 GenerateSIU(Patient pat,Patient guar,EventTypeHL7 eventType,Appointment apt) {
			if(pat==null || apt==null) {
				return null;
			}
			MessageHL7 message=new MessageHL7();
			message.AddSegment("MSH","|","^~\\&","OD","",PrefC.GetString(PrefName.PracticeTitle),"",DateTime.Now.ToString("yyyyMMddHHmmss"),"","SIU^"+eventType,Guid.NewGuid().ToString("N"),"P","2.3");
			message.AddSegment("SCH",SOut.Long(apt.AptNum),SOut.Long(apt.AptNum),"","","","",apt.ProcDescript??"","","",
				SOut.Int((apt.Pattern??"").Length*5),"min",apt.AptDateTime.ToString("yyyyMMddHHmm"),"","","","","","","","","","","","","",apt.AptStatus.ToString());
			message.AddSegment("PID","1",SOut.Long(pat.PatNum),SOut.Long(pat.PatNum),"",pat.LName+"^"+pat.FName+"^"+pat.MiddleI,"",
				pat.Birthdate.Year<1880 ? "" : pat.Birthdate.ToString("yyyyMMdd"),pat.Gender.ToString().Substring(0,1),"","",
				pat.Address+"^"+pat.Address2+"^"+pat.City+"^"+pat.State+"^"+pat.Zip,"",pat.HmPhone,pat.WkPhone);
			if(guar!=null) {
				message.AddSegment("GT1","1",SOut.Long(guar.PatNum),guar.LName+"^"+guar.FName+"^"+guar.MiddleI,"",
					guar.Address+"^"+guar.Address2+"^"+guar.City+"^"+guar.State+"^"+guar.Zip,guar.HmPhone,guar.WkPhone);
			}
			return message;
		}
	}
}
