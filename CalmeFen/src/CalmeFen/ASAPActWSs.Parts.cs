using System;
using System.Collections.Generic;
using System.Linq;
using CodeBase;
using DataConnectionBase;
using WeldaNex;
using WeldaNex.Crud;
using CalmeFen.TableTypes;

namespace CalmeFen {
	public partial class ASAPActWSs {
		///<summary>Finds the AsapComm of shortGuidFrom and fills asapActWS with its open time slots and its appointment or recall. A ContactedYes
		///response must name one of those slots, still free. Throws when any of it is missing.</summary>
		private static void GetAsapActWSAndValidate(AsapRSVPStatus response,TimeSlotWS timeSlot,string shortGuidFrom,out ASAPActWSHelper asapActWS) {
			AsapComm asapComm=RowCrud.SelectMany<AsapComm>("ShortGUID="+DbHelper.ParamChar+"shortGuid",new OdSqlParameter("shortGuid",OdDbType.Text,shortGuidFrom??""))
				.FirstOrDefault();
			if(asapComm==null) {
				throw new ODException("ASAP message not found.",403);
			}
			asapActWS=new ASAPActWSHelper {
				ListTimeSlots=GetValidTimeSlots(asapComm,asapComm.ClinicNum),
				FKeyType=asapComm.FKeyType
			};
			if(asapComm.FKeyType==AsapCommFKeyType.Recall) {
				asapActWS.Recall=RowCrud.SelectOne<Recall>(asapComm.FKey);
			}
			else {
				asapActWS.Appointment=WeldaNex.Appointments.GetOneApt(asapComm.FKey);
			}
			if(asapActWS.Appointment==null && asapActWS.Recall==null) {
				throw new ODException("The appointment or recall of the ASAP message no longer exists.",403);
			}
			if(response!=AsapRSVPStatus.ContactedYes) {
				return;
			}
			if(timeSlot==null || !asapActWS.ListTimeSlots.Any(x => x.ShortGuid==timeSlot.ShortGuid)
				|| !asapActWS.IsSlotAvailable(new AsapComms.ApptAvailabilityChecker(),timeSlot))
			{
				throw new ODException("The time slot is no longer available.",403);
			}
		}

		///<summary>Texts the patient that their request for the time slot was received and records the slot's response as ContactedYes.</summary>
		private static void SendSms(ASAPActWSHelper asapActWS,TimeSlotWS timeSlot) {
			long patNum=(asapActWS.Appointment!=null ? asapActWS.Appointment.PatNum : asapActWS.Recall.PatNum);
			Patient patient=WeldaNex.Patients.GetPat(patNum);
			if(patient==null || string.IsNullOrWhiteSpace(patient.WirelessPhone)) {
				throw new ODException("The patient has no wireless phone.",403);
			}
			long clinicNum=(asapActWS.Appointment!=null ? asapActWS.Appointment.ClinicNum : patient.ClinicNum);
			string message=AsapComms.ReplacesTemplateTags("[NameF], your request for the opening on [Date] at [Time] at [OfficeName] was received.",
				clinicNum,timeSlot.TimeSlot.DateTimeStart,patient.FName);
			SmsToMobiles.SendSmsSingle(patNum,patient.WirelessPhone,message,clinicNum,SmsMessageSource.WebSchedASAP);
			AsapComms.SetRsvpStatus(AsapRSVPStatus.ContactedYes,new List<string> { timeSlot.ShortGuid });
		}
	}
}
