using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using CodeBase;
using WeldaNex;

namespace CalmeFen {
	public class AppointmentActPPs {
		///<summary></summary>
		public static TableTypes.AppointmentActPP GetCache(Credentials credentials,long patNum) {
			TableTypes.AppointmentActPP appointmentActPP=new TableTypes.AppointmentActPP();
			//Get the patients appointment list.
			appointmentActPP.ListAppointments=AppointmentPPs.GetAppointmentsForPat(credentials,patNum);
			//Build patient messages.
			appointmentActPP.ListMessages=new List<TableTypes.UrlAnchorST>();
			List<Recall> listRecalls=Recalls.GetList(patNum);
			foreach(Recall recallCur in listRecalls) {
				//Check all recalls for link to web sched.
				if(recallCur.DateScheduled.Year>1880 || recallCur.IsDisabled) {
					//Skip recalls that already have appointments scheduled or disabled recalls.
					continue;
				}
				WebSchedRecall webSchedRecall=WebSchedRecalls.GetLastForRecall(recallCur.RecallNum);
				if(webSchedRecall==null) {
					continue;
				}
				string messageText=PrefC.GetString(PrefName.WebSchedRecallMsgTextToMobile);//A message with a url.
				if(webSchedRecall.MsgTextToMobile.Contains(PrefC.GetString(PrefName.WebSchedRecallMsgTextToMobile))) {
					//Get the text that was sent to the mobile phone which contains the url that we want to open.
					messageText=webSchedRecall.MsgTextToMobile;
				}
				else if(webSchedRecall.EmailText.Contains(PrefC.GetString(PrefName.WebSchedRecallMsgEmailBody))) {
					messageText=webSchedRecall.EmailText;
				}
				else {//We don't know what was sent, so there is no web page to open.
					continue;
				}
				TableTypes.UrlAnchorST urlAndAnchorText=new TableTypes.UrlAnchorST();
				urlAndAnchorText.Description="Reappointment Due: "+recallCur.DateDue.ToShortDateString();
				urlAndAnchorText.URL=GetUrlFromMessage(messageText);
				urlAndAnchorText.AnchorText="Book Now";
				appointmentActPP.ListMessages.Add(urlAndAnchorText);
				break;//We can only do 1 message or it will get confusing.
			}
			List<ConfirmationRequest> listConfirmationRequests=WeldaNex.ConfirmationRequests.GetPendingForPatNum(patNum);
			foreach(ConfirmationRequest confirmationRequestCur in listConfirmationRequests) {
				string messageText=PrefC.GetString(PrefName.WebSchedConfirmMsgTextToMobile);
				if(confirmationRequestCur.MsgTextToMobile.Contains(PrefC.GetString(PrefName.WebSchedConfirmMsgTextToMobile))) {
					messageText=confirmationRequestCur.MsgTextToMobile;
				}
				else if(confirmationRequestCur.EmailText.Contains(PrefC.GetString(PrefName.WebSchedConfirmMsgEmailBody))) {
					//Get the text that was sent to the email which contains the url that we want to open.
					messageText=confirmationRequestCur.EmailText;
				}
				else {//We don't know what was sent, so there is no web page to open.
					continue;
				}
				TableTypes.UrlAnchorST urlAndAnchorText=new TableTypes.UrlAnchorST();
				Appointment appointment=WeldaNex.Appointments.GetOneApt(confirmationRequestCur.ApptNum);
				if(appointment==null) {
					continue;//There's no appointment so there's no need to show reschedule text info.
				}
				urlAndAnchorText.Description="Reschedule appointment for "+appointment.AptDateTime.ToString()+" ?";
				urlAndAnchorText.URL=GetUrlFromMessage(messageText);
				urlAndAnchorText.AnchorText="Follow Link";
				appointmentActPP.ListMessages.Add(urlAndAnchorText);
			}
			return appointmentActPP;
		}

		#region Utility Methods
		///<summary>Utility method to find the URL in an old text message. Returns the URL and any text after until it hits certain characters.
		///Allows us to change what the user sees in the link from the actual URL.</summary>
		private static string GetUrlFromMessage(string msgOrig) {
			int indexStart=msgOrig.IndexOf("http");
		  int indexUrl=msgOrig.Substring(indexStart+1).IndexOfAny(new char[] {' ','\r','\n','\t','\"'});//Stops at any of the chars in the char list.
			if(indexUrl<0) {
				indexUrl=msgOrig.Substring(indexStart+1).Length;//End of the string.
			}
			return msgOrig.Substring(indexStart,indexUrl+1).TrimEnd(new char[]{'.',','});//Trim off extra characters at the end of a sentence.
		}
		#endregion Utility Methods

	}
}
