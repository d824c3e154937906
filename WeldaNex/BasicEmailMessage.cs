namespace WeldaNex {
	///<summary>An email as sent to the email process. HtmlBody is sent when IsHtml, otherwise BodyText.</summary>
	public class BasicEmailMessage {
		public string FromAddress;
		public string ToAddress;
		public string Subject;
		public string BodyText;
		public string HtmlBody;
		public bool IsHtml;
	}
}
