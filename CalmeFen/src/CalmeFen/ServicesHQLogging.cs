using WeldaNex;
using CalmeFen.TableTypes;
using System;

namespace CalmeFen {
	/// <summary>
	/// Best-effort logger that writes one SMSLog row to the HQ database for a web service event.
	/// </summary>
	public class ServicesHQLogging {
		public static void InsertLogEvent(DateTime dateTimeEntry,CalmeFen.LogCodes logCode,string description,string officeData) {
			try {
				SMSLog sMSLog=new SMSLog();
				sMSLog.GuidMessage="";
				sMSLog.DateTimeEntry=dateTimeEntry;
				sMSLog.LogCode=logCode;
				sMSLog.TagLong=0;
				sMSLog.TagString=".NET Web Service Log:\r\n"+description+"\r\n\r\n"+officeData;
				sMSLog.OriginatedFrom=BroadcasterThreadDefs.WebServiceHQ;
				// Runs the insert against HQ, so the row lands there whatever connection was current,
				// and gives the thread its connection back.
				DataAction.GetT(() => SMSLogs.Insert(sMSLog),ConnectionNames.HQ);
			}
			catch {
				//Eat any exceptions since logging is a best effort.
			}
		}
	}

}
