using System;
using System.Collections.Generic;

namespace WeldaNex {
	///<summary>One email of the office; a row of the emailmessage table.</summary>
	[Serializable]
	[CrudTable]
	public class EmailMessage:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long EmailMessageNum;
		public long PatNum;
		public string ToAddress;
		public string FromAddress;
		public string Subject;
		public string BodyText;
		public DateTime MsgDateTime;
		public EmailSentOrReceived SentOrReceived;
		public string RecipientAddress;
		public string RawEmailIn;
		///<summary>The attachments, from the emailattach table; not stored in this row.</summary>
		[CrudColumn(IsNotDbColumn=true)]
		public List<EmailAttach> Attachments=new List<EmailAttach>();
		///<summary>The provider a WebMail is sent to or from.</summary>
		public long ProvNumWebMail;
		///<summary>The patient the email is about.</summary>
		public long PatNumSubj;
		public string CcAddress;
		public string BccAddress;
		public HideInFlags HideIn;
		public long AptNum;
		public long UserNum;
		public bool IsHtml;
		public string HtmlText;
		public bool AreImagesDownloaded;
	}

	///<summary>Which way an email went. Stored as its number.</summary>
	public enum EmailSentOrReceived {
		Neither,
		Sent,
		Received,
		WebMailReceived,
		WebMailSent,
		DirectSent,
		WebMailSentRead
	}

	///<summary>The lists an email is hidden from; stored as the sum of the flags.</summary>
	[Flags]
	public enum HideInFlags {
		None=0
	}
}
