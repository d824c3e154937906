/*
 * Manages pending confirmation rows from creation to termination. Creation draws on a short GUID
 * checked against the table and a confirm code unique per phone number, and message templates get
 * their tags filled. A reply is matched to a pending either by the phone number plus the code the
 * patient typed or by the short GUID. TerminateAndTransmit turns a still-pending row into a
 * terminated record, which ConfirmationTerminateds.Insert may queue for transmission. It then sets
 * the pending's new status, deletes the row on expiry and repeats the same steps for the other
 * pendings of the same appointment. TerminateByShortGuid is the entry point for a positive reply
 * by link.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using CodeBase;
using DataConnectionBase;
using CalmeFen.Crud;
using CalmeFen.TableTypes;

namespace CalmeFen {
    public class ConfirmationPendings {
        ///<summary>A patient can only have this amount of pending messages per day.</summary>
        public static int LimitPerDay = 2;

        [DtoIgnoreWebCore(Ignore= DtoIgnoreWebCoreAttribute.IgnoreType.IgnoreBoth)]
        public static string GenerateUniqueGuid() {
            // The predicate tells ShortGuidHQ whether a candidate is taken: it counts pending rows
            // with that ShortGUID, and a count of one or more means the candidate is rejected.
            string guid = ShortGuidHQ.GenerateUniqueGuid(s 
				=> SIn.Int(WeldaNex.DataCore.GetScalar("SELECT COUNT(*) FROM confirmationpending WHERE ShortGUID='" + SOut.String(s)+"'-- noconvert").ToString(), true) >= 1);
            return guid;
        }

        [DtoIgnoreWebCore(Ignore= DtoIgnoreWebCoreAttribute.IgnoreType.IgnoreBoth)]
        public static long Insert(ConfirmationPending confirmationPending) {
            return ConfirmationPendingCrud.Insert(confirmationPending);
        }

        [DtoIgnoreWebCore(Ignore= DtoIgnoreWebCoreAttribute.IgnoreType.IgnoreBoth)]
        public static void Delete(long confirmationPendingNum) {
            ConfirmationPendingCrud.Delete(confirmationPendingNum);
        }

        [DtoIgnoreWebCore(Ignore= DtoIgnoreWebCoreAttribute.IgnoreType.IgnoreBoth)]
        public static void Update(ConfirmationPending confirmationPending, ConfirmationPending confirmationPendingOld) {
            // The second argument is the row as last read; TerminateAndTransmit passes the
            // original and edits a Copy.
            ConfirmationPendingCrud.Update(confirmationPending, confirmationPendingOld);
        }

        ///<summary>Returns the confirm code of an existing pending for the appointment, otherwise a confirm code not yet used for the phone number.</summary>
        [DtoIgnoreWebCore(Ignore= DtoIgnoreWebCoreAttribute.IgnoreType.IgnoreBoth)]
        public static string GenerateConfirmCode(string phonePat, long apptNum, long registationKeyNum) {
            // The phone's pendings are read once, and both the reuse check and the collision check
            // below work on this one list.
            List<ConfirmationPending> listPending = GetAllForPhonePat(phonePat);
            // A pending for the same appointment and registration key that already has a code
            // wins, so repeated calls for one appointment return the same code.
            var pendingConf = listPending.FirstOrDefault(x => x.ApptNum == apptNum && x.RegistrationKeyNum == registationKeyNum);
            if (pendingConf != null && !string.IsNullOrEmpty(pendingConf.ConfirmCode)) {
                return pendingConf.ConfirmCode;
            }
            // Candidates run in order: i=1 gives "CONFIRM_CODE", i=2 gives "CONFIRM_CODE2", up to
            // "CONFIRM_CODE100". If the phone's pendings hold CONFIRM_CODE and CONFIRM_CODE2, the
            // result is CONFIRM_CODE3.
            for (int i = 1; i <= 100; i++) {
                string confirmCode = "CONFIRM_CODE";
                if (i > 1) {
                    confirmCode += i; //max is currently 100
                }
                // This check is an exact, case-sensitive match, while
                // GetPendingConfirmationByPhonePat matches replies after lowercasing and trimming.
                if (listPending.Exists(x => x.ConfirmCode == confirmCode)) {
                    continue;
                }
                return confirmCode;
            }
            // Reached only when all 100 candidates are already held by pendings on this phone.
            throw new Exception("Unable to generate a confirm code for phone number: " + phonePat + ".");
        }

        [DtoIgnoreWebCore(Ignore= DtoIgnoreWebCoreAttribute.IgnoreType.IgnoreBoth)]
        public static List<ConfirmationPending> GetAllForPhonePat(string phonePat) {
            // PhonePat is matched as an exact string, so callers must pass the phone in the same
            // form it was stored.
            return ConfirmationPendingCrud.SelectMany("SELECT * FROM confirmationpending WHERE PhonePat='" + SOut.String(phonePat) + "'");
        }

        [DtoIgnoreWebCore(Ignore= DtoIgnoreWebCoreAttribute.IgnoreType.IgnoreBoth)]
        public static string ReplaceMessageTags(string msgTextIn, string confirmCode, string shortUrl) {
			// Null, empty or whitespace-only templates come back as an empty string, not null.
			if(string.IsNullOrWhiteSpace(msgTextIn)){
				return "";
			}
            StringBuilder msgTextBuilder=new StringBuilder();
            msgTextBuilder.Append(msgTextIn);
            // The brackets are escaped in the pattern so the tag is matched literally, and
            // IgnoreCase lets "[confirmationcode]" be replaced as well.
            msgTextBuilder.RegReplace("\\[ConfirmationCode\\]", confirmCode, RegexOptions.IgnoreCase);
            msgTextBuilder.RegReplace("\\[ShortUrl\\]", shortUrl, RegexOptions.IgnoreCase);
            return msgTextBuilder.ToString();
        }

        [DtoIgnoreWebCore(Ignore= DtoIgnoreWebCoreAttribute.IgnoreType.IgnoreBoth)]
        public static ConfirmationPending GetPendingConfirmationByPhonePat(string phonePat, string msgText) {
            // Returns the first of the phone's pendings whose code equals the reply after both are
            // lowercased and trimmed; for example " confirm_code2 " matches "CONFIRM_CODE2".
            // Returns null when nothing matches.
            foreach(ConfirmationPending pending in GetAllForPhonePat(phonePat)) {
                if(msgText.ToLower().Trim() == (pending.ConfirmCode.ToLower().Trim())) {
                    return pending;
                }
            }
            return null;
        }

		[DtoIgnoreWebCore(Ignore= DtoIgnoreWebCoreAttribute.IgnoreType.IgnoreCSharp)]
		public static ConfirmationPending GetPendingConfirmationByShortGuid(Credentials credentials, string shortGuid) {
			// Callers treat a null result as an unknown short GUID.
			return ConfirmationPendingCrud.SelectOne("SELECT * FROM confirmationpending WHERE ShortGUID='" + SOut.String(shortGuid) + "'");
		}

		///<summary>Terminates a pending confirmation, transfers the pending to a terminated confirmation, and creates a transmission.  The transmission
		///will attempt to update HQ about the terminated status only if doTransmit is true.  The other pendings of the same appointment are terminated as well.</summary>
		[DtoIgnoreWebCore(Ignore = DtoIgnoreWebCoreAttribute.IgnoreType.IgnoreCSharp)]
		public static long TerminateAndTransmit(Credentials credentials, ConfirmationPending pendingConfirm, WeldaNex.RSVPStatusCodes newRsvpStatus, string guidMessageFromMobile
			,string msgText, bool doTransmit)
		{
			// The row is re-read by ShortGUID so that a pending no longer in the table is rejected
			// before any write.
			if(GetPendingConfirmationByShortGuid(credentials, pendingConfirm.ShortGUID) == null) {
				throw new Exception("Invalid Short Guid: " + pendingConfirm.ShortGUID);
			}
			// Handles one pending. Only a row still in PendingRsvp gets a terminated record,
			// inserted with a one-hour transmission window and sent only when doTransmit is set,
			// and gets its stored status changed. Expired deletes the row whatever its status. The
			// result is the new terminated key, or 0 when nothing was inserted.
			Func<ConfirmationPending, long> terminate = (pending) => {
				long retVal=0;
				if(pending.RSVPStatus==WeldaNex.RSVPStatusCodes.PendingRsvp) {
					retVal=ConfirmationTerminateds.Insert(ConstructTerminated(pending, newRsvpStatus, guidMessageFromMobile,msgText), TimeSpan.FromHours(1), doTransmit);
					// The change is made on a copy so Update can compare the new state against the
					// untouched original.
					ConfirmationPending pendingNew=pending.Copy();
					pendingNew.RSVPStatus=newRsvpStatus;
					Update(pendingNew,pending);
				}
				if(newRsvpStatus==WeldaNex.RSVPStatusCodes.Expired) {
					Delete(pending.ConfirmationPendingNum);
				}
				return retVal;
			};
			long terminatedNum=terminate(pendingConfirm);
			// TimedOut closes only the given pending and leaves the other pendings of the
			// appointment open.
			if(newRsvpStatus==WeldaNex.RSVPStatusCodes.TimedOut) {
				return terminatedNum;
			}
			// The query matches registration key, clinic and appointment, so it can return the
			// given pending again. If the first call moved it out of PendingRsvp, it yields no
			// second terminated record.
			foreach(ConfirmationPending pendingForAppt in ConstructListForAppt(pendingConfirm.RegistrationKeyNum, pendingConfirm.ClinicNum, pendingConfirm.ApptNum)) {
				// For Expired, only siblings already past their own expiry are closed; for any
				// other status, every sibling is. For example, a sibling expiring tomorrow
				// survives an Expired termination but is closed by PositiveRsvp.
				if(pendingForAppt.DateTimeConfirmExpire < DateTime.Now || newRsvpStatus != WeldaNex.RSVPStatusCodes.Expired) {
					// ConstructTerminated reads ResponseDescript from the pending, so copying it
					// here gives each sibling's terminated record the same description.
					pendingForAppt.ResponseDescript = pendingConfirm.ResponseDescript;
					terminate(pendingForAppt);
				}
			}
			// Only the key made for the given pending is returned; the siblings' keys are
			// discarded.
			return terminatedNum;
		}

		///<summary>Throws exceptions.</summary>
		[DtoIgnoreWebCore(Ignore = DtoIgnoreWebCoreAttribute.IgnoreType.IgnoreCSharp)]
		public static ConfirmationPending TerminateByShortGuid(Credentials credentials, string shortGuid) {
			ConfirmationPending confirmationPending = GetPendingConfirmationByShortGuid(credentials, shortGuid);
			if(confirmationPending == null) {
				throw new Exception("Invalid Short Guid: " + shortGuid);
			}
			// Only a pending still awaiting a reply is terminated, as PositiveRsvp with empty
			// message fields and transmission on. The returned object is the row as read
			// beforehand, so its RSVPStatus still shows the old value.
			if(confirmationPending.RSVPStatus == WeldaNex.RSVPStatusCodes.PendingRsvp) {
				TerminateAndTransmit(credentials, confirmationPending.Copy(), WeldaNex.RSVPStatusCodes.PositiveRsvp,
					"", "", true);
			}
			return confirmationPending;
		}

		private static List<ConfirmationPending> ConstructListForAppt(long registrationKeyNum, long clinicNum, long apptNum) {
			// Selects every pending that shares all three keys.
			string command = "SELECT * FROM confirmationpending " +
				"WHERE RegistrationKeyNum=" + SOut.Long(registrationKeyNum) + " " +
				"AND ClinicNum=" + SOut.Long(clinicNum) + " "+
				"AND ApptNum = " + SOut.Long(apptNum);
			return ConfirmationPendingCrud.SelectMany(command);
		}

		[DtoIgnoreWebCore(Ignore = DtoIgnoreWebCoreAttribute.IgnoreType.IgnoreBoth)]
		public static List<ConfirmationPending> GetForAppts(long registrationKeyNum, List<long> listAptNums) {
			// Returns early on an empty list, because "IN()" with no values is not valid SQL.
			if (listAptNums.Count == 0) {
				return new List<ConfirmationPending>();
			}
			return ConfirmationPendingCrud.SelectMany("SELECT * FROM confirmationpending " +
				"WHERE RegistrationKeyNum=" + SOut.Long(registrationKeyNum) + " " +
				"AND ApptNum IN(" + String.Join(", ", listAptNums) + ")");
		}

        /// <summary>
        /// Copies the identifying, message and expiry fields from the pending. DateTimeRSVP is
        /// stamped with the local clock, status, inbound GUID and reply text come from the
        /// arguments, and the pending's DateTimeEntryHQ becomes DateTimePendingEntryHQ.
        /// </summary>
        private static ConfirmationTerminated ConstructTerminated(ConfirmationPending pendingConfirm, WeldaNex.RSVPStatusCodes rsvpStatus, string guidMessageFromMobile,
			string msgText)
		{
            ConfirmationTerminated terminate=new ConfirmationTerminated();
            terminate.RegistrationKeyNum = pendingConfirm.RegistrationKeyNum;
            terminate.ClinicNum = pendingConfirm.ClinicNum;
            terminate.IsForSms = pendingConfirm.IsForSms;
            terminate.IsForEmail = pendingConfirm.IsForEmail;
            terminate.ApptNum = pendingConfirm.ApptNum;
            terminate.PhonePat = pendingConfirm.PhonePat;
            terminate.DateTimeConfirmExpire = pendingConfirm.DateTimeConfirmExpire;
            terminate.ShortGUID = pendingConfirm.ShortGUID;
            terminate.ConfirmCode = pendingConfirm.ConfirmCode;
            terminate.MsgTextToMobileTemplate = pendingConfirm.MsgTextToMobileTemplate;
            terminate.MsgTextToMobile = pendingConfirm.MsgTextToMobile;
            terminate.EmailSubjTemplate = pendingConfirm.EmailSubjTemplate;
            terminate.EmailSubj = pendingConfirm.EmailSubj;
            terminate.EmailTextTemplate = pendingConfirm.EmailTextTemplate;
            terminate.EmailText = pendingConfirm.EmailText;
            terminate.DateTimeRSVP = DateTime.Now;
            terminate.RSVPStatus = rsvpStatus;
            terminate.ResponseDescript = pendingConfirm.ResponseDescript;
            terminate.GuidMessageToMobile = pendingConfirm.GuidMessageToMobile;
            terminate.GuidMessageFromMobile = guidMessageFromMobile;
            terminate.DateTimePendingEntryHQ = pendingConfirm.DateTimeEntryHQ;
            terminate.MsgTextFromMobile = msgText;
            terminate.SecondsFromEntryToExpire = pendingConfirm.SecondsFromEntryToExpire;
            return terminate;
		}

		///<summary>Gets all records past DateTimeConfirmExpire.</summary>
		[DtoIgnoreWebCore(Ignore= DtoIgnoreWebCoreAttribute.IgnoreType.IgnoreBoth)]
		public static List<ConfirmationPending> GetExpired() {
			// Expiry here is judged by the database server's clock, while TerminateAndTransmit
			// compares expiry against this process's DateTime.Now.
			return ConfirmationPendingCrud.SelectMany("SELECT * FROM confirmationpending WHERE DateTimeConfirmExpire < NOW()");
		}

		///<summary>Gets all pending entries by date range.</summary>
		[DtoIgnoreWebCore(Ignore= DtoIgnoreWebCoreAttribute.IgnoreType.IgnoreBoth)]
		public static List<ConfirmationPending> GetByDateRange(DateTime dateFrom, DateTime dateTo) {
			// Both bounds are inclusive; unlike ConfirmationTerminateds.GetByDateRange, dateTo is
			// not pushed to the start of the next day.
			return ConfirmationPendingCrud.SelectMany(
				$"SELECT * FROM confirmationpending WHERE DateTimeEntryHQ >= {SOut.Date(dateFrom, true)} AND DateTimeEntryHQ <= {SOut.Date(dateTo, true)}");
		}

		
	}
}
