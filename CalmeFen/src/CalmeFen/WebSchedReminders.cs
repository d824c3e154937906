/*
 * Stores and reads webschedreminder rows and fills reminder message text. Insert, Update and
 * Delete forward the call through Meth when running as a web client and otherwise use
 * WebSchedReminderCrud directly. InsertFromWebSchedAgg writes one row per recall family through
 * Insert, so it takes the same path. ReplaceMessageTags fills reminder text from a family list,
 * and GenerateUniqueGuid checks candidates against existing ShortGUIDs.
 */
using CodeBase;
using WeldaNex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Resources;
using System.Text;
using WeldaNex.Crud;    using CodeBase;   using System.Text.RegularExpressions;
using CalmeFen.Crud;
using CalmeFen.TableTypes;

namespace CalmeFen {
	public class WebSchedReminders {
		[DtoIgnoreWebCore(Ignore=DtoIgnoreWebCoreAttribute.IgnoreType.IgnoreBoth)]
		public static string GenerateUniqueGuid() {
			// The lambda tells ShortGuidHQ a candidate is taken when one or more rows already hold
			// that ShortGUID.
			return ShortGuidHQ.GenerateUniqueGuid((s) => DataConnectionBase.SIn.Int(DataCore.GetScalar("SELECT COUNT(*) FROM webschedreminder WHERE ShortGUID='"+DataConnectionBase.SOut.String(s)+"'")) >= 1);
		}
		public static long Insert(WebSchedReminder webSchedReminder) {
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				// The key from the remote call is written back onto the object, so the caller
				// finds it on webSchedReminder.
				webSchedReminder.WebSchedReminderNum=Meth.GetLong(MethodBase.GetCurrentMethod(),webSchedReminder);
				return webSchedReminder.WebSchedReminderNum;
			}
			return WebSchedReminderCrud.Insert(webSchedReminder);
		}
		public static void Update(WebSchedReminder webSchedReminder) {
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				Meth.GetVoid(MethodBase.GetCurrentMethod(),webSchedReminder);
			}
			else { 
				WebSchedReminderCrud.Update(webSchedReminder);
			}
		}
		public static void Delete(long webSchedReminderNum) {
			if(RemotingClient.RemotingRole==RemotingRole.ClientWeb) {
				Meth.GetVoid(MethodBase.GetCurrentMethod(),webSchedReminderNum);
				// Returning here keeps a web client from also deleting through the local CRUD.
				return;
			}
			WebSchedReminderCrud.Delete(webSchedReminderNum);
		}
		///<summary>Finds tags in the message and replaces them with the "ShortUrl" and FName values from the WebSchedRecallFam list.
		///Throws if the message is empty or the list has no rows.</summary>
		[DtoIgnoreWebCore(Ignore=DtoIgnoreWebCoreAttribute.IgnoreType.IgnoreBoth)]
		public static string ReplaceMessageTags(string msgTextIn,List<AutoComm.WebSchedAgg.WebSchedRecallFam> listWebSchedRecalls) {
			// Whitespace-only text throws as well, not just null or empty.
			if(string.IsNullOrWhiteSpace(msgTextIn)) {
				throw new ApplicationException("Error, Attempting to do WebSchedReminder ReplaceMessageTags, but msgTextIn was null. ");
			}
			// The first family supplies the single URL tag; the FName tag below lists every
			// family.
			AutoComm.WebSchedAgg.WebSchedRecallFam webSchedRecallFam=listWebSchedRecalls.FirstOrDefault();
			if(webSchedRecallFam==null) {
				throw new ApplicationException("Error, Attempting to do WebSchedReminder ReplaceMessageTags, but webSchedRecallFam was null. ");
			}
			StringBuilder retVal=new StringBuilder();
			retVal.Append(msgTextIn);
			//Normal replacements
			retVal.RegReplace("\\[WebSchedShortUrl\\]",webSchedRecallFam.ShortUrl,RegexOptions.IgnoreCase);
			// Brackets are escaped so tags match literally, ignoring case; each family becomes
			// NameF ~ ShortUrl, so A/u1 and B/u2 give "A ~ u1, B ~ u2".
			retVal.RegReplace("\\[WebSchedFName%%%\\]",string.Join(", ",listWebSchedRecalls.Select(x=>x.NameF+" ~ "+x.ShortUrl)),RegexOptions.IgnoreCase);
			return retVal.ToString();
		}
		[DtoIgnoreWebCore(Ignore=DtoIgnoreWebCoreAttribute.IgnoreType.IgnoreCSharp)]
		public static WebSchedReminder GetWebSchedReminderByShortGuid(Credentials credentials,string shortGuid) {
			return WebSchedReminderCrud.SelectOne("SELECT * FROM webschedreminder WHERE ShortGUID='"+DataConnectionBase.SOut.String(shortGuid)+"'");
		}
		///<summary>Returns the reminders for the registration key and recalls, filtered on DateTimeExpired by the given date.</summary>
		public static List<WebSchedReminder> GetSent(DateTime date,long regKeyNum,List<long> listRecallNums) {
			// Recall numbers are formatted with SOut.Long and comma-joined, so [5,9] becomes IN
			// (5,9).
			return WebSchedReminderCrud.SelectMany(
				"SELECT * FROM webschedreminder WHERE RegistrationKeyNum="+DataConnectionBase.SOut.Long(regKeyNum)+@"
				AND RecallNum IN ("+string.Join(",",listRecallNums.Select(x => DataConnectionBase.SOut.Long(x)))+") AND "+DbHelper.DateTConditionColumn("DateTimeExpired",ConditionOperator.Equals,date));
		}

		/// <summary>
		/// Inserts a WebSchedReminder for each recall family row in the supplied aggregate.
		/// </summary>
		public static void InsertFromWebSchedAgg(AutoComm.WebSchedAgg webSchedAgg, RSVPStatusCodes rsvpStatus, string responseDescript, long regKeyNum) {
			// Clinic, contact and message fields are copied from the aggregate to every row; only
			// RecallNum and ShortGUID vary by family, and every row shares rsvpStatus and
			// responseDescript. The loop also sets the aggregate's own RSVPStatus to PositiveRsvp,
			// apart from the rsvpStatus stored on rows.
			foreach(AutoComm.WebSchedAgg.WebSchedRecallFam webSchedRecallFam in webSchedAgg.ListWebSchedRecallFams) {
				webSchedAgg.RSVPStatus=RSVPStatusCodes.PositiveRsvp;
				//Insert Recall Reminders.
				Insert(new WebSchedReminder() {
					RegistrationKeyNum=regKeyNum,
					ClinicNum=webSchedAgg.ClinicNum,
					IsForSms=webSchedAgg.TrySendSMS,
					IsForEmail=webSchedAgg.TrySendEmail,
					RecallNum=webSchedRecallFam.RecallNum,
					PhonePat=webSchedAgg.PhoneContact,
					ShortGUID=webSchedRecallFam.ShortGUID,
					MsgTextToMobileTemplate=webSchedAgg.MsgTextToMobileTemplate,
					MsgTextToMobile=webSchedAgg.MsgTextToMobile,
					EmailSubjTemplate=webSchedAgg.EmailSubjTemplate,
					EmailSubj=webSchedAgg.EmailSubj,
					EmailTextTemplate=webSchedAgg.EmailTextTemplate,
					EmailText=webSchedAgg.EmailText,
					DateTimeRSVP=DateTime.MinValue,
					RSVPStatus=rsvpStatus,
					ResponseDescript=responseDescript
				});
			}
		}
	}
}
