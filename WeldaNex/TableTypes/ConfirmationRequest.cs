/*
 * Holds one row of the confirmationrequest table, with ConfirmationRequestNum as the primary key.
 */
using System;

namespace WeldaNex {
	///<summary>A row of the confirmationrequest table.</summary>
	[Serializable]
	[CrudTable]
	public class ConfirmationRequest:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long ConfirmationRequestNum;
		public long ClinicNum;
		public bool IsForSms;
		public bool IsForEmail;
		public long PatNum;
		public long ApptNum;
		public string PhonePat;
		public DateTime DateTimeConfirmExpire;
		public int SecondsFromEntryToExpire;
		public string ShortGUID;
		/// <summary>
		/// Holds the value that a confirmation template's [ConfirmCode] tag stands for.
		/// </summary>
		public string ConfirmCode;
		/// <summary>
		/// The template fields are kept beside the text built from them: MsgTextToMobile, EmailSubj
		/// and EmailText.
		/// </summary>
		public string MsgTextToMobileTemplate;
		public string MsgTextToMobile;
		public string EmailSubjTemplate;
		public string EmailSubj;
		public string EmailTextTemplate;
		public string EmailText;
		public DateTime DateTimeEntry;
		public DateTime DateTimeConfirmTransmit;
		public DateTime DateTimeRSVP;
		public string ResponseDescript;
		public string GuidMessageToMobile;
		public string GuidMessageFromMobile;
		public string ShortGuidEmail;
		public DateTime AptDateTimeOrig;
		/// <summary>
		/// A TimeSpan, like TSPrior on apptreminderrule and apptremindersent rows.
		/// </summary>
		public TimeSpan TSPrior;
		public bool SmsSentOk;
		public bool EmailSentOk;
		public bool DoNotResend;
		public RSVPStatusCodes RSVPStatus;
	}
}
